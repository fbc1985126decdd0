using System.Linq;
using UnityEngine;
using Xunit;
using static Game.Tests.Common.Wiring;

namespace Game.Tests.Pages
{
    // The config page as a player reaches it: the home menu's config button opens the config menu window, whose header
    // shows the account's character (the first of its rental party, from user/get_property), and its option button closes
    // the window and opens the config page through FramePageController.
    [Collection("Engine")]
    public class ConfigPageTests
    {
        // The window bundles the app holds among its streaming assets (the host writes the same, blank).
        internal static void windowBundles()
        {
            Host.HomePrefab.AppBundles("FullscreenWindowFrame", "CfgMenuWindow");
        }

        [Fact]
        public void TheConfigMenusOptionButtonOpensTheConfigPage()
        {
            Startup.LoginHostTests.withServer(server =>
            {
                server.Guest.Party.Add(GameServer.Server.Starter());
                windowBundles();
                FramePageTests.openHome(server);
                FramePageTests.tapMenu("btn_config");

                global::Pages.Frame.HomeTop.CfgMenu.Body menu = null;
                Assert.True(Startup.LoginHostTests.pump(() => (menu = Object.FindObjectOfType<global::Pages.Frame.HomeTop.CfgMenu.Body>()) != null));
                EngineLoop.Frame();
                var rental = UserStatus.Instance.partySetting.getParty(global::UserData.PlayerParty.Mode.Rental, 0);
                Assert.Equal(StrId.cnv(GameServer.Server.StarterId), rental.Units[0].Character.Id);

                get<global::UI.UIButtonEx>(menu, "optionBtn_").onClick.Invoke();
                Assert.True(Startup.LoginHostTests.pump(() => Object.FindObjectOfType<global::Pages.Frame.Config.MainPage>() != null));
                Assert.IsType<global::Pages.Frame.ConfigPage>(Object.FindObjectOfType<global::Pages.Frame.Config.MainPage>().ParentPage);
                Assert.Null(Object.FindObjectOfType<global::Pages.Frame.HomeTop.MainPage>());
            });
        }
    }
}
