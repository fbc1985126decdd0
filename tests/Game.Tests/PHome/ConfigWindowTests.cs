using System.Linq;
using UnityEngine;
using Xunit;
using static Game.Tests.Common.Wiring;
using FramePageTests = Game.Tests.Pages.FramePageTests;
using CfgMenu = global::Pages.Frame.HomeTop.CfgMenu;

namespace Game.Tests.PHome
{
    // The config menu's windows as a player opens them from the home menu, against the server stand-in.
    [Collection("Engine")]
    public class ConfigWindowTests
    {
        // The home menu's config menu, open.
        static CfgMenu.Body menu(GameServer.Server server)
        {
            // (The menu's header shows the rental party's character: the account holds the starter.)
            server.Party.Add(GameServer.Server.Starter());
            UI.FadingWindowTests.windows();
            PConfig.ConfigPageTests.windowBundles();
            FramePageTests.openHome(server);
            FramePageTests.tapMenu("btn_config");
            CfgMenu.Body body = null;
            Assert.True(Startup.LoginHostTests.pump(() => (body = Object.FindObjectOfType<CfgMenu.Body>()) != null));
            return body;
        }

        [Fact]
        public void TheItemWindowListsTheItemsTheAccountHolds()
        {
            Startup.LoginHostTests.withServer(server =>
            {
                server.GiveNewHoldings();
                get<global::UI.UIButtonEx>(menu(server), "itemBtn_").onClick.Invoke();
                global::Common.ItemWin.ItemWindow items = null;
                Assert.True(Startup.LoginHostTests.pump(() => (items = Object.FindObjectOfType<global::Common.ItemWin.ItemWindow>()) != null));
                var holder = get<global::Common.ItemWin.ScrollHolder>(get<global::Common.ItemWin.ItemHolder>(items, "normalItemHolder_"), "scrollHolder_");
                // The materials tab lists the account's material.
                Assert.True(Startup.LoginHostTests.pump(() => holder.ElemNum == 1));
            });
        }
    }
}
