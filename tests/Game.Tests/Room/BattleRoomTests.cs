using System.Linq;
using UniRx;
using UnityEngine;
using Xunit;
using FramePageController = global::Pages.FramePageController;
using UpdateTop = global::Pages.Frame.QuestTop.SubPages.UpdateTop;

namespace Game.Tests.Room
{
    // The battle room as multi opens it: the home menu's multi button opens the quest top on its update top, whose
    // recommended join asks the server for a lobby to enter; the room page then logs in to the relay and joins the
    // lobby's room there (the host example's other player holds the lobby and has opened its room).
    [Collection("Engine")]
    public class BattleRoomTests
    {
        static bool pump(System.Func<bool> done) { return Startup.LoginHostTests.pump(done); }

        // A test at the home page with the relay stand-in and the other player's lobby and room; the scene holds the relay
        // client and the synchronizer as the game scene does. This flow makes no account: the server knows the client as its
        // guest user (1). The user, the relay connection and the stage tables the room loaded are not kept for the next test.
        internal static void withRoom(System.Action<GameServer.Server, global::Pages.Frame.HomeTop.MainPage> test, bool stamps = false, string otherPlayer = null)
        {
            Startup.LoginHostTests.withServer(server =>
            {
                try
                {
                    using (Host.OtherPlayer.Start(server, otherPlayer))
                    {
                        server.Guest.Party.Add(GameServer.Server.Starter());
                        var home = Pages.FramePageTests.openHome(server);
                        new GameObject("WebSocketServer").AddComponent<WebSocketServer>();
                        new GameObject("Synchronizer2").AddComponent<Synchronizer2>();
                        Host.RoomPrefab.Provide(stamps);
                        Configs.setUserId(1, true);
                        test(server, home);
                    }
                }
                finally
                {
                    Configs.setUserId(0, true);
                    Singleton<Brarovik.KtbWebSocket.KtbWebSocket3>.InstanceOrNull?.Dispose();
                    Singleton<Brarovik.KtbWebSocket.KtbWebSocket3>.clear();
                    typeof(global::Pages.Frame.QuestTop.QuestType).GetField("stgTbl_g", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
                }
            });
        }

        // The dialogs' frame and curtain, blank bundles among the app's files (as the host puts them).
        static void dialogs()
        {
            Host.HomePrefab.AppBundles("SimpleWindow", "BackBlackCurtain");
            foreach (var t in new[] { typeof(global::Sub.UI.SimpleWindow.SimpleWindow).GetNestedType("WindowPrefabCache", System.Reflection.BindingFlags.NonPublic),
                typeof(global::Sub.UI.SimpleWindow.BackBlackCurtain).GetNestedType("PrefabCache", System.Reflection.BindingFlags.NonPublic) })
                typeof(Singleton<>).MakeGenericType(t).GetMethod("clear").Invoke(null, null);
        }

        // The home menu's multi button, then the update top's recommended join.
        internal static void tapRecommendedJoin(GameServer.Server server)
        {
            Pages.FramePageTests.tapMenu("btn_multi");
            UpdateTop.Main top = null;
            Assert.True(pump(() => (top = Object.FindObjectOfType<UpdateTop.Main>()) != null && !FramePageController.IsTrans));
            Common.Wiring.get<global::UI.UIButtonEx>(top, "recommendBtn_").onClick.Invoke();
            Assert.True(pump(() => server.Calls.Contains("api/v2/matching/recommended_join_lobby")));
        }

        [Fact]
        public void TheRecommendedJoinOpensTheBattleRoomInTheOtherPlayersRoom()
        {
            withRoom((server, home) =>
            {
                tapRecommendedJoin(server);
                global::Pages.Frame.BattleRoom.MainPage room = null;
                Assert.True(pump(() => (room = Object.FindObjectOfType<global::Pages.Frame.BattleRoom.MainPage>()) != null));
                var ctrl = global::Pages.Frame.BattleRoom.BattleRoomController.Instance;
                Assert.False(ctrl.IsRoomHost);
                Assert.Equal(GameServer.Multi.Section, ctrl.QuestType.SecTbl.getKeyFromHash(ctrl.SectionId));
                // Joined on the relay: the room's two members, and the page takes taps; no battle has started.
                Assert.True(pump(() => WebSocketServer.Instance.IsInRoom && WebSocketServer.Instance.MemberList?.Count == 2
                    && Common.Wiring.get<global::UI.UIButtonEx>(room, "roomOutButton_").interactable));
                Assert.Equal(ctrl.Room, WebSocketServer.Instance.RoomId);
                Assert.Contains("api/v2/relay/login", server.Calls);
                Assert.False(Synchronizer2.Instance.IsInBattle());
            });
        }

        // The other player sends what a second client sends: the room lists both members and stays up past the freeze
        // limit; once the user is ready (past the ready check's window: the account's energy is full), the other player,
        // the room's host, counts down and starts the room's battle with a game it prepared on the server.
        [Fact]
        public void TheOtherPlayerFillsTheRoomAndTheReadyUserStartsItsBattle()
        {
            withRoom((server, home) =>
            {
                // The account's energy is full: with the overflow window off (the option), the ready check only shows a toast.
                Singleton<global::Config.OptionParameters>.Instance.IsGoldAnimaOverflowWin.Value = false;
                tapRecommendedJoin(server);
                global::Pages.Frame.BattleRoom.MainPage room = null;
                Assert.True(pump(() => (room = Object.FindObjectOfType<global::Pages.Frame.BattleRoom.MainPage>()) != null));
                var list = Common.Wiring.get<global::Pages.Frame.BattleRoom.PlayerList.ScrollHolder>(room, "list_");
                Assert.True(pump(() => list.Elements.Count(e => e.type == global::Pages.Frame.BattleRoom.PlayerList.ElemInfo.Type.User) == 2));
                Assert.Contains(list.Elements, e => e.playerName == "Player" + Host.OtherPlayer.UserId);
                var end = Time.time + Synchronizer2.FREEZE_LIMIT + 1f;
                Assert.True(pump(() => Time.time > end));
                Assert.True(WebSocketServer.Instance.IsInRoom);

                Common.Wiring.get<global::UI.UIButtonEx>(Common.Wiring.get<global::Pages.Frame.BattleRoom.SubmitBtn>(room, "submitBtn_"), "button_").onClick.Invoke();
                Assert.True(pump(() => global::Pages.Frame.BattleRoom.BattleRoomController.Instance.IsEnded));
                Assert.Equal(new[] { Host.OtherPlayer.UserId, 1L }, Synchronizer2.Instance.BattleMemberList);
                Assert.False(string.IsNullOrEmpty(Synchronizer2.Instance.GameId));
                Singleton<global::Config.OptionParameters>.Instance.IsGoldAnimaOverflowWin.Value = true;
            });
        }

        // The room's battle as the game scene runs it (the battle's prefabs, the stage's area script, the account's party, as in
        // BattleRunTests), with the other player as the room's host: the battle runs to its time limit with the enemy standing, a
        // game over in the multi stage, which the other player ends lost; the game opens the stage result page on its multi result (the result's time limit, the defines' row, holds it), whose next leads to
        // the rewards and their exit back into the room (the full energy's overflow only a toast, the option off).
        [Fact]
        public void TheRoomsBattleEndsOnTheMultiResultWhichGoesBackToTheRoom()
        {
            using (var run = new Battle.BattleRunTests())
            using (Host.OtherPlayer.Start(run.server_))
            {
                try
                {
                    Host.StoryPrefab.Scripts(run.root_);
                    Battle.BattleRunTests.battlePrefabs();
                    Pages.StoryScenarioTests.windows();
                    run.server_.Guest.Party.Add(run.partyUnit());
                    Host.HomePrefab.Provide();
                    Battle.BattleRunTests.gameScene();
                    Assert.True(pump(() => Object.FindObjectOfType<global::Pages.Frame.HomeTop.MainPage>()?.HomeInfo != null));
                    new GameObject("WebSocketServer").AddComponent<WebSocketServer>();
                    Host.RoomPrefab.Provide();
                    Configs.setUserId(1, true);
                    Singleton<global::Config.OptionParameters>.Instance.IsGoldAnimaOverflowWin.Value = false;
                    tapRecommendedJoin(run.server_);
                    global::Pages.Frame.BattleRoom.MainPage room = null;
                    Assert.True(pump(() => (room = Object.FindObjectOfType<global::Pages.Frame.BattleRoom.MainPage>()) != null && Common.Wiring.get<global::Pages.Frame.BattleRoom.PlayerList.ScrollHolder>(room, "list_")
                        .Elements.Count(e => e.type == global::Pages.Frame.BattleRoom.PlayerList.ElemInfo.Type.User) == 2));
                    Common.Wiring.get<global::UI.UIButtonEx>(Common.Wiring.get<global::Pages.Frame.BattleRoom.SubmitBtn>(room, "submitBtn_"), "button_").onClick.Invoke();

                    global::Pages.Frame.StageResult.SubPages.Multi.Main result = null;
                    Assert.True(pump(() => (result = Object.FindObjectOfType<global::Pages.Frame.StageResult.SubPages.Multi.Main>()) != null));
                    Assert.Contains("api/v2/multiquest/end_stage", run.server_.Calls);
                    Assert.False(UserStatus.Instance.btlResult.isCleared);
                    Common.Wiring.get<global::UI.UIButtonEx>(result, "nextButton_").onClick.Invoke();
                    global::Pages.Frame.StageResult.SubPages.Reward.Main reward = null;
                    Assert.True(pump(() => (reward = Object.FindObjectOfType<global::Pages.Frame.StageResult.SubPages.Reward.Main>()) != null));
                    Common.Wiring.get<global::UI.UIFlipButton>(reward, "exitButton_").onClick.Invoke();
                    Assert.True(pump(() => Object.FindObjectOfType<global::Pages.Frame.BattleRoom.MainPage>() != null));
                    Assert.Equal("1001", WebSocketServer.Instance.RoomId);
                }
                finally
                {
                    Singleton<global::Config.OptionParameters>.Instance.IsGoldAnimaOverflowWin.Value = true;
                    Configs.setUserId(0, true);
                    Singleton<Brarovik.KtbWebSocket.KtbWebSocket3>.InstanceOrNull?.Dispose();
                    Singleton<Brarovik.KtbWebSocket.KtbWebSocket3>.clear();
                }
            }
        }

        // A multi section's room list (a full-screen window), from the update top's chapter list (the quest type's chapter) (read anew: the page keeps the
        // lists of an earlier test's server) and the chapter's section list.
        static global::Common.RoomListWin.Body openRoomList(GameServer.Server server, long questType = GameServer.Multi.QuestType)
        {
            UI.FadingWindowTests.windows();
            Host.HomePrefab.AppBundles("FullscreenWindowFrame");
            UpdateTop.Main.markForceReload();
            Pages.FramePageTests.tapMenu("btn_multi");
            Pages.StoryScenarioTests.tap(Pages.StoryScenarioTests.shown<UpdateTop.Main, UpdateTop.Holder.Elem>(e => e.Info != null && e.Info.questType.Index == questType));
            Pages.StoryScenarioTests.tap(Pages.StoryScenarioTests.shown<global::Pages.Frame.QuestTop.SubPages.UpdateSecList.Main, global::Pages.Frame.QuestTop.SubPages.UpdateSecList.Holder.Elem>(e => e.Info != null));
            global::Common.RoomListWin.Body list = null;
            Assert.True(pump(() => (list = Object.FindObjectOfType<global::Common.RoomListWin.Body>()) != null && server.Calls.Contains("api/v2/matching/list_lobby")));
            return list;
        }

        static void click(Component c)
        {
            Assert.True(pump(() => UnityEngine.UI.ScreenView.Click(UnityEngine.UI.ScreenView.PathOf(c.transform))));
        }

        // The lobby the user creates from a section's room list (create_lobby) makes the user the room's host: the room page
        // opens the relay room and lets others match into the lobby, and the other player, alone in its own room, joins it
        // with its setting. Kept not ready, it is offered for the kick when the ready check of the ready host times out; the
        // kick button of its row and the dialog's yes take it out of the room and the lobby.
        [Fact]
        public void TheUsersOwnLobbyOpensTheRoomAsItsHostTheOtherPlayerJoinsAndIsKicked()
        {
            withRoom((server, home) =>
            {
                Singleton<global::Config.OptionParameters>.Instance.IsGoldAnimaOverflowWin.Value = false;
                click(Common.Wiring.get<global::UI.UIButtonEx>(openRoomList(server), "createRoomButton_"));
                click(Common.Wiring.get<global::UI.UIButtonEx>(UI.FadingWindowTests.shown<global::Pages.Frame.BattleRoom.RoomConfigWin.Body>(), "submitBtn_"));
                Assert.True(pump(() => WebSocketServer.Instance.IsInRoom && server.Calls.Contains("api/v2/matching/accept_lobby")));
                var ctrl = global::Pages.Frame.BattleRoom.BattleRoomController.Instance;
                Assert.True(ctrl.IsRoomHost);
                Assert.Contains("api/v2/matching/create_lobby", server.Calls);
                Assert.Equal(ctrl.Lobby.ToString(), WebSocketServer.Instance.RoomId);
                Assert.True(pump(() => WebSocketServer.Instance.MemberList.Count == 2 && ctrl.Syncr.UserInfos[1]?.UserId == Host.OtherPlayer.UserId));


                var room = Object.FindObjectOfType<global::Pages.Frame.BattleRoom.MainPage>();
                Common.Wiring.get<global::UI.UIButtonEx>(Common.Wiring.get<global::Pages.Frame.BattleRoom.SubmitBtn>(room, "submitBtn_"), "button_").onClick.Invoke();
                global::Pages.Frame.BattleRoom.PlayerList.Elem row = null;
                Assert.True(pump(() => (row = room.GetComponentsInChildren<global::Pages.Frame.BattleRoom.PlayerList.Elem>().FirstOrDefault(e => e.Info?.userId == Host.OtherPlayer.UserId
                    && Common.Wiring.get<global::UI.UIFlipButton>(e, "kickBtn_").isActiveAndEnabled)) != null));
                Assert.False(ctrl.IsEnded);
                click(Common.Wiring.get<global::UI.UIFlipButton>(row, "kickBtn_"));
                var dialog = UI.FadingWindowTests.shown<global::Sub.UI.SimpleWindow.SimpleDialog>();
                Assert.True(UnityEngine.UI.ScreenView.Click(UnityEngine.UI.ScreenView.PathOf(dialog.transform) + "/btnBasePositive_(Clone)"));
                var list = Common.Wiring.get<global::Pages.Frame.BattleRoom.PlayerList.ScrollHolder>(room, "list_");
                // kick_member answered, the page's connecting effect is gone (its toast shown).
                Assert.True(pump(() => server.Calls.Contains("api/v2/matching/kick_member") && GameObject.Find("ConnectingEffect(Clone)") == null && WebSocketServer.Instance.MemberList.Count == 1
                    && list.Elements.Count(e => e.type == global::Pages.Frame.BattleRoom.PlayerList.ElemInfo.Type.User) == 1));
                var lobby = server.Multi.Answer("api/v2/matching/describe_lobby", new System.Collections.Generic.Dictionary<string, object> { { "lobby_id", ctrl.Lobby } }, 1);
                Assert.Equal(1L, ((System.Collections.Generic.Dictionary<string, object>)lobby["lobby"])["member_count"]);
                Singleton<global::Config.OptionParameters>.Instance.IsGoldAnimaOverflowWin.Value = true;
            }, otherPlayer: "unready");
        }

        // The room page's leave and its dialog's yes, then the ok of the dialog that tells of it: the quest top again.
        static void leave(global::Pages.Frame.BattleRoom.MainPage room)
        {
            Assert.True(pump(() => Common.Wiring.get<global::UI.UIButtonEx>(room, "roomOutButton_").interactable));
            Common.Wiring.get<global::UI.UIButtonEx>(room, "roomOutButton_").onClick.Invoke();
            foreach (var step in new[] { "ask", "told" })
            {
                var dialog = UI.FadingWindowTests.shown<global::Sub.UI.SimpleWindow.SimpleDialog>();
                Assert.True(UnityEngine.UI.ScreenView.Click(UnityEngine.UI.ScreenView.PathOf(dialog.transform) + "/btnBasePositive_(Clone)"));
                Assert.True(pump(() => dialog == null));
            }
            Assert.True(pump(() => Object.FindObjectOfType<UpdateTop.Main>() != null && !FramePageController.IsTrans));
        }

        // Leaving reaches the server's lobbies through the relay: the host's leave closes its lobby, and the other player, whose
        // room lost its host, goes back to a room of its own, which the recommended join enters; the guest's leave drops it
        // from that lobby, and the recommended join enters it again.
        [Fact]
        public void AHostAndThenAGuestLeaveTheRoomAndJoinAgain()
        {
            withRoom((server, home) =>
            {
                click(Common.Wiring.get<global::UI.UIButtonEx>(openRoomList(server), "createRoomButton_"));
                click(Common.Wiring.get<global::UI.UIButtonEx>(UI.FadingWindowTests.shown<global::Pages.Frame.BattleRoom.RoomConfigWin.Body>(), "submitBtn_"));
                Assert.True(pump(() => WebSocketServer.Instance.IsInRoom && WebSocketServer.Instance.MemberList?.Count == 2));
                var own = WebSocketServer.Instance.RoomId;
                leave(Object.FindObjectOfType<global::Pages.Frame.BattleRoom.MainPage>());
                string joined = null;
                for (int i = 0; i < 2; i++)
                {
                    Common.Wiring.get<global::UI.UIButtonEx>(Object.FindObjectOfType<UpdateTop.Main>(), "recommendBtn_").onClick.Invoke();
                    global::Pages.Frame.BattleRoom.MainPage room = null;
                    Assert.True(pump(() => (room = Object.FindObjectOfType<global::Pages.Frame.BattleRoom.MainPage>()) != null && WebSocketServer.Instance.IsInRoom
                        && WebSocketServer.Instance.MemberList?.Count == 2));
                    Assert.NotEqual(own, WebSocketServer.Instance.RoomId);
                    Assert.Equal(joined ?? WebSocketServer.Instance.RoomId, joined = WebSocketServer.Instance.RoomId);
                    Assert.False(global::Pages.Frame.BattleRoom.BattleRoomController.Instance.IsRoomHost);
                    leave(room);
                }
            });
        }

        // The section's room list shows the other player's open lobby; its row joins that room.
        [Fact]
        public void TheSectionsRoomListShowsTheOtherPlayersLobbyWhoseRowJoinsIt()
        {
            withRoom((server, home) =>
            {
                var list = openRoomList(server);
                global::Common.RoomListWin.Holder.Elem row = null;
                Assert.True(pump(() => (row = list.GetComponentsInChildren<global::Common.RoomListWin.Holder.Elem>().FirstOrDefault(e => e.Info != null)) != null));
                Assert.Equal("Player" + Host.OtherPlayer.UserId, row.Info.lobbyInfo.Owner.Profile.Name);
                Pages.StoryScenarioTests.tap(row);
                Assert.True(pump(() => WebSocketServer.Instance.IsInRoom && WebSocketServer.Instance.RoomId == "1001" && WebSocketServer.Instance.MemberList?.Count == 2));
                Assert.Contains("api/v2/matching/join_lobby", server.Calls);
            });
        }

        // The multi event's chapter (quest type 4) beside the multi quest's on the update top: its section's room list makes
        // the user's lobby in that section, which the other player joins.
        [Fact]
        public void TheMultiEventsSectionMakesALobbyThatTheOtherPlayerJoins()
        {
            withRoom((server, home) =>
            {
                click(Common.Wiring.get<global::UI.UIButtonEx>(openRoomList(server, GameServer.Multi.EvQuestType), "createRoomButton_"));
                click(Common.Wiring.get<global::UI.UIButtonEx>(UI.FadingWindowTests.shown<global::Pages.Frame.BattleRoom.RoomConfigWin.Body>(), "submitBtn_"));
                Assert.True(pump(() => WebSocketServer.Instance.IsInRoom && WebSocketServer.Instance.MemberList?.Count == 2));
                var ctrl = global::Pages.Frame.BattleRoom.BattleRoomController.Instance;
                Assert.Same(global::Pages.Frame.QuestTop.QuestType.MultiEvent, ctrl.QuestType);
                Assert.Equal(GameServer.Multi.EvSection, ctrl.QuestType.SecTbl.getKeyFromHash(ctrl.SectionId));
            });
        }

        // The section's random join puts the user in the other player's room.
        [Fact]
        public void TheRoomListsRandomJoinEntersTheOtherPlayersRoom()
        {
            withRoom((server, home) =>
            {
                click(Common.Wiring.get<global::UI.UIButtonEx>(openRoomList(server), "randomMatchButton_"));
                Assert.True(pump(() => WebSocketServer.Instance.IsInRoom && WebSocketServer.Instance.RoomId == "1001" && WebSocketServer.Instance.MemberList?.Count == 2));
                Assert.Contains("api/v2/matching/random_join_lobby", server.Calls);
            });
        }

        // The update top's id search: a room id typed in its window joins that room; an id of no room gets the game's refusal.
        [Fact]
        public void TheIdSearchJoinsTheRoomTypedAndRefusesAWrongId()
        {
            withRoom((server, home) =>
            {
                UI.FadingWindowTests.windows();
                Pages.FramePageTests.tapMenu("btn_multi");
                UpdateTop.Main top = null;
                Assert.True(pump(() => (top = Object.FindObjectOfType<UpdateTop.Main>()) != null && !FramePageController.IsTrans));
                foreach (var id in new[] { "9999", "1001" })
                {
                    Common.Wiring.get<global::UI.UIButtonEx>(top, "idSearchBtn_").onClick.Invoke();
                    var search = UI.FadingWindowTests.shown<global::Pages.Frame.QuestTop.IDSearchWin.Body>();
                    var field = Common.Wiring.get<UnityEngine.UI.InputField>(Common.Wiring.get<global::InputBox>(search, "input_"), "input_");
                    Assert.True(UnityEngine.UI.ScreenView.Type(UnityEngine.UI.ScreenView.PathOf(field.transform), id));
                    Assert.True(UnityEngine.UI.ScreenView.Click(UnityEngine.UI.ScreenView.PathOf(Common.Wiring.get<global::UI.UIButtonEx>(search, "submitBtn_").transform)));
                    if (id == "1001") break;
                    var refusal = UI.FadingWindowTests.shown<global::Sub.UI.SimpleWindow.SimpleDialog>();
                    Assert.Null(Object.FindObjectOfType<global::Pages.Frame.BattleRoomPage>());
                    UnityEngine.UI.ScreenView.Click(UnityEngine.UI.ScreenView.PathOf(refusal.transform) + "/btnBasePositive_(Clone)");
                    Assert.True(pump(() => refusal == null));
                }
                Assert.True(pump(() => WebSocketServer.Instance.IsInRoom && WebSocketServer.Instance.RoomId == "1001"));
            });
        }

        // A typed field's text, typed as the host does (its end-edit ends the typing).
        static void type(global::InputBox box, string text)
        {
            Assert.True(UnityEngine.UI.ScreenView.Type(UnityEngine.UI.ScreenView.PathOf(Common.Wiring.get<UnityEngine.UI.InputField>(box, "input_").transform), text));
        }

        // The recommended join's room, both members in; its chat's open button tapped.
        static global::Pages.Frame.BattleRoom.Chat.FreeInputChat.Root openChat(GameServer.Server server)
        {
            UI.FadingWindowTests.windows();
            tapRecommendedJoin(server);
            global::Pages.Frame.BattleRoom.MainPage room = null;
            Assert.True(pump(() => (room = Object.FindObjectOfType<global::Pages.Frame.BattleRoom.MainPage>()) != null && WebSocketServer.Instance.MemberList?.Count == 2));
            var chat = Common.Wiring.get<global::Pages.Frame.BattleRoom.Chat.FreeInputChat.Root>(room, "chat_");
            Common.Wiring.get<global::UI.UIButtonEx>(chat, "openBtn_").onClick.Invoke();
            return chat;
        }

        // The room's chat asks for the birthday first; with an adult's given, a typed line goes over the relay and shows, and
        // so does the other player's answer; an empty line is not sent.
        [Fact]
        public void TheChatAfterTheBirthdaySendsALineAndShowsTheOtherPlayers()
        {
            withRoom((server, home) =>
            {
                var chat = openChat(server);
                var birthday = UI.FadingWindowTests.shown<global::Common.BirthdayInputWin.Body>();
                type(Common.Wiring.get<global::InputBox>(birthday, "yearInput_"), "1990");
                type(Common.Wiring.get<global::InputBox>(birthday, "monthInput_"), "1");
                Common.Wiring.get<global::UI.UIButtonEx>(birthday, "decideBtn_").onClick.Invoke();
                var input = Common.Wiring.get<global::Pages.Frame.BattleRoom.Chat.FreeInputChat.InputArea>(chat, "inputArea_");
                Assert.True(pump(() => input.visible));
                var send = Common.Wiring.get<global::UI.UIButtonEx>(input, "sendBtn_");
                send.onClick.Invoke();
                type(Common.Wiring.get<global::InputBox>(input, "input_"), "hello");
                send.onClick.Invoke();
                var log = Common.Wiring.get<global::Pages.Frame.BattleRoom.Chat.FreeInputChat.LogHolder.ScrollHolder>(chat, "logHolder_");
                Assert.True(pump(() => log.Elements.Count() == 2));
                Assert.Equal(new[] { "hello", "> hello" }, log.Elements.Select(e => e.message).ToArray());
            });
        }

        // A minor's birthday given at the chat's first tap (the age table's minors have no community): the chat stays closed.
        [Fact]
        public void AMinorsBirthdayKeepsTheChatClosed()
        {
            withRoom((server, home) =>
            {
                var chat = openChat(server);
                var birthday = UI.FadingWindowTests.shown<global::Common.BirthdayInputWin.Body>();
                type(Common.Wiring.get<global::InputBox>(birthday, "yearInput_"), (Timer.ServerClock.CurrentLocal.Year - 10).ToString());
                type(Common.Wiring.get<global::InputBox>(birthday, "monthInput_"), "1");
                Common.Wiring.get<global::UI.UIButtonEx>(birthday, "decideBtn_").onClick.Invoke();
                Assert.True(pump(() => birthday == null && UserStatus.Instance.userData.getBirthday() != null));
                for (int i = 0; i < 30; i++) EngineLoop.Frame();
                Assert.False(Common.Wiring.get<global::Pages.Frame.BattleRoom.Chat.FreeInputChat.InputArea>(chat, "inputArea_").visible);
            });
        }

        // With the stamp chat in the room page: a stamp touched goes over the relay and shows in the user's balloon, and so
        // does the other player's answer in its own.
        [Fact]
        public void TheStampChatSendsAStampAndShowsTheOtherPlayers()
        {
            withRoom((server, home) =>
            {
                tapRecommendedJoin(server);
                global::Pages.Frame.BattleRoom.MainPage room = null;
                Assert.True(pump(() => (room = Object.FindObjectOfType<global::Pages.Frame.BattleRoom.MainPage>()) != null && WebSocketServer.Instance.MemberList?.Count == 2));
                var chat = Common.Wiring.get<global::Pages.Frame.BattleRoom.Chat.StampChat.Root>(room, "chat_");
                Common.Wiring.get<global::UI.UIButtonEx>(chat, "openBtn_").onClick.Invoke();
                global::Pages.Frame.BattleRoom.Chat.StampChat.StampHolder.Elem stamp = null;
                Assert.True(pump(() => (stamp = chat.GetComponentInChildren<global::Pages.Frame.BattleRoom.Chat.StampChat.StampHolder.Elem>()) != null));
                Assert.True(UnityEngine.UI.ScreenView.Touch(UnityEngine.UI.ScreenView.PathOf(stamp.transform)));
                Assert.True(pump(() => Synchronizer2.Instance.ChatStpLog.Count == 2));
                var balloons = Common.Wiring.get<global::Pages.Frame.BattleRoom.Chat.StampChat.Balloon[]>(chat, "balloon_");
                Assert.True(pump(() => balloons.Count(b => b.FromUserId >= 0) == 2));
                Assert.All(Synchronizer2.Instance.ChatStpLog, p => Assert.Equal(StrId.cnv(GameServer.Multi.Stamp), p.stampId));
            }, stamps: true);
        }

        [Fact]
        public void WithNoLobbyToJoinTheErrorWindowOpensAndTheRoomDoesNot()
        {
            Startup.LoginHostTests.withServer(server =>
            {
                dialogs();
                Pages.FramePageTests.openHome(server);
                Host.RoomPrefab.Provide();
                tapRecommendedJoin(server);
                Assert.True(pump(() => Object.FindObjectOfType<global::Sub.UI.SimpleWindow.SimpleDialog>() != null));
                Assert.Null(Object.FindObjectOfType<global::Pages.Frame.BattleRoomPage>());
                Assert.False(FramePageController.IsTrans);
                Assert.NotNull(Object.FindObjectOfType<UpdateTop.Main>());
            });
        }
    }
}
