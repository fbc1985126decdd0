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
    // the home page for phaseBattle, which loads the battle prefab; Battle asks the server to start the stage, sets up
    // its units, camera and bullets; ProgressManager brings up the battle UI and loads the stage and its first area, whose
    // script sets the area's time limit and starts the wave battle. (A script from its bundle comes with a ciphered
    // message table whose key is not in this tree, so the scripts load as a local build loads them.) It goes no further
    // yet: the fresh account on the server stand-in holds no units, so the party is empty, and the start of the wave
    // battle reads the current player (Battle.IsEnableCautionAegis), which stops the area's script.
    [Collection("EngineLoop")]
    public class BattleRunTests : Common.TablesTest
    {
        readonly GameServer.Server server_;
        readonly List<string> installed_ = new List<string>();
        readonly string root_ = Path.Combine(Path.GetTempPath(), "battle-" + System.Guid.NewGuid().ToString("N"));
        readonly string oldDataDir_ = System.Environment.GetEnvironmentVariable("UNITY_DATA_DIR");
        readonly Configs.LoadTarget scriptTarget_;

        public BattleRunTests()
        {
            server_ = CallerTests.start();
            // The scripts load as a local build loads them (Configs.ScriptLoadTarget), from dataPath/../../../scripts/src:
            // the data folder moves under this test's folder, the others stay (ScenarioPlayerTests does the same).
            Scenario.ScenarioPlayerTests.moveDataFolder(root_);
            scriptTarget_ = Configs.ScriptLoadTarget;
            Configs.setLoadTargets(Configs.AssetLoadTarget, Configs.TableLoadTarget, Configs.LoadTarget.Local);
            // The app as installed: its built-in files, and the master data the install fetched from the asset host.
            GameServer.Tables.WriteBuiltIn();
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
        static GameObject uiPrefab(System.Type type)
        {
            var p = ((RectTransform)Resources.Load("scenes/" + type.FullName, typeof(RectTransform))).gameObject;
            p.GetComponent(type);
            return p;
        }

        // A table of one row as the table build writes it (TableTests.writeTable): every column the generated accessor reads
        // (empty), then the given values; array columns also under their name, which some getters read by.
        void table<TAccessor>(string name, string id, params object[] kv)
        {
            var row = GameServer.Multi.row<TAccessor>(id, kv)[id];
            var packed = new Dictionary<object, object>();
            foreach (var c in row)
            {
                packed[StrId.cnv(c.Key)] = c.Value;
                if (c.Value is List<object>) packed[c.Key] = c.Value;
            }
            table(name, new Dictionary<object, object> { { id, packed } });
            TableAccessor.Instance.unload(name + ".json");
        }

        // The battle scene's prefab as the editor built it: the battle and its managers on one object, the camera under
        // it; and the battle UI's prefab with its skill buttons (special, first, second). The battle's other screens are UI
        // prefabs too.
        static void battlePrefabs()
        {
            var battle = FramePageTests.prefab(typeof(global::Battle));
            foreach (var t in new[] { typeof(UnitManager), typeof(ProgressManager), typeof(AreaManager), typeof(WaveManager), typeof(CutDemoManager),
                typeof(CollisionManager), typeof(BulletManager), typeof(EffectManager), typeof(BulletRadarManager), typeof(BattleCameraSwitcher) })
                battle.GetComponent(t);
            var camera = new GameObject("camera");
            camera.transform.SetParent(battle.transform);
            camera.AddComponent<Camera>();
            Common.Wiring.set(battle.GetComponent<BattleCameraSwitcher>(), "battleCamera_", camera.AddComponent<BattleCameraCtrl>());
            foreach (var f in new[] { "progressManager_", "unitManager_", "bulletManager_", "collisionManager_" })
                Common.Wiring.set(battle.GetComponent<global::Battle>(), f, battle.GetComponent(typeof(global::Battle).GetField(f, BindingFlags.NonPublic | BindingFlags.Instance).FieldType));
            Common.Wiring.set(battle.GetComponent<ProgressManager>(), "areaManager_", battle.GetComponent<AreaManager>());
            Common.Wiring.set(battle.GetComponent<ProgressManager>(), "waveManager_", battle.GetComponent<WaveManager>());
            Common.Wiring.set(battle.GetComponent<AreaManager>(), "waveManager_", battle.GetComponent<WaveManager>());
            Common.Wiring.set(battle.GetComponent<AreaManager>(), "cutDemoManager_", battle.GetComponent<CutDemoManager>());
            AssetBundle.Provide("battle", battle);

            var ui = uiPrefab(typeof(BattleUI.BattleUICtrl));
            Common.Wiring.set(ui.GetComponent<BattleUI.BattleUICtrl>(), "skillButtonList", Enumerable.Range(0, 3).Select(i => Host.HomePrefab.part<BattleUI.UISkillButton>(ui, "skill" + i)).ToList());
            AssetBundle.Provide("BattleUICtrl", ui);
            foreach (var name in new[] { "BattleAreaResult", "BattlePause", "BattleTitleProduction" })
                AssetBundle.Provide(name, ((RectTransform)Resources.Load("scenes/" + name, typeof(RectTransform))).gameObject);
        }

        [Fact]
        public void ABattleFromTheBriefingStartsOnTheServerAndStartsTheWaveBattleOfItsFirstArea()
        {
            // The game scene at its home page.
            var game = typeof(Foreground).Assembly.GetType("Game");
            var roots = new[] { FramePageTests.prefab(typeof(GameInitializer)), FramePageTests.prefab(typeof(Foreground)), uiPrefab(game), FramePageTests.prefab(typeof(global::Common.AegisHeader.Root)), FramePageTests.prefab(typeof(Synchronizer2)) };
            SceneManager.RegisterScene("game", () => { foreach (var p in roots) Object.Instantiate(p).name = p.name; });
            SceneManager.LoadScene("game");
            Assert.True(CallerTests.pump(() => Object.FindObjectOfType<global::Pages.PageRoot>() != null));

            // The stage: one area on its map, with its script and wave; the battle's score rules and its first radars.
            var one = new List<object> { 0L };
            var origin = new List<object> { 0.0, 0.0, 0.0 };
            table<MsgPackTable.MapTableAccessorBase>("map", "map_test", "prefab", "map_test", "stageStartDemoPos", origin, "stageClearDemoPos", origin, "areaClearDemoPos", origin);
            table<MsgPackTable.Stage_Data_TableAccessorBase>("stage_data_story", "st_test", "areaNum", 1L, "mode", one, "scriptFiles", new List<object> { "bt_test" },
                "conditionArgNum1", one, "conditionArgNum2", one, "conditionArgStr1", new List<object> { "" }, "zakoLevel", one, "bossLevel", one, "zakoRound", one,
                "bossRound", one, "map", new List<object> { (long)StrId.cnv("map_test") }, "wave", new List<object> { "wave_test" }, "weakAttr", one);
            table<MsgPackTable.DefinesTableAccessorBase>("defines", "battleScoreReasonFastBreak", "value", new List<object> { 0.5, 0.0, 2.0, 0.1 });
            table<MsgPackTable.BattledefinesTableAccessorBase>("battleDefines", "radarFirstPoolSize", "value", 1.0);
            Singleton<DefinesTableAccessor>.clear();
            // The area's script (Kite's token tree): a 1 s time limit that clears the area, the wave battle, the area's end.
            string call(string id, string args = "") => "<call id=\"" + id + "\" prefix=\"bt_test\">" + (args.Length > 0 ? "<value_list>" + args + "</value_list>" : "") + "</call>";
            Directory.CreateDirectory(Path.Combine(root_, "scripts", "src", "bt"));
            File.WriteAllText(Path.Combine(root_, "scripts", "src", "bt", "bt_test.xml"), "<root scriptSpecVersion=\"100\"><bt_test>" + call("setAreaTimeLimit", "<boolean>true</boolean><number>1</number>")
                + call("startWaveBattle") + call("waitEndWaveBattle") + call("setClearArea") + call("setEndArea") + "</bt_test></root>");
            battlePrefabs();

            // What the story briefing does on its start button with no script before the battle (StoryBriefing.Main.transBattle).
            var questType = global::Pages.Frame.QuestTop.QuestType.SingleQuest;
            UserStatus.Instance.battleSetting = new BattleStartSetting(false, false, questType.Index, new BattleStartSetting.QuestNmlInfo("sec_test", 1), 0, null, null,
                "st_test", 0, new global::UserData.Unit[4], null, null, "chapter", "section", questType.StgTbl, 2, -1);
            game.GetMethod("createBattle").Invoke(game.GetProperty("Instance").GetValue(null), null);

            global::Battle battle = null;
            Assert.True(CallerTests.pump(() => (battle = global::Battle.Instance) != null && battle.WaveMan.IsRunningWave));
            Assert.Null(Object.FindObjectOfType<global::Pages.PageRoot>());
            Assert.Contains("api/v2/singlequest/start_stage", server_.Calls);
            Assert.False(string.IsNullOrEmpty(battle.GameId));
            Assert.NotNull(BattleUI.BattleUICtrl.Instance);
            Assert.Single(battle.NowStageDataLine.areas);
            Assert.True(battle.AreaMan.IsReady);
            Assert.InRange(battle.AreaMan.FinishCondition.getAreaRemainingTime(), 0.5f, 1f);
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
