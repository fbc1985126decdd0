using System.Collections;
using System.Collections.Generic;
using Script;
using UI;
using UnityEngine;
using Xunit;

namespace Game.Tests.Scenario
{
    // The script engine's text: Script.EffectiveText streams a message into a StoryTextPlayer over frames, stops at a
    // page break until the key-wait step ends, and a tap shows the rest of a page at once. Its variables live in
    // nested Script.Environment scopes that messages read.
    [Collection("Engine")]
    public class ScriptTextTests
    {
        public ScriptTextTests() { EngineLoop.Reset(); }

        int keyWaits_;
        bool click_;

        // The reader never goes on here: the click sound that follows a key wait needs the game's sound player.
        IEnumerator keyWait()
        {
            ++keyWaits_;
            while (true) yield return null;
        }

        [Fact]
        public void AMessageStreamsAndATapShowsItUpToThePageBreakWhereItWaitsForTheReader()
        {
            var go = new GameObject("msg");
            var story = go.AddComponent<StoryTextPlayer>();
            var et = go.AddComponent<EffectiveText>();
            et.setup(story, keyWait, () => { var c = click_; click_ = false; return c; });
            et.Speed = EffectiveText.SpeedType.Normal;

            et.play("abcdefgh\\@ij\\!");
            var seen = new List<string>();
            for (int i = 0; i < 4; ++i) { EngineLoop.Frame(); seen.Add(story.text); }
            Assert.Contains("ab", seen);                 // one character a frame or so
            Assert.True(story.text.Length < 8, story.text);

            click_ = true;
            EngineLoop.Frame(); EngineLoop.Frame();
            Assert.Equal("abcdefgh", story.text);        // shown whole up to the page break
            Assert.True(story.IsPaused);
            for (int i = 0; i < 10; ++i) EngineLoop.Frame();
            Assert.Equal(1, keyWaits_);
            Assert.Equal("abcdefgh", story.text);        // held while the reader is waited for
            Assert.False(et.IsFlushed);
        }

        [Fact]
        public void AMessageWithoutAWaitMarkIsNotShown()
        {
            var go = new GameObject("msg");
            var story = go.AddComponent<StoryTextPlayer>();
            var et = go.AddComponent<EffectiveText>();
            et.setup(story, keyWait, () => false);
            et.play("plain");
            EngineLoop.Frame(); EngineLoop.Frame();
            Assert.True(et.IsFlushed);
            Assert.Equal("", story.text);
        }

        [Fact]
        public void ScopesAssignToTheNearestOwnerAndMessagesReadVariablesThroughTheState()
        {
            var global = new Environment();
            var messages = new Messages();
            global.Message = messages;
            global.setVariable("a", 1);
            var local = new Environment(global);
            local.setVariable("a", 5);       // the global one, which already has it
            local.setVariable("b", "x");     // new, so only in the local scope
            Assert.Equal(5, global.getVariable("a"));
            Assert.Null(global.getVariable("b"));

            var key = messages.add("t", "\nscore [a,b] @\n");
            Assert.Equal("score 5x @", local.getMessages(key, new StateStack.State { Env = local }));
            Assert.Null(local.getMessages("t:99", new StateStack.State { Env = local }));
        }
    }
}
