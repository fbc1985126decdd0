// Stand-in for the asset host's master data, as far as the account reads it: the rows of the starter character
// (Server.Starter), its weapons, equipment, costume and title, the hanger's motions and the captain's default birthday,
// each row with every column its generated accessor reads.
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public static partial class Tables
    {
        static void addAccount()
        {
            // Their kinds (character, short and long weapon, arm and leg equipment) and icons.
            rows<MsgPackTable.CatalogTableAccessorBase>("catalog", new[] { (Server.StarterId, 30L), ("wepshort_001", 50L), ("weplong_001", 55L), ("eqarm_001", 70L), ("eqleg_001", 75L) }
                .Select(c => (c.Item1, new object[] { "type", c.Item2, "icon", "icon_" + c.Item1 + ".unity3d" })).ToArray());
            rows<MsgPackTable.Chara_BaseTableAccessorBase>("chara_base", (Server.StarterId, new object[] { "maxLv", 2L, "image", "img_" + Server.StarterId + ".unity3d" }));
            // A weapon's long and short attributes, one a second attribute (normal to existence): none.
            var attrs = Enumerable.Repeat((object)0L, 8).ToList();
            var wepAttrs = new object[] { "longAttrMin", attrs, "longAttrMax", attrs, "shortAttrMin", attrs, "shortAttrMax", attrs };
            rows<MsgPackTable.Weapon_BaseTableAccessorBase>("weapon_base", ("wepshort_001", new object[] { "category", 1L, "maxLv", 2L }.Concat(wepAttrs).ToArray()),
                ("weplong_001", new object[] { "category", 2L, "maxLv", 2L }.Concat(wepAttrs).ToArray()));
            // The arm and leg pieces; a leg piece has a type (1 to 3: light, balance, heavy), which its info names.
            rows<MsgPackTable.Equipment_BaseTableAccessorBase>("equipment_base", ("eqarm_001", new object[] { "category", 1L, "maxLv", 2L }),
                ("eqleg_001", new object[] { "category", 2L, "type", 1L, "maxLv", 2L }));
            // Their grade-up lines: the weapons' and equipment's (grade-up type and rarity 0).
            rows<MsgPackTable.Weapon_GradeupTableAccessorBase>("weapon_gradeup", ("grade0", new object[] { "gradeupLongAttr", attrs, "gradeupShortAttr", attrs }));
            rows<MsgPackTable.Equipment_GradeupTableAccessorBase>("equipment_gradeup", ("grade0", new object[0]));
            // The costume's id in the form the battle's clip rules read (AnimationRuleEditorManager.getBattleMode): chara number, bone id.
            rows<MsgPackTable.Costume_BaseTableAccessorBase>("costume_base", ("costume_001_b_001", new object[0]));
            // The models of its avatar's parts (its costume and equipment, and the default pieces a character falls back to).
            rows<MsgPackTable.AvatarpartsTableAccessorBase>("avatarparts", new[] { "costume_001_b_001" }.Concat(LimbModels).Select(m => (m, new object[] { "modelName", m })).ToArray());
            // The hanger's motions: one for every character, short and long weapon (mode 0 and 1), without a condition.
            rows<MsgPackTable.Hanger_MotionTableAccessorBase>("hanger_motion", ("hanger_short", new object[] { "mode", 0L, "name", "hanger_short" }),
                ("hanger_long", new object[] { "mode", 1L, "name", "hanger_long" }));
            // The config menu's header: the captain's birthday before the player gives one (a guess: the tree names no date).
            rows<MsgPackTable.DefinesTableAccessorBase>("defines", ("cfgDefaultBirthday", new object[] { "value", "2020/01/01" }));
            // The title a new account wears (the config menu's header shows its image).
            rows<MsgPackTable.Title_BaseTableAccessorBase>("title_base", (Server.StarterTitleId, new object[] { "image", Server.StarterTitleId + ".unity3d" }));
            // The armament series (a piece's and a character's) and exchange limits the characters look up, the avatar's attachments and active skills: none.
            foreach (var t in new[] { "armament_series", "armament_exchange_limit", "avatarattachment", "skillActive" }) tables_g[t] = new Dictionary<string, Dictionary<string, object>>();
        }

        // Rows added to a table (add).
        static void rows<TAccessor>(string table, params (string id, object[] kv)[] rows)
        {
            foreach (var (id, kv) in rows) add<TAccessor>(table, id, kv);
        }
    }
}
