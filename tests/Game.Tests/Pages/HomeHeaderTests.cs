using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Common.Wiring;
using Menu = global::Pages.Frame.HomeTop.Menu;

namespace Game.Tests.Pages
{
    // The home header's buttons as a player taps them, against the server stand-in.
    [Collection("Engine")]
    public class HomeHeaderTests
    {
        // The home page of an account holding the starter and what a new account gets besides; the header's button of that name, once shown.
        static global::UI.UIButtonEx header(GameServer.Server server, string button)
        {
            server.Guest.Party.Add(GameServer.Server.Starter());
            server.Guest.GiveNewHoldings();
            UI.FadingWindowTests.windows();
            ConfigPageTests.windowBundles();
            FramePageTests.prefab(typeof(Foreground).Assembly.GetType("Game")).GetComponent<Canvas>();
            var btn = get<global::UI.UIButtonEx>(get<Menu.TopHeader.Root>(FramePageTests.openHome(server).MenuRoot, "topHeader_"), button);
            Assert.True(Startup.LoginHostTests.pump(() => btn.gameObject.activeInHierarchy));
            return btn;
        }

        [Fact]
        public void TheBingoCardShowsItsCellsAndReceivesTheOnesReached()
        {
            Startup.LoginHostTests.withServer(server =>
            {
                Host.HomeTopPrefab.Bingo();
                var btn = header(server, "bingoBtn_");
                var materials = server.Guest.Items[GameServer.Server.MaterialId];
                btn.onClick.Invoke();
                // Nine cells; the account's two characters reach the first two, whose materials it now holds, and the reward window shows them.
                global::Pages.Frame.HomeTop.BingoWin.Body bingo = null;
                Assert.True(Startup.LoginHostTests.pump(() => (bingo = Object.FindObjectOfType<global::Pages.Frame.HomeTop.BingoWin.Body>()) != null));
                var cells = get<global::Pages.Frame.HomeTop.BingoWin.Holder.ScrollHolder>(bingo, "holder_");
                Assert.True(Startup.LoginHostTests.pump(() => cells.ElemNum == 9 && Object.FindObjectOfType<global::Common.RewardWin.Body>() != null));
                Assert.Equal(new[] { 1, 2 }, cells.Elements.Where(c => c.IsAchieved).Select(c => c.position).OrderBy(p => p));
                Assert.Equal(materials + 2, server.Guest.Items[GameServer.Server.MaterialId]);
            });
        }

        [Fact]
        public void TheInvitationListsTheOtherPlayersLobbyWhichJoinedEntersItsRoom()
        {
            Room.BattleRoomTests.withRoom((server, home) =>
            {
                UI.FadingWindowTests.windows();
                Host.HomePrefab.AppBundles("FullscreenWindowFrame");
                get<global::UI.UIButtonEx>(get<Menu.TopHeader.Root>(home.MenuRoot, "topHeader_"), "inviteBtn_").onClick.Invoke();
                global::Common.RoomListWin.Body list = null;
                Assert.True(Startup.LoginHostTests.pump(() => (list = Object.FindObjectOfType<global::Common.RoomListWin.Body>()) != null && server.Calls.Contains("api/v2/matching/list_invitation")));
                var rows = get<global::Common.RoomListWin.Holder.ScrollHolder>(list, "holder_");
                // The other player's lobby is the one row; joined, the battle room opens in its room on the relay.
                Assert.True(Startup.LoginHostTests.pump(() => rows.ElemNum == 1));
                HomeStageTests.touch<global::Common.RoomListWin.Holder.Elem>(e => e.Info != null);
                Assert.True(Startup.LoginHostTests.pump(() => Object.FindObjectOfType<global::Pages.Frame.BattleRoom.MainPage>() != null
                    && WebSocketServer.Instance.IsInRoom && WebSocketServer.Instance.MemberList?.Count == 2));
                Assert.Contains("api/v2/matching/accept_invitation", server.Calls);
            });
        }
    }
}
