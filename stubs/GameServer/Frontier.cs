// Stand-in for the game server's frontier: the one frontier the story top lists (quest/get_parts' frontieres), its map of
// three hexes in a row (the start, cleared; a battle, open; the end, locked until the battle is won) and the rows of the
// frontier, its map, the map's hexes and the battle's stage (the story battle's area, map and wave); frontier/top answers
// the frontier with its hexes as the account holds them, get_stage_info no supporters, start_stage the account's party,
// end_stage (as the story's end_stage) the hexes a won battle changes, which the account keeps.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public static class Frontier
    {
        public const string Id = "fro_host", Map = "fromap_host", Background = "frobg_host", Stage = "frost_host";
        public const long BattleHex = 2, EndHex = 3;

        /// <summary>The frontier as the story top and the map's top list it: open, no rewards, no keys held.</summary>
        public static Dictionary<string, object> Entry()
        {
            return Api.map("frontier_id", Id, "map_id", Map, "status", 0L, "banner_label", "", "map_clear_rewards", new List<object>(),
                "map_complete_rewards", new List<object>(), "map_items", new List<object> { 0L, 0L, 0L, 0L, 0L, 0L }, "has_trailer", false);
        }

        internal static void addTables()
        {
            Tables.add<MsgPackTable.FrontierTableAccessorBase>("frontier", Id);
            Tables.add<MsgPackTable.Frontier_MapTableAccessorBase>("frontier_map", Map, "frontierId", (long)StrId.cnv(Id), "bgPrefab", Background);
            // The hexes: id, column, kind (0 plain, 1 enemy) and end (1 the start, 2 the end).
            foreach (var (id, x, type, term) in new[] { (1L, 0L, 0L, 1L), (BattleHex, 1L, 1L, 0L), (EndHex, 2L, 0L, 2L) })
                Tables.add<MsgPackTable.Frontier_HexTableAccessorBase>(Map + "_hex", id.ToString(), "x", x, "hexType", type, "terminationHex", term, "questId", type == 1L ? Stage : "");
            Tables.stage("stage_data_frontier", Stage, Tables.AreaScript, "map_host", "wave_host");
        }

        // The hexes as the account holds them (each by its row key's hash, which the game sends back): the start cleared (4),
        // the battle open (3) until won, the end locked (2) until then.
        static List<object> hexes(User user, params long[] ids)
        {
            bool won = user.FrontierCleared.Contains(BattleHex);
            var status = new Dictionary<long, long> { { 1L, 4L }, { BattleHex, won ? 4L : 3L }, { EndHex, won ? 3L : 2L } };
            return ids.Select(id => (object)Api.map("hex_id", (long)StrId.cnv(id.ToString()), "status", status[id], "termination_status", id == 1L ? 1L : id == EndHex ? 2L : 0L,
                "effective_buffs", new List<object>())).ToList();
        }

        /// <summary>The result for a frontier path, or null when the path is not one.</summary>
        public static Dictionary<string, object> Answer(string path, Dictionary<string, object> param, User user, Func<Dictionary<string, object>> property)
        {
            switch (path)
            {
                case "api/v2/frontier/top":
                    return Api.map("frontier", Entry(), "hexes", hexes(user, 1L, BattleHex, EndHex), "accum_bonus", Api.map("current_point", 0L, "need_point", 100L, "pattern_code", 0L));
                case "api/v2/frontier/get_stage_info":
                    return Api.map("advantage_units", new List<object>(), "supporters", new List<object>());
                case "api/v2/frontier/start_stage":
                    return Api.map("status", 0L, "detail", Api.map("game_id", Guid.NewGuid().ToString("N"), "party", user.Party.Where(u => (long)u["slot"] >= 0).ToList<object>(),
                        "drop_plan", new List<object>()));
                case "api/v2/frontier/end_stage":
                    // A battle won clears its hex and opens the next; the rewards are the story's: nothing.
                    var won = Convert.ToBoolean(param["is_win"]);
                    if (won) user.FrontierCleared.Add(BattleHex);
                    var end = Battle.Answer("api/v2/singlequest/end_stage", param, user.Party, property);
                    var detail = (Dictionary<string, object>)end["detail"];
                    detail["frontier"] = Entry();
                    detail["modified_hexes"] = won ? hexes(user, BattleHex, EndHex) : new List<object>();
                    detail["map_clear_rewards"] = new List<object>();
                    detail["map_complete_rewards"] = new List<object>();
                    return end;
                default:
                    return null;
            }
        }
    }
}
