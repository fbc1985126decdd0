/*
 * Writes a power_color_parameter table with a row for type 7 and a default row, then reads unit
 * skill colour parameters through UnitSkillCtrl.getColorParams. The accessor singleton is cleared
 * beforehand so that the written file is read. It is cleared again in finally so that later tests
 * do not see this table.
 */
using System.Collections.Generic;
using Game.Tests.Tables;
using Xunit;

namespace Game.Tests.Skill
{
    // The flash colour of a unit skill: row "pco_unitskill_" + 4-digit type of the power colour table.
    [Collection("EngineLoop")]
    public class SkillColorTests
    {
        [Fact]
        public void ColorParamsOfATypeFallBackToTheDefaultRow()
        {
            TableTests.writeTable("power_color_parameter", new Dictionary<string, Dictionary<string, object>>
            {
                { "pco_unitskill_0007", new Dictionary<string, object> {
                    { "id", "pco_unitskill_0007" }, { "color", new List<object> { 1.0, 0.5, 0.25 } }, { "effectType", 2 } } },
                { "pco_unitskill_default", new Dictionary<string, object> {
                    { "id", "pco_unitskill_default" }, { "color", new List<object> { 0.0, 0.0, 1.0, 0.5 } }, { "effectType", 1 } } },
            });
            Singleton<Power_Color_ParameterTableAccessor>.clear();
            try
            {
                var seven = UnitSkillCtrl.getColorParams(7);
                // The row for 7 has only three colour values, and alpha comes out as 1.
                Assert.Equal(new UnityEngine.Color(1f, 0.5f, 0.25f, 1f), seven.color);
                Assert.Equal(2, seven.effectType);

                // There is no row for type 3 ("pco_unitskill_0003"), so the default row supplies
                // both the colour, with its fourth value as alpha, and effectType 1.
                var other = UnitSkillCtrl.getColorParams(3);
                Assert.Equal(new UnityEngine.Color(0f, 0f, 1f, 0.5f), other.color);
                Assert.Equal(1, other.effectType);
            }
            finally
            {
                Singleton<Power_Color_ParameterTableAccessor>.clear();
            }
        }
    }
}
