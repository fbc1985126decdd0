/*
 * Shows one actress folder in a vertically scrolling list and checks its drawn name and icon. It
 * then forces a tap and checks that a changed scale outlives the list. Folders adapts
 * OrderAllocScrollHolder with a fixed setupCore call and a settable save name, and makeHolder
 * wires an ElemFld prefab into it. The test pushes the folder and runs two frames so the row is
 * laid out. It then destroys the list and builds a second one under the same save name, which has
 * to come up at the saved scale.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Common.CatalogHolder;
using Common.PageLayout.BaseHolders;
using Sub.UI.FastScrollHolder;
using TexClusterForImage;
using UnityEngine;
using Xunit;
using static Game.Tests.Common.Wiring;

namespace Game.Tests.Common
{
    // Common.CatalogHolder's folder rows (ElemFld) on an order-keeping list: a folder has no catalog entry, so
    // its icon is its own picture; a forced tap reaches the list's tap callback; the pinched scale is kept under its save name.
    [Collection("Engine")]
    public class CatalogFolderListTests : TablesTest
    {
        /// <summary>
        /// The prefab and save name are public fields so makeHolder can set them before setup.
        /// SaveName is the key the scale is kept under, and the list has no scrollbar.
        /// </summary>
        public sealed class Folders : OrderAllocScrollHolder<ElemInfoFld>
        {
            public ElemFld prefab;
            public string saveName;
            public override ScrollbarBase Scrollbar { get { return null; } }
            protected override string SaveName { get { return saveName; } }
            /// <summary>
            /// Passes fixed layout values to setupCore; only the texture manager and the tap
            /// callback vary between callers.
            /// </summary>
            public void setup(ManagerRoot texMngr, System.Action<ElemInfoFld> onTapped = null)
            {
                setupCore(texMngr, prefab, HolderBase.ScrollDirectionType.Vertical, HolderBase.PivotType.Top, HolderBase.BlanckElementAlignType.BottomXBottomY,
                    1f, 100f, 3, 6, 2, HoldingModeType.Drag, SlidableDirectionType.BothUpDown, null, null, onTapped, null, null);
            }
        }

        public CatalogFolderListTests()
        {
            // One actress row and the message its name key points to, so the folder row can draw
            // "Alice". PlayerPrefs are cleared so that no scale from an earlier run is read back.
            EngineLoop.Reset();
            Configs.initialize(new Config.ConfigsParameters());
            columns("actress", new Dictionary<string, Dictionary<string, object>> {
                { "act_1", new Dictionary<string, object> { { "id", "act_1" }, { "sortPriority", 2.0 }, { "miniIcon", "mini_act_1" }, { "name", "ACT_NAME_1" } } },
            });
            table("system_message", new Dictionary<object, object> { { "ACT_NAME_1", new Dictionary<object, object> { { 2395922670u, "Alice" } } } });
            reads<MessageTableAccessor>();
            reads<ActressTableAccessor>();
            PlayerPrefs.DeleteAll();
        }

        /// <summary>
        /// Clears PlayerPrefs again, so the scale this test saves does not reach the next test.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            PlayerPrefs.DeleteAll();
        }



        static Folders makeHolder(string saveName)
        {
            var prefab = new GameObject("folder", typeof(RectTransform)).AddComponent<ElemFld>();
            set(prefab, "nameLbl_", child<global::UI.UITextEx>(prefab, "name"));
            set(prefab, "artImageRoot_", child<RectTransform>(prefab, "art"));
            set(prefab, "animRoot_", child<RectTransform>(prefab, "anim"));
            return holder<Folders>(h => {
                h.prefab = prefab;
                h.saveName = saveName;
            });
        }

        [Fact]
        public void AFolderRowShowsItsActressAndTheListKeepsItsScale()
        {
            // One texture manager serves both lists built in the test.
            var texMngr = new ManagerRoot(new ManagerOfMergedTex(256, 1, 2, 1), new ManagerOfDirect(1 << 20));
            var holder = makeHolder("folders");
            var tapped = new List<ElemInfoFld>();
            holder.setup(texMngr, tapped.Add);
            var folder = ElemInfoFld.createForActress("act_1".cnv());
            holder.pushBack(folder);
            EngineLoop.Frame();
            EngineLoop.Frame();

            // Only the row bound to the folder has an Info; other copies of the prefab in the list
            // are skipped.
            var row = holder.GetComponentsInChildren<ElemFld>().Single(e => e.Info != null);
            Assert.Equal("Alice", row.GetComponentsInChildren<global::UI.UITextEx>().Single().text);
            var icon = row.GetComponentInChildren<global::Common.CatalogIcon.Root>();
            // A CatId of 0 means a folder has no catalog entry; its icon key is built from the
            // actress's mini icon name, passed as both arguments of calcKey.
            Assert.Equal(0u, icon.CatId);
            Assert.Equal(ImageWithTexCluster.calcKey("mini_act_1", "mini_act_1"), icon.Image.TexKey);
            Assert.Equal(Sub.UI.PlaceableScrollHolder.HoldingModeType.NoChange, holder.HoldingMode);
            // The tutorial taps a row through its list, as a short tap would.
            holder.forceTap(folder);
            Assert.Same(folder, tapped.Single());

            // Zoomed in to 2 lines of 3; a new list under the same name opens at that scale.
            holder.setScale(1.5f);
            EngineLoop.Frame();
            Object.Destroy(holder.gameObject);
            // The first list is gone, and the second is built under the same save name "folders";
            // two frames let it read the kept scale before the asserts.
            var again = makeHolder("folders");
            again.setup(texMngr);
            EngineLoop.Frame();
            EngineLoop.Frame();
            Assert.Equal(1.5f, again.Scale, 3);
            Assert.Equal(2f, again.LineCount, 3);
        }
    }
}
