using System.Linq;
using UniRx;
using Xunit;
using Game.Tests.WebApi;
using UpdateTop = Pages.Frame.QuestTop.SubPages.UpdateTop;

namespace Game.Tests.Pages
{
    // The multi-quest top reads its parts, then their chapters, through the web API once and keeps them;
    // a page marked for reload (as the section list does after a battle) asks the server again.
    public class QuestListReloadTests : System.IDisposable
    {
        // The part table the page read, absent here (nothing is installed), is read anew by a later page.
        public void Dispose() { Tables.GameTableStartupTests.drop<Update_Quest_PartTableAccessor>(); }

        static void load(UpdateTop.Main.StaticParameters prm)
        {
            var done = false;
            prm.preLoadingProcess(null).Subscribe(_ => done = true);
            Assert.True(CallerTests.pump(() => done));
        }

        [Fact]
        public void UpdateTopKeepsItsListsUntilMarkedForReload()
        {
            Startup.LoginHostTests.withServer(server =>
            {
                var prm = new UpdateTop.Main.StaticParameters();
                UpdateTop.Main.markForceReload();
                load(prm);
                Assert.Equal(1, server.Calls.Count(c => c == "api/v2/quest/get_parts"));
                Assert.Equal(1, server.Calls.Count(c => c == "api/v2/quest/get_chapters"));

                load(prm);
                Assert.Equal(1, server.Calls.Count(c => c == "api/v2/quest/get_parts"));

                UpdateTop.Main.markForceReload();
                load(prm);
                Assert.Equal(2, server.Calls.Count(c => c == "api/v2/quest/get_parts"));
            });
        }
    }
}
