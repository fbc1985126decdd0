/*
 * Drives the screen cover through UniversalFader and UniversalFadeGraphicCtrl. play fades the
 * cover's cutoff over frames, calls its callback at the end, and remembers the control as
 * CurrentTarget. TransitionFade, once set up with the fader, clears the cover, disables the image
 * and drops the target. A new play stops the running one without calling its callback. A third
 * test feeds Suppression a maintenance status and checks that a mode is closed only once its start
 * time has passed on the server clock.
 */
using System.Collections.Generic;
using Common;
using Common.UniversalFader;
using UnityEngine;
using UnityEngine.UI;
using WebApi.Decoder.Api.Server;
using Xunit;

namespace Game.Tests.UI
{
    // Common.UniversalFader over UniversalFadeCtrl (the screen cover), and Common.Suppression over the server's maintenance status.
    [Collection("Engine")]
    public class UniversalFaderTests
    {
        public UniversalFaderTests() { EngineLoop.Reset(); }

        /// <summary>
        /// Builds the fader root with a cover child holding the RawImage, its material and the
        /// control, then steps one frame so the new components are past their first frame before
        /// the test begins.
        /// </summary>
        static UniversalFader MakeFader(out UniversalFadeGraphicCtrl ctrl, out RawImage image)
        {
            var root = new GameObject("fader", typeof(RectTransform));
            var fader = root.AddComponent<UniversalFader>();
            var cover = new GameObject("cover", typeof(RectTransform));
            cover.transform.SetParent(root.transform, false);
            image = cover.AddComponent<RawImage>();
            var mat = new Material(Shader.Find("UI/Default"));
            // Cutoff 1 is the uncovered state that fadeIn returns to; play(1, …) drives it down to
            // 0.
            mat.SetFloat("_Cutoff", 1f);
            image.material = mat;
            ctrl = cover.AddComponent<UniversalFadeGraphicCtrl>();
            EngineLoop.Frame();
            return fader;
        }

        [Fact]
        public void FaderCoversOverFramesAndTransitionFadeClearsIt()
        {
            UniversalFadeGraphicCtrl ctrl;
            RawImage image;
            var fader = MakeFader(out ctrl, out image);
            Assert.Null(fader.CurrentTarget);

            var covered = false;
            // The callback fires only when the 0.25 s fade ends.
            fader.play(1f, 0.25f, () => covered = true);
            Assert.True(fader.IsRunning);
            EngineLoop.Frame();
            // After one frame the cutoff is partway, and the image is already enabled.
            Assert.InRange(ctrl.Cutoff, 0.01f, 0.99f);
            Assert.True(image.enabled);
            var frames = 0;
            Assert.True(EngineLoop.RunUntil(() => { frames++; return covered; }, 30));
            Assert.InRange(frames, 6, 9); // 0.25 s at 1/30 s a frame
            Assert.False(fader.IsRunning);
            Assert.Equal(0f, ctrl.Cutoff, 3);
            Assert.Same(ctrl, fader.CurrentTarget);

            // setup binds the shared TransitionFade to this fader; fadeIn needs it first.
            var trans = TransitionFade.Instance;
            trans.setup(fader);
            var cleared = false;
            trans.fadeIn(() => cleared = true);
            Assert.True(EngineLoop.RunUntil(() => cleared, 30));
            Assert.Equal(1f, ctrl.Cutoff, 3);
            Assert.False(image.enabled);
            Assert.Null(fader.CurrentTarget);
        }

        [Fact]
        public void ANewFadeStopsTheRunningOneWithoutItsCallback()
        {
            UniversalFadeGraphicCtrl ctrl;
            RawImage image;
            var fader = MakeFader(out ctrl, out image);
            var first = false;
            fader.play(1f, 0.25f, () => first = true);
            EngineLoop.Frame();
            EngineLoop.Frame();
            var second = false;
            // A zero-length fade finishes inside the call, so its callback has already run.
            fader.play(0f, 0f, () => second = true);
            Assert.True(second);
            Assert.False(fader.IsRunning);
            // 12 frames is more than the 6–9 the first fade needed, so its callback would have
            // fired had it not been stopped.
            for (var i = 0; i < 12; i++) EngineLoop.Frame();
            Assert.False(first);
            // play(0, …) leaves the cover clear again.
            Assert.Equal(1f, ctrl.Cutoff, 3);
        }

        [Fact]
        public void SuppressionClosesOnlyModesWhoseMaintenanceHasBegun()
        {
            // The server's clock as its last reply set it.
            Timer.ServerClock.reset();
            // The statuses below are set relative to this clock reading.
            Timer.ServerClock.update(System.DateTimeOffset.UtcNow.ToUnixTimeSeconds());
            var now = Timer.ServerClock.CurrentUTS;
            // Gacha began 10 s ago and ends in an hour; Multi starts in an hour; Quest is not
            // listed at all.
            var result = new MaintenanceStatus.ResultType(new Dictionary<string, object>
            {
                { "statuses", new List<object>
                    {
                        new Dictionary<string, object> { { "target", (long)Suppression.Mode.Gacha }, { "start_at", now - 10 }, { "end_plan_at", now + 3600 }, { "message", "gacha closed" } },
                        new Dictionary<string, object> { { "target", (long)Suppression.Mode.Multi }, { "start_at", now + 3600 }, { "end_plan_at", now + 7200 } },
                    }
                },
            });
            var suppression = Suppression.Instance;
            suppression.update(result);
            Assert.False(suppression.isEnable(Suppression.Mode.Gacha));
            Assert.Equal("gacha closed", suppression.getParam(Suppression.Mode.Gacha).Message);
            Assert.True(suppression.isEnable(Suppression.Mode.Multi));
            // A mode with no status stays enabled.
            Assert.True(suppression.isEnable(Suppression.Mode.Quest));

            // The next status without statuses lifts every suppression.
            suppression.update(new MaintenanceStatus.ResultType(new Dictionary<string, object> { { "statuses", new List<object>() } }));
            Assert.True(suppression.isEnable(Suppression.Mode.Gacha));
            // The clock is reset so later tests do not read this reading.
            Timer.ServerClock.reset();
        }
    }
}
