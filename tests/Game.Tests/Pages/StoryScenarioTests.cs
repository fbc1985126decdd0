using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static Game.Tests.Common.Wiring;
using FramePageController = global::Pages.FramePageController;
using QuestTop = global::Pages.Frame.QuestTop.SubPages;

namespace Game.Tests.Pages
{
    // The story as a reader taps through it from the home page's story button: the story top's part, the part's chapter,
    // the chapter's battle section, whose briefing asks the server for the stage and starts the battle after the section's
    // scene before it. A story section's scenario as the section
    // list plays it: the tap, the server's start, Game's ScenarioPlayerQuest (QuestTop.BootupPage.playScenarioStream) over
    // frames, the server's end, and the list showing the section read. The story is the game server stand-in's (its first
    // section a scenario, its second a battle), with the host's prefab data and scripts.
    [Collection("Engine")]
    public class StoryScenarioTests : System.IDisposable
    {
        readonly string root_ = Path.Combine(Path.GetTempPath(), "story-" + System.Guid.NewGuid().ToString("N"));
        readonly string oldDataDir_ = System.Environment.GetEnvironmentVariable("UNITY_DATA_DIR");
        Configs.LoadTarget scriptTarget_;

        public void Dispose()
        {
            EngineLoop.Reset();
            UserStatus.Instance.battleSetting = null;
            Configs.setLoadTargets(Configs.AssetLoadTarget, Configs.TableLoadTarget, scriptTarget_);
            System.Environment.SetEnvironmentVariable("UNITY_DATA_DIR", oldDataDir_);
            foreach (var link in new[] { "persistent", "cache", "StreamingAssets" }) Directory.Delete(Path.Combine(root_, "a", "b", link));
            Directory.Delete(root_, true);
            // The section list's battle section read the stage tables, which the quest types keep.
            typeof(global::Pages.Frame.QuestTop.QuestType).GetField("stgTbl_g", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
        }

        // The home page, with the story's scripts read locally as plain text (its scenario: a 0.2 s wait, 6 frames), the
        // story's prefab data as the host provides it (the lists take taps in their area, one row an element) and the window
        // bundles the dialogs open.
        void openHome(GameServer.Server server)
        {
            localScripts();
            FramePageTests.openHome(server);
            // The game scene's synchronizer, which the briefing and the battle read (the host has it among the scene's roots).
            Object.Instantiate(FramePageTests.prefab(typeof(Synchronizer2))).name = "Synchronizer2";
            Host.StoryPrefab.Prefabs();
            windows();
        }

        // The story's scripts, read locally as the host reads them, with the data folder (and the built-in tables in it) two
        // levels down: set before the home page, whose scenario players take the load target when they start.
        void localScripts()
        {
            scriptTarget_ = Scenario.ScenarioPlayerTests.localScripts(root_);
            Host.StoryPrefab.Scripts(root_);
        }

        // The dialog window's bundles (the app holds them); the prefabs the window and its curtain cached in an earlier test
        // were destroyed with that test's objects.
        internal static void windows()
        {
            Host.HomePrefab.AppBundles("SimpleWindow", "BackBlackCurtain");
            foreach (var t in new[] { typeof(Sub.UI.SimpleWindow.SimpleWindow).GetNestedType("WindowPrefabCache", System.Reflection.BindingFlags.NonPublic), typeof(Sub.UI.SimpleWindow.BackBlackCurtain).GetNestedType("PrefabCache", System.Reflection.BindingFlags.NonPublic) })
                typeof(Singleton<>).MakeGenericType(t).GetMethod("clear").Invoke(null, null);
        }

        // The quest top opened on the story chapter's sections, as it does on the way back from a stage; the scenario section's
        // row once shown.
        QuestTop.StorySecList.Holder.Elem openSections(GameServer.Server server)
        {
            openHome(server);
            Assert.True(FramePageController.manualTrans<global::Pages.Frame.QuestTopPage>(null, global::Common.UniversalFader.TransitionFade.Trans.Solo,
                new global::Pages.Frame.QuestTop.BootupPage.BootupPageOpenParam(global::Pages.Frame.QuestTop.SubPageRoot.FirstPageType.StorySecList, false,
                    partId: StrId.cnv(GameServer.Story.Part), chapId: StrId.cnv(GameServer.Story.Chapter))));
            var elem = shown<QuestTop.StorySecList.Main, QuestTop.StorySecList.Holder.Elem>(e => e.Info?.scenarioId > 0);
            Assert.Contains("api/v2/quest/get_sections", server.Calls);
            return elem;
        }

        // The first element of the kind with its information, once its sub-page is shown.
        internal static T shown<TPage, T>(System.Func<T, bool> which) where TPage : global::Common.PageLayout.SubPageBase where T : Component
        {
            T found = null;
            Assert.True(Startup.LoginHostTests.pump(() => Object.FindObjectOfType<TPage>()?.CurrentFadingState == global::Common.PageLayout.FadeIORootBase.FadingState.Shown
                && (found = Object.FindObjectsOfType<T>().FirstOrDefault(which)) != null));
            return found;
        }

        // A tap on an element, in the frame after it was filled (the story top's pages are laid out in the frame after).
        internal static void tap(Component c)
        {
            EngineLoop.Frame();
            Assert.True(UnityEngine.UI.ScreenView.Touch(UnityEngine.UI.ScreenView.PathOf(c.transform)));
        }

        // The server's scenario section, as the server holds it.
        static Dictionary<string, object> scenarioSection(GameServer.Server server)
        {
            return server.Guest.Sections.Cast<Dictionary<string, object>>().Single(s => (string)s["section_id"] == GameServer.Story.ScenarioSection);
        }

        // The character list's scenario list shows the starter's character scenario; a touch on it plays it (the host's plain
        // script, loaded locally) to its end, and the server marks it read.
        [Fact]
        public void TheCharactersScenarioPlaysFromItsListToItsEndAndIsMarkedRead()
        {
            Startup.LoginHostTests.withServer(server =>
            {
                localScripts();
                var party = Lab.LabPageTests.openParty(server);
                var chara = Lab.LabPageTests.tap<global::Pages.Frame.ArmamentTop.SubPages.CharaList.Main>(party, "toCharaLstBtn_");
                var list = Lab.LabPageTests.tap<global::Pages.Frame.ArmamentTop.SubPages.ScenarioList.Main>(chara, "scenarioBtn_");
                var holder = Common.Wiring.get<Component>(list, "mainScenarioHolder_");
                Assert.True(UnityEngine.UI.ScreenView.Touch(UnityEngine.UI.ScreenView.PathOf(holder.transform.Find("elementPrefab_(Clone)_1"))));
                // The server lists a call once it has answered it: the read mark is made by then.
                Assert.True(Startup.LoginHostTests.pump(() => server.Calls.Contains("api/v2/scenario/end_scenario")));
                Assert.Contains("api/v2/scenario/start_scenario", server.Calls);
                lock (server.Guest.ReadScenarios) Assert.Contains(GameServer.Tables.UnitScenarioId, server.Guest.ReadScenarios);
            });
        }

        // From the home page through the story top, its part and chapter, to the battle section's briefing; its start button once shown.
        global::UI.UIButtonEx openBriefing(GameServer.Server server)
        {
            openHome(server);
            FramePageTests.tapMenu("btn_story");
            tap(shown<QuestTop.StoryTop.Main, QuestTop.StoryTop.Holder.Elem>(e => e.Info != null));
            tap(shown<QuestTop.StoryChapList.Main, QuestTop.StoryChapList.Elem>(e => e.Info != null));
            tap(shown<QuestTop.StorySecList.Main, QuestTop.StorySecList.Holder.Elem>(e => e.Info != null && e.Info.scenarioId == 0));
            return shown<QuestTop.StoryBriefing.Main, global::UI.UIButtonEx>(b => b.name == "submitButton_");
        }

        [Fact]
        public void TheBriefingsPartyButtonOpensThePartyEditorOnTheAccountsParty()
        {
            Startup.LoginHostTests.withServer(server =>
            {
                server.Guest.Party.Add(GameServer.Server.Starter());
                openBriefing(server);
                Host.HomePrefab.AppBundles("FullscreenWindowFrame");
                shown<QuestTop.StoryBriefing.Main, global::UI.UIButtonEx>(b => b.name == "partyEditBtn_").onClick.Invoke();
                // The window's editor shows normal party 0, its member the account's starter.
                global::Pages.Frame.PartyTop.PartyHolder.ElemMember member = null;
                Assert.True(Startup.LoginHostTests.pump(() => (member = Object.FindObjectsOfType<global::Pages.Frame.PartyTop.PartyHolder.ElemMember>()
                    .FirstOrDefault(m => m.PlayerSetting?.Character != null)) != null));
                Assert.NotNull(member.GetComponentInParent<global::Common.FullscreenWindow.PartyEditFullWindow>());
                Assert.Equal(StrId.cnv(GameServer.Server.StarterId), member.PlayerSetting.Character.Id);
            });
        }

        [Fact]
        public void TheStoryTopLeadsThroughPartAndChapterToABattleSectionsBriefingAndItsBattle()
        {
            Startup.LoginHostTests.withServer(server =>
            {
                var submit = openBriefing(server);
                // The part's banner was fetched as its bundle (a bare name would ask the asset host for a file it does not have).
                var banner = "/" + PMath.MD5.compute(Singleton<Story_Quest_PartTableAccessor>.Instance.getBanner(StrId.cnv(GameServer.Story.Part))) + ".unity3d";
                Assert.Contains(server.Calls, c => c.EndsWith(banner));
                Assert.Contains("api/v2/quest/get_chapters", server.Calls);
                Assert.Contains("api/v2/singlequest/get_stage_info", server.Calls);

                // The start: a fresh account's energy is at its cap, which the ready check asks to go on past; then the pages
                // leave for the battle, which starts the stage on the server.
                submit.onClick.Invoke();
                global::UI.UIButtonEx yes = null;
                Assert.True(Startup.LoginHostTests.pump(() => (yes = Object.FindObjectsOfType<global::UI.UIButtonEx>().FirstOrDefault(b => b.name == "btnBasePositive_(Clone)")) != null));
                Assert.DoesNotContain("api/v2/singlequest/start_stage", server.Calls);
                yes.onClick.Invoke();
                // The section's scene before the battle plays first.
                var before = ServiceLocator<global::Scenario.ScenarioPlayer>.Instance;
                Assert.True(Startup.LoginHostTests.pump(() => before.IsPlaying));
                Assert.DoesNotContain("api/v2/singlequest/start_stage", server.Calls);
                Assert.True(Startup.LoginHostTests.pump(() => server.Calls.Contains("api/v2/singlequest/start_stage")));
                Assert.NotNull(global::Battle.Instance);
                Assert.Null(Object.FindObjectOfType<global::Pages.PageRoot>());
            });
        }

        // The festival's top, as its button on the quest pages opens it (FestaTests); its body once shown.
        static QuestTop.FestaTop.Bodies.Base openFesta()
        {
            var button = Object.Instantiate((GameObject)Resources.Load("pages/FestaBtn", typeof(GameObject))).GetComponent<global::Pages.Frame.QuestTop.FestaBtn.Handle>();
            button.setup(null, 0);
            get<global::UI.UIButtonEx>(button, "btn_").onClick.Invoke();
            return shown<QuestTop.FestaTop.Main, QuestTop.FestaTop.Bodies.Base>(b => true);
        }

        [Fact]
        public void TheFestivalsBattleButtonLeadsThroughItsEventChapterToTheSectionsBriefing()
        {
            Startup.LoginHostTests.withServer(server =>
            {
                openHome(server);
                get<global::UI.UIButtonEx>(openFesta(), "btlBtn_").onClick.Invoke();
                tap(shown<QuestTop.FestaChapList.Main, QuestTop.FestaChapList.Holder.Elem>(e => e.Info != null));
                Assert.Contains("api/v2/festa/get_chapters", server.Calls);
                eventBriefing(server);
            });
        }

        [Fact]
        public void TheStoryTopsEventPartLeadsThroughItsChapterToTheSectionsBriefing()
        {
            Startup.LoginHostTests.withServer(server =>
            {
                openHome(server);
                FramePageTests.tapMenu("btn_story");
                tap(shown<QuestTop.StoryTop.Main, QuestTop.StoryTop.Holder.Elem>(e => e.Info?.kind == QuestTop.StoryTop.Holder.ElemInfo.Kind.Event));
                tap(shown<QuestTop.EventChapList.Main, QuestTop.StoryChapList.Elem>(e => e.Info != null));
                eventBriefing(server);
            });
        }

        // The story top, for an account with its starter, ready for a battle.
        void storyTop(GameServer.Server server)
        {
            server.Guest.Party.Add(GameServer.Server.Starter());
            // Game's root is a canvas (the briefing's supporter list lays its row out on it), as the host's is.
            FramePageTests.prefab(typeof(Foreground).Assembly.GetType("Game")).GetComponent<Canvas>();
            openHome(server);
            // The dialogs' fading frame, as the host gives it (the overflow dialog after the result takes its yes once shown).
            Host.WindowPrefab.Provide();
            FramePageTests.tapMenu("btn_story");
        }

        // The briefing's start and the ready check's yes: the battle (its web API paths under api, singlequest's or frontier's), to
        // its end and result; taps on the field, once the enemy is locked on, fell it: the battle is won. The result's next, the
        // reward's exit and the overflow dialog's yes go back to the quest pages.
        static void winBattle(GameServer.Server server, string api)
        {
            shown<QuestTop.StoryBriefing.Main, global::UI.UIButtonEx>(b => b.name == "submitButton_").onClick.Invoke();
            Assert.Contains(api + "get_stage_info", server.Calls);
            global::UI.UIButtonEx yes = null;
            Assert.True(Startup.LoginHostTests.pump(() => (yes = Object.FindObjectsOfType<global::UI.UIButtonEx>().FirstOrDefault(b => b.name == "btnBasePositive_(Clone)")) != null));
            yes.onClick.Invoke();
            Assert.True(Startup.LoginHostTests.pump(() => server.Calls.Contains(api + "start_stage")));
            Assert.True(Startup.LoginHostTests.pump(() =>
            {
                if (UnitManager.Instance?.getCurrentPlayer()?.LockCtrl.getLockTarget() != null && Time.frameCount % 20 == 0) UnityEngine.Input.Click(Vector2.zero);
                return Object.FindObjectOfType<global::Pages.Frame.StageResult.SubPages.Single.Main>() != null;
            }));
            Assert.Contains(api + "end_stage", server.Calls);
            Assert.True(UserStatus.Instance.btlResult.isCleared);
            Assert.True(Startup.TitleJobsTests.tap(Startup.TutorialTests.Result + "StageResultSubPageSingle(Clone)/nextButton_"));
            Assert.True(Startup.TitleJobsTests.tap(Startup.TutorialTests.Result + "StageResultSubPageReward(Clone)/exitButton_"));
            Assert.True(Startup.TitleJobsTests.tap(Gacha.GachaPageTests.Yes));
        }

        // From the story top: its frontier, whose map, once its camera takes taps, looks at the open battle hex: a tap at the
        // screen's centre selects it, and the hex's submit opens its briefing.
        static void frontierBriefing(GameServer.Server server)
        {
            tap(shown<QuestTop.StoryTop.Main, QuestTop.StoryTop.Holder.Elem>(e => e.Info?.kind == QuestTop.StoryTop.Holder.ElemInfo.Kind.Frontier));
            var map = shown<QuestTop.FrontierMap.Main, QuestTop.FrontierMap.Main>(m => true);
            var detail = get<QuestTop.FrontierMap.Windows.HexDetail.Handler>(map, "hexDtlWin_");
            Assert.True(Startup.LoginHostTests.pump(() =>
            {
                if (Time.frameCount % 10 == 0) UnityEngine.Input.Click(new Vector2(Screen.width / 2, Screen.height / 2));
                return detail.Visible;
            }));
            Assert.Contains("api/v2/frontier/top", server.Calls);
            get<global::UI.UIButtonEx>(detail, "submitBtn_").onClick.Invoke();
        }

        [Fact]
        public void TheStoryTopsFrontierOpensItsMapWhoseBattleHexWonShowsClearedWithTheEndHexOpen()
        {
            Startup.LoginHostTests.withServer(server =>
            {
                storyTop(server);
                frontierBriefing(server);
                // Its briefing (the hex's stage) and its battle, won: the server clears the hex; back on the map, it shows the battle
                // hex cleared and the end hex open (end_stage's modified_hexes).
                winBattle(server, "api/v2/frontier/");
                System.Func<long, QuestTop.FrontierMap.HexData.Status?> status = id => ((QuestTop.FrontierMap.PageBackableData)typeof(QuestTop.FrontierMap.Main)
                    .GetField("backableData_g", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null))?.getHexDataByIdIndex(StrId.cnv(id.ToString()))?.CurStatus;
                Assert.True(Startup.LoginHostTests.pump(() => status(GameServer.Frontier.EndHex) == QuestTop.FrontierMap.HexData.Status.UnLock));
                Assert.Equal(QuestTop.FrontierMap.HexData.Status.Clear, status(GameServer.Frontier.BattleHex));
                // The top UI counts the cleared hexes, once the map (reloaded from frontier/top) is shown: the start and the battle.
                var count = get<UnityEngine.UI.Text>(get<QuestTop.FrontierMap.TopUI>(Object.FindObjectOfType<QuestTop.FrontierMap.Main>(), "topUI_"), "doneHexCnt_");
                Assert.True(Startup.LoginHostTests.pump(() => count.text == "2"));
                Assert.True(count.isActiveAndEnabled);
            });
        }

        [Fact]
        public void AFrontierBattleThatGetsNoGameIdGoesBackToTheStoryTopOnItsDialogsOk()
        {
            Startup.LoginHostTests.withServer(server =>
            {
                storyTop(server);
                frontierBriefing(server);
                // The battle starts the stage, but no game id comes (the battle's own switch for it): it stops on a dialog.
                global::Battle.isDebugGameIdFailed = true;
                try
                {
                    shown<QuestTop.StoryBriefing.Main, global::UI.UIButtonEx>(b => b.name == "submitButton_").onClick.Invoke();
                    AnalyzeWindowTests.positive().onClick.Invoke();
                    global::UI.UIButtonEx yes = null;
                    Assert.True(Startup.LoginHostTests.pump(() => global::Battle.Instance != null && (yes = Object.FindObjectsOfType<global::UI.UIButtonEx>()
                        .FirstOrDefault(b => b.name == "btnBasePositive_(Clone)" && b.transform.IsChildOf(Foreground.Instance.FrontWindowRoot))) != null));
                    Assert.Contains("api/v2/frontier/start_stage", server.Calls);
                    // Its OK leaves the battle for the quest pages' story top.
                    yes.onClick.Invoke();
                    shown<QuestTop.StoryTop.Main, QuestTop.StoryTop.Holder.Elem>(e => e.Info != null);
                }
                finally
                {
                    global::Battle.isDebugGameIdFailed = false;
                    // The dialog set the game's time scale to 0, and nothing sets it back: a later test's battle would stand still.
                    global::Common.AppTime.timeScale_g = 1f;
                }
            });
        }

        [Fact]
        public void AWonBattleSectionShowsClearedInTheSectionListAndTheSectionItOpensIsNew()
        {
            Startup.LoginHostTests.withServer(server =>
            {
                storyTop(server);
                tap(shown<QuestTop.StoryTop.Main, QuestTop.StoryTop.Holder.Elem>(e => e.Info != null));
                tap(shown<QuestTop.StoryChapList.Main, QuestTop.StoryChapList.Elem>(e => e.Info != null));
                // The section the battle section's row opens is not open yet.
                Assert.True(section(GameServer.Story.NextSection).Info.IsNotStart);
                tap(section(GameServer.Story.BattleSection));
                // Its battle, won; back on the section list, the section shows cleared, the one it opens new.
                winBattle(server, "api/v2/singlequest/");
                Assert.Equal(QuestTop.StorySecList.Holder.ElemInfo.PlayStatus.Clear, section(GameServer.Story.BattleSection).Info.playStatus);
                var next = section(GameServer.Story.NextSection).Info;
                Assert.Equal(QuestTop.StorySecList.Holder.ElemInfo.PlayStatus.New, next.playStatus);
                Assert.False(next.IsNotStart);
            });
        }

        // The event's section list, once shown, to its battle section's briefing.
        static void eventBriefing(GameServer.Server server)
        {
            tap(shown<QuestTop.EventSecList.Main, QuestTop.StorySecList.Holder.Elem>(e => e.Info?.rawData.SectionId == GameServer.Event.Section));
            shown<QuestTop.StoryBriefing.Main, global::UI.UIButtonEx>(b => b.name == "submitButton_");
            Assert.Contains("api/v2/singlequest/get_stage_info", server.Calls);
        }

        [Fact]
        public void TheFestivalsEpisodePlaysFromItsListAndIsReportedRead()
        {
            Startup.LoginHostTests.withServer(server =>
            {
                openHome(server);
                // The body's episode button opens the festival's episode list.
                get<global::UI.UIButtonEx>(openFesta(), "scenaBtn_").onClick.Invoke();
                var elem = shown<QuestTop.FestaScenaList.Main, QuestTop.FestaScenaList.Holder.Elem>(e => e.Info?.scena.IsNew == true);
                Assert.Contains("api/v2/festa/get_scenarios", server.Calls);

                // The new episode is reported read and plays its script to its end; the list shows it read.
                tap(elem);
                var player = ServiceLocator<global::Scenario.ScenarioPlayer>.Instance;
                Assert.True(Startup.LoginHostTests.pump(() => player.IsPlaying));
                Assert.Contains("api/v2/festa/read_scenario", server.Calls);
                Assert.True(Startup.LoginHostTests.pump(() => !player.IsPlaying));
                Assert.False(elem.Info.scena.IsNew);
            });
        }

        [Fact]
        public void TheQuizSectionsSceneAsksTheQuizPaysTheRightAnswerAndEndsTheTapActionsAtTheReadersTaps()
        {
            Startup.LoginHostTests.withServer(server =>
            {
                openSections(server);
                long gold = server.Guest.Resource["gold"];
                // The section with quiz data plays its scene, whose quiz asks the server for its question; the reader taps the right answer.
                tap(shown<QuestTop.StorySecList.Main, QuestTop.StorySecList.Holder.Elem>(e => e.Info?.rawData.Quiz != null));
                global::Scenario.MiniGame.Quiz.QuizButton right = null;
                Assert.True(Startup.LoginHostTests.pump(() => (right = Object.FindObjectsOfType<global::Scenario.MiniGame.Quiz.QuizButton>()
                    .FirstOrDefault(b => b.GetComponentInChildren<UnityEngine.UI.Text>().text == "2")) != null));
                Assert.Contains("api/v2/questquiz/start_quiz", server.Calls);
                right.onClick.Invoke();
                Assert.True(Startup.LoginHostTests.pump(() => server.Calls.Contains("api/v2/questquiz/end_quiz")));
                // Then the tap actions: each game's button takes the press once the game plays (set up, then its button shown); the press ends it.
                foreach (var kind in new[] { typeof(global::Scenario.MiniGame.TapAction.Momentary.Body), typeof(global::Scenario.MiniGame.TapAction.KineticVision.Body) })
                {
                    Object game = null;
                    Assert.True(Startup.LoginHostTests.pump(() => (game = Object.FindObjectOfType(kind)) != null));
                    var button = get<global::UI.UIButtonEx>(game, "btn_");
                    Assert.True(Startup.LoginHostTests.pump(() => get<global::Scenario.ScenarioPlayer>(game, "player_") != null && button.gameObject.activeSelf));
                    button.OnPressedBegin.Invoke();
                    Assert.True(Startup.LoginHostTests.pump(() => !button.gameObject.activeSelf));
                }
                // The quiz's end was answered before the tap actions played.
                Assert.Equal(gold + GameServer.Quiz.Gold, server.Guest.Resource["gold"]);
                Assert.True(Startup.LoginHostTests.pump(() => Object.FindObjectsOfType<QuestTop.StorySecList.Holder.Elem>()
                    .Any(e => e.Info?.rawData.Quiz != null && e.Info.playStatus == QuestTop.StorySecList.Holder.ElemInfo.PlayStatus.Clear)));
            });
        }

        // The section of that id, once the section list shows it.
        static QuestTop.StorySecList.Holder.Elem section(string id)
        {
            return shown<QuestTop.StorySecList.Main, QuestTop.StorySecList.Holder.Elem>(e => e.Info?.rawData.SectionId == id);
        }

        [Fact]
        public void TheFlappySectionsGameScoresTheObstaclesPassedUntilTheReaderStopsTappingAndItsExitEndsTheScene()
        {
            Startup.LoginHostTests.withServer(server =>
            {
                openSections(server);
                tap(section(GameServer.Quiz.FlappySection));
                global::Scenario.MiniGame.TapAction.Flappy.Body game = null;
                Assert.True(Startup.LoginHostTests.pump(() => (game = Object.FindObjectOfType<global::Scenario.MiniGame.TapAction.Flappy.Body>()) != null));
                var button = get<global::UI.UIButtonEx>(game, "btn_");
                var ui = get<Component>(game, "ui_");
                var score = get<global::Scenario.MiniGame.TapAction.Flappy.ScoreRank>(ui, "scoreRank_");
                var result = get<Component>(ui, "result_");
                // The title's tap, then a tap every 25 frames (which keeps the character level) until one obstacle is passed.
                for (int taps = 0; score.Score == 0 && taps < 20; taps++)
                {
                    button.OnPressedBegin.Invoke();
                    for (int i = 0; i < 25; i++) EngineLoop.Frame();
                }
                Assert.Equal(10u, score.Score);
                // Untapped, the character falls and the result shows the score; its exit ends the game and the scene goes on.
                Assert.True(Startup.LoginHostTests.pump(() => result.gameObject.activeSelf));
                Assert.Equal(score.Score.ToString(), get<UnityEngine.UI.Text>(result, "scoreTxt_").text);
                get<global::UI.UIButtonEx>(result, "endBtn_").onClick.Invoke();
                Assert.True(Startup.LoginHostTests.pump(() => server.Calls.Contains("api/v2/singlequest/end_scenario")));
            });
        }

        [Fact]
        public void TheVolleyballSectionsGameIsWonByTheReadersSurePicksAndTheSceneGoesOn()
        {
            Startup.LoginHostTests.withServer(server =>
            {
                openSections(server);
                tap(section(GameServer.Quiz.VolleyballSection));
                // Each of the reader's actions (a serve, or a receive, a toss and an attack) offers the sure skill first.
                global::Scenario.MiniGame.Volleyball.Overray overlay = null;
                for (int pick = 0; pick < 4; pick++)
                {
                    UnityEngine.UI.Button sure = null;
                    Assert.True(Startup.LoginHostTests.pump(() => (overlay = Object.FindObjectOfType<global::Scenario.MiniGame.Volleyball.Overray>()) != null
                        && (sure = overlay.GetComponentsInChildren<UnityEngine.UI.Button>().FirstOrDefault()) != null));
                    sure.onClick.Invoke();
                    Assert.True(Startup.LoginHostTests.pump(() => sure == null));   // the pick taken, its buttons put away
                }
                Assert.True(Startup.LoginHostTests.pump(() => get<UnityEngine.UI.Text>(overlay, "status_").text.StartsWith("SET 1-0  POINT 2-0")));
                Assert.True(Startup.LoginHostTests.pump(() => server.Calls.Contains("api/v2/singlequest/end_scenario")));
            });
        }

        [Fact]
        public void ATappedStorySectionPlaysItsScenarioAndIsReportedRead()
        {
            Startup.LoginHostTests.withServer(server =>
            {
                var elem = openSections(server);
                // The device's store review, which the section (a review table's row) asks for once it is read; it shows nothing.
                int reviews = 0;
                AndroidDevice.AddClass("net.inc.pyramid.appinfo.AppReview").SetMethod("openReviewDialogIfMeetsConditions", a => { reviews++; return false; });

                // The reader taps the section: the scenario plays over frames, then its end is reported and the list shows it read.
                tap(elem);
                var player = ServiceLocator<global::Scenario.ScenarioPlayerQuest>.Instance;
                Assert.True(Startup.LoginHostTests.pump(() => player.IsPlaying));
                Assert.Contains("api/v2/singlequest/start_scenario", server.Calls);
                int start = Time.frameCount;
                Assert.True(Startup.LoginHostTests.pump(() => !player.IsPlaying));
                Assert.InRange(Time.frameCount - start, 6, 10);
                Assert.True(Startup.LoginHostTests.pump(() => server.Calls.Contains("api/v2/singlequest/end_scenario")));
                Assert.True(Startup.LoginHostTests.pump(() => Object.FindObjectsOfType<QuestTop.StorySecList.Holder.Elem>()
                    .Any(e => e.Info?.playStatus == QuestTop.StorySecList.Holder.ElemInfo.PlayStatus.Clear)));
                Assert.NotNull(Object.FindObjectOfType<QuestTop.StorySecList.Main>());
                Assert.True(Startup.LoginHostTests.pump(() => reviews == 1));
            });
        }

        [Fact]
        public void ANewSectionWhoseStartIsAheadIsNotPlayedButToasted()
        {
            Startup.LoginHostTests.withServer(server =>
            {
                scenarioSection(server)["start_at"] = System.DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 86400;
                tap(openSections(server));
                Assert.True(Startup.LoginHostTests.pump(() => Common.Wiring.get<global::Common.Toast.Body[]>(Object.FindObjectOfType<global::Common.Toast.Root>(), "bodies_").Any(b => b.Visible)));
                Assert.DoesNotContain("api/v2/singlequest/start_scenario", server.Calls);
            });
        }

        [Fact]
        public void ACompletedScenarioIsPlayedAgainOnlyWhenTheReaderAgrees()
        {
            Startup.LoginHostTests.withServer(server =>
            {
                ((Dictionary<string, object>)scenarioSection(server)["scenario"])["status"] = 3L;
                tap(openSections(server));
                // The reader is asked first: nothing plays until the answer, and a yes plays it.
                global::UI.UIButtonEx yes = null;
                Assert.True(Startup.LoginHostTests.pump(() => (yes = Object.FindObjectsOfType<global::UI.UIButtonEx>().FirstOrDefault(b => b.name == "btnBasePositive_(Clone)")) != null));
                for (int i = 0; i < 30; i++) EngineLoop.Frame();
                Assert.DoesNotContain("api/v2/singlequest/start_scenario", server.Calls);
                yes.onClick.Invoke();
                Assert.True(Startup.LoginHostTests.pump(() => server.Calls.Contains("api/v2/singlequest/start_scenario")));
            });
        }
    }
}
