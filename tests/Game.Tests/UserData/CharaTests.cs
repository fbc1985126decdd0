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
        }

        [Fact]
        public void GradeUpsCarryStatsPastTheMaxLevelAndAddTheBonusCost()
        {
            uint id = StrId.cnv("ch_a");
            var lv = global::UserData.Chara.getBaseParamFromLevel(null, id, 25, 0, 0, new uint[0]);
            // Level 25 of 50: 2400 of 4900 steps.
            Assert.Equal(1000 + 980 * 2400 / 4900, lv.Hp);
            Assert.Equal(20, lv.Cost);
            Assert.Equal(50, lv.MaxLv);

            // Two grade-ups open levels 51 and 52; each adds the rate 50 instead of 100 a level.
            lv = global::UserData.Chara.getBaseParamFromLevel(null, id, 52, 2, 7, new uint[] { 5 });
            Assert.Equal(1000 + 980 * 5000 / 4900, lv.Hp);
            Assert.Equal(100 + 98 * 5000 / 4900, lv.LAtk);
            Assert.Equal(new short[] { 0, (short)(49 + 98 * 5000 / 4900) }, lv.LAttr);
            Assert.Equal(20 + 3, lv.Cost);
            Assert.Equal(52, lv.MaxLv);
            Assert.Equal(2, lv.UpgCnt);
        }
    }
}
