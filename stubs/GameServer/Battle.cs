// Stand-in for the game server's quest battle endpoints: a solo stage starts with a new game id and the user's party
// (the units the server holds for the account) and no drops planned, and is retried with none; it ends won with a chest of
// the material for each enemy destroyed (the account keeps them), lost with nothing gained.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    static class Battle
    {
        /// <summary>
        /// The result for a battle's path, or null when the path is not a battle's.
        /// </summary>
        public static Dictionary<string, object> Answer(string path, Dictionary<string, object> param, List<Dictionary<string, object>> party, Func<Dictionary<string, object>> property,
            Dictionary<string, long> items = null)
        {
            switch (path)
            {
                case "api/v2/singlequest/start_stage":
                    return Api.map("status", 0L, "detail", Api.map("game_id", System.Guid.NewGuid().ToString("N"), "quest_type", param["quest_type"],
                        "section_id", param["section_id"], "level", param["level"], "party_number", param["party_number"], "support_type", 2L,
                        "party", party.Where(u => (long)u["slot"] >= 0).ToList<object>(), "drop_plan", new List<object>(), "modified_sections", new List<object>()));
                case "api/v2/singlequest/retry_stage":
                    // The stage again from its start, with no drops planned, as at its start.
                    return Api.map("status", 0L, "detail", Api.map("drop_plan", new List<object>()));
                case "api/v2/singlequest/end_stage":
                    // No rewards are held: the basic rewards are nothing. A won battle's treasure is a bronze chest (type 1) of the
                    // material for each enemy destroyed, which the account keeps (the items given); a lost one gains nothing. The
                    // defeats list every unit of each wave that came in: one that left alive keeps destroy mode 1 (Exit).
                    var before = account(property());
                    var inventory = Inventory();
                    var treasures = new List<object>();
                    var defeated = items != null && true.Equals(param["is_win"]) ? ((List<object>)param["defeats"]).Count(destroyed) : 0;
                    if (defeated > 0)
                    {
                        inventory = Given(items, Server.MaterialId, defeated);
                        treasures.Add(Api.map("catalog_id", Server.MaterialId, "amount", (long)defeated, "treasure_type", 1L, "advantage_unit_id", ""));
                    }
                    return Api.map("detail", Api.map("before", before, "after", account(property()), "inventory", inventory,
                        "basic_rewards", Api.map("user_exp", 0L, "user_multi_exp", 0L, "unit_exp", 0L, "gold", 0L, "energy", 0L, "converted_energy", 0L, "actress_point", 0L),
                        "treasures", treasures, "clear_rewards", new List<object>(), "complete_rewards", new List<object>(),
                        "actress_point_reward_ids", new List<object>(), "actress_point_rewards", new List<object>(), "stage_missions", new List<object>(), "modified_sections", new List<object>(),
                        "follow_forecast", 0L));
                default:
                    return null;
            }
        }

        // A unit of the battle's defeats that was destroyed: shot down (destroy mode 0, Normal) or with its parent (3, Child).
        static bool destroyed(object defeat)
        {
            var mode = Convert.ToInt64(((Dictionary<string, object>)defeat)["destroy_mode"]);
            return mode == 0 || mode == 3;
        }

        // The account as a battle's result shows it, before and after.
        static Dictionary<string, object> account(Dictionary<string, object> p)
        {
            return Api.map("profile", p["profile"], "resource", p["resource"], "max_resource", p["max_resource"], "capacities", p["capacities"],
                "actresses", p["actresses"], "units", p["units"]);
        }

        /// <summary>What an action adds to the inventory when it adds nothing: each list empty.</summary>
        public static Dictionary<string, object> Inventory()
        {
            var inventory = Api.map();
            foreach (var list in new[] { "achievements", "actresses", "equipments", "expiration_items", "items", "memocas", "offerboards", "units",
                "user_festas", "weapons", "accessories", "costumes" })
                inventory[list] = new List<object>();
            return inventory;
        }

        /// <summary>What giving the account an amount of an item adds to the inventory: the item at its new amount, which the account keeps.</summary>
        public static Dictionary<string, object> Given(Dictionary<string, long> items, string id, long amount)
        {
            var inventory = Inventory();
            lock (items)
            {
                items.TryGetValue(id, out var held);
                items[id] = held + amount;
                inventory["items"] = new List<object> { Api.map("item_id", id, "amount", held + amount) };
            }
            return inventory;
        }
    }
}
