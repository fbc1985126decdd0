/*
 * Tests the mission row against tables written to disk. The constructor packs a message table and
 * a daily mission table as JSON at TableAccessor's file paths, then clears the accessor singletons
 * so they reload. Server records are built straight from a field dictionary. The test checks that
 * a row takes its name and description from the message table, its goal and reward from the
 * mission table, and its progress from the record. It also checks that reset with a later record
 * changes the status, flags a refresh and keeps isNew from the first row.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Common.MissionWin;
using Xunit;
using MissionRow = Common.MissionWin.OfbHolder.ElemInfo;
using Missions = WebApi.Decoder.Api.Dailymission.GetMissions.ResultType.MissionsType;

namespace Game.Tests.UI
{
    // Common.MissionWin.OfbHolder.ElemInfo: a mission row joins the server's record with the daily
    // mission table (reward, goal, name, text of its category); a later record changes only the status.
    [Collection("Engine")]
    public class MissionRowTests : System.IDisposable
    {
        static void table(string name, Dictionary<object, object> rows)
        {
            // Each table file holds a single dictionary keyed by the table's own name.
            File.WriteAllBytes(TableAccessor.getFilePath(name + ".json"),
                new JsonTablePacker().Pack(new Dictionary<object, object> { { name, rows } }));
        }

        static Missions record(long status)
        {
            return new Missions(new Dictionary<string, object> {
                { "mission_id", "m1" }, { "mission_number", 2L }, { "progression_rate", 3L },
                { "reward_status", status }, { "start_at", 100L }, { "end_at", 200L },
            });
        }

        public MissionRowTests()
        {
            table("system_message", new Dictionary<object, object> {
                { "MSN_MSG_RECYCLED", new Dictionary<object, object> { { 2395922670u, "Recycle {0} times" } } },
                { "MSN_NAME_M1", new Dictionary<object, object> { { 2395922670u, "Daily recycling" } } },
            });
            table("daily_mission", new Dictionary<object, object> {
                { "m1", new Dictionary<object, object> {
                    { 1579384326u, "MSN_NAME_M1" }, { 997998048u, 5L }, { 4282576858u, new List<object> { "item_a" } },
                    { 3613806940u, new List<object> { 3L } }, { 105650625u, 20L }, { 1244418545u, 7L },
                } },
            });
            // Clearing both singletons drops anything loaded by earlier tests; only the message
            // accessor is created again here.
            Singleton<MessageTableAccessor>.clear();
            Singleton<Daily_MissionTableAccessor>.clear();
            Singleton<MessageTableAccessor>.create();
        }

        /// <summary>
        /// Clears the singletons again so later tests do not see these test tables.
        /// </summary>
        public void Dispose()
        {
            Singleton<MessageTableAccessor>.clear();
            Singleton<Daily_MissionTableAccessor>.clear();
        }

        [Fact]
        public void RowJoinsTheRecordWithTheTableAndTakesLaterStatuses()
        {
            var row = new MissionRow(record(0), isNew: true);
            Assert.Equal("Daily recycling", row.name);
            // The message "Recycle {0} times" is filled with the row's goal of 5.
            Assert.Equal("Recycle 5 times", row.desc);
            // The progress comes from the record's progression_rate of 3.
            Assert.Equal(3, row.progress);
            Assert.Equal(5, row.goal);
            Assert.Equal(3u, row.amount);
            Assert.Equal("item_a".cnv(), row.CatId);
            Assert.Equal((ushort)7, row.sortPriority);
            Assert.Equal(MissionTab.MissionRewardStatus.Re_ward, row.RewardStatus);

            row.NeedRefresh = false;
            // The later row is built without isNew, yet the row stays new after reset; status 2
            // reads as Recieved.
            row.reset(new MissionRow(record(2)));
            Assert.Equal(MissionTab.MissionRewardStatus.Recieved, row.RewardStatus);
            Assert.True(row.NeedRefresh);
            Assert.True(row.isNew);
        }
    }
}
