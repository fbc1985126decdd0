/*
 * Builds the daily mission list by hand and checks its row order, its rows' receive buttons and
 * the redraw after a record changes. A second test checks the battle result's mission body with
 * the reward window turned off. mission and record make table rows and server records, the
 * constructor registers the tables the rows read, makeHolder wires an Elem prefab into a
 * ScrollHolder, and row picks a drawn row by name. The list test pushes records, runs two frames
 * so the rows are drawn, and then reads the rows' private fields through get.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Common.MissionWin;
using Common.MissionWin.OfbHolder;
using TexClusterForImage;
using UnityEngine;
using Xunit;
using static Game.Tests.Common.Wiring;
using Missions = WebApi.Decoder.Api.Dailymission.GetMissions.ResultType.MissionsType;

namespace Game.Tests.Common
{
    // Common.MissionWin.OfbHolder: the daily mission list, rows in ascending sort priority; a row's receive
    // button works only while its mission is achieved and not yet received, and a later record redraws the row.
    [Collection("Engine")]
    public class MissionListTests : TablesTest
    {
        /// <summary>
        /// A daily mission row under numeric column keys, carrying the name key and sort priority
        /// given. The 5 is the number that shows in both "3/5" and "Recycle 5 times", and item_a is
        /// its only reward item.
        /// </summary>
        static Dictionary<object, object> mission(string name, long priority)
        {
            return new Dictionary<object, object> {
                { 1579384326u, name }, { 997998048u, 5L }, { 4282576858u, new List<object> { "item_a" } },
                { 3613806940u, new List<object> { 3L } }, { 105650625u, 20L }, { 1244418545u, priority },
            };
        }

        /// <summary>
        /// A server mission record; only the id and the reward status vary between the records the
        /// tests build.
        /// </summary>
        static Missions record(string id, long status)
        {
            return new Missions(new Dictionary<string, object> {
                { "mission_id", id }, { "mission_number", 1L }, { "progression_rate", 3L },
                { "reward_status", status }, { "start_at", 100L }, { "end_at", 200L },
            });
        }

        public MissionListTests()
        {
            EngineLoop.Reset();
            // The row fills {0} and {1} in the two format messages; the two name keys give the
            // titles the rows show.
            table("system_message", new Dictionary<object, object> {
                { "MSN_MSG_RECYCLED", new Dictionary<object, object> { { 2395922670u, "Recycle {0} times" } } },
                { "MSN_MSG_PROGRESS", new Dictionary<object, object> { { 2395922670u, "{0}/{1}" } } },
                { "MSN_NAME_M1", new Dictionary<object, object> { { 2395922670u, "Daily recycling" } } },
                { "MSN_NAME_M2", new Dictionary<object, object> { { 2395922670u, "Daily analysis" } } },
            });
            // m1 has priority 7 and m2 has priority 3, so m2 is listed first even though it is
            // pushed second.
            table("daily_mission", new Dictionary<object, object> { { "m1", mission("MSN_NAME_M1", 7) }, { "m2", mission("MSN_NAME_M2", 3) } });
            var item = new Dictionary<string, object> {
                { "id", "item_a" }, { "type", 20 }, { "rare", 1 }, { "icon", "icon_item_a" },
                { "sortPriority", 1.0 }, { "sellPriceIds", new List<object>() }, { "sellPriceAmounts", new List<object>() },
            };
            // The catalog row's column keys are converted from readable names with StrId.cnv.
            table("catalog", new Dictionary<object, object> { { "item_a", item.ToDictionary(c => (object)StrId.cnv(c.Key), c => c.Value) } });
            reads<MessageTableAccessor>();
            reads<Daily_MissionTableAccessor>();
            reads<CatalogTableAccessor>();
            Singleton<MessageTableAccessor>.create();
        }



        static ScrollHolder makeHolder()
        {
            var prefab = new GameObject("mission", typeof(RectTransform)).AddComponent<Elem>();
            prefab.rectTransform.sizeDelta = new Vector2(300f, 100f);
            // Each of the four labels is wired to a child named after its own field.
            foreach (var f in new[] { "nameLbl_", "descLbl_", "progressLbl_", "amount_" }) set(prefab, f, child<global::UI.UITextEx>(prefab, f));
            set(prefab, "progressBar_", child<global::UI.UIImageEx>(prefab, "bar"));
            set(prefab, "icon_", child<global::Common.CatalogIcon.AutoHandler>(prefab, "icon"));
            set(prefab, "new_", child<RectTransform>(prefab, "new").gameObject);
            set(prefab, "clear_", child<RectTransform>(prefab, "clear").gameObject);
            set(prefab, "recieveBtn_", child<global::UI.UIButtonEx>(prefab, "recieve"));
            set(prefab, "animRoot_", child<RectTransform>(prefab, "anim"));

            // The holder only takes the prefab here; setup comes later in the test.
            return holder<ScrollHolder>(h => {
                set(h, "elementPrefab_", prefab);
            });
        }

        static Elem row(ScrollHolder holder, string name)
        {
            // Picks the row bound to the named mission that sits within 1000 units of zero on y;
            // copies placed farther away are skipped.
            return holder.GetComponentsInChildren<Elem>().First(e => e.Info != null && e.Info.name == name && Mathf.Abs(e.transform.localPosition.y) < 1000f);
        }

        [Fact]
        public void OnlyAnAchievedMissionCanBeReceivedAndALaterRecordRedrawsItsRow()
        {
            var holder = makeHolder();
            var received = new List<ElemInfo>();
            // received collects each ElemInfo whose receive button is clicked.
            holder.setup(new ManagerRoot(new ManagerOfMergedTex(256, 1, 2, 1), new ManagerOfDirect(1 << 20)), received.Add);
            var achieved = new ElemInfo(record("m1", (long)MissionTab.MissionRewardStatus.Achive));
            holder.pushBack(achieved);
            // m1 is pushed as achieved and m2 as still under way (Re_ward).
            holder.pushBack(new ElemInfo(record("m2", (long)MissionTab.MissionRewardStatus.Re_ward)));
            EngineLoop.Frame();
            EngineLoop.Frame();

            // Priority 3 before priority 7, whatever the order they came in.
            Assert.Equal(new[] { "Daily analysis", "Daily recycling" }, holder.Elements.Select(e => e.name));
            var open = row(holder, "Daily analysis");
            // A mission still under way has its button off; its labels are filled from the message
            // formats.
            Assert.False(get<global::UI.UIButtonEx>(open, "recieveBtn_").interactable);
            Assert.Equal("3/5", get<global::UI.UITextEx>(open, "progressLbl_").text);
            Assert.Equal("Recycle 5 times", get<global::UI.UITextEx>(open, "descLbl_").text);

            var done = row(holder, "Daily recycling");
            var button = get<global::UI.UIButtonEx>(done, "recieveBtn_");
            Assert.True(button.interactable);
            // Invoking onClick directly passes the row's ElemInfo, the same object that was
            // pushed, to the callback.
            button.onClick.Invoke();
            Assert.Same(achieved, received.Single());

            // reset gives the pushed info the Recieved record. One frame later the row has been
            // redrawn: NeedRefresh is cleared, the button is off and the clear mark is active.
            achieved.reset(new ElemInfo(record("m1", (long)MissionTab.MissionRewardStatus.Recieved)));
            EngineLoop.Frame();
            Assert.False(achieved.NeedRefresh);
            Assert.False(button.interactable);
            Assert.True(get<GameObject>(done, "clear_").activeSelf);
        }

        // The battle result's missions with the reward window off (Common.RewardWin.MissionBody): toasts for the missions
        // cleared now, then the close, also when the result has no all-clear entry.
        [Fact]
        public void WithTheRewardWindowOffAResultWithoutAnAllClearEntryStillCloses()
        {
            // The shared battle result is saved here and restored in finally, along with the
            // option values, so later tests see neither change.
            var was = UserStatus.Instance.btlResult.missionProg;
            try
            {
                Config.OptionParameters.Instance.IsShowRewardWin.Value = false;
                var mission = new Dictionary<string, object> { { "mission_id", "m1" }, { "status", 20L }, { "rewards", new List<object>() } };
                // complete is null, so the result has no all-clear entry.
                UserStatus.Instance.btlResult.missionProg = new global::WebApi.Decoder.CommonSingleEndStageOutputDetailType.StageMissionProgressesType(
                    new Dictionary<string, object> { { "missions", new List<object> { mission } }, { "complete", null } });
                bool closed = false;
                // With the window off, create reports the close through its callback before it
                // returns, which the assert right after relies on.
                global::Common.RewardWin.MissionBody.create("t", null, () => closed = true);
                Assert.True(closed);
            }
            finally
            {
                UserStatus.Instance.btlResult.missionProg = was;
                Config.OptionParameters.deleteAll();
                Singleton<Config.OptionParameters>.clear();
            }
        }
    }
}
