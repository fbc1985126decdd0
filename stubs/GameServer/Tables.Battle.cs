// Stand-in for the asset host's master data, as far as the starter's battle reads it beyond the account's rows
// (Tables.Account.cs): the short weapon's combo, the character's battle icon, the equipment's active skills and the special
// skill's button icon, logo, parameters and model, and the skills' icons (the choice window shows them); and the names of the arm and leg models, which the host gives as skin meshes.

namespace GameServer
{
    public static partial class Tables
    {
        /// <summary>The arm and leg models: the starter's equipment's and the default pieces' (Holdings.cs) avatar parts.</summary>
        public static readonly string[] LimbModels = { "eqarm_001", "eqleg_001", "eqarm_000", "eqleg_000" };

        static void addBattle()
        {
            tables_g["chara_base"][Server.StarterId]["battleIcon"] = "icon_battle_" + Server.StarterId;
            tables_g["weapon_base"]["wepshort_001"]["comboId"] = "combo_001";
            tables_g["equipment_base"]["eqarm_001"]["activeSkill"] = "skl_arm_001";
            tables_g["equipment_base"]["eqleg_001"]["activeSkill"] = "skl_leg_001";
            // The short weapon's combo: one command.
            rows<MsgPackTable.CombopatternTableAccessorBase>("combopattern", ("combo_001_0", new object[] { "commandMax", 1L }));
            rows<MsgPackTable.SkillactiveTableAccessorBase>("skillActive", ("sp_001", new object[] { "buttonIcon", "icon_sp_001", "icon", "icon_sp_001.unity3d", "spLogo", "logo_sp_001", "paramDesc", "SP_001_PARAM" }),
                ("skl_arm_001", new object[] { "buttonIcon", "icon_skl_arm_001", "icon", "icon_skl_arm_001.unity3d" }),
                ("skl_leg_001", new object[] { "buttonIcon", "icon_skl_leg_001", "icon", "icon_skl_leg_001.unity3d" }));
            // The special skill's parameters, as the skill detail window shows its first: a message holding [name, description] pairs.
            rows<MsgPackTable.System_MessageTableAccessorBase>("system_message", ("SP_001_PARAM", new object[] { "jp", "[[\"SP\",\"{0}\"]]" }));
            rows<MsgPackTable.AvatarattachmentTableAccessorBase>("avatarattachment", ("sp_001", new object[] { "categoryType", "spSkill", "modelName", "sp_001" }));
        }
    }
}
