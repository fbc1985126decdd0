/*
 * Writes the master tables an equipment piece needs. It then builds pieces whose LvData is
 * interpolated by level between each stat's min and max and raised by a percent for every
 * grade-up. The tests check that these values survive pack and unpack, and that EquipList counts
 * items by exchange-limit group and refuses duplicates and unique id 0. They also fill the
 * player's lists from a user/get_property result, and read a character's default piece from its
 * armament pack. The constructor and Dispose both drop every table, so each test and the tests
 * after it load fresh rows.
 */
using System.Collections.Generic;
using Game.Tests.Tables;
using Xunit;

namespace Game.Tests.UserData
{
    // The player's weapons and equipment: level parameters worked out from the master tables when an
    // item is made, the item packed for the relay and read back, and the list that counts items by
    // exchange-limit group.
    [Collection("EngineLoop")]
    public class ArmaTests : System.IDisposable
    {
        /// <summary>
        /// The tables key rows by this converted id, the same one Equipment_BaseTableAccessor.get
        /// is called with.
        /// </summary>
        static readonly uint equId = StrId.cnv("equ_a");

        public ArmaTests()
        {
            clear();
            TableTests.writeTable("catalog", new Dictionary<string, Dictionary<string, object>> {
                { "equ_a", new Dictionary<string, object> { { "id", "equ_a" }, { "type", 75 }, { "rare", 3 }, { "icon", "" },
                    { "sortPriority", 1.0 }, { "sellPriceIds", new List<object>() }, { "sellPriceAmounts", new List<object>() } } },
                { "equ_def", new Dictionary<string, object> { { "id", "equ_def" }, { "type", 75 }, { "rare", 3 }, { "icon", "" },
                    { "sortPriority", 1.0 }, { "sellPriceIds", new List<object>() }, { "sellPriceAmounts", new List<object>() } } },
            });
            // The character row points at pack_1 through StrId.cnv, not by its plain name.
            TableTests.writeTable("chara_base", new Dictionary<string, Dictionary<string, object>> {
                { "ch_a", new Dictionary<string, object> { { "id", "ch_a" }, { "armaDefaultId", StrId.cnv("pack_1") } } },
            });
            // Only legWitch names a piece; every other slot is 0, which is why the arm lookup
            // below returns null.
            TableTests.writeTable("armament_default", new Dictionary<string, Dictionary<string, object>> {
                { "pack_1", new Dictionary<string, object> { { "id", "pack_1" },
                    { "combatAlice", 0 }, { "shootingAlice", 0 }, { "armAlice", 0 }, { "legAlice", 0 },
                    { "combatWitch", 0 }, { "shootingWitch", 0 }, { "armWitch", 0 }, { "legWitch", StrId.cnv("equ_def") } } },
            });
            TableTests.writeTable("armament_series", new Dictionary<string, Dictionary<string, object>> {
                { "series_x", new Dictionary<string, object> { { "id", "series_x" } } },
            });
            // Exchange group 40 is the value ExgLmtGrpId and getExgLmtGrpCnt are checked against.
            TableTests.writeTable("armament_exchange_limit", new Dictionary<string, Dictionary<string, object>> {
                { "equ_a", new Dictionary<string, object> { { "id", "equ_a" }, { "exchangeGroupId", 40 } } },
            });
            // equ_a spans levels 1 to 11. Its hp runs 100–300, def 10–20, short attack 50–150 and
            // long attributes from {10, 20} to {30, 40}; spd is flat. equ_def is the flat level-1
            // default piece.
            TableTests.writeTable("equipment_base", new Dictionary<string, Dictionary<string, object>> {
                { "equ_a", new Dictionary<string, object> {
                    { "id", "equ_a" }, { "category", 2 }, { "armaSeriesId", StrId.cnv("series_x") }, { "isDefault", false },
                    { "gradeupType", 7 }, { "maxLv", 11 }, { "cost", 12 },
                    { "hpMin", 100 }, { "hpMax", 300 }, { "defMin", 10 }, { "defMax", 20 }, { "spdMin", 5 }, { "spdMax", 5 },
                    { "longAtkMin", 0 }, { "longAtkMax", 0 }, { "shortAtkMin", 50 }, { "shortAtkMax", 150 },
                    { "longAttrMin", new List<object> { 10, 20 } }, { "longAttrMax", new List<object> { 30, 40 } },
                    { "shortAttrMin", new List<object>() }, { "shortAttrMax", new List<object>() },
                } },
                { "equ_def", new Dictionary<string, object> {
                    { "id", "equ_def" }, { "category", 2 }, { "armaSeriesId", StrId.cnv("series_x") }, { "isDefault", true },
                    { "gradeupType", 7 }, { "maxLv", 11 }, { "cost", 0 },
                    { "hpMin", 40 }, { "hpMax", 40 }, { "defMin", 0 }, { "defMax", 0 }, { "spdMin", 0 }, { "spdMax", 0 },
                    { "longAtkMin", 0 }, { "longAtkMax", 0 }, { "shortAtkMin", 0 }, { "shortAtkMax", 0 },
                    { "longAttrMin", new List<object>() }, { "longAttrMax", new List<object>() },
                    { "shortAttrMin", new List<object>() }, { "shortAttrMax", new List<object>() },
                } },
            });
            // This grade-up row is matched by gradeupType 7 and rarity 3, the catalog's rare
            // value. It adds 5 % hp, 10 % short attack and, for long attribute slot 1, 50 % per
            // grade-up.
            TableTests.writeTable("equipment_gradeup", new Dictionary<string, Dictionary<string, object>> {
                { "g7_r3", new Dictionary<string, object> {
                    { "id", "g7_r3" }, { "targetGradeupType", 7 }, { "targetRarity", 3 },
                    { "gradeupHp", 5 }, { "gradeupDef", 0 }, { "gradeupSpd", 0 }, { "gradeupLongAtk", 0 }, { "gradeupShortAtk", 10 },
                    { "gradeupLongAttr", new List<object> { 0, 50 } }, { "gradeupShortAttr", new List<object>() },
                } },
            });
        }

        public void Dispose() { clear(); }

        static void clear()
        {
            GameTableStartupTests.drop<Equipment_BaseTableAccessor>();
            GameTableStartupTests.drop<Armament_SeriesTableAccessor>();
            GameTableStartupTests.drop<Armament_Exchange_LimitTableAccessor>();
            GameTableStartupTests.drop<CatalogTableAccessor>();
            GameTableStartupTests.drop<Equipment_GradeupTableAccessor>();
            GameTableStartupTests.drop<Chara_BaseTableAccessor>();
            GameTableStartupTests.drop<Armament_DefaultTableAccessor>();
        }

        /// <summary>
        /// The piece carries passive skill 9 and memoca slots 0 and 77; lv and upgCnt default to 6
        /// and 2 for the level checks.
        /// </summary>
        static global::UserData.Equip make(long uniqueId, int lv = 6, int upgCnt = 2)
        {
            return new global::UserData.Equip(equId, lv, upgCnt, 500, new uint[] { 9 }, 3, new uint[] { 0, 77 }, uniqueId, true);
        }

        [Fact]
        public void EquipLevelParamsComeFromTheTablesAndSurvivePacking()
        {
            var equ = make(99);

            // Level 6 of 11 is halfway from min to max; each of the 2 grade-ups adds the line's percent.
            var lv = equ.LvData;
            Assert.Equal(6, lv.Lv);
            // hp 100 + 200 * 5 / 10 = 200, and 2 grade-ups of 5 % give 110 %, so 220.
            Assert.Equal((100 + 200 * 5 / 10) * 110 / 100, lv.Hp);
            // def 10 + 10 * 5 / 10 = 15; its grade-up percent is 0, so it stays at 15.
            Assert.Equal(15, lv.Def);
            // short attack 50 + 100 * 5 / 10 = 100, at 120 % after two 10 % grade-ups, gives 120.
            Assert.Equal((50 + 100 * 5 / 10) * 120 / 100, lv.SAtk);
            // Slot 0 is 10 + 20/2 = 20 with 0 %; slot 1 is 20 + 20/2 = 30, and two 50 % grade-ups
            // make 200 %, so 60.
            Assert.Equal(new short[] { 20, (30 * 200 / 100) }, lv.LAttr);
            Assert.Equal(12, lv.Cost);
            Assert.Equal(11, lv.MaxLv);
            Assert.Equal(new uint[] { 9 }, lv.PsvSkills);
            Assert.Equal((Armament_SeriesTableAccessor.Series)1, equ.Series);
            Assert.Equal(40u, equ.ExgLmtGrpId);
            // The equipment_base category 2 reads back as Leg.
            Assert.Equal(Equipment_BaseTableAccessor.Category.Leg, Equipment_BaseTableAccessor.Instance.get(equId).category);

            var bytes = equ.pack();
            // pack must produce exactly Size bytes, so unpack can read pieces laid end to end by
            // offset.
            Assert.Equal(equ.Size, bytes.Length);
            var back = new global::UserData.Equip();
            back.unpack(bytes, 0);
            Assert.Equal(equId, back.Id);
            Assert.Equal(lv.Hp, back.LvData.Hp);
            Assert.Equal(lv.LAttr, back.LvData.LAttr);
            Assert.Equal(lv.Exp, back.LvData.Exp);
            Assert.Equal(77u, back.getMemoca(1));
            // A slot past the two memoca slots given reads as 0.
            Assert.Equal(0u, back.getMemoca(5));
            Assert.Equal(equ.Series, back.Series);
        }

        [Fact]
        public void EquipListCountsItemsByExchangeLimitGroup()
        {
            var list = new global::UserData.EquipList();
            list.add(make(1));
            list.add(make(2));
            // Unique id 0 is refused and never counted.
            list.add(make(0));
            Assert.Equal(2, list.Count);
            Assert.Equal(2, list.getExgLmtGrpCnt(40));

            // Removing by unique id also lowers the group count.
            list.remove(1);
            Assert.Equal(1, list.getExgLmtGrpCnt(40));
            Assert.Null(list.getUnique(1, withError: false));
            Assert.Same(list.getUnique(2), list.findAll(p => p.Key == 2)[0]);
            // Adding a unique id that is already held throws instead of replacing the piece.
            Assert.Throws<System.ArgumentException>(() => list.add(make(2)));
        }
    
        [Fact]
        public void UserPropertyFillsThePlayersLists()
        {
            // The server sends ids as strings, and they are converted with StrId.cnv; the memoca
            // value "none" is expected to read back as 0.
            var result = new global::WebApi.Decoder.Api.User.GetProperty.ResultType(new Dictionary<string, object> {
                { "equipments", new List<object> { new Dictionary<string, object> {
                    { "equipment_id", "equ_a" }, { "equipment_number", 5L }, { "level", 6L }, { "gradeup_count", 2L }, { "exp", 500L },
                    { "passive_skills", new List<object> { "psv_1" } }, { "quality", 3L },
                    { "memoca_slots", new List<object> { "none", "memo_1" } }, { "is_favorite", true },
                } } },
                { "items", new List<object> { new Dictionary<string, object> { { "item_id", "cube_1" }, { "amount", 3L } } } },
                { "actresses", new List<object> { new Dictionary<string, object> { { "actress_id", "act_1" }, { "actress_point", 5L }, { "love_point", 7L } } } },
                { "costumes", new List<object> { "cos_1" } },
                { "capacities", new Dictionary<string, object> { { "accessory", 100L }, { "armament", 300L }, { "armament_extension", 50L },
                    { "costume", 100L }, { "cube", 80L }, { "memoca", 100L }, { "memoca_extension", 0L } } },
                { "parties", new Dictionary<string, object>() },
            });
            var us = new UserStatus();
            // This item is set before the update, to show that the server's list replaces the old
            // contents.
            us.itemList.setAmount(StrId.cnv("old_item"), 9);
            us.updateUserData(result);

            var equ = us.equipmentList.getUnique(5);
            Assert.Equal(equId, equ.Id);
            Assert.Equal((100 + 200 * 5 / 10) * 110 / 100, equ.LvData.Hp);
            Assert.Equal(new[] { StrId.cnv("psv_1") }, equ.LvData.PsvSkills);
            Assert.Equal(new[] { 0u, StrId.cnv("memo_1") }, new[] { equ.getMemoca(0), equ.getMemoca(1) });
            Assert.True(equ.IsFav);
            Assert.Equal(1, us.equipmentList.getExgLmtGrpCnt(40));
            // The server's list replaces what was held.
            Assert.Equal(3, us.itemList.getAmount(StrId.cnv("cube_1")));
            Assert.Equal(0, us.itemList.getAmount(StrId.cnv("old_item")));
            // love_point 7 is what LP holds.
            Assert.Equal(7, us.actressList[StrId.cnv("act_1")].LP);
            Assert.Equal(new[] { StrId.cnv("cos_1") }, us.costumeList);
            // 350 is armament 300 plus armament_extension 50.
            Assert.Equal(350, us.MaxTotalArmamentAmount);
        }

        [Fact]
        public void ACharactersDefaultPieceComesFromItsPackForTheSeries()
        {
            var list = new global::UserData.EquipList();
            // The list starts empty, so the default piece found below can only come from the
            // tables.
            list.clear();
            var series = (Armament_SeriesTableAccessor.Series)1;
            uint chara = StrId.cnv("ch_a");

            // The default pieces are built at level 1 and are held apart from the owned ones.
            var leg = list.getDefault(series, Equipment_BaseTableAccessor.Category.Leg, chara);
            Assert.Equal(StrId.cnv("equ_def"), leg.Id);
            Assert.Equal(1, leg.LvData.Lv);
            Assert.Equal(40, leg.LvData.Hp);
            Assert.True(leg.IsDefault);
            Assert.Equal(0, list.Count);
            // A second lookup returns the same cached default object.
            Assert.Same(leg, list.getDefault(series, Equipment_BaseTableAccessor.Category.Leg, chara));
            // The pack names no arm piece for this series.
            Assert.Null(list.getDefault(series, Equipment_BaseTableAccessor.Category.Arm, chara, withError: false));
            // Unique number 0 is the default piece's and finds nothing among the owned ones.
            Assert.Null(list.getUnique(0, Equipment_BaseTableAccessor.Category.Leg, chara));
        }
    }
}
