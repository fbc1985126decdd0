using System.Collections.Generic;
using Common;
using WebApi.Decoder.Api.Server;
using Xunit;

namespace Game.Tests.Pages
{
    // The maintenance rule FramePageController.manualTrans checks before every guarded transition.
    public class SuppressionTests
    {
        static MaintenanceStatus.ResultType statuses(params Suppression.Mode[] closed)
        {
            var list = new List<object>();
            foreach (var m in closed)
            {
                list.Add(new Dictionary<string, object> { { "target", (long)m }, { "start_at", 0L }, { "end_plan_at", 0L }, { "message", m + " closed" } });
            }
            return new MaintenanceStatus.ResultType(new Dictionary<string, object> { { "statuses", list } });
        }

        [Fact]
        public void ModeUnderMaintenanceIsClosedWithItsMessageUntilTheNextListDropsIt()
        {
            var s = new Suppression();
            Assert.True(s.isEnable(Suppression.Mode.Gacha));

            s.update(statuses(Suppression.Mode.Gacha));
            Assert.False(s.isEnable(Suppression.Mode.Gacha));
            Assert.Equal("Gacha closed", s.getParam(Suppression.Mode.Gacha).Message);
            Assert.True(s.isEnable(Suppression.Mode.Quest));
            Assert.Null(s.getParam(Suppression.Mode.Quest));

            s.update(statuses());
            Assert.True(s.isEnable(Suppression.Mode.Gacha));
        }
    }
}
