/*
 * Tests the game's MessageWindow, built by hand without a prefab. make fills an inactive root with
 * a base, two balloons and a StoryTextPlayer, sets the window's private fields through Wiring.set,
 * then activates it and runs one frame so the components wake with their fields already set. The
 * test acts as the reader: nextWait, handed to initialize, records each page and holds until
 * click_ is set, and takeClick uses the tap up. A message is played one step at a time, each step
 * being one engine frame followed by one MoveNext of the play coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using Scenario;
using UI;
using UnityEngine;
using Xunit;
using static Game.Tests.Common.Wiring;

namespace Game.Tests.Scenario
{
    // A scenario message shown by the game's MessageWindow: its text streams into the window over frames page by
    // page, a tap shows the page whole, and the window waits for the reader before the next page.
    [Collection("Engine")]
    public class MessageWindowTests
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so each test starts from a reset engine
        /// loop. The "Engine" collection keeps these tests from running alongside others that share
        /// that loop.
        /// </summary>
        public MessageWindowTests() { EngineLoop.Reset(); }

        /// <summary>
        /// Adds a named child under parent and returns its new component of type T.
        /// </summary>
        static T child<T>(GameObject parent, string name) where T : Component
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            return go.AddComponent<T>();
        }

        /// <summary>
        /// A pending tap. The test sets it, and takeClick clears it, so each tap is used once.
        /// </summary>
        bool click_;
        readonly List<string> waited_ = new List<string>();

        /// <summary>
        /// Records the page it waits on and holds for as long as no tap is pending.
        /// </summary>
        IEnumerator nextWait(string page)
        {
            waited_.Add(page);
            while (!click_) yield return null;
        }

        /// <summary>
        /// Returns whether a tap was pending and clears it.
        /// </summary>
        bool takeClick() { var c = click_; click_ = false; return c; }

        MessageWindow make(out StoryTextPlayer story, out SelifBalloon normal, out SelifBalloon shout)
        {
            var root = new GameObject("Msg");
            root.SetActive(false);   // as a prefab is filled in before it wakes
            var mw = root.AddComponent<MessageWindow>();
            var bodyBase = new GameObject("base");
            bodyBase.transform.SetParent(root.transform, false);
            normal = child<SelifBalloon>(root, "Normal");
            shout = child<SelifBalloon>(root, "Shout");
            story = child<StoryTextPlayer>(bodyBase, "text");
            story.streamingDelaySec = Time.deltaTime;     // one character a frame
            set(mw, "base_", bodyBase);
            set(mw, "balloon_", new[] { normal, shout });
            set(mw, "storyText_", story);
            set(mw, "effectiveText_", root.AddComponent<EffectiveText>());
            root.SetActive(true);
            // The root was activated just before, so this frame lets its components start with the
            // wired fields.
            EngineLoop.Frame();
            return mw;
        }

        [Fact]
        public void AMessageStreamsPageByPageAndWaitsForTheReaderBetweenPages()
        {
            StoryTextPlayer story; SelifBalloon normal, shout;
            var mw = make(out story, out normal, out shout);
            mw.initialize(null, nextWait, takeClick);
            // balloonStyle is the CRC32 of "Shout", which matches the balloon of that name, so
            // Shout is shown and Normal is hidden.
            var setting = new MessageWindow.Setting { isMessageVisible = true, balloonStyle = PMath.CRC32.compute("Shout"), messageSpeed = 1, fontSize = 1 };
            mw.setting(setting);
            Assert.True(shout.gameObject.activeSelf);
            Assert.False(normal.gameObject.activeSelf);

            string msg = "He<ruby><rb>llo</rb><rt>ro</rt></ruby> world\\!Bye";   // a ruby shows as its body
            // convMsg rewrites the markup in place. The waited pages below show the text splitting
            // at "\!" into "Hello world" and "Bye".
            EffectiveText.convMsg(ref msg);
            var play = mw.EffectiveText.playCoroutine(msg);
            var shown = new List<string>();
            int frames = 0;
            // One engine frame and one coroutine step; the text shown after the step is recorded,
            // and the result says whether the message still runs.
            System.Func<bool> step = () => { EngineLoop.Frame(); frames++; var more = play.MoveNext(); shown.Add(story.text); return more; };

            // At one character a frame, four steps leave only part of the first page shown.
            for (int i = 0; i < 4; ++i) step();
            Assert.False(mw.EffectiveText.IsFlushed);
            Assert.True(story.text.Length > 0 && story.text.Length < "Hello world".Length, story.text);
            Assert.StartsWith(story.text, "Hello world");

            click_ = true;   // a tap shows the page whole
            step(); step();
            Assert.Equal("Hello world", story.text);
            Assert.Equal(new[] { "Hello world" }, waited_);
            // Twenty more frames without a tap change nothing, because nextWait still holds.
            for (int i = 0; i < 20; ++i) step();
            Assert.Equal("Hello world", story.text);   // held until the reader goes on
            Assert.False(mw.EffectiveText.IsFlushed);

            click_ = true;
            // The first tap moves on to the second page, and once that page is awaited the loop
            // taps again to end it. frames caps the loop at 200.
            while (step() && frames < 200) { if (waited_.Count == 2) click_ = true; }
            Assert.Contains("Bye", shown);
            Assert.Equal(new[] { "Hello world", "Bye" }, waited_);
            Assert.True(mw.EffectiveText.IsFlushed);
            Assert.Equal("Bye", story.text);   // the scenario clears the window, not the text
        }

        [Fact]
        public void AnUnknownBalloonStyleFallsBackToTheDefaultBalloon()
        {
            StoryTextPlayer story; SelifBalloon normal, shout;
            var mw = make(out story, out normal, out shout);
            mw.initialize(null, nextWait, takeClick);
            // 12345 matches neither balloon, so Normal is shown and Shout is hidden.
            mw.setting(new MessageWindow.Setting { balloonStyle = 12345, messageSpeed = 1, fontSize = 1 });
            Assert.True(normal.gameObject.activeSelf);
            Assert.False(shout.gameObject.activeSelf);
        }
    }
}
