// Stand-in for the game server's part in the laboratory and the armament top: the tutorial flags that open the laboratory
// and its sub-pages to a user past the tutorial (their rows in the tutorial flag table, and the flags each user's progress
// reports as set), the starter's actress, and the table rows those pages read. The pages read the account through
// user/get_property and the scenarios through scenario/get_list (Holdings.cs); their own endpoints (sale, favourite, strengthen,
// remodel, inheritance, memoca slots) act on the account's gear (Holdings.cs).
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    static class Lab
    {
        // The laboratory's unlocks and their first-visit guides, all done at the tutorial's end (Api.MainStep): key → flag id.
        internal static readonly string[] flags_g = { "labo_top_unlock", "labo_top_welcome", "labo_inheri_unlock", "labo_inheri_guide", "labo_mmc_unlock", "labo_mmc_guide" };

        // The starter character's actress (the scenario list shows the actress's points and scenarios).
        public const string StarterActressId = "actress_001";

        public const string RecipeId = "recipe_weplong_001";

        /// <summary>The actresses of the account's characters (the starter's, the second character's), with no points.</summary>
        public static List<object> Actresses(IEnumerable<string> units)
        {
            return units.Select(u => (object)Api.map("actress_id", ActressOf(u), "actress_point", 0L, "favorite_time", 0L, "love_point", 0L)).ToList();
        }

        /// <summary>A character's actress (chara_base's actressId).</summary>
        public static string ActressOf(string unit) => unit == Server.SecondId ? Server.SecondActressId : StarterActressId;

        /// <summary>
        /// The result for a laboratory path, or null when the path is not one: a sale takes the spare gear named (worn gear
        /// stays: the page refuses it) for the catalog's sale price in gold; a favourite mark is kept on the piece.
        /// </summary>
        public static Dictionary<string, object> Answer(string path, Dictionary<string, object> param, User user, Func<Dictionary<string, object>> property)
        {
            switch (path)
            {
                case "api/v2/armament/sell":
                    var lost = new Dictionary<string, List<object>>();
                    lock (user.Party)
                        foreach (var (kind, spare) in new[] { ("weapon", user.SpareWeapons), ("equipment", user.SpareEquipments) })
                        {
                            var numbers = ((List<object>)param[kind + "_numbers"]).Select(Convert.ToInt64).ToList();
                            var sold = spare.Cast<Dictionary<string, object>>().Where(g => numbers.Contains((long)g[kind + "_number"])).ToList();
                            spare.RemoveAll(g => sold.Contains(g));
                            user.Resource["gold"] += sold.Sum(g => (long)((List<object>)Tables.Row("catalog", (string)g[kind + "_id"])["sellPriceAmounts"])[0]);
                            lost[kind] = sold.Select(g => g[kind + "_number"]).ToList();
                        }
                    return Api.map("inventory", Battle.Inventory(), "resource", property()["resource"], "lost_weapon_numbers", lost["weapon"],
                        "lost_equipment_numbers", lost["equipment"]);
                case "api/v2/armament/enhance":
                    // The gold given buys levels one by one at the cost table's price for the piece's rarity, up to its level cap.
                    var which = param.ContainsKey("weapon_number") ? "weapon" : "equipment";
                    var gold = Convert.ToInt64(param["gold"]);
                    Dictionary<string, object> piece, before;
                    var resourceBefore = property()["resource"];
                    lock (user.Party)
                    {
                        piece = gear(property(), which, Convert.ToInt64(param[which + "_number"]));
                        before = new Dictionary<string, object>(piece);
                        var id = (string)piece[which + "_id"];
                        var maxLv = (long)Tables.Row(which + "_base", id)["maxLv"];
                        var costs = costsOf(which, id);
                        for (long lv = (long)piece["level"], cost; lv < maxLv && costs.ContainsKey(lv.ToString()) && (cost = (long)costs[lv.ToString()]["cost"]) <= gold; lv++)
                        {
                            gold -= cost;
                            user.Resource["gold"] -= cost;
                            piece["level"] = lv + 1;
                        }
                    }
                    return Api.map("before", Api.map(which, before, "resource", resourceBefore), "after", Api.map(which, piece, "resource", property()["resource"]),
                        "inventory", Battle.Inventory(), "inventory2", Battle.Inventory());
                case "api/v2/armament/remodel":
                    // The recipe's materials are taken and the piece becomes its remodel, under its own number, at level 1 unless the recipe takes the level over.
                    var kindR = Convert.ToInt64(param["base_weapon_number"]) != 0 ? "weapon" : "equipment";
                    var recipe = Tables.Row(kindR + "_recipe", (string)param["recipe_id"]);
                    var inventory = Battle.Inventory();
                    lock (user.Party)
                    {
                        piece = gear(property(), kindR, Convert.ToInt64(param["base_" + kindR + "_number"]));
                        before = new Dictionary<string, object>(piece);
                        var amounts = (List<object>)recipe["materialAmounts"];
                        inventory["items"] = ((List<object>)recipe["materialIds"]).Select((m, i) =>
                        {
                            var item = user.Items.Keys.Single(k => StrId.cnv(k) == Convert.ToUInt32(m));
                            user.Items[item] -= Convert.ToInt64(amounts[i]);
                            return (object)Api.map("item_id", item, "amount", user.Items[item]);
                        }).ToList();
                        piece[kindR + "_id"] = Tables.Rows("catalog").Keys.Single(k => StrId.cnv(k) == Convert.ToUInt32(recipe["remodelId"]));
                        if (Convert.ToInt64(recipe["isTakeOverLevel"]) == 0) piece["level"] = 1L;
                    }
                    return Api.map("before", Api.map(kindR, before), "after", Api.map(kindR, piece), "inventory", inventory);
                case "api/v2/armament/inheritance":
                    // The materials (spare pieces) are taken; the base gains their worth in exp (each one's material exp and what its levels
                    // cost, times the material rate) and levels up by its cost table as far as that goes, up to its cap.
                    var kindI = Convert.ToInt64(param["base_weapon_number"]) != 0 ? "weapon" : "equipment";
                    var used = new Dictionary<string, List<object>>();
                    lock (user.Party)
                    {
                        piece = gear(property(), kindI, Convert.ToInt64(param["base_" + kindI + "_number"]));
                        before = new Dictionary<string, object>(piece);
                        var rate = Tables.Rows("defines").TryGetValue("materialExpRate", out var r) ? Convert.ToDouble(r["value"]) : 0.0;
                        var exp = (long)piece["exp"];
                        foreach (var (kind, spare) in new[] { ("weapon", user.SpareWeapons), ("equipment", user.SpareEquipments) })
                        {
                            var numbers = ((List<object>)param[kind + "_numbers"]).Select(Convert.ToInt64).ToList();
                            var materials = spare.Cast<Dictionary<string, object>>().Where(g => numbers.Contains((long)g[kind + "_number"])).ToList();
                            spare.RemoveAll(g => materials.Contains(g));
                            foreach (var g in materials)
                            {
                                var costs = costsOf(kind, (string)g[kind + "_id"]);
                                var spent = Enumerable.Range(1, (int)(long)g["level"] - 1).Sum(l => costs.TryGetValue(l.ToString(), out var c) ? (long)c["cost"] : 0L) + (long)g["exp"];
                                exp += Convert.ToInt64(Tables.Row(kind + "_base", (string)g[kind + "_id"])["materialExp"]) + (long)Math.Floor(spent * rate);
                            }
                            used[kind] = materials.Select(g => g[kind + "_number"]).ToList();
                        }
                        var baseCosts = costsOf(kindI, (string)piece[kindI + "_id"]);
                        var cap = Convert.ToInt64(Tables.Row(kindI + "_base", (string)piece[kindI + "_id"])["maxLv"]);
                        var lv = (long)piece["level"];
                        for (; lv < cap && baseCosts.TryGetValue(lv.ToString(), out var c) && exp >= (long)c["cost"]; lv++) exp -= (long)c["cost"];
                        piece["level"] = lv;
                        piece["exp"] = lv < cap ? exp : 0L;
                    }
                    return Api.map("before", Api.map(kindI, before), "after", Api.map(kindI, piece), "lost_weapon_numbers", used["weapon"],
                        "lost_equipment_numbers", used["equipment"]);
                case "api/v2/armament/set_memoca_slot":
                    // The memoca named goes into the piece's slot, one taken from those held; the one it replaces is held again.
                    var kindM = param.ContainsKey("weapon_number") ? "weapon" : "equipment";
                    Dictionary<string, object> held;
                    lock (user.Party)
                    {
                        piece = gear(property(), kindM, Convert.ToInt64(param[kindM + "_number"]));
                        var slots = (List<object>)piece["memoca_slots"];
                        before = Api.map(kindM, new Dictionary<string, object>(piece) { ["memoca_slots"] = new List<object>(slots) }, "memocas", property()["memocas"]);
                        var slot = Convert.ToInt32(param["slot_index"]);
                        if ((string)slots[slot] != Server.NoMemoca) user.Memocas[(string)slots[slot]]++;
                        user.Memocas[(string)param["memoca_id"]]--;
                        slots[slot] = param["memoca_id"];
                        held = Api.map(kindM, piece, "memocas", property()["memocas"]);
                    }
                    return Api.map("before", before, "after", held);
                case "api/v2/armament/set_favorite":
                    var kindOf = param.ContainsKey("weapon_number") ? "weapon" : "equipment";
                    lock (user.Party) gear(property(), kindOf, Convert.ToInt64(param[kindOf + "_number"]))["is_favorite"] = param["is_favorite"];
                    return Api.map();
                default:
                    return null;
            }
        }

        // The cost table of a piece's rarity: level → the cost of its level-up.
        static Dictionary<string, Dictionary<string, object>> costsOf(string kind, string id) => Tables.Rows(kind + "_cost_rarity_" + Tables.Row("catalog", id)["rare"]);

        // The account's piece of that kind and number (user/get_property's list holds the pieces themselves).
        static Dictionary<string, object> gear(Dictionary<string, object> property, string kind, long number)
        {
            return ((List<object>)property[kind + "s"]).Cast<Dictionary<string, object>>().Single(g => (long)g[kind + "_number"] == number);
        }

        /// <summary>The flag ids the user's tutorial progress reports as set.</summary>
        public static List<object> Flags()
        {
            return flags_g.Select((f, i) => (object)(long)(i + 1)).ToList();
        }
    }

    public static partial class Tables
    {
        /// <summary>A table's row as the asset host serves it.</summary>
        internal static Dictionary<string, object> Row(string table, string id) => tables_g[table][id];
        internal static Dictionary<string, Dictionary<string, object>> Rows(string table) => tables_g.ContainsKey(table) ? tables_g[table] : new Dictionary<string, Dictionary<string, object>>();

        /// <summary>
        /// The flags' rows in the tutorial flag table (kept on the server); the strengthen and remodel recipes, none; the sort
        /// settings of the laboratory's armament lists (each sub-page, each tab), of the scenario list and of the choice window's memocas: the default order, no filter;
        /// the starter's actress, in its character's row and its own (the image colour the scenario list tints with: white); the remodel list's tips.
        /// </summary>
        static void addLab()
        {
            // (The remodel window reads the pieces' comparisons, evolution phases and skills, inheritance's last window the pieces locked at events: none.)
            foreach (var t in new[] { "equipment_recipe", "evo_compare", "weapon_evo_phase", "weapon_skills", "auto_lock_armaments" }) tables_g[t] = new Dictionary<string, Dictionary<string, object>>();
            // The spare long weapon's one remodel (a guess: no recipe is in the tree): five materials make it weplong_002, its own rows those of weplong_001.
            rows<MsgPackTable.Weapon_RecipeTableAccessorBase>("weapon_recipe", (Lab.RecipeId, new object[] { "catalogId", (long)StrId.cnv("weplong_001"),
                "remodelId", (long)StrId.cnv("weplong_002"), "materialIds", ids(Server.MaterialId), "materialAmounts", new List<object> { 5.0 } }));
            tables_g["chara_base"][Server.StarterId]["actressId"] = (long)StrId.cnv(Lab.StarterActressId);
            // A worn piece's wearer is shown with its rarity in stars: the first letter of this message, once a rarity.
            rows<MsgPackTable.System_MessageTableAccessorBase>("system_message", ("P_LAB_MSG_STAR", new object[] { "jp", "★" }));
            rows<MsgPackTable.ActressTableAccessorBase>("actress", (Lab.StarterActressId, new object[] { "imageColor", new List<object> { 255L, 255L, 255L } }));
            var sorts = from page in new[] { "STRENGTEHN", "REMODEL", "INHERITANCE", "MEMOCA", "SALE" }
                        from tab in new[] { "LWEAPON", "SWEAPON", "EQUIPA", "EQUIPL" }
                        select "SORT_LAB_" + page + "_" + tab;
            foreach (var k in sorts.Concat(new[] { "SORT_SCENARIO_CHARA", "SORT_SELECT_MEMOCA" })) tables_g["sort_scene"][k] = sort(k, ids());
            // The memoca a new account holds (User.Memocas): its catalog and memoca rows.
            rows<MsgPackTable.CatalogTableAccessorBase>("catalog", (Server.MemocaId, new object[] { "type", 120L, "icon", "icon_" + Server.MemocaId + ".unity3d" }));
            rows<MsgPackTable.MemocaTableAccessorBase>("memoca", (Server.MemocaId, new object[0]));
            tables_g["tutorial_flag"] = Lab.flags_g.Select((f, i) => new { f, i }).ToDictionary(x => x.f, x => Api.map("id", x.f, "flagId", (long)(x.i + 1), "onServer", true));
            // The remodel list's tips, one page, shown until seen (their flag is not among the user's).
            tables_g["tutorial_flag"]["tips_GUIDE_REMODEL"] = Api.map("id", "tips_GUIDE_REMODEL", "flagId", (long)(Lab.flags_g.Length + 1), "onServer", true);
            rows<MsgPackTable.Tutorial_TipsTableAccessorBase>("tutorial_tips", ("tutorial_tips_GUIDE_REMODEL", new object[] { "texName", new List<object> { "tips_guide_remodel" },
                "tutorialFlagId", (long)PMath.CRC32.compute("tips_GUIDE_REMODEL") }));
        }
    }
}
