/*
 * Checks that a fade runs across several frames rather than at once, and that the EventSystem
 * stays disabled for the whole run. A fade to 1 leaves input off even after its callback has run.
 * Only a fade back to 0 turns input on again.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Game.Tests.UI
{
    // Fx.Fader: a MonoBehaviour (Awake, LateUpdate) whose fade is a coroutine run over frames.
    [Collection("EngineLoop")]
    public class FaderTests
    {
        [Fact]
        public void FadeRunsOverFramesAndInputComesBackOnlyWhenClear()
        {
            EngineLoop.Reset();
            // Configs are set first, because AddComponent runs the fader's Awake at once.
            Configs.initialize(new Config.ConfigsParameters());
            var events = new GameObject("events").AddComponent<EventSystem>();
            var fader = new GameObject("fader").AddComponent<Fx.Fader>();

            bool black = false;
            fader.play(1f, 0.5f, false, () => black = true);
            Assert.True(fader.IsRunning);
            // Input is cut off as soon as play is called, before any frame has passed.
            Assert.False(events.enabled);
            EngineLoop.Frame();
            // One frame is not enough for the fade to finish and fire its callback.
            Assert.False(black);
            Assert.True(EngineLoop.RunUntil(() => black, 120));
            Assert.False(fader.IsRunning);
            Assert.False(events.enabled);

            bool clear = false;
            fader.play(0f, 0.5f, false, () => clear = true);
            Assert.True(EngineLoop.RunUntil(() => clear, 120));
            Assert.True(events.enabled);
        }
    }
}
