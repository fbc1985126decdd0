// Stand-in for the asset host's master data, as far as the account's characters read it: the rows of the starter
// character (Server.Starter), its weapons, equipment and costume, each row with every column its generated accessor reads.
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public static partial class Tables
    {
        static void addAccount()
        {
            rows<MsgPackTable.CatalogTableAccessorBase>("catalog", (Server.StarterId, new object[] { "type", 30L, "icon", "icon_" + Server.StarterId + ".unity3d" }), ("starter_wep_short", new object[] { "type", 50L }),
                ("starter_wep_long", new object[] { "type", 55L }), ("starter_eq_arm", new object[] { "type", 70L }), ("starter_eq_leg", new object[] { "type", 75L }));
            rows<MsgPackTable.Chara_BaseTableAccessorBase>("chara_base", (Server.StarterId, new object[] { "maxLv", 2L }));
            rows<MsgPackTable.Weapon_BaseTableAccessorBase>("weapon_base", ("starter_wep_short", new object[] { "category", 1L, "maxLv", 2L }),
                ("starter_wep_long", new object[] { "category", 2L, "maxLv", 2L }));
            rows<MsgPackTable.Equipment_BaseTableAccessorBase>("equipment_base", ("starter_eq_arm", new object[] { "category", 1L, "maxLv", 2L }),
                ("starter_eq_leg", new object[] { "category", 2L, "maxLv", 2L }));
            // Their grade-up lines: the weapons' and equipment's (grade-up type and rarity 0).
            rows<MsgPackTable.Weapon_GradeupTableAccessorBase>("weapon_gradeup", ("grade0", new object[0]));
            rows<MsgPackTable.Equipment_GradeupTableAccessorBase>("equipment_gradeup", ("grade0", new object[0]));
            rows<MsgPackTable.Costume_BaseTableAccessorBase>("costume_base", ("starter_costume", new object[0]));
            // The hanger's motions: one for every character, short and long weapon (mode 0 and 1), without a condition.
            rows<MsgPackTable.Hanger_MotionTableAccessorBase>("hanger_motion", ("hanger_short", new object[] { "mode", 0L, "name", "hanger_short" }),
                ("hanger_long", new object[] { "mode", 1L, "name", "hanger_long" }));
            // The config menu's header: the captain's birthday before the player gives one (a guess: the tree names no date).
            rows<MsgPackTable.DefinesTableAccessorBase>("defines", ("cfgDefaultBirthday", new object[] { "value", "2020/01/01" }));
            // The armament series (a piece's and a character's) and exchange limits the characters look up: none.
            // The title a new account wears (the config menu's header shows its image).
            rows<MsgPackTable.Title_BaseTableAccessorBase>("title_base", (Server.StarterTitleId, new object[] { "image", "title_" + Server.StarterTitleId + ".unity3d" }));
            foreach (var t in new[] { "armament_series", "armament_exchange_limit" }) tables_g[t] = new Dictionary<string, Dictionary<string, object>>();
        }

        // Rows as the table build writes them: every column the accessor reads by a row's hash (empty), then the given values.
        static void rows<TAccessor>(string table, params (string id, object[] kv)[] rows)
        {
            Dictionary<string, Dictionary<string, object>> t;
            if (!tables_g.TryGetValue(table, out t)) tables_g[table] = t = new Dictionary<string, Dictionary<string, object>>();
            foreach (var (id, kv) in rows)
            {
                var row = new Dictionary<string, object>();
                foreach (var m in typeof(TAccessor).GetMethods().Where(m => m.Name.StartsWith("get") && m.GetParameters().Select(p => p.ParameterType).SequenceEqual(new[] { typeof(uint) })))
                {
                    var type = m.ReturnType;
                    row[char.ToLowerInvariant(m.Name[3]) + m.Name.Substring(4)] = type == typeof(string) ? "" : type == typeof(bool) ? false
                        : type.IsGenericType || type.IsArray ? new List<object>() : (object)0L;
                }
                row["id"] = id;
                for (int i = 0; i < kv.Length; i += 2) row[(string)kv[i]] = kv[i + 1];
                t[id] = row;
            }
        }
    }
}
