using System.Linq;
using UnityEngine;
using UnityEngine.UI;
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

        [Fact]
        public void TheMissionsAreListedAndTheAchievementReachedIsReceived()
        {
            Startup.LoginHostTests.withServer(server =>
            {
                server.GiveNewHoldings();
                get<global::UI.UIButtonEx>(menu(server), "missionBtn_").onClick.Invoke();
                global::Common.MissionWin.Body missions = null;
                Assert.True(Startup.LoginHostTests.pump(() => (missions = Object.FindObjectOfType<global::Common.MissionWin.Body>()) != null));
                var daily = get<global::Common.MissionWin.OfbHolder.ScrollHolder>(missions, "dailyHolder_");
                var achv = get<global::Common.MissionWin.AchvHolder.ScrollHolder>(missions, "achvHolder_");
                // The daily mission is under way (no analysis ordered); the achievement is reached (the account holds a character).
                Assert.Equal(global::Common.MissionWin.MissionTab.MissionRewardStatus.Re_ward, daily.Elements.Single().RewardStatus);
                Assert.Equal(1, missions.TotalAmount);
                var materials = UserStatus.Instance.itemList.getAmount(StrId.cnv(GameServer.Server.MaterialId));
                get<global::UI.UIButtonEx>(missions, "achvTab_").onClick.Invoke();
                var row = ScreenView.PathOf(achv.transform) + "/elementPrefab_(Clone)_1";
                Assert.True(Startup.LoginHostTests.pump(() => ScreenView.Find(row) != null));
                // (The tab's rows are laid out over some frames before a touch finds them.)
                for (var i = 0; i < 30; i++) EngineLoop.Frame();
                Assert.True(ScreenView.Touch(row));
                Assert.True(Startup.LoginHostTests.pump(() => UserStatus.Instance.itemList.getAmount(StrId.cnv(GameServer.Server.MaterialId)) == materials + 1));
                Assert.Equal(global::Common.MissionWin.MissionTab.MissionRewardStatus.Recieved, achv.Elements.Single().RewardStatus);
                Assert.Equal(0, missions.TotalAmount);
            });
        }
    }
}
