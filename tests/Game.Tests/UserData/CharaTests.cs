/*
 * Writes a character row and its grade-up bonus table, then checks Chara.getBaseParamFromLevel:
 * stats are interpolated over level steps, and each grade-up level adds gradeupPowUpRate steps
 * instead of a full 100. The bonus row for the grade-up count adds cost. loadCharacter writes the
 * tables for the character's pieces and skills and fills UserStatus.Instance from a
 * user/get_property result. The last two tests read the pieces, defaults and skill counts from
 * that loaded character. clear drops every table touched here, and UserStatus as well, so no test
 * sees another test's rows.
 */
using System.Collections.Generic;
using Game.Tests.Tables;
using Xunit;

namespace Game.Tests.UserData
{
    // A character's level data: stats run from the table's min at level 1 to its max at the max level,
    // grade-ups past it add the table's rate a level, and the grade-up bonus pattern adds cost.
    [Collection("EngineLoop")]
    public class CharaTests : System.IDisposable
    {
        public CharaTests()
        {
            clear();
            // gradeupBonusPatternType names the table that the bonus rows are read from, here
            // bonus_p1.
            TableTests.writeTable("chara_base", new Dictionary<string, Dictionary<string, object>> {
                { "ch_a", new Dictionary<string, object> {
                    { "id", "ch_a" }, { "gradeupBonusPatternType", "bonus_p1" },
                    { "hpMin", 1000 }, { "hpMax", 1980 }, { "longAtkMin", 100 }, { "longAtkMax", 198 },
                    { "shortAtkMin", 0 }, { "shortAtkMax", 0 }, { "defMin", 10 }, { "defMax", 10 }, { "spdMin", 0 }, { "spdMax", 0 },
                    { "maxLv", 50 }, { "gradeupPowUpRate", 50 }, { "costLimit", 20 },
                    { "longAttrMin", new List<object> { 0, 49 } }, { "longAttrMax", new List<object> { 0, 147 } },
                    { "shortAttrMin", new List<object>() }, { "shortAttrMax", new List<object>() },
                } },
            });
            // Bonus rows are matched by gradeupCount; count 2 adds 3 cost, 20 % SP point max and
            // 50 % SP stock.
            TableTests.writeTable("bonus_p1", new Dictionary<string, Dictionary<string, object>> {
                { "1", new Dictionary<string, object> { { "id", 1.0 }, { "gradeupCount", 1 }, { "costCapacityBonus", 1 }, { "spPointMaxBonusPercent", 0 }, { "spStockBonusPercent", 10 } } },
                { "2", new Dictionary<string, object> { { "id", 2.0 }, { "gradeupCount", 2 }, { "costCapacityBonus", 3 }, { "spPointMaxBonusPercent", 20 }, { "spStockBonusPercent", 50 } } },
            });
        }

        public void Dispose() { clear(); }

        static void clear()
        {
            GameTableStartupTests.drop<Chara_BaseTableAccessor>();
            GameTableStartupTests.drop<Chara_Gradeup_BonusTableAccessor>();
            // loadCharacter writes these extra tables and fills UserStatus, so they are dropped
            // here too, each through the same generic drop.
            foreach (var drop in new System.Action[] {
                GameTableStartupTests.drop<Armament_SeriesTableAccessor>, GameTableStartupTests.drop<Armament_DefaultTableAccessor>,
                GameTableStartupTests.drop<Armament_Exchange_LimitTableAccessor>, GameTableStartupTests.drop<Weapon_BaseTableAccessor>,
                GameTableStartupTests.drop<Equipment_BaseTableAccessor>, GameTableStartupTests.drop<CatalogTableAccessor>,
                GameTableStartupTests.drop<Weapon_GradeupTableAccessor>, GameTableStartupTests.drop<Equipment_GradeupTableAccessor>,
                GameTableStartupTests.drop<SkillactiveTableAccessor>, GameTableStartupTests.drop<SkillpassiveTableAccessor>,
                GameTableStartupTests.drop<SkilldetailTableAccessor>, GameTableStartupTests.drop<UserStatus> })
            {
                drop();
            }
        }

        [Fact]
        public void GradeUpsCarryStatsPastTheMaxLevelAndAddTheBonusCost()
        {
            uint id = StrId.cnv("ch_a");
            var lv = global::UserData.Chara.getBaseParamFromLevel(null, id, 25, 0, 0, new uint[0]);
            // Level 25 of 50: 2400 of 4900 steps.
            Assert.Equal(1000 + 980 * 2400 / 4900, lv.Hp);
            // With 0 grade-ups no bonus row applies, so cost is costLimit alone.
            Assert.Equal(20, lv.Cost);
            Assert.Equal(50, lv.MaxLv);

            // Two grade-ups open levels 51 and 52; each adds the rate 50 instead of 100 a level.
            lv = global::UserData.Chara.getBaseParamFromLevel(null, id, 52, 2, 7, new uint[] { 5 });
            // 4900 steps up to level 50, plus 2 × 50 for the grade-up levels, gives 5000; 980 *
            // 5000 / 4900 = 1000, so hp is 2000.
            Assert.Equal(1000 + 980 * 5000 / 4900, lv.Hp);
            // Long attack goes past its max in the same way: 100 + 100 = 200.
            Assert.Equal(100 + 98 * 5000 / 4900, lv.LAtk);
            // Slot 1 becomes 49 + 100 = 149, cast to short as LAttr stores it.
            Assert.Equal(new short[] { 0, (short)(49 + 98 * 5000 / 4900) }, lv.LAttr);
            // The extra 3 comes from bonus row 2's costCapacityBonus.
            Assert.Equal(20 + 3, lv.Cost);
            // The max level rises by one for each grade-up: 50 + 2.
            Assert.Equal(52, lv.MaxLv);
            Assert.Equal(2, lv.UpgCnt);
        }
        // A weapon or equipment row: flat stats, no attributes, of the test series.
        static Dictionary<string, object> armaRow(string id, int category, bool isDefault, string activeSkill = "")
        {
            var row = new Dictionary<string, object> {
                { "id", id }, { "activeSkill", activeSkill }, { "category", category }, { "armaSeriesId", StrId.cnv("series_x") }, { "isDefault", isDefault },
                { "gradeupType", 7 }, { "maxLv", 11 }, { "cost", 4 }, { "spPoint", 3.0 }, { "attribute1st", 0 }, { "attribute2nd", 0 },
                { "longAttrMin", new List<object>() }, { "longAttrMax", new List<object>() },
                { "shortAttrMin", new List<object>() }, { "shortAttrMax", new List<object>() },
            };
            foreach (var stat in new[] { "hp", "longAtk", "shortAtk", "def", "spd" })
            {
                row[stat + "Min"] = 10;
                row[stat + "Max"] = 10;
            }
            return row;
        }

        static Dictionary<string, object> catalogRow(string id, int type)
        {
            // rare 3 matches the grade-up rows' targetRarity.
            return new Dictionary<string, object> { { "id", id }, { "type", type }, { "rare", 3 }, { "icon", "" },
                { "sortPriority", 1.0 }, { "sellPriceIds", new List<object>() }, { "sellPriceAmounts", new List<object>() } };
        }

        static Dictionary<string, object> gradeupRow()
        {
            // Every gradeup value is 0, so grade-ups leave piece stats as they are; the same row
            // serves the weapon and equipment tables.
            return new Dictionary<string, object> { { "id", "g7" }, { "targetGradeupType", 7 }, { "targetRarity", 3 },
                { "gradeupHp", 0 }, { "gradeupAtk", 0 }, { "gradeupDef", 0 }, { "gradeupSpd", 0 }, { "gradeupLongAtk", 0 }, { "gradeupShortAtk", 0 },
                { "gradeupLongAttr", new List<object>() }, { "gradeupShortAttr", new List<object>() } };
        }

        // The player's one character from user/get_property, with the tables its pieces and skills read.
        static global::UserData.Chara loadCharacter()
        {
            // The character row starts as a copy of a flat arma row to get the stat columns, then
            // the entries below replace or add character fields.
            var chara = new Dictionary<string, object>(armaRow("ch_a", 0, false));
            foreach (var kv in new Dictionary<string, object> {
                { "gradeupBonusPatternType", "bonus_p1" }, { "maxLv", 50 }, { "gradeupPowUpRate", 50 }, { "costLimit", 20 },
                { "armaDefaultId", StrId.cnv("pack_1") }, { "defaultCostume", StrId.cnv("cos_def") },
                { "spSkillIds", new List<object> { StrId.cnv("sp_1"), StrId.cnv("sp_2") } },
                { "passiveSkills", new List<object>() }, { "passiveSkillsOpenLevel", new List<object>() } })
            {
                chara[kv.Key] = kv.Value;
            }
            TableTests.writeTable("chara_base", new Dictionary<string, Dictionary<string, object>> { { "ch_a", chara } });
            TableTests.writeTable("armament_series", new Dictionary<string, Dictionary<string, object>> {
                { "series_x", new Dictionary<string, object> { { "id", "series_x" } } } });
            // Only the Witch slots are filled, and they are what the character's missing pieces
            // fall back to.
            TableTests.writeTable("armament_default", new Dictionary<string, Dictionary<string, object>> {
                { "pack_1", new Dictionary<string, object> { { "id", "pack_1" },
                    { "combatAlice", 0 }, { "shootingAlice", 0 }, { "armAlice", 0 }, { "legAlice", 0 },
                    { "combatWitch", StrId.cnv("wep_s") }, { "shootingWitch", StrId.cnv("wep_l") },
                    { "armWitch", StrId.cnv("equ_arm") }, { "legWitch", StrId.cnv("equ_leg") } } } });
            // wep_l2 is the non-default long weapon the server says the player owns, in the same
            // category as the default wep_l.
            TableTests.writeTable("weapon_base", new Dictionary<string, Dictionary<string, object>> {
                { "wep_s", armaRow("wep_s", 1, true) }, { "wep_l", armaRow("wep_l", 2, true) }, { "wep_l2", armaRow("wep_l2", 2, false) } });
            TableTests.writeTable("equipment_base", new Dictionary<string, Dictionary<string, object>> {
                { "equ_arm", armaRow("equ_arm", 1, true, "act_arm") }, { "equ_leg", armaRow("equ_leg", 2, true, "act_leg") } });
            // act_arm and act_leg are the pieces' active skills, with limits 3 and 1; sp_1 is the
            // first SP skill, with limit 2.
            TableTests.writeTable("skillActive", new Dictionary<string, Dictionary<string, object>> {
                { "act_arm", new Dictionary<string, object> { { "id", "act_arm" }, { "activateLimit", 3.0 }, { "detailCategoryName", "cat_a" } } },
                { "act_leg", new Dictionary<string, object> { { "id", "act_leg" }, { "activateLimit", 1.0 }, { "detailCategoryName", "cat_b" } } },
                { "sp_1", new Dictionary<string, object> { { "id", "sp_1" }, { "activateLimit", 2.0 }, { "detailCategoryName", "" } } } });
            TableTests.writeTable("skillPassive", new Dictionary<string, Dictionary<string, object>> {
                { "psv_1", new Dictionary<string, object> { { "id", "psv_1" }, { "checkTiming", 1 }, { "detailList", new List<object> { StrId.cnv("det_1") } } } } });
            // det_1's valueStr cat_a matches act_arm's detailCategoryName, and that match makes
            // the passive reach the arm skill only.
            TableTests.writeTable("skillDetail", new Dictionary<string, Dictionary<string, object>> {
                { "det_1", new Dictionary<string, object> { { "id", "det_1" }, { "valueStr", "cat_a" }, { "type", 1506 }, { "value", 50.0 } } } });
            TableTests.writeTable("catalog", new Dictionary<string, Dictionary<string, object>> {
                { "wep_s", catalogRow("wep_s", 50) }, { "wep_l", catalogRow("wep_l", 55) }, { "wep_l2", catalogRow("wep_l2", 55) },
                { "equ_arm", catalogRow("equ_arm", 70) }, { "equ_leg", catalogRow("equ_leg", 75) } });
            TableTests.writeTable("weapon_gradeup", new Dictionary<string, Dictionary<string, object>> { { "g7", gradeupRow() } });
            TableTests.writeTable("equipment_gradeup", new Dictionary<string, Dictionary<string, object>> { { "g7", gradeupRow() } });

            // Only shooting_weapon_number points at an owned piece (8). The zero numbers, together
            // with "none" for costume and SP skill, leave those fields to the table defaults.
            var result = new global::WebApi.Decoder.Api.User.GetProperty.ResultType(new Dictionary<string, object> {
                { "weapons", new List<object> { new Dictionary<string, object> {
                    { "weapon_id", "wep_l2" }, { "weapon_number", 8L }, { "level", 1L }, { "gradeup_count", 0L }, { "exp", 0L },
                    { "passive_skills", new List<object>() }, { "quality", 0L }, { "memoca_slots", new List<object>() }, { "is_favorite", false } } } },
                { "equipments", new List<object>() },
                { "units", new List<object> { new Dictionary<string, object> {
                    { "unit_id", "ch_a" }, { "level", 25L }, { "gradeup_count", 2L }, { "exp", 0L }, { "passive_skills", new List<object> { "psv_1" } },
                    { "combat_weapon_number", 0L }, { "shooting_weapon_number", 8L }, { "arm_number", 0L }, { "leg_number", 0L },
                    { "affection_point", 12L }, { "costume_id", "none" }, { "accessory_ids", new List<object>() },
                    { "sp_skill_id", "none" }, { "created_at", 1700000000L } } } },
                { "parties", new Dictionary<string, object>() },
            });
            var us = UserStatus.Instance;
            us.updateUserData(result);
            // The character is looked up by its converted id in the singleton's characterList.
            return us.characterList[StrId.cnv("ch_a")];
        }

        [Fact]
        public void UserPropertyCharactersTakeTheSeriesDefaultsForPiecesTheyLack()
        {
            var c = loadCharacter();
            // The owned long weapon is kept; the pieces the server leaves at 0 are the pack's defaults.
            Assert.Equal(8, c.WepLong.UniqueId);
            Assert.Equal(StrId.cnv("wep_s"), c.WepShort.Id);
            Assert.Equal(StrId.cnv("equ_arm"), c.ArmEquip.Id);
            Assert.Equal(StrId.cnv("equ_leg"), c.LegEquip.Id);
            Assert.Equal((Armament_SeriesTableAccessor.Series)1, c.ArmaSeries);
            // No SP skill or costume from the server gives the table's first SP skill and default costume.
            Assert.Equal(StrId.cnv("sp_1"), c.SpSklId);
            Assert.Equal(StrId.cnv("cos_def"), c.CostumeId);
            // affection_point 12 is what Reliability holds.
            Assert.Equal(12, c.Reliability);
            // Cost 23 is costLimit 20 plus 3 from the bonus row for two grade-ups.
            Assert.Equal(20 + 3, c.LvData.Cost);
            // 3 comes from the flat row's spPoint.
            Assert.Equal(3, c.WepLong.SkillPoint);
        }

        [Fact]
        public void SkillCountsComeFromTheEquipmentsActiveSkillsAndThePassives()
        {
            var c = loadCharacter();
            int tops, btms, sp;
            // tops, btms and sp come back through out parameters for the arm, leg and SP skills.
            c.calcSkillCount(out tops, out btms, out sp);
            // The arm's limit 3 gains 50 % from the passive whose detail names the arm skill's category.
            Assert.Equal(5, tops);
            // The leg skill's category has no passive; its limit stays.
            Assert.Equal(1, btms);
            // The SP skill's limit 2 at the grade-up bonus's 150 %.
            Assert.Equal(3, sp);
        }
    }
}
