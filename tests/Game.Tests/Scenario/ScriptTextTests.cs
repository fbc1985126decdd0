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

        IEnumerator keyWait()
        {
            ++keyWaits_;
            for (int i = 0; i < 3; ++i) yield return null;
        }

        [Fact]
        public void AMessageStreamsStopsAtAPageBreakAndATapShowsThePageWhole()
        {
            // The click sound after each key wait needs the game's sound player, with no effects in the master data.
            System.IO.File.Delete(TableAccessor.getFilePath("sound_effect.json"));
            TableAccessor.Instance.unload("sound_effect.json");
            Singleton<Sound_EffectTableAccessor>.clear();
            Configs.initialize(new Config.ConfigsParameters());
            Sound.PlayerConfigUnity.initialize(new Config.SoundConfigsParametersUnity());
            Sound.Player.setup(null);

            var go = new GameObject("msg");
            var story = go.AddComponent<StoryTextPlayer>();
            var et = go.AddComponent<EffectiveText>();
            et.setup(story, keyWait, () => { var c = click_; click_ = false; return c; });
            et.Speed = EffectiveText.SpeedType.Normal;

            et.play("abcd\\@efghijkl\\!");
            var seen = new List<string>();
            Assert.True(EngineLoop.RunUntil(() => { seen.Add(story.text); return story.IsPaused; }, 20));
            Assert.Contains("ab", seen);                 // one character a frame or so
            Assert.Equal("abcd", story.text);            // held at the page break
            EngineLoop.Frame();
            Assert.Equal(1, keyWaits_);
            Assert.Equal("abcd", story.text);

            Assert.True(EngineLoop.RunUntil(() => story.text.StartsWith("ef"), 20));
            click_ = true;
            EngineLoop.Frame(); EngineLoop.Frame();
            Assert.Equal("efghijkl", story.text);        // the tap showed the second page whole
            Assert.True(EngineLoop.RunUntil(() => et.IsFlushed, 20));
            Assert.Equal(1, keyWaits_);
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
