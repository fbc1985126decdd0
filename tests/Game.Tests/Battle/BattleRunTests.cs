using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Game.Tests.WebApi;
using FramePageTests = Game.Tests.Pages.FramePageTests;

namespace Game.Tests.Battle
{
    // A battle started from the story briefing, as the game scene runs it against the game server stand-in: Game leaves
    // the home page for phaseBattle, which loads the battle prefab; Battle asks the server to start the stage, which hands
    // over the account's party (its starter with its weapons and equipment, which the test gives the server); Battle makes the
    // unit from it through the master tables and UnitManager puts its body (the PlayerBase prefab) among its units, its
    // avatar built from the parts' bundles (blank, from the asset host stand-in); ProgressManager brings up the battle UI
    // and loads the stage and its first area, whose script sets the area's time limit and starts the wave battle; the time
    // limit clears the area, the battle ends on the server (end_stage) and the game opens the stage result page. (The
    // area's script loads as a local build loads it: from its bundle it comes with a ciphered message table whose key is
    // not in this tree.)
    [Collection("EngineLoop")]
    public class BattleRunTests : Common.TablesTest
    {
        internal readonly GameServer.Server server_;
        readonly List<string> installed_ = new List<string>();
        internal readonly string root_ = Path.Combine(Path.GetTempPath(), "battle-" + System.Guid.NewGuid().ToString("N"));
        readonly string oldDataDir_ = System.Environment.GetEnvironmentVariable("UNITY_DATA_DIR");
        readonly Configs.LoadTarget scriptTarget_;

        public BattleRunTests()
        {
            server_ = CallerTests.start();
            // The scripts load as a local build loads them (Configs.ScriptLoadTarget), from dataPath/../../../scripts/src:
            // the data folder moves under this test's folder, the others stay (ScenarioPlayerTests does the same).
            scriptTarget_ = Scenario.ScenarioPlayerTests.localScripts(root_);
            // The app as installed: its built-in files (localScripts writes them), and the master data the install fetched from the asset host.
            using (var gz = new System.IO.Compression.GZipStream(new MemoryStream(GameServer.Tables.File("localAssets.json")), System.IO.Compression.CompressionMode.Decompress))
            using (var list = System.Text.Json.JsonDocument.Parse(gz))
                foreach (var file in list.RootElement.EnumerateObject())
                {
                    File.WriteAllBytes(TableAccessor.getFilePath(file.Name), GameServer.Tables.File(file.Name));
                    installed_.Add(file.Name);
                }
            reads<BattledefinesTableAccessor>();
            reads<DefinesTableAccessor>();
            reads<MapTableAccessor>();
        }

        public override void Dispose()
        {
            EngineLoop.Reset();
            server_.Dispose();
            Configs.setLoadTargets(Configs.AssetLoadTarget, Configs.TableLoadTarget, scriptTarget_);
            System.Environment.SetEnvironmentVariable("UNITY_DATA_DIR", oldDataDir_);
            foreach (var link in new[] { "persistent", "cache", "StreamingAssets" }) Directory.Delete(Path.Combine(root_, "a", "b", link));
            Directory.Delete(root_, true);
            UserStatus.Instance.battleSetting = null;
            typeof(global::Pages.Frame.QuestTop.QuestType).GetField("stgTbl_g", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            foreach (var file in installed_) File.Delete(TableAccessor.getFilePath(file));
            typeof(TableAccessor).GetField("instance_g", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            base.Dispose();
        }

        // A blank prefab carrying the type, as a UI object.
        internal static GameObject uiPrefab(System.Type type)
        {
            var p = ((RectTransform)Resources.Load("scenes/" + type.FullName, typeof(RectTransform))).gameObject;
            p.GetComponent(type);
            return p;
        }

        // A table of one row as the table build writes it (TableTests.writeTable): every column the generated accessor reads
        // (empty), then the given values; array columns also under their name, which some getters read by.
        internal void table<TAccessor>(string name, string id, params object[] kv)
        {
            var row = GameServer.Tables.row<TAccessor>(id, kv);
            var packed = new Dictionary<object, object>();
            foreach (var c in row)
            {
                packed[StrId.cnv(c.Key)] = c.Value;
                if (c.Value is List<object>) packed[c.Key] = c.Value;
            }
            table(name, new Dictionary<object, object> { { id, packed } });
            TableAccessor.Instance.unload(name + ".json");
        }

        // The battle's prefabs as the host provides them (the battle scene's, its UI's and screens', a party unit's body).
        internal static void battlePrefabs() => Host.StoryPrefab.Battle();

        [Fact]
        public void ABattleFromTheBriefingRunsWithThePartysUnitToTheStageResultPage()
        {
            // Nothing on the way throws (the bootup page's wait for the frame, ended by its own page change, is no empty sequence).
            var exceptions = new List<string>();
            Application.LogCallback log = (text, trace, type) => { if (type == LogType.Exception) exceptions.Add(text); };
            Application.logMessageReceived += log;
            var battle = begin();
            // The area's wave brings its enemy, made from its rows (its parameters and its logic).
            EnemyBase enemy = null;
            Assert.True(CallerTests.pump(() => (enemy = Object.FindObjectOfType<EnemyBase>()) != null && enemy.isActive));
            Assert.Equal(GameServer.Tables.Enemy, enemy.enemyParams.enemyId);
            Assert.Equal(300f, enemy.GetComponent<UnitBase>().getHitPoint());
            Assert.Same(enemy.LogicCtrl.Person, battle.UnitMan.getLogicPerson(GameServer.Tables.EnemyLogic));
            // The area's 1 s time limit clears it: the battle ends won, tells the server (end_stage, whose answer the result keeps),
            // and Game opens the stage result page with its single-battle result.
            Assert.True(CallerTests.pump(() => Object.FindObjectOfType<global::Pages.Frame.StageResult.SubPages.Single.Main>() != null));
            Assert.Contains("api/v2/singlequest/end_stage", server_.Calls);
            Assert.True(UserStatus.Instance.btlResult.isCleared);
            Assert.NotNull(UserStatus.Instance.btlResult.endBattle);
            // The enemy left alive (the defeats list it, not destroyed): no chest.
            Assert.Empty(UserStatus.Instance.btlResult.endBattle.dropList);
            Assert.NotNull(Object.FindObjectOfType<global::Pages.Frame.StageResultPage>());
            Application.logMessageReceived -= log;
            Assert.Empty(exceptions);
        }

        // The game scene loaded (its toasts as the host names them: a toast shown with no root would wait for a later test's); its Game type.
        internal static System.Type gameScene()
        {
            var game = typeof(Foreground).Assembly.GetType("Game");
            var roots = new[] { FramePageTests.prefab(typeof(GameInitializer)), FramePageTests.prefab(typeof(Foreground)), uiPrefab(game), FramePageTests.prefab(typeof(global::Common.AegisHeader.Root)), FramePageTests.prefab(typeof(global::Common.Toast.Root), "Toast"), FramePageTests.prefab(typeof(Synchronizer2)) };
            SceneManager.RegisterScene("game", () => { foreach (var p in roots) Object.Instantiate(p).name = p.name; });
            SceneManager.LoadScene("game");
            return game;
        }

        // A battle begun as the briefing begins it, on a stage of one area whose script gives it the time limit given and turns
        // on the settings named, with the wave given; returned once its wave battle runs.
        global::Battle begin(int timeLimit = 1, string wave = "wave_host", params string[] settings)
        {
            // The game scene at its home page.
            var game = gameScene();
            Assert.True(CallerTests.pump(() => Object.FindObjectOfType<global::Pages.Frame.HomeTopPage>() != null));

            // The stage: one area on its map, with its script and wave; the battle's score rules (its battle settings are the
            // server's, as installed).
            var one = new List<object> { 0L };
            var origin = new List<object> { 0.0, 0.0, 0.0 };
            table<MsgPackTable.MapTableAccessorBase>("map", "map_test", "prefab", "map_test", "stageStartDemoPos", origin, "stageClearDemoPos", origin, "areaClearDemoPos", origin);
            table<MsgPackTable.Stage_Data_TableAccessorBase>("stage_data_story", "st_test", "areaNum", 1L, "mode", one, "scriptFiles", new List<object> { "bt_test" },
                "conditionArgNum1", one, "conditionArgNum2", one, "conditionArgStr1", new List<object> { "" }, "zakoLevel", one, "bossLevel", one, "zakoRound", one,
                "bossRound", one, "map", new List<object> { (long)StrId.cnv("map_test") }, "wave", new List<object> { wave }, "weakAttr", one);
            table<MsgPackTable.DefinesTableAccessorBase>("defines", "battleScoreReasonFastBreak", "value", new List<object> { 0.5, 0.0, 2.0, 0.1 });
            Singleton<DefinesTableAccessor>.clear();
            // The area's script (Kite's token tree): a time limit that clears the area, the wave battle, the area's end.
            string call(string id, string args = "") => "<call id=\"" + id + "\" prefix=\"bt_test\">" + (args.Length > 0 ? "<value_list>" + args + "</value_list>" : "") + "</call>";
            Directory.CreateDirectory(Path.Combine(root_, "scripts", "src", "bt"));
            File.WriteAllText(Path.Combine(root_, "scripts", "src", "bt", "bt_test.xml"), "<root scriptSpecVersion=\"100\"><bt_test>" + call("setAreaTimeLimit", "<boolean>true</boolean><number>" + timeLimit + "</number>")
                + string.Concat(settings.Select(id => call(id, "<boolean>true</boolean>"))) + call("startWaveBattle") + call("waitEndWaveBattle") + call("setClearArea") + call("setEndArea") + "</bt_test></root>");
            battlePrefabs();

            // The account's party on the server.
            server_.Guest.Party.Add(partyUnit());

            // What the story briefing does on its start button with no script before the battle (StoryBriefing.Main.transBattle).
            var questType = global::Pages.Frame.QuestTop.QuestType.SingleQuest;
            UserStatus.Instance.battleSetting = new BattleStartSetting(false, false, questType.Index, new BattleStartSetting.QuestNmlInfo("sec_test", 1), 0, null, null,
                "st_test", 0, new global::UserData.Unit[4], null, null, "chapter", "section", questType.StgTbl, 2, -1);
            game.GetMethod("createBattle").Invoke(game.GetProperty("Instance").GetValue(null), null);

            // The battle starts the stage on the server, makes the party's unit from what the server sent and puts its body
            // (the PlayerBase prefab) among the unit manager's units.
            global::Battle battle = null;
            UnitBase unit = null;
            var chara = StrId.cnv(GameServer.Server.StarterId);
            Assert.True(CallerTests.pump(() => (battle = global::Battle.Instance) != null && (unit = Object.FindObjectsOfType<UnitBase>().FirstOrDefault(u => u.charaBaseId == chara)) != null));
            Assert.Null(Object.FindObjectOfType<global::Pages.PageRoot>());
            Assert.Contains("api/v2/singlequest/start_stage", server_.Calls);
            Assert.False(string.IsNullOrEmpty(battle.GameId));
            Assert.Single(battle.NowStageDataLine.areas);
            var member = UserStatus.Instance.battleSetting.playerSettings[0].Character;
            Assert.Equal(new[] { "wepshort_001", "weplong_001", "eqarm_001", "eqleg_001" }.Select(StrId.cnv), new[] { member.WepShort.Id, member.WepLong.Id, member.ArmEquip.Id, member.LegEquip.Id });
            Assert.Equal(1, member.LvData.Lv);
            Assert.Same(UnitManager.Instance.transform, unit.transform.parent);
            // With its unit set up, the battle brings up its UI and starts the area's wave battle.
            Assert.True(CallerTests.pump(() => battle.WaveMan.IsRunningWave));
            Assert.Same(unit, UnitManager.Instance.getCurrentPlayer());
            return battle;
        }

        // A button of the battle's screens by name, once it is shown.
        static global::UI.UIButtonEx shown(string name)
        {
            global::UI.UIButtonEx button = null;
            Assert.True(CallerTests.pump(() => (button = Object.FindObjectsOfType<global::UI.UIButtonEx>().FirstOrDefault(b => b.name == name && b.gameObject.activeInHierarchy)) != null));
            return button;
        }

        [Fact]
        public void ThePauseWindowHoldsTheBattleItsOptionsAreSavedAndItsRetireEndsTheBattleLost()
        {
            // The window frame the options open in and the dialogs' (the home page's part gives the frame, the story's the dialog, as the host does).
            Host.StoryPrefab.Prefabs();
            Host.HomePrefab.AppBundles("FullscreenWindowFrame");
            Pages.StoryScenarioTests.windows();
            begin(60);
            AssetBundle.Provide("FullscreenWindowFrame", ((RectTransform)Resources.Load("pages/FullscreenWindowFrame", typeof(RectTransform))).gameObject);
            var ui = BattleUI.BattleUICtrl.Instance;
            var time = ServiceLocator<global::Common.AppTime>.Instance;
            Assert.True(CallerTests.pump(() => ui.IsEnablePause && BattleUI.Fx.BattleFxCtrl.Instance != null && BattleUI.Fx.BattleFxCtrl.Instance.isFinishFx()));
            // The pause button opens the pause window, which holds the area's time until its close.
            shown("pauseBtn_").onClick.Invoke();
            var close = shown("closeBtn_");
            Assert.True(ui.IsRunningPause);
            var held = time.AreaPlayTime;
            for (int i = 0; i < 30; i++) EngineLoop.Frame();
            Assert.Equal(held, time.AreaPlayTime);
            close.onClick.Invoke();
            Assert.True(CallerTests.pump(() => time.AreaPlayTime > held && !ui.IsRunningPause));

            // Its options button opens the options window: a choice (the battle camera's first, far) is set and saved, and a
            // new start reads it back.
            Assert.True(CallerTests.pump(() => BattleUI.Fx.BattleFxCtrl.Instance.isFinishFx()));
            shown("pauseBtn_").onClick.Invoke();
            shown("optionBtn_").onClick.Invoke();
            global::Common.OptionWin.BattleUICustom camera = null;
            Assert.True(CallerTests.pump(() => (camera = Object.FindObjectsOfType<global::Common.OptionWin.BattleUICustom>().FirstOrDefault(c => c.transform.parent.name.EndsWith("_2"))) != null));
            camera.GetComponentsInChildren<global::UI.UIButtonEx>()[0].onClick.Invoke();
            Singleton<Config.OptionParameters>.clear();
            Assert.Equal(Config.OptionParameters.BattleCameraEnum.Far, Config.OptionParameters.Instance.BattleCameraSetting.Value);

            // Retire, and yes on its dialog: the battle ends unclear on the server and the result page opens.
            Object.FindObjectOfType<global::Common.FullscreenWindow.RootFrame>().close();
            shown("retireBtn_").onClick.Invoke();
            shown("btnBasePositive_(Clone)").onClick.Invoke();
            Assert.True(CallerTests.pump(() => Object.FindObjectOfType<global::Pages.Frame.StageResult.SubPages.Single.Main>() != null));
            Assert.Contains("api/v2/singlequest/end_stage", server_.Calls);
            Assert.False(UserStatus.Instance.btlResult.isCleared);
            Config.OptionParameters.deleteAll();
            Singleton<Config.OptionParameters>.clear();
            Pages.StoryScenarioTests.windows();
        }

        // A battle whose area ends only when its enemy falls (or at 60 s), the party's unit under the player's control.
        static readonly string[] fight_g = { "setEnemyAllDestroyCondition", "setPlayerEnableCtrl", "setPlayerEnableInput" };

        [Fact]
        public void TapsShootTheEnemyWhoseShotsHitTheUnitAndItsDefeatWinsTheBattleAChest()
        {
            var battle = begin(60, "wave_host", fight_g);
            EnemyBase enemy = null;
            Assert.True(CallerTests.pump(() => (enemy = Object.FindObjectOfType<EnemyBase>()) != null && enemy.isActive));
            var foe = enemy.GetComponent<UnitBase>();
            var unit = UnitManager.Instance.getCurrentPlayer();
            // The enemy's shot (its logic's action, every 2 s) hits the unit: 50 attack, 51 of its 500 hit points.
            Assert.True(CallerTests.pump(() => unit.getHitPoint() < 500f));
            Assert.Equal(449f, unit.getHitPoint());
            // A tap on the field, once the enemy is locked on, is the unit's shot: 101 of the enemy's 300 each, the third fells it.
            var hits = new List<float>();
            Assert.True(CallerTests.pump(() =>
            {
                if (unit.LockCtrl.getLockTarget() != null && Time.frameCount % 20 == 0) UnityEngine.Input.Click(Vector2.zero);
                if (hits.LastOrDefault() != foe.getHitPoint() && foe.getHitPoint() < 300f) hits.Add(foe.getHitPoint());
                return !foe.isAlive;
            }));
            Assert.Equal(new[] { 199f, 98f, 0f }, hits);
            // The area is cleared at the fall, long before its time limit: the battle ends won and the result keeps its chest,
            // the material, which the server adds to the account's.
            long held = server_.Guest.Items.TryGetValue(GameServer.Server.MaterialId, out var h) ? h : 0;
            Assert.True(CallerTests.pump(() => Object.FindObjectOfType<global::Pages.Frame.StageResult.SubPages.Single.Main>() != null));
            Assert.True(ServiceLocator<global::Common.AppTime>.Instance.AreaPlayTime < 30f);
            Assert.True(UserStatus.Instance.btlResult.isCleared);
            var chest = Assert.Single(UserStatus.Instance.btlResult.endBattle.dropList);
            Assert.Equal((GameServer.Server.MaterialId, 1, 1), (chest.id, chest.amount, chest.type));
            Assert.Equal(held + 1, server_.Guest.Items[GameServer.Server.MaterialId]);
        }

        [Fact]
        public void AnEnemyWhosePatternWaitsFromItsFirstSectionsStartShootsOnceTheTimeIsUp()
        {
            var battle = begin(60, "wave_host", fight_g);
            // Its logic's pattern waits 0.5 s from its section's start (WaitTime3); the first section is the one the logic starts in.
            var wait = new LogicJudgeDecision();
            Host.HomePrefab.set(wait, "type_", LogicJudgeType.WaitTime3);
            Host.HomePrefab.set(wait, "typeParams_", new[] { "0.5" });
            var judge = battle.UnitMan.getLogicPerson(GameServer.Tables.EnemyLogic).getSection(0).getPattern(0).Judge;
            ((List<LogicJudgeDecision>)typeof(LogicJudge).GetField("decisions_", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(judge)).Add(wait);
            var unit = UnitManager.Instance.getCurrentPlayer();
            Assert.True(CallerTests.pump(() => unit.getHitPoint() < 500f));
        }

        [Fact]
        public void TheArmAndLegSkillButtonsShootTheLockedOnEnemyAndCoolDown()
        {
            begin(60, "wave_host", fight_g);
            EnemyBase enemy = null;
            Assert.True(CallerTests.pump(() => (enemy = Object.FindObjectOfType<EnemyBase>()) != null && enemy.isActive && UnitManager.Instance.getCurrentPlayer().LockCtrl.getLockTarget() != null));
            var foe = enemy.GetComponent<UnitBase>();
            // Each part's skill button, once its 5 s cool-down has run, fires its skill's shot (101 of the enemy's 300); the
            // skill runs its 1 s and cools down again.
            var hits = new List<float>();
            foreach (var name in new[] { "skill1", "skill2" })
            {
                var skill = Object.FindObjectsOfType<BattleUI.UISkillButton>().First(b => b.name == name);
                Assert.True(CallerTests.pump(() => skill.ActiveSkill.getState() == UnitCtrl.Skill.ActiveSkill.State.Wait));
                var hp = foe.getHitPoint();
                skill.GetComponentInChildren<global::UI.UIButtonEx>().onClick.Invoke();
                Assert.True(CallerTests.pump(() => foe.getHitPoint() < hp));
                hits.Add(foe.getHitPoint());
                Assert.True(CallerTests.pump(() => skill.ActiveSkill.getState() == UnitCtrl.Skill.ActiveSkill.State.Cool));
            }
            Assert.Equal(new[] { 199f, 98f }, hits);
        }

        [Fact]
        public void TwoHitsFillTheSpecialWhoseAnimationTakesControlShootsTheEnemyAndGivesControlBack()
        {
            begin(60, "wave_host", fight_g);
            EnemyBase enemy = null;
            var unit = UnitManager.Instance.getCurrentPlayer();
            Assert.True(CallerTests.pump(() => (enemy = Object.FindObjectOfType<EnemyBase>()) != null && enemy.isActive && unit.LockCtrl.getLockTarget() != null));
            var foe = enemy.GetComponent<UnitBase>();
            var special = Object.FindObjectsOfType<BattleUI.UISkillButton>().First(b => b.name == "skill0");
            // Each tap's hit fills the special's gauge by 50 of its 100: after two it is ready.
            foreach (var hp in new[] { 300f, 199f })
            {
                Assert.Equal(UnitCtrl.Skill.ActiveSkill.State.Cool, special.ActiveSkill.getState());
                UnityEngine.Input.Click(Vector2.zero);
                Assert.True(CallerTests.pump(() => foe.getHitPoint() < hp));
            }
            Assert.Equal(UnitCtrl.Skill.ActiveSkill.State.Wait, special.ActiveSkill.getState());
            // Its tap plays the special: the model's animation's events take the unit's control, fire the special's shot,
            // which fells the enemy (98 left), and give the control back.
            special.GetComponentInChildren<global::UI.UIButtonEx>().onClick.Invoke();
            Assert.True(CallerTests.pump(() => !unit.MoveCtrl.EnableMove));
            Assert.True(unit.SkillCtrl.IsExecSpSkill);
            Assert.False(unit.ActionCtrl.EnableFire);
            Assert.True(CallerTests.pump(() => foe.getHitPoint() < 98f));
            Assert.Equal(0f, foe.getHitPoint());
            Assert.True(CallerTests.pump(() => !unit.SkillCtrl.IsExecSpSkill));
            Assert.True(unit.MoveCtrl.EnableMove && unit.ActionCtrl.EnableFire);
        }

        [Fact]
        public void AStrongerEnemysShotsFellTheUnitAndTheFailureWindowsRetireEndsTheBattleLost()
        {
            Host.StoryPrefab.Prefabs();
            Pages.StoryScenarioTests.windows();
            begin(60, "wave_host_strong", fight_g);
            var unit = UnitManager.Instance.getCurrentPlayer();
            // Two shots of 251 fell the unit; the failure window opens, whose retire and yes end the battle on the server, lost.
            shown("retireBtn_").onClick.Invoke();
            Assert.False(unit.isAlive);
            Assert.Equal(0f, unit.getHitPoint());
            shown("btnBasePositive_(Clone)").onClick.Invoke();
            Assert.True(CallerTests.pump(() => Object.FindObjectOfType<global::Pages.Frame.StageResult.SubPages.Single.Main>() != null));
            Assert.Contains("api/v2/singlequest/end_stage", server_.Calls);
            Assert.False(UserStatus.Instance.btlResult.isCleared);
            Assert.Empty(UserStatus.Instance.btlResult.endBattle.dropList);
            Pages.StoryScenarioTests.windows();
        }

        // A unit of the account's party as the server holds it (its starter in slot 0 with its two weapons and two pieces of
        // equipment), made of the rows the install fetched from the asset host.
        internal Dictionary<string, object> partyUnit()
        {
            reads<AvatarattachmentTableAccessor>();
            reads<SkillactiveTableAccessor>();
            reads<Costume_BaseTableAccessor>();
            reads<AvatarpartsTableAccessor>();
            reads<Chara_BaseTableAccessor>();
            reads<CatalogTableAccessor>();
            reads<Weapon_BaseTableAccessor>();
            reads<Equipment_BaseTableAccessor>();
            reads<Weapon_GradeupTableAccessor>();
            reads<Equipment_GradeupTableAccessor>();
            reads<CombopatternTableAccessor>();
            return GameServer.Server.Starter();
        }
    }
}

namespace Game.Tests.Battle
{
    // Who decides the battle's progress syncs (BattleProgressContainer): offline the player alone is the host; once the
    // battle's members are fixed, the first of them (no room server) is, and no one else.
    public class RoomHostTests
    {
        [Fact]
        public void OfflineThePlayerIsTheHostUntilTheMembersAreFixed()
        {
            var info = new global::Common.Network.RoomMemberInfo();
            info.setup(null, false, "20");
            Assert.True(info.IsHost);

            info.fixedMemberList(null, "game", new long[] { 10, 20 });
            Assert.False(info.IsHost);
            Assert.True(info.isHost("10"));
            Assert.Equal(2, info.id2Slot("20"));
        }
    }
}
