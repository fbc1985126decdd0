// Stand-in for the game server's record of what an account holds beyond its party's starter (Server.Starter): a new
// account also gets a second character in no party slot, with gear of its own, a spare weapon and a spare equipment piece
// that nobody wears, materials, gold and free gems (given, never bought); unit/modify puts gear on a character; and the
// rows of the second character and its actress.
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public sealed partial class Server
    {
        /// <summary>The account's weapons and equipment that no character wears (user/get_property sends them with the characters').</summary>
        public List<object> SpareWeapons { get; } = new List<object>();
        public List<object> SpareEquipments { get; } = new List<object>();

        /// <summary>The account's items (item id → amount) and its gold and free gems.</summary>
        public Dictionary<string, long> Items { get; } = new Dictionary<string, long>();
        public Dictionary<string, long> Resource { get; } = new Dictionary<string, long> { { "gem", 0L }, { "gold", 0L } };

        public const string SecondId = "chara_002", SecondActressId = "actress_002", MaterialId = "material_001";

        /// <summary>What account create gives beyond the starter: the second character (slot -1: in no party), its gear numbered after
        /// the starter's (3 and 4), the spare long weapon and arm equipment (5), ten materials, gold and free gems.</summary>
        public void GiveNewHoldings()
        {
            var second = Starter();
            second["slot"] = -1L;
            var unit = (Dictionary<string, object>)second["unit"];
            unit["unit_id"] = SecondId;
            foreach (var k in new[] { "combat_weapon_number", "shooting_weapon_number", "arm_number", "leg_number" }) unit[k] = (long)unit[k] + 2;
            foreach (var kind in new[] { "weapon", "equipment" })
                foreach (Dictionary<string, object> g in (List<object>)second[kind + "s"])
                {
                    g[kind + "_number"] = (long)g[kind + "_number"] + 2;
                    g["equipped_unit_id"] = SecondId;
                }
            lock (Party) Party.Add(second);
            var spare = (Dictionary<string, object>)Starter();
            SpareWeapons.Add(spareOf((Dictionary<string, object>)((List<object>)spare["weapons"])[1], "weapon"));
            SpareEquipments.Add(spareOf((Dictionary<string, object>)((List<object>)spare["equipments"])[0], "equipment"));
            Items[MaterialId] = 10;
            Resource["gold"] = 100000;
            Resource["gem"] = 3000;
        }

        static object spareOf(Dictionary<string, object> gear, string kind)
        {
            gear[kind + "_number"] = 5L;
            gear["equipped_unit_id"] = string.Empty;
            return gear;
        }

        /// <summary>The result for a holdings' path, or null when the path is not one.</summary>
        internal Dictionary<string, object> AnswerHoldings(string path, Dictionary<string, object> param)
        {
            switch (path)
            {
                case "api/v2/unit/modify":
                    modifyUnit(param);
                    return Api.map();
                default:
                    return null;
            }
        }

        // unit/modify: the character wears the gear and costume named; the gear it wore and no longer names becomes spare.
        internal void modifyUnit(Dictionary<string, object> param)
        {
            lock (Party)
            {
                var id = (string)param["unit_id"];
                var entry = Party.First(m => (string)((Dictionary<string, object>)m["unit"])["unit_id"] == id);
                var unit = (Dictionary<string, object>)entry["unit"];
                foreach (var k in new[] { "combat_weapon_number", "shooting_weapon_number", "arm_number", "leg_number", "costume_id" }) unit[k] = param[k];
                wear(entry, "weapon", SpareWeapons, (long)unit["combat_weapon_number"], (long)unit["shooting_weapon_number"]);
                wear(entry, "equipment", SpareEquipments, (long)unit["arm_number"], (long)unit["leg_number"]);
            }
        }

        void wear(Dictionary<string, object> entry, string kind, List<object> spare, params long[] numbers)
        {
            var all = Party.SelectMany(m => (List<object>)m[kind + "s"]).Concat(spare).Cast<Dictionary<string, object>>().ToList();
            var worn = all.Where(g => numbers.Contains((long)g[kind + "_number"])).ToList();
            var off = ((List<object>)entry[kind + "s"]).Cast<Dictionary<string, object>>().Except(worn).ToList();
            foreach (var m in Party) ((List<object>)m[kind + "s"]).RemoveAll(g => worn.Contains(g));
            spare.RemoveAll(g => worn.Contains(g));
            foreach (var g in off) g["equipped_unit_id"] = string.Empty;
            foreach (var g in worn) g["equipped_unit_id"] = ((Dictionary<string, object>)entry["unit"])["unit_id"];
            ((List<object>)entry[kind + "s"]).RemoveAll(g => off.Contains(g));
            ((List<object>)entry[kind + "s"]).AddRange(worn);
            spare.AddRange(off);
        }
    }

    public static partial class Tables
    {
        // The second character: the starter's rows under its own id, with an actress of its own (the party takes one character an actress).
        static void addHoldings()
        {
            foreach (var t in new[] { "catalog", "chara_base" }) tables_g[t][Server.SecondId] = new Dictionary<string, object>(tables_g[t][Server.StarterId]) { ["id"] = Server.SecondId };
            tables_g["chara_base"][Server.SecondId]["actressId"] = (long)StrId.cnv(Server.SecondActressId);
            // The spare pieces' sale prices in gold (a guess: no price is in the tree).
            foreach (var (id, gold) in new[] { ("weplong_001", 500L), ("eqarm_001", 300L) })
            {
                tables_g["catalog"][id]["sellPriceIds"] = ids("gold");
                tables_g["catalog"][id]["sellPriceAmounts"] = new List<object> { gold };
            }
            tables_g["actress"][Server.SecondActressId] = new Dictionary<string, object>(tables_g["actress"][Lab.StarterActressId]) { ["id"] = Server.SecondActressId };
            // The material item the account holds (the item lists read each held item's row).
            add<MsgPackTable.CatalogTableAccessorBase>("catalog", Server.MaterialId, "type", (long)CatalogTableAccessor.Category.Material);
        }
    }
}
