/*
 * Checks the story top's scroll holder against inputs built here: an element prefab wired field by
 * field, two parts shaped like the server's data, and two table files for parts and messages. The
 * holder makes elements from the prefab and fills each from a part joined with those tables. It
 * pages between elements with `snapNext`. The test writes the tables and calls
 * `Configs.initialize` before building the holder. In `finally` it drops the accessors and deletes
 * the files, so other tests in the Engine collection load their own tables.
 */
using System.Collections.Generic;
using System.Linq;
using Pages.Frame.QuestTop.SubPages.StoryTop.Holder;
using UnityEngine;
using WebApi.Decoder;
using Xunit;
using static Game.Tests.Common.Wiring;

namespace Game.Tests.Pages
{
    // The story top's pages: the server's part list joined with the part table and the messages,
    // shown one part a page by the quest top's element (name, two-digit number, description, status).
    [Collection("Engine")]
    public class StoryTopHolderTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so the engine loop is reset before every test
        /// in this class.
        /// </summary>
        public StoryTopHolderTests() { EngineLoop.Reset(); }

        static ScrollHolder MakeHolder()
        {
            // The element is sized like the holder, so one element fills one page. It gets five
            // status objects, status0 to status4, and a part's status value picks which one is on;
            // status 2, for example, lights only status2.
            var prefab = new GameObject("part", typeof(RectTransform)).AddComponent<Elem>();
            prefab.rectTransform.sizeDelta = new Vector2(200f, 100f);
            set(prefab, "title_", child<global::UI.UITextEx>(prefab, "title"));
            set(prefab, "ttlIndexLbl_", child<global::UI.UITextEx>(prefab, "index"));
            set(prefab, "desc_", child<global::UI.UITextEx>(prefab, "desc"));
            set(prefab, "playStatusRoot_", Enumerable.Range(0, 5).Select(i => child<RectTransform>(prefab, "status" + i).gameObject).ToArray());
            set(prefab, "animRoot_", child<RectTransform>(prefab, "anim"));
            set(prefab, "canvasGroup_", prefab.gameObject.AddComponent<CanvasGroup>());

            var go = new GameObject("holder", typeof(RectTransform));
            // The holder object stays inactive until `elemPrefab_` is set. Unity runs a
            // component's start-up callbacks on activation, and by then the prefab is already in
            // place.
            go.SetActive(false);
            ((RectTransform)go.transform).sizeDelta = new Vector2(200f, 100f);
            go.AddComponent<global::UI.UIGraphicPointerInsideChecker>();
            var holder = go.AddComponent<ScrollHolder>();
            set(holder, "elemPrefab_", prefab);
            go.SetActive(true);
            return holder;
        }

        static CommonQuestPartInfoType Part(string id, long status)
        {
            // Shaped like a decoded part entry from the server: `part_id` and `status` keys.
            return new CommonQuestPartInfoType(new Dictionary<string, object> { { "part_id", id }, { "status", status } });
        }

        /// <summary>
        /// Reads the private `elemInfo_` that each element keeps for the part it shows.
        /// </summary>
        static ElemInfo InfoOf(Elem e) { return get<ElemInfo>(e, "elemInfo_"); }

        // Freed elements stay in the pool, parked far off-screen.
        static Elem Shown(ScrollHolder holder, uint id)
        {
            // Of all elements with this id, takes the one within 1000 of the origin on x, which
            // skips the pooled copies parked off-screen.
            return holder.GetComponentsInChildren<Elem>().First(e => InfoOf(e) != null && InfoOf(e).id == id && Mathf.Abs(e.transform.localPosition.x) < 1000f);
        }

        [Fact]
        public void EachPartShowsItsNameNumberDescriptionAndPlayStatus()
        {
            // Dropping both accessors first means they load the files written below, not tables
            // cached by an earlier test.
            Tables.GameTableStartupTests.drop<MessageTableAccessor>();
            Tables.GameTableStartupTests.drop<Story_Quest_PartTableAccessor>();
            // `titleIndex` becomes the two-digit number, 1 turning into "01". `name` and `desc`
            // are message keys, and `banner` is passed through as the sprite name.
            Tables.TableTests.writeTable("story_quest_part", new Dictionary<string, Dictionary<string, object>> {
                { "part_01", new Dictionary<string, object> { { "id", "part_01" }, { "sortPriority", 1 }, { "titleIndex", 1 }, { "name", "QUE_PART_01" }, { "desc", "QUE_PART_01_DESC" }, { "banner", "bnr_part_01" } } },
                { "part_02", new Dictionary<string, object> { { "id", "part_02" }, { "sortPriority", 2 }, { "titleIndex", 2 }, { "name", "QUE_PART_02" }, { "desc", "QUE_PART_02_DESC" }, { "banner", "bnr_part_02" } } },
            });
            Tables.TableTests.writeTable("system_message", new Dictionary<string, Dictionary<string, object>> {
                { "QUE_PART_01", new Dictionary<string, object> { { "jp", "The first part" } } },
                { "QUE_PART_01_DESC", new Dictionary<string, object> { { "jp", "Where it begins" } } },
                { "QUE_PART_02", new Dictionary<string, object> { { "jp", "The second part" } } },
                { "QUE_PART_02_DESC", new Dictionary<string, object> { { "jp", "Where it goes on" } } },
            });
            // Runs only after both files are written, so the tables are read with this content.
            Configs.initialize(new Config.ConfigsParameters());
            try
            {
                var holder = MakeHolder();
                holder.setup(null, null);
                // The first part has status 2 and is a Story part. The second has status 0 and is
                // an Event part.
                holder.pushBack(new ElemInfo(Part("part_01", 2), ElemInfo.Kind.Story));
                holder.pushBack(new ElemInfo(Part("part_02", 0), ElemInfo.Kind.Event));
                EngineLoop.Frame();
                // The checks below run after two frames have passed since the parts were pushed.
                EngineLoop.Frame();

                var first = Shown(holder, StrId.cnv("part_01"));
                // Title and description are the `system_message` texts looked up by the part's
                // `name` and `desc` keys.
                Assert.Equal("The first part", get<global::UI.UITextEx>(first, "title_").text);
                Assert.Equal("01", get<global::UI.UITextEx>(first, "ttlIndexLbl_").text);
                Assert.Equal("Where it begins", get<global::UI.UITextEx>(first, "desc_").text);
                // Status 2 is Clear: only its object is on.
                Assert.Equal(new[] { false, false, true, false, false }, get<GameObject[]>(first, "playStatusRoot_").Select(g => g.activeSelf).ToArray());
                // The banner reaches the element's info unchanged as `SpriteName`.
                Assert.Equal("bnr_part_01", InfoOf(first).SpriteName);

                holder.snapNext();
                // `snapNext` moves over frames. `RunUntil` allows up to 60 of them for the current
                // page to become `part_02`.
                Assert.True(EngineLoop.RunUntil(() => holder.CurrentPageInfo.id == StrId.cnv("part_02"), 60));
                var second = Shown(holder, StrId.cnv("part_02"));
                Assert.Equal(ElemInfo.Kind.Event, InfoOf(second).kind);
                Assert.Equal("02", get<global::UI.UITextEx>(second, "ttlIndexLbl_").text);
                // Status 0 turns on the first status object.
                Assert.True(get<GameObject[]>(second, "playStatusRoot_")[0].activeSelf);
            }
            finally
            {
                // The tables written here are taken away again, so later tests read their own.
                Tables.GameTableStartupTests.drop<MessageTableAccessor>();
                Tables.GameTableStartupTests.drop<Story_Quest_PartTableAccessor>();
                // The files are deleted at the path `TableAccessor` resolves, the same place the
                // tables were written.
                System.IO.File.Delete(TableAccessor.getFilePath("story_quest_part.json"));
                System.IO.File.Delete(TableAccessor.getFilePath("system_message.json"));
            }
        }
    }
}
