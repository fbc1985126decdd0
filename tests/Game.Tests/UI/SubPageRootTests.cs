/*
 * Drives sub-page switching on a SubPageRootBase. One test follows the fade of the old page out
 * and the new page in over engine frames, until the old page is destroyed. The other test follows
 * the type history that backOneSubPage walks: it reshows the previous page type through a per-type
 * handler and calls a first-page handler once the history runs out. The page types here have no
 * prefab, and PageB maps its string parameter to an int result in its preload step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.PageLayout;
using UnityEngine;
using Xunit;
using FadingState = Common.PageLayout.FadeIORootBase.FadingState;

namespace Game.Tests.UI
{
    // Common.PageLayout.SubPageRootBase: sub-pages switch with a fade over frames, and back goes through the history.
    [Collection("Engine")]
    public class SubPageRootTests
    {
        public SubPageRootTests() { EngineLoop.Reset(); }

        public sealed class PageA : SubPageBaseT<PageA, PageA.StaticParameters, object, object>
        {
            public sealed class StaticParameters : StaticParametersBase
            {
                public override string PrefabName { get { return null; } }
            }
            /// <summary>
            /// Reload exposes the base's static forceReload_, so the test can see markForceReload
            /// reach this page type.
            /// </summary>
            public static bool Reload { get { return forceReload_; } set { forceReload_ = value; } }
        }

        public sealed class PageB : SubPageBaseT<PageB, PageB.StaticParameters, string, int>
        {
            public sealed class StaticParameters : StaticParametersBase
            {
                public override string PrefabName { get { return null; } }
                /// <summary>
                /// showPage hands this value to the callback as the result: "four" gives 4.
                /// </summary>
                public override global::UniRx.IObservable<int> preLoadingProcess(string prm)
                {
                    return global::UniRx.Observable.Return(prm.Length);
                }
            }
        }

        /// <summary>
        /// Records which back handler ran. Backing onto PageA reshows it through showPage, so the
        /// history is rebuilt by the same path as a normal show.
        /// </summary>
        public sealed class Root : SubPageRootBase
        {
            public readonly List<string> backs = new List<string>();
            protected override Action BackFirstPageProcess { get { return () => backs.Add("first"); } }
            protected override Dictionary<Type, Action> BackSubPageProcesses
            {
                // A new dictionary is built on every read; the handler captures this root so the
                // reshown page is parented to it.
                get { return new Dictionary<Type, Action> { { typeof(PageA), () => { backs.Add("A"); PageA.showPage(this, null, (p, r) => { }); } } }; }
            }
            /// <summary>
            /// ToArray takes a snapshot, so later history changes do not alter arrays already
            /// compared.
            /// </summary>
            public Type[] History { get { return subpageHistory_.ToArray(); } }
        }

        static T MakeRoot<T>() where T : SubPageRootBase
        {
            return new GameObject("root", typeof(RectTransform)).AddComponent<T>();
        }

        [Fact]
        public void ShowingAPageFadesTheOldOneOutAndTheNewOneInOverFrames()
        {
            var root = MakeRoot<global::Pages.Frame.Recycle.SubPageRoot>();
            PageA a = null;
            // With the last argument false, the first page is expected to be Shown at once rather
            // than fading in.
            PageA.showPage(root, null, (p, r) => a = p, null, false);
            Assert.NotNull(a);
            Assert.Same(root.transform, a.transform.parent);
            Assert.Equal(FadingState.Shown, a.CurrentFadingState);

            PageB b = null;
            var got = 0;
            var loaded = false;
            PageB.showPage(root, "four", (p, r) => { b = p; got = r; }, () => loaded = true);
            Assert.Equal(4, got);
            Assert.True(loaded);
            // A single showPage call puts both pages into their fades; the preload result and the
            // loaded callback have already arrived by then.
            Assert.Equal(FadingState.FadeOut, a.CurrentFadingState);
            Assert.Equal(FadingState.FadeIn, b.CurrentFadingState);
            EngineLoop.Frame();
            Assert.Equal(FadingState.FadeIn, b.CurrentFadingState);
            // Up to 30 frames are allowed for the fade-in; one stepped frame above is not enough.
            Assert.True(EngineLoop.RunUntil(() => b.CurrentFadingState == FadingState.Shown, 30));
            EngineLoop.Frame();
            // The Unity overloaded == is used, because a destroyed object still exists as a C#
            // reference.
            Assert.True(a == null); // a hidden sub-page is destroyed
            Assert.Same(b, root.CurrentSubPage);
        }

        [Fact]
        public void BackReshowsThePreviousTypeAndLeavesPastTheFirst()
        {
            var root = MakeRoot<Root>();
            PageA.showPage(root, null, (p, r) => { }, null, false);
            PageB.showPage(root, "x", (p, r) => { });
            Assert.Equal(new[] { typeof(PageA), typeof(PageB) }, root.History);

            // Popping PageB runs PageA's handler, and that handler reshows PageA. The history then
            // holds a single PageA, so the reshow does not add a second entry.
            root.backOneSubPage(1);
            Assert.Equal(new[] { "A" }, root.backs);
            Assert.Equal(new[] { typeof(PageA) }, root.History);
            Assert.IsType<PageA>(root.CurrentSubPage);

            PageA.Reload = false;
            // markForceReload(true) is expected to set the static reload flag of the page types.
            root.markForceReload(true);
            Assert.True(PageA.Reload);

            // Backing out of the only remaining page calls BackFirstPageProcess and leaves the
            // history empty.
            root.backOneSubPage(1);
            Assert.Equal(new[] { "A", "first" }, root.backs);
            Assert.Empty(root.History);
        }
    }
}
