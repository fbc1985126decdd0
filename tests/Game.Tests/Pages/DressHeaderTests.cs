/*
 * Tests LPView's title button against the tutorial state. The view is built on a bare, inactive
 * GameObject, its animator, count-up label and title button are wired through private fields, and
 * only then is it activated. A three-row tutorial_progress table is loaded, UserStatus's tutorial
 * data is swapped for a fresh one and actress 7 is added. The view is then shown during and after
 * the tutorial, and both changes are undone in finally.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static Game.Tests.Common.Wiring;
using LPView = global::Pages.Frame.HomeTop.Menu.DressHeader.LPView;

namespace Game.Tests.Pages
{
    // The dress header's love point view, as the home's dress header shows it again after a hide.
    [Collection("Engine")]
    public class DressHeaderTests : Common.TablesTest
    {
        /// <summary>
        /// Builds a decoded tutorial progress with the given main id at step 0, frontier_end at
        /// step 0 and no flags. tutorialData.reset applies it.
        /// </summary>
        static global::WebApi.Decoder.CommonTutorialProgressType progress(string mainId)
        {
            return new global::WebApi.Decoder.CommonTutorialProgressType(new Dictionary<string, object> {
                { "main_id", mainId }, { "main_step", 0L }, { "frontier_id", "frontier_end" }, { "frontier_step", 0L }, { "flags", new List<object>() } });
        }

        // Its title button is off while the tutorial runs and on when the view is shown again after the tutorial's end.
        [Fact]
        public void TheTitleButtonIsOnWhenShownAgainAfterTheTutorialsEnd()
        {
            EngineLoop.Reset();
            // Each row holds an id, its stepIndex, next 0 and sectionId 0. main_armaChg sits at
            // index 5, main_finish at 7 and frontier_end at 1.
            Dictionary<string, object> step(string id, long index) => new Dictionary<string, object> { { "id", id }, { "stepIndex", index }, { "next", 0L }, { "sectionId", 0L } };
            columns("tutorial_progress", new Dictionary<string, Dictionary<string, object>> {
                { "main_armaChg", step("main_armaChg", 5) }, { "main_finish", step("main_finish", 7) }, { "frontier_end", step("frontier_end", 1) } });
            reads<Tutorial_ProgressTableAccessor>();
            var us = UserStatus.Instance;
            var was = us.tutorialData;
            us.tutorialData = new global::UserData.TutorialData();
            us.actressList[7] = new global::UserData.Actress(7, 0, 10);
            try
            {
                var go = new GameObject("lpView", typeof(RectTransform), typeof(Animator));
                // Kept inactive while the fields are set. Unity defers the added component's Awake
                // and OnEnable until SetActive(true), so those run with the fields already wired.
                go.SetActive(false);
                var view = go.AddComponent<LPView>();
                set(view, "mainAnim_", go.GetComponent<Animator>());
                set(view, "label_", child<UnityEngine.UI.Text>(view, "label_").gameObject.AddComponent<global::UI.NumericText.CountUpFx>());
                var title = child<global::UI.UIButtonEx>(view, "titleBtn_");
                set(view, "titleBtn_", title);
                go.SetActive(true);

                us.tutorialData.reset(progress("main_armaChg"));
                // Shown for actress 7 while the main progress is main_armaChg, so the title button
                // stays off.
                view.show(7, true);
                Assert.False(title.interactable);
                view.hide();
                us.tutorialData.reset(progress("main_finish"));
                // Shown again after hide, now with progress main_finish and false as the second
                // argument; the title button must be on.
                view.show(7, false);
                Assert.True(title.interactable);
            }
            finally
            {
                // Restores the original tutorial data and removes actress 7, so later tests see
                // UserStatus as before.
                us.tutorialData = was;
                us.actressList.Remove(7);
            }
        }
    }
}
