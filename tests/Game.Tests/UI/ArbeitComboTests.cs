using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace Game.Tests.UI
{
    // Arbeit_ComboTableAccessor.solveMatchComboList, which the task detail window and the combo view use:
    // a combo holds when at least its hand lower limit of its actresses are in the team.
    [Collection("Engine")]
    public class ArbeitComboTests
    {
        static Dictionary<object, object> row(uint[] actressIds, int lowerLimit)
        {
            return new Dictionary<object, object> {
                { 3283867615u, actressIds.Select(i => (object)(long)i).ToList() },
                { 3672932236u, (long)lowerLimit },
            };
        }

        [Fact]
        public void CombosHoldOnlyWithEnoughOfTheirActresses()
        {
            var table = new Dictionary<object, object> {
                { "pair", row(new uint[] { 1, 2 }, 2) },
                { "solo", row(new uint[] { 3 }, 1) },
                { "other_pair", row(new uint[] { 1, 4 }, 2) },
            };
            File.WriteAllBytes(TableAccessor.getFilePath("arbeit_combo.json"),
                new JsonTablePacker().Pack(new Dictionary<object, object> { { "arbeit_combo", table } }));
            var tbl = new Arbeit_ComboTableAccessor();

            var held = tbl.solveMatchComboList(new uint[] { 2, 3, 1 });
            Assert.Equal(new[] { "pair", "solo" }, held.Select(tbl.getKeyFromHash).OrderBy(k => k));
            Assert.Empty(tbl.solveMatchComboList(new uint[] { 4, 5 }));
        }
    }
}
