/*
 * Tests the fade-in/out base through the warning strip. MakeWarningArea builds the area with an
 * animated child and a label wired by reflection, and setup leaves it hidden. Showing an invalid
 * status sets the label, then slides the strip from x = -50 to 0 while alpha rises to 1; a valid
 * status reverses this. Showing again while already shown starts nothing. Showing during a
 * fade-out turns back from the current position rather than restarting from the hidden one.
 */
using System.Collections.Generic;
using System.Reflection;
using Common.SelectCatWin;
using Common.UI.BtmCatHolder;
using UnityEngine;
using Xunit;
using FadingState = Common.PageLayout.FadeIORootBase.FadingState;

namespace Game.Tests.UI
{
    // Common.PageLayout.FadeIORootBase through BtmCatHolder.WarningArea: the strip slides and fades in and out over frames.
    [Collection("Engine")]
    public class PageLayoutTests
    {
        public PageLayoutTests() { EngineLoop.Reset(); }

        /// <summary>
        /// A minimal invalid status whose only content is its warning text.
        /// </summary>
        sealed class Reason : CatStatus.Invalid
        {
            public override string Warning { get { return "in the party"; } }
        }

        static WarningArea MakeWarningArea(out RectTransform animRoot, out global::UI.UITextEx label)
        {
            var go = new GameObject("warning", typeof(RectTransform));
            var area = go.AddComponent<WarningArea>();
            animRoot = (RectTransform)new GameObject("anim", typeof(RectTransform)).transform;
            animRoot.SetParent(go.transform, false);
            label = animRoot.gameObject.AddComponent<global::UI.UITextEx>();
            typeof(WarningArea).GetField("animRoot_", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(area, animRoot);
            typeof(WarningArea).GetField("label_", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(area, label);
            return area;
        }

        [Fact]
        public void WarningSlidesInOverFramesAndOutForAValidStatus()
        {
            RectTransform anim;
            global::UI.UITextEx label;
            var area = MakeWarningArea(out anim, out label);
            area.setup();
            // The test never adds a CanvasGroup; one is present once the area is set up.
            var group = anim.GetComponent<CanvasGroup>();
            Assert.Equal(FadingState.Hidden, area.CurrentFadingState);
            Assert.Equal(0f, group.alpha);
            // The hidden position is 50 to the left of the shown one.
            Assert.Equal(-50f, anim.anchoredPosition.x, 3);

            area.show(new Reason());
            Assert.Equal("in the party", label.text);
            Assert.Equal(FadingState.FadeIn, area.CurrentFadingState);
            EngineLoop.Frame();
            var x = anim.anchoredPosition.x;
            // After one frame the strip is part way in, so the slide takes several frames.
            Assert.True(0f < x && x < 50f);
            var frames = 0;
            Assert.True(EngineLoop.RunUntil(() => { frames++; return area.CurrentFadingState == FadingState.Shown; }, 30));
            Assert.InRange(frames, 10, 14); // 0.4 s at 1/30 s a frame
            Assert.Equal(0f, anim.anchoredPosition.x, 3);
            Assert.Equal(1f, group.alpha);
            Assert.True(group.blocksRaycasts);

            // Showing again while shown starts nothing.
            area.show(new Reason());
            Assert.Equal(FadingState.Shown, area.CurrentFadingState);

            // A valid status makes the area fade out.
            area.show(CatStatus.Valid.inst_g);
            Assert.Equal(FadingState.FadeOut, area.CurrentFadingState);
            Assert.True(EngineLoop.RunUntil(() => area.CurrentFadingState == FadingState.Hidden, 30));
            Assert.Equal(-50f, anim.anchoredPosition.x, 3);
            Assert.Equal(0f, group.alpha);
            Assert.True(area != null); // DestroyWhenHidden is false for the warning strip
        }

        [Fact]
        public void ShowingDuringAFadeOutTurnsBackFromWhereItIs()
        {
            RectTransform anim;
            global::UI.UITextEx label;
            var area = MakeWarningArea(out anim, out label);
            area.setup();
            area.show(new Reason());
            Assert.True(EngineLoop.RunUntil(() => area.CurrentFadingState == FadingState.Shown, 30));
            area.show(CatStatus.Valid.inst_g);
            // Four frames into the fade-out the strip sits between the hidden and shown positions.
            for (var i = 0; i < 4; i++) EngineLoop.Frame();
            var x = anim.anchoredPosition.x;
            Assert.True(-50f < x && x < 0f);

            area.show(new Reason());
            Assert.Equal(FadingState.FadeIn, area.CurrentFadingState);
            EngineLoop.Frame();
            // The new fade-in carries on from x toward 0 instead of jumping back to -50.
            Assert.True(anim.anchoredPosition.x > x);
            Assert.True(EngineLoop.RunUntil(() => area.CurrentFadingState == FadingState.Shown, 30));
            Assert.Equal(0f, anim.anchoredPosition.x, 3);
        }
    }
}
