using System.Collections.Generic;
using System.Linq;
using UnitCtrl.Skill;
using Xunit;

namespace Game.Tests.Battle
{
    // Buff caps: the skill value ranges come from the battle defines table, percent rows as ratios.
    [Collection("EngineLoop")]
    public class SkillValueRangeTests : Common.TablesTest
    {
        [Fact]
        public void BuffsAreClampedToTheRangesOfTheBattleDefines()
        {
            var rows = new Dictionary<object, object>();
            void row(string key, float value) => rows[key] = new Dictionary<object, object> { { StrId.cnv("id"), key }, { StrId.cnv("value"), value } };
            row("skillValueRangeMin_0301", -50f);   // short attack: -50% .. +200%
            row("skillValueRangeMax_0301", 200f);
            row("skillValueRangeMin_0202", -100f);  // long attack add: -100 .. 300, not a percentage
            row("skillValueRangeMax_0202", 300f);
            table("battleDefines", rows);
            reads<BattledefinesTableAccessor>();
            SkillValueRange.LongAttackPct = null;
            try
            {
                SkillValueRange.setupSheetData();

                Assert.Equal(2.0f, SkillValueRange.ShortAttackPct.clamp(3.5f), 5);
                Assert.Equal(-0.5f, SkillValueRange.ShortAttackPct.clamp(-0.8f), 5);
                Assert.Equal(0.3f, SkillValueRange.ShortAttackPct.clamp(0.3f), 5);
                Assert.Equal(300f, SkillValueRange.LongAttackAdd.clamp(450f), 5);
                // A range missing from the table is 0 .. 0: that buff has no effect.
                Assert.Equal(0f, SkillValueRange.DefencePct.clamp(0.4f), 5);
            }
            finally
            {
                SkillValueRange.LongAttackPct = null;
            }
        }
    }
}
