// Stand-in for the game server's bingo (home/top's bingo_info, home/bingo): one card of three by three cells, each a mission to
// hold as many characters as its position (the account's party counts), for a week from the server's start. Opening the card
// receives the cells reached since: each gives a material; its lines give nothing (the card's row names no prize).
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public static partial class Home
    {
        public const string BingoCard = "bingo_card_001", BingoMissions = "bingo_card_001_mission", BingoCategory = "bingo_chara_count";
        internal const int BingoCells = 9;

        /// <summary>The bingo home/top names: the card's cells received so far.</summary>
        public static Dictionary<string, object> BingoInfo(User user)
        {
            lock (user.Items) return Api.map("bingo_id", 1L, "end_at", bannerEnd_g, "achieved_mission_count", (long)user.BingoReceived.Count);
        }

        // home/bingo: the cells reached and not yet received are received (their materials held), the card with each cell's status.
        static Dictionary<string, object> bingo(User user, List<Dictionary<string, object>> party, Func<Dictionary<string, object>> property)
        {
            var count = (long)party.Count;
            var rewards = new List<object>();
            foreach (var position in Enumerable.Range(1, BingoCells).Select(p => (long)p).Where(p => p <= count && user.BingoReceived.Add(p)))
            {
                user.Items[Server.MaterialId] = held(user, Server.MaterialId) + 1;
                rewards.Add(Api.map("position", position, "rewards", new List<object> { Api.map("catalog_id", Server.MaterialId, "amount", 1L) }));
            }
            var missions = Enumerable.Range(1, BingoCells).Select(p => (object)Api.map("position", (long)p, "mission_status", user.BingoReceived.Contains(p) ? 2L : 0L,
                "progression_value", Math.Min(count, p), "progression_rate", Math.Min(count, p) * 100 / p)).ToList();
            return Api.map("status", 0L, "detail", Api.map("bingo_card", Api.map("card_id", BingoCard, "card_count", 1L, "card_order", 1L, "end_at", bannerEnd_g,
                "missions", missions), "inventory", inventory(user), "resource", property()["resource"], "mission_rewards", rewards, "line_rewards", new List<object>()));
        }
    }

    public static partial class Tables
    {
        static void addBingo()
        {
            add<MsgPackTable.Bingo_CardTableAccessorBase>("bingo_card", Home.BingoCard, "cardMission", Home.BingoMissions, "cardSize", 3.0);
            for (var p = 1; p <= Home.BingoCells; p++)
                add<MsgPackTable.Bingo_Card_MissionTableAccessorBase>(Home.BingoMissions, p.ToString(), "categoryId", (long)StrId.cnv(Home.BingoCategory),
                    "values", new List<object> { p.ToString() }, "catalogIds", new List<object> { (long)StrId.cnv(Server.MaterialId) }, "counts", new List<object> { 1L });
            add<MsgPackTable.Bingo_Mission_CategoryTableAccessorBase>("bingo_mission_category", Home.BingoCategory);
        }
    }
}
