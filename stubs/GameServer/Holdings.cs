// Stand-in for the game server's record of what an account holds beyond its party's starter (Server.Starter): a new
// account also gets a second character in no party slot, with gear of its own, a spare weapon and a spare equipment piece
// that nobody wears, materials, a memoca, gold and free gems (given, never bought); unit/modify puts gear on a character; and the
// rows of the second character and its actress.
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public sealed partial class Server
    {
        public const string SecondId = "chara_002", SecondActressId = "actress_002", MaterialId = "material_001", MemocaId = "memoca_001", NoMemoca = "none";
    }

    public sealed partial class User
    {
        /// <summary>What account create gives beyond the starter: the second character (slot -1: in no party), its gear numbered after
        /// the starter's (3 and 4), the spare long weapon and arm equipment (5), ten materials, a memoca, gold and free gems.</summary>
        public void GiveNewHoldings()
        {
            var second = Server.Starter();
            second["slot"] = -1L;
            var unit = (Dictionary<string, object>)second["unit"];
            unit["unit_id"] = Server.SecondId;
            foreach (var k in new[] { "combat_weapon_number", "shooting_weapon_number", "arm_number", "leg_number" }) unit[k] = (long)unit[k] + 2;
            foreach (var kind in new[] { "weapon", "equipment" })
                foreach (Dictionary<string, object> g in (List<object>)second[kind + "s"])
                {
                    g[kind + "_number"] = (long)g[kind + "_number"] + 2;
                    g["equipped_unit_id"] = Server.SecondId;
                }
            lock (Party) Party.Add(second);
            var spare = Server.Starter();
            SpareWeapons.Add(spareOf((Dictionary<string, object>)((List<object>)spare["weapons"])[1], "weapon"));
            // (The spare weapon has one memoca slot, empty: a guess, as no piece's slots are in the tree; the account holds one memoca.)
            ((Dictionary<string, object>)SpareWeapons[0])["memoca_slots"] = new List<object> { Server.NoMemoca };
            Memocas[Server.MemocaId] = 1;
            SpareEquipments.Add(spareOf((Dictionary<string, object>)((List<object>)spare["equipments"])[0], "equipment"));
            Items[Server.MaterialId] = 10;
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
        internal Dictionary<string, object> AnswerHoldings(string path, Dictionary<string, object> param, System.Func<Dictionary<string, object>> property)
        {
            switch (path)
            {
                case "api/v2/unit/modify":
                    modifyUnit(param);
                    return Api.map();
                case "api/v2/scenario/get_list":
                    return Api.map("scenarios", Api.map("actress", unitScenarios(s => true), "unit", new List<object>()));
                case "api/v2/scenario/start_scenario":
                    return Api.map("rewards", new List<object>(), "modified_scenarios", Api.map("actress", new List<object>(), "unit", new List<object>()));
                case "api/v2/scenario/end_scenario":
                    lock (ReadScenarios) ReadScenarios.Add((string)param["scenario_id"]);
                    var p = property();
                    return Api.map("rewards", new List<object>(), "inventory", Battle.Inventory(), "resource", p["resource"], "max_resource", p["max_resource"],
                        "profile", p["profile"], "modified_scenarios", Api.map("actress", unitScenarios(s => s == (string)param["scenario_id"]), "unit", new List<object>()));
                default:
                    return null;
            }
        }

        // The scenarios (those picked) of the account's characters' actresses, unlocked: new until read.
        List<object> unitScenarios(System.Func<string, bool> which)
        {
            List<string> actresses;
            lock (Party) actresses = Party.Select(m => Lab.ActressOf((string)((Dictionary<string, object>)m["unit"])["unit_id"])).ToList();
            lock (ReadScenarios) return Tables.UnitScenarios.Where(s => actresses.Contains(s.actress) && which(s.id))
                .Select(s => (object)Api.map("scenario_id", s.id, "status", ReadScenarios.Contains(s.id) ? 2L : 1L, "type", 1L)).ToList();
        }

        // unit/modify: the character wears the gear and costume named; the gear it wore and no longer names becomes spare.
        internal void modifyUnit(Dictionary<string, object> param)
        {
            lock (Party)
            {
                var id = (string)param["unit_id"];
                var entry = Party.First(m => (string)((Dictionary<string, object>)m["unit"])["unit_id"] == id);
                var unit = (Dictionary<string, object>)entry["unit"];
                foreach (var k in new[] { "combat_weapon_number", "shooting_weapon_number", "arm_number", "leg_number" }) unit[k] = System.Convert.ToInt64(param[k]);
                unit["costume_id"] = param["costume_id"];
                wear(entry, "weapon", SpareWeapons, new[] { "combat_weapon_number", "shooting_weapon_number" });
                wear(entry, "equipment", SpareEquipments, new[] { "arm_number", "leg_number" });
            }
        }

        // A piece taken from another character leaves it wearing its default piece of that kind (number 0).
        void wear(Dictionary<string, object> entry, string kind, List<object> spare, string[] keys)
        {
            var numbers = keys.Select(k => (long)((Dictionary<string, object>)entry["unit"])[k]).ToArray();
            foreach (var u in Party.Where(m => m != entry).Select(m => (Dictionary<string, object>)m["unit"]))
                foreach (var k in keys.Where(k => numbers.Contains((long)u[k]))) u[k] = 0L;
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
        public const string UnitScenarioId = "scenario_unit_001", SecondScenarioId = "scenario_unit_002", UnitScenarioScript = "host_unit";

        /// <summary>The maker of the stand-in's weapons and gear pieces (its row in the company table).</summary>
        public const string CompanyId = "company_001", CompanyName = "COMPANY_001_NAME";

        /// <summary>Each character's scenario, by its actress.</summary>
        internal static readonly (string id, string actress)[] UnitScenarios = { (UnitScenarioId, Lab.StarterActressId), (SecondScenarioId, Server.SecondActressId) };

        // The second character: the starter's rows under its own id, with an actress of its own (the party takes one character an actress).
        static void addHoldings()
        {
            foreach (var t in new[] { "catalog", "chara_base" }) tables_g[t][Server.SecondId] = new Dictionary<string, object>(tables_g[t][Server.StarterId]) { ["id"] = Server.SecondId };
            tables_g["chara_base"][Server.SecondId]["actressId"] = (long)StrId.cnv(Server.SecondActressId);
            // (A level cap of its own, so that the party shows which one stands in a slot: no name is in the tree.)
            tables_g["chara_base"][Server.SecondId]["maxLv"] = 3L;
            // (The costume the characters wear and the material are in the catalog with the home's rows: unit/modify names the costume by its key.)
            // The default gear a character falls back to where it wears none of a kind (Chara.setupArmaSeriesAndDefaultArma: the party's
            // suggest takes the members' gear off first): one pack of four pieces (a level cap above 1, as stats run from level 1 to it), both
            // series' columns, for both characters.
            var attrs = Enumerable.Repeat((object)0L, 8).ToList();
            rows<MsgPackTable.Weapon_BaseTableAccessorBase>("weapon_base", ("wepshort_000", new object[] { "category", 1L, "type", 1L, "maxLv", 2L, "isDefault", true,
                "longAttrMin", attrs, "longAttrMax", attrs, "shortAttrMin", attrs, "shortAttrMax", attrs }), ("weplong_000", new object[] { "category", 2L, "type", 1L, "maxLv", 2L,
                "isDefault", true, "longAttrMin", attrs, "longAttrMax", attrs, "shortAttrMin", attrs, "shortAttrMax", attrs }));
            rows<MsgPackTable.Equipment_BaseTableAccessorBase>("equipment_base", ("eqarm_000", new object[] { "category", 1L, "maxLv", 2L, "isDefault", true }),
                ("eqleg_000", new object[] { "category", 2L, "type", 1L, "maxLv", 2L, "isDefault", true }));
            rows<MsgPackTable.CatalogTableAccessorBase>("catalog", new[] { ("wepshort_000", 50L), ("weplong_000", 55L), ("eqarm_000", 70L), ("eqleg_000", 75L) }
                .Select(c => (c.Item1, new object[] { "type", c.Item2, "icon", "icon_" + c.Item1 + ".unity3d" })).ToArray());
            rows<MsgPackTable.Armament_DefaultTableAccessorBase>("armament_default", ("default_001", new[] { "Alice", "Witch" }.SelectMany(s => new object[] {
                "combat" + s, (long)StrId.cnv("wepshort_000"), "shooting" + s, (long)StrId.cnv("weplong_000"), "arm" + s, (long)StrId.cnv("eqarm_000"), "leg" + s, (long)StrId.cnv("eqleg_000") }).ToArray()));
            foreach (var id in new[] { Server.StarterId, Server.SecondId }) tables_g["chara_base"][id]["armaDefaultId"] = (long)StrId.cnv("default_001");
            // Each character's scenario (group 2: its actress's, in the list's first tab), open to it, played from the host's plain script.
            rows<MsgPackTable.Actress_ScenarioTableAccessorBase>("actress_scenario", UnitScenarios.Select(s => (s.id, new object[] { "target", (long)StrId.cnv(s.actress),
                "scenarioGroup", 2L, "index", 1L, "scenarioNumber", 1L, "actressScenarioScript", UnitScenarioScript, "button", "btn_" + s.id + ".unity3d" })).ToArray());
            // The weapons' kinds (the choice window names them: a sword and a rifle, the first of each).
            foreach (var id in new[] { "wepshort_001", "weplong_001" }) tables_g["weapon_base"][id]["type"] = 1L;
            // The long weapon's rarity (and its grade-up line), strengthen cost scale and the price of its one level-up in gold (a guess: no price is in the tree).
            tables_g["catalog"]["weplong_001"]["rare"] = 1L;
            tables_g["weapon_base"]["weplong_001"]["enhanceCostScale"] = 1.0;
            // (Its worth as inheritance's material: a guess, as no value is in the tree; one level's cost.)
            tables_g["weapon_base"]["weplong_001"]["materialExp"] = 100L;
            rows<MsgPackTable.Weapon_Cost_Rarity_1TableAccessorBase>("weapon_cost_rarity_1", ("1", new object[] { "cost", 100L }));
            foreach (var r in new[] { 2, 3, 4 }) tables_g["weapon_cost_rarity_" + r] = new Dictionary<string, Dictionary<string, object>>();
            // (Inheritance reads the equipment's cost tables too: no rows.)
            foreach (var r in new[] { 1, 2, 3, 4 }) tables_g["equipment_cost_rarity_" + r] = new Dictionary<string, Dictionary<string, object>>();
            // The highest level a character or a piece reaches (the cost tables are read up to it; a guess: the second character's cap).
            rows<MsgPackTable.DefinesTableAccessorBase>("defines", ("charaArmaMaxLevel", new object[] { "value", 3L }));
            rows<MsgPackTable.Weapon_GradeupTableAccessorBase>("weapon_gradeup", ("grade0_1", new object[] { "targetRarity", 1L, "gradeupLongAttr", attrs, "gradeupShortAttr", attrs }));
            // The spare pieces' sale prices in gold (a guess: no price is in the tree).
            foreach (var (id, gold) in new[] { ("weplong_001", 500L), ("eqarm_001", 300L) })
            {
                tables_g["catalog"][id]["sellPriceIds"] = ids("gold");
                tables_g["catalog"][id]["sellPriceAmounts"] = new List<object> { gold };
            }
            // The long weapon's remodel (Lab.RecipeId): its rows under its own id.
            foreach (var t in new[] { "catalog", "weapon_base" }) tables_g[t]["weplong_002"] = new Dictionary<string, object>(tables_g[t]["weplong_001"]) { ["id"] = "weplong_002" };
            tables_g["actress"][Server.SecondActressId] = new Dictionary<string, object>(tables_g["actress"][Lab.StarterActressId]) { ["id"] = Server.SecondActressId };
            // The maker every weapon and gear piece names (the armament detail window shows its name and icon; a guess: no maker is in the tree).
            foreach (var t in new[] { "weapon_base", "equipment_base" }) foreach (var r in tables_g[t].Values) r["company"] = (long)StrId.cnv(CompanyId);
            rows<MsgPackTable.CompanyTableAccessorBase>("company", (CompanyId, new object[] { "name", CompanyName, "icon", "icon_" + CompanyId + ".unity3d" }));
            rows<MsgPackTable.System_MessageTableAccessorBase>("system_message", (CompanyName, new object[] { "jp", "Maker 001" }));
        }
    }
}
