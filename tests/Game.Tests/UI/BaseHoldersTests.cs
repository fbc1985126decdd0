/*
 * Builds a vertical ScrollHolderSingle in code and checks that it fills from element infos and
 * makes rows only for what fits in view. Info carries a number, and Row records the number it was
 * last reset with. Holder calls setupCore with the settings of the game's vertical lists.
 * MakeHolder builds the row prefab and the holder's GameObject, and Shown picks out the rows
 * placed in view.
 */
using System.Linq;
using System.Reflection;
using Common.PageLayout.BaseHolders;
using Sub.UI.FastScrollHolder;
using Sub.UI.PlaceableScrollHolder;
using UnityEngine;
using Xunit;

namespace Game.Tests.UI
{
    // Common.PageLayout.BaseHolders.ScrollHolderSingle: a page's list made from element infos, laid out by the fast scroll holder.
    [Collection("Engine")]
    public class BaseHoldersTests
    {
        /// <summary>
        /// Each test starts on a reset frame loop.
        /// </summary>
        public BaseHoldersTests() { EngineLoop.Reset(); }

        public sealed class Info : ElemInfo
        {
            public readonly int n;
            public Info(int n) { this.n = n; }
        }

        public sealed class Row : Elem<Info>
        {
            public int shown = -1;
            /// <summary>
            /// A row is reset when it is given an info; shown keeps the info's number so the test
            /// can tell which rows are in use.
            /// </summary>
            public override void reset(HolderBaseT<Info> parent, Info info) { base.reset(parent, info); shown = info.n; }
        }

        // Set up as the game's vertical lists are (one column, rows of their own height, tap selects).
        public sealed class Holder : ScrollHolderSingle<Info>
        {
            /// <summary>
            /// The row template that setup passes to setupCore; MakeHolder sets it before setup is
            /// called.
            /// </summary>
            public Row prefab;
            public void setup(System.Action<Info> onTapped)
            {
                // Among the callbacks only onTapped is passed, and this test gives null for it.
                setupCore(null, prefab, HolderBase.ScrollDirectionType.Vertical, HolderBase.PivotType.Top, HolderBase.BlanckElementAlignType.BottomXBottomY,
                    1f, -1f, 1, 0f, 999f, HoldingModeType.Select, SlidableDirectionType.BothUpDown, null, null, onTapped, null, null);
            }
        }

        static Holder MakeHolder()
        {
            var prefab = new GameObject("row", typeof(RectTransform)).AddComponent<Row>();
            // Rows are 100 high and the holder is 450, so rows 0 to 3 fit whole and row 4 in part.
            prefab.rectTransform.sizeDelta = new Vector2(300f, 100f);
            var anim = new GameObject("anim", typeof(RectTransform)).transform;
            anim.SetParent(prefab.transform, false);
            // animRoot_ is private to ElementBase, so reflection sets it to a child of the row.
            typeof(Sub.UI.PlaceableScrollHolder.ElementBase<Info>).GetField("animRoot_", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(prefab, anim);
            var go = new GameObject("holder", typeof(RectTransform));
            // The holder's object stays inactive while it is sized and given components, and is
            // activated once prefab is set.
            go.SetActive(false);
            ((RectTransform)go.transform).sizeDelta = new Vector2(300f, 450f);
            go.AddComponent<global::UI.UIGraphicPointerInsideChecker>();
            var holder = go.AddComponent<Holder>();
            holder.prefab = prefab;
            go.SetActive(true);
            return holder;
        }

        // Freed elements stay in the pool, parked far off.
        static Row[] Shown(Holder holder)
        {
            // The 1000 limit keeps rows within the view band and drops parked ones; sorting by
            // shown puts them in data order.
            return holder.GetComponentsInChildren<Row>().Where(r => Mathf.Abs(r.transform.localPosition.y) < 1000f).OrderBy(r => r.shown).ToArray();
        }

        [Fact]
        public void AListIsFilledFromDataAndOnlyTheRowsInViewAreMade()
        {
            var holder = MakeHolder();
            holder.setup(null);
            for (var i = 0; i < 20; i++) holder.pushBack(new Info(i));
            EngineLoop.Frame();
            EngineLoop.Frame();

            Assert.Equal(20, holder.ElemNum);
            Assert.Equal(Enumerable.Range(0, 20), holder.Elements.Select(e => e.n));
            // 450 high with 100-high rows from the top: rows 0 to 4 are in view, one under the other.
            var rows = Shown(holder);
            Assert.Equal(new[] { 0, 1, 2, 3, 4 }, rows.Select(r => r.shown));
            // Each row sits 100, its height, below the one before it.
            for (var i = 1; i < rows.Length; i++) Assert.Equal(100f, rows[i - 1].transform.localPosition.y - rows[i].transform.localPosition.y, 1);
            // The first shown row carries the first element's info.
            Assert.Same(rows[0].Info, holder.Elements.First());

            // removeAll empties the data at once; the rows leave the view only after the next
            // frame.
            holder.removeAll();
            Assert.Equal(0, holder.ElemNum);
            EngineLoop.Frame();
            Assert.Empty(Shown(holder));
        }
    }
}
