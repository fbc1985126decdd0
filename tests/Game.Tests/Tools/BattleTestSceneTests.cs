using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Game.Tests.WebApi;

namespace Game.Tests.Tools
{
    // The battleTest scene, one of the scenes that GameInitializer names as loading the game's resources: the game scene's
    // objects under that name, as the host builds it (no scene file is in the tree; nothing in the program loads it), whose
    // Game holds the debug start data. Nothing in this version reads that data at start or makes a DebugBattleStartSetting
    // (the quest top's debug page that did is not in the tree): the host's start of the scene makes one from the scene's
    // debug start data, marks it a debug battle, and starts it as the pages start a battle (Game.createBattle), here
    // against the battle's set-up of BattleRunTests. The debug
    // battle skips the server (start_stage, end_stage), starts at the area the data names, and at its end starts again.
    [Collection("EngineLoop")]
    public class BattleTestSceneTests : System.IDisposable
    {
        readonly Battle.BattleRunTests run_ = new Battle.BattleRunTests();

        public void Dispose() { run_.Dispose(); }

        static readonly System.Type game = typeof(Foreground).Assembly.GetType("Game");

        // The scene's objects as the host builds them, loaded.
        internal static void loadGameScene(string name)
        {
            Host.Tools.Register(Host.Program.Scenes, name);
            SceneManager.LoadScene(name);
        }

        [Fact]
        public void ADebugBattleStartsAtTheDebugStartsAreaWithoutTheServerAndStartsAgainAtItsEnd()
        {
            global::Pages.PageBase.faderGetter_g = null;
            loadGameScene("battleTest");
            Assert.True(CallerTests.pump(() => Object.FindObjectOfType<global::Pages.PageRoot>() != null));
            Assert.NotNull(global::Pages.PageBase.faderGetter_g);      // set by GameInitializer for the scenes it loads resources for

            // A stage of two areas, each with its own script (a time limit of 1 s in the first, 2 s in the second) and wave.
            var two = new List<object> { 0L, 0L };
            var origin = new List<object> { 0.0, 0.0, 0.0 };
            run_.table<MsgPackTable.MapTableAccessorBase>("map", "map_test", "prefab", "map_test", "stageStartDemoPos", origin, "stageClearDemoPos", origin, "areaClearDemoPos", origin);
            run_.table<MsgPackTable.Stage_Data_TableAccessorBase>("stage_data_story", "st_debug", "areaNum", 2L, "mode", two, "scriptFiles", new List<object> { "bt_test1", "bt_test2" },
                "conditionArgNum1", two, "conditionArgNum2", two, "conditionArgStr1", new List<object> { "", "" }, "zakoLevel", two, "bossLevel", two, "zakoRound", two,
                "bossRound", two, "map", new List<object> { (long)StrId.cnv("map_test"), (long)StrId.cnv("map_test") }, "wave", new List<object> { "wave_test", "wave_test" }, "weakAttr", two);
            run_.table<MsgPackTable.DefinesTableAccessorBase>("defines", "battleScoreReasonFastBreak", "value", new List<object> { 0.5, 0.0, 2.0, 0.1 });
            run_.table<MsgPackTable.BattledefinesTableAccessorBase>("battleDefines", "radarFirstPoolSize", "value", 1.0);
            Singleton<DefinesTableAccessor>.clear();
            Directory.CreateDirectory(Path.Combine(run_.root_, "scripts", "src", "bt"));
            foreach (var area in new[] { 1, 2 })
            {
                string call(string id, string args = "") => "<call id=\"" + id + "\" prefix=\"bt_test" + area + "\">" + (args.Length > 0 ? "<value_list>" + args + "</value_list>" : "") + "</call>";
                File.WriteAllText(Path.Combine(run_.root_, "scripts", "src", "bt", "bt_test" + area + ".xml"), "<root scriptSpecVersion=\"100\"><bt_test" + area + ">"
                    + call("setAreaTimeLimit", "<boolean>true</boolean><number>" + area + "</number>") + call("startWaveBattle") + call("waitEndWaveBattle") + call("setClearArea") + call("setEndArea") + "</bt_test" + area + "></root>");
            }
            Battle.BattleRunTests.battlePrefabs();

            // The debug start data as the scene sets it: the stage, and its second area to start at.
            dynamic d = game.GetProperty("DStartData").GetValue(game.GetProperty("Instance").GetValue(null));
            d.stageCode = "st_debug";
            d.areaNo = 2;
            // Its party: the account's unit, made as the party the server hands over is made.
            Host.Tools.DebugBattle(run_.partyUnit());

            global::Battle battle = null;
            Assert.True(CallerTests.pump(() => (battle = global::Battle.Instance) != null && battle.WaveMan.IsRunningWave));
            Assert.True(battle.IsDebugMode);
            Assert.DoesNotContain("api/v2/singlequest/start_stage", run_.server_.Calls);
            Assert.Equal(2, battle.ProgressMan.AreaInfo.areaNum);
            Assert.Equal("bt_test2", battle.ProgressMan.AreaInfo.scriptFileName);
            Assert.InRange(battle.AreaMan.FinishCondition.getAreaRemainingTime(), 1.5f, 2f);

            // Its 2 s time limit clears the area, the last: the debug battle ends without the server's end_stage or a result
            // page, and Game starts it again (ProgressManager marks the debug start data's gotoBattle).
            Assert.True(CallerTests.pump(() => global::Battle.Instance != null && global::Battle.Instance != battle));
            Assert.True((bool)d.gotoBattle);
            Assert.DoesNotContain("api/v2/singlequest/end_stage", run_.server_.Calls);
            Assert.Null(Object.FindObjectOfType<global::Pages.Frame.StageResultPage>());
        }
    }
}
