using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Common.Wiring;
using Analyze = global::Pages.Frame.HomeTop.AnalyzeWin;

namespace Game.Tests.Pages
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

        // The home's analyze window, opened from the menu, with the first cube ordered in the free slot: the slot waits, the
        // reward (a ticket) is held and shown.
        static Analyze.AnalyzeWindow order(GameServer.Server server, out Analyze.DealerInfo slot)
        {
            server.Guest.Party.Add(GameServer.Server.Starter());
            Host.HomeTopPrefab.Provide();
            Host.StoryPrefab.Prefabs();
            FramePageTests.openHome(server);
            UI.FadingWindowTests.windows();
            FramePageTests.tapMenu("btn_analyze");
            var win = shown<Analyze.AnalyzeWindow>();
            var dealer = slot = get<Analyze.DealerInfo[]>(win, "dealer_")[0];
            Assert.True(Startup.LoginHostTests.pump(() => get<global::UI.UIFlipButton>(win, "close_").interactable));

            var cube = win.GetComponentsInChildren<global::Common.CatalogHolder.Elem>().First(e => e.name.EndsWith("_1"));
            EngineLoop.Frame();
            Assert.True(ScreenView.Touch(ScreenView.PathOf(cube.transform)));
            Assert.True(Startup.LoginHostTests.pump(() => dealer.CubeUid == StrId.cnv(GameServer.Home.Cube)));
            click(get<global::UI.UIFlipButton>(win, "submit_"));
            shown<Analyze.ResultWindow.MultiBody>();
            Assert.Equal(Analyze.DealerOrderModel.DealerState.Waiting, slot.Status);
            Assert.Equal(1, UserStatus.Instance.itemList.getAmount(StrId.cnv(GameServer.Home.Ticket)));
            return win;
        }

        // A dialog's yes (its positive button), once it is shown.
        internal static Button positive()
        {
            Button ok = null;
            Assert.True(Startup.LoginHostTests.pump(() => (ok = Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == "btnBasePositive_(Clone)")) != null));
            return ok;
        }

        [Fact]
        public void ACubeIsOrderedHurriedWithItsTicketAndTheRestSold()
        {
            Startup.LoginHostTests.withServer(server =>
            {
                Analyze.DealerInfo slot;
                var win = order(server, out slot);
                var ticket = StrId.cnv(GameServer.Home.Ticket);

                // The wait is hurried with the ticket: the slot is free again.
                click(slot.TimeShortBtn);
                click(get<Button>(shown<Analyze.TimeShortCutWindow.Body>(), "ticketBtn_"));
                Assert.True(Startup.LoginHostTests.pump(() => server.Calls.Contains("api/v2/analyze/force_ready") && UserStatus.Instance.itemList.getAmount(ticket) == 0));
                click(positive());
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

        // The wait (an hour) hurried with gems, one per half hour, after the confirmation: two of the account's ten are spent.
        [Fact]
        public void AWaitIsHurriedWithGemsWhichAreSpent()
        {
            Startup.LoginHostTests.withServer(server =>
            {
                server.Guest.Resource["gem"] = 10;
                Analyze.DealerInfo slot;
                order(server, out slot);
                click(slot.TimeShortBtn);
                click(get<Button>(shown<Analyze.TimeShortCutWindow.Body>(), "submitBtn_"));
                click(positive());
                Assert.True(Startup.LoginHostTests.pump(() => server.Calls.Contains("api/v2/analyze/force_ready") && UserStatus.Instance.resource.Gem == 8));
                Assert.Equal(8L, server.Guest.Resource["gem"]);
                click(positive());
                Assert.True(slot.isEmpty());
            });
        }
    }
}
