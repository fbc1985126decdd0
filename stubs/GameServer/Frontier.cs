// Stand-in for the game server's frontier: the one frontier the story top lists (quest/get_parts' frontieres), its two maps
// (the second the final one), each of three hexes in a row (the start; a battle hex, whose premise is the start; the end, whose
// premise is the battle hex) and the rows of the frontier, its maps, their hexes and the battle's stage (the story battle's
// area, map and wave). The account holds its map and the hexes it has cleared there: a hex is cleared, open once its premise
// hexes are cleared, else locked (the start is cleared from the first). frontier/top answers the frontier with the map's
// hexes, get_stage_info no supporters, start_stage the account's party, end_stage (as the story's end_stage) the hexes a won
// battle changes, occupy_hex (an open hex that is no battle: taken) the same, with the map's clear rewards when it is the end,
// achieve_map (the map cleared, not the final one) the next map with its hexes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public static class Frontier
    {
        public const string Id = "fro_host", Map = "fromap_host", NextMap = "fromap_host_2", Background = "frobg_host", Stage = "frost_host";
        public const long BattleHex = 2, EndHex = 3;

        // The maps in their order, and the hexes of each: id, column, kind (0 plain, 1 enemy), end (1 the start, 2 the end), premise.
        static readonly string[] maps_g = { Map, NextMap };
        static readonly (long id, long x, long type, long term, long premise)[] hexes_g = { (1L, 0L, 0L, 1L, 0L), (BattleHex, 1L, 1L, 0L, 1L), (EndHex, 2L, 0L, 2L, BattleHex) };

        /// <summary>The frontier as the story top and the map's top list it, on the account's map: open, no rewards, no keys held.</summary>
        public static Dictionary<string, object> Entry(User user)
        {
            return Api.map("frontier_id", Id, "map_id", maps_g[user.FrontierMap], "status", 0L, "banner_label", "", "map_clear_rewards", new List<object>(),
                "map_complete_rewards", new List<object>(), "map_items", new List<object> { 0L, 0L, 0L, 0L, 0L, 0L }, "has_trailer", false);
        }

        internal static void addTables()
        {
            Tables.add<MsgPackTable.FrontierTableAccessorBase>("frontier", Id);
            for (int i = 0; i < maps_g.Length; i++)
            {
                // Each map's clear gives one of the material.
                Tables.add<MsgPackTable.Frontier_MapTableAccessorBase>("frontier_map", maps_g[i], "frontierId", (long)StrId.cnv(Id), "bgPrefab", Background, "sortPriority", (long)i,
                    "isFinalMap", i == maps_g.Length - 1, "clearRewardCatalogIds", new List<object> { (long)StrId.cnv(Server.MaterialId) }, "clearRewardCounts", new List<object> { 1L });
                foreach (var h in hexes_g)
                    Tables.add<MsgPackTable.Frontier_HexTableAccessorBase>(maps_g[i] + "_hex", h.id.ToString(), "x", h.x, "hexType", h.type, "terminationHex", h.term,
                        "premiseHex", h.premise == 0 ? new List<object>() : new List<object> { (long)StrId.cnv(h.premise.ToString()) }, "questId", h.type == 1L ? Stage : "");
            }
            Tables.stage("stage_data_frontier", Stage, Tables.AreaScript, "map_host", "wave_host");
        }

        // A hex's status as the account holds it: cleared (4; the start from the first), open (3) once its premise is cleared, else locked (2).
        static long status(User user, (long id, long x, long type, long term, long premise) hex)
        {
            if (hex.term == 1L || user.FrontierCleared.Contains(hex.id)) return 4L;
            return hex.premise == 0 || status(user, hexes_g.First(h => h.id == hex.premise)) == 4L ? 3L : 2L;
        }

        // The hexes as the account holds them (each by its row key's hash, which the game sends back): all, or those a clear of the hex changes.
        static List<object> hexes(User user, long? cleared = null)
        {
            return hexes_g.Where(h => cleared == null || h.id == cleared || h.premise == cleared).Select(h => (object)Api.map("hex_id", (long)StrId.cnv(h.id.ToString()),
                "status", status(user, h), "termination_status", h.term, "effective_buffs", new List<object>())).ToList();
        }

        // Clears the hex (its row key) for the account; the answer's detail of what changed: the hexes, and the map's clear rewards
        // (the material, which the account keeps) when it is the end.
        static Dictionary<string, object> clear(User user, long id, Dictionary<string, object> detail)
        {
            lock (user.FrontierCleared) user.FrontierCleared.Add(id);
            detail["frontier"] = Entry(user);
            detail["modified_hexes"] = hexes(user, id);
            var rewards = new List<object>();
            if (id == EndHex)
            {
                detail["inventory"] = Battle.Given(user.Items, Server.MaterialId, 1L);
                rewards.Add(Api.map("catalog_id", Server.MaterialId, "amount", 1L));
            }
            detail["map_clear_rewards"] = rewards;
            detail["map_complete_rewards"] = new List<object>();
            return detail;
        }

        /// <summary>The result for a frontier path, or null when the path is not one.</summary>
        public static Dictionary<string, object> Answer(string path, Dictionary<string, object> param, User user, Func<Dictionary<string, object>> property)
        {
            switch (path)
            {
                case "api/v2/frontier/top":
                    return Api.map("frontier", Entry(user), "hexes", hexes(user), "accum_bonus", Api.map("current_point", 0L, "need_point", 100L, "pattern_code", 0L));
                case "api/v2/frontier/get_stage_info":
                    return Api.map("advantage_units", new List<object>(), "supporters", new List<object>());
                case "api/v2/frontier/start_stage":
                    return Api.map("status", 0L, "detail", Api.map("game_id", Guid.NewGuid().ToString("N"), "party", user.Party.Where(u => (long)u["slot"] >= 0).ToList<object>(),
                        "drop_plan", new List<object>()));
                case "api/v2/frontier/end_stage":
                    // A battle won clears the map's open battle hex and opens the next; the rewards are the story's.
                    var end = Battle.Answer("api/v2/singlequest/end_stage", param, user.Party, property);
                    var detail = (Dictionary<string, object>)end["detail"];
                    var battle = hexes_g.Where(h => h.type == 1L && status(user, h) == 3L).Select(h => (long?)h.id).FirstOrDefault();
                    if (Convert.ToBoolean(param["is_win"]) && battle != null)
                    {
                        clear(user, battle.Value, detail);
                        return end;
                    }
                    detail["frontier"] = Entry(user);
                    detail["modified_hexes"] = new List<object>();
                    detail["map_clear_rewards"] = new List<object>();
                    detail["map_complete_rewards"] = new List<object>();
                    return end;
                case "api/v2/frontier/occupy_hex":
                {
                    // An open hex that is no battle is taken (a battle hex is cleared by its battle); else status 1, nothing changed.
                    var hex = hexes_g.FirstOrDefault(h => StrId.cnv(h.id.ToString()) == Convert.ToInt64(param["hex_id"]));
                    if (hex.id == 0 || hex.type == 1L || status(user, hex) != 3L) return Api.map("status", 1L);
                    var taken = Api.map("clear_rewards", new List<object>(), "inventory", Battle.Inventory(), "resource", property()["resource"], "accum_bonus", Api.map("current_point", 0L, "need_point", 100L, "pattern_code", 0L));
                    return Api.map("status", 0L, "detail", clear(user, hex.id, taken));
                }
                case "api/v2/frontier/achieve_map":
                    // The map cleared (its end hex) and not the final one: the account moves on to the next, none of its hexes cleared.
                    lock (user.FrontierCleared)
                    {
                        if (!user.FrontierCleared.Contains(EndHex) || user.FrontierMap == maps_g.Length - 1) return Api.map("status", 1L);
                        user.FrontierMap++;
                        user.FrontierCleared.Clear();
                    }
                    return Api.map("status", 0L, "detail", Api.map("frontier", Entry(user), "hexes", hexes(user)));
                default:
                    return null;
            }
        }
    }
}
