using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Common.Wiring;
using FramePageTests = Game.Tests.Pages.FramePageTests;
using Analyze = global::Pages.Frame.HomeTop.AnalyzeWin;

namespace Game.Tests.PHome
{
    // The analyze window as a player reaches it from the home menu, against the server stand-in's one order slot and the
    // account's two cubes: a cube put in the slot is ordered (its reward, a ticket, shown), the wait is hurried with that
    // ticket, and the cube left is sold (then nothing is left to sell).
    [Collection("Engine")]
    public class AnalyzeWindowTests
    {
        static void click(Component c)
        {
            Assert.True(ScreenView.Click(ScreenView.PathOf(c.transform)));
        }

        static T shown<T>() where T : Component
        {
            T found = null;
            Assert.True(Startup.LoginHostTests.pump(() => (found = Object.FindObjectOfType<T>()) != null));
            return found;
        }

        [Fact]
        public void ACubeIsOrderedHurriedWithItsTicketAndTheRestSold()
        {
            Startup.LoginHostTests.withServer(server =>
            {
                server.Guest.Party.Add(GameServer.Server.Starter());
                Host.HomeTopPrefab.Provide();
                Host.StoryPrefab.Prefabs();
                FramePageTests.openHome(server);
                UI.FadingWindowTests.windows();
                FramePageTests.tapMenu("btn_analyze");
                var win = shown<Analyze.AnalyzeWindow>();
                var slot = get<Analyze.DealerInfo[]>(win, "dealer_")[0];
                Assert.True(Startup.LoginHostTests.pump(() => get<global::UI.UIFlipButton>(win, "close_").interactable));
                var ticket = StrId.cnv(GameServer.Home.Ticket);

                // The first cube goes into the free slot and is ordered: the slot waits, the reward is held and shown.
                var cube = win.GetComponentsInChildren<global::Common.CatalogHolder.Elem>().First(e => e.name.EndsWith("_1"));
                EngineLoop.Frame();
                Assert.True(ScreenView.Touch(ScreenView.PathOf(cube.transform)));
                Assert.True(Startup.LoginHostTests.pump(() => slot.CubeUid == StrId.cnv(GameServer.Home.Cube)));
                click(get<global::UI.UIFlipButton>(win, "submit_"));
                shown<Analyze.ResultWindow.MultiBody>();
                Assert.Equal(Analyze.DealerOrderModel.DealerState.Waiting, slot.Status);
                Assert.Equal(1, UserStatus.Instance.itemList.getAmount(ticket));

                // The wait is hurried with the ticket: the slot is free again.
                click(slot.TimeShortBtn);
                click(get<Button>(shown<Analyze.TimeShortCutWindow.Body>(), "ticketBtn_"));
                Assert.True(Startup.LoginHostTests.pump(() => server.Calls.Contains("api/v2/analyze/force_ready") && UserStatus.Instance.itemList.getAmount(ticket) == 0));
                Button ok = null;
                Assert.True(Startup.LoginHostTests.pump(() => (ok = Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == "btnBasePositive_(Clone)")) != null));
                click(ok);
                Assert.True(slot.isEmpty());

                // The cube left is sold for its gold; with nothing left to sell, the sale is refused (its button off).
                var gold = UserStatus.Instance.resource.Gold;
                Assert.True(Startup.LoginHostTests.pump(() => get<global::UI.UIFlipButton>(win, "sellButton_").interactable));
                click(get<global::UI.UIFlipButton>(win, "sellButton_"));
                click(get<Button>(shown<Analyze.CautionSellWindow.Body>(), "submitBtn_"));
                Assert.True(Startup.LoginHostTests.pump(() => UserStatus.Instance.itemList.getAmount(StrId.cnv(GameServer.Home.Cube)) == 0));
                Assert.Equal(gold + 100, UserStatus.Instance.resource.Gold);
                Assert.True(Startup.LoginHostTests.pump(() => !get<global::UI.UIFlipButton>(win, "sellButton_").interactable));
            });
        }
    }
}
