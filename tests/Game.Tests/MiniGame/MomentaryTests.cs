using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using FunctionUtil;
using InputSystem;
using Common.KiteScript;
using Kite;
using UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UniRx;
using Xunit;
using static Game.Tests.Common.Wiring;
using Momentary = Scenario.MiniGame.TapAction.Momentary;

namespace Game.Tests.MiniGame
{
    // The signal reaction minigame as a scenario starts it: a script of the test's own runs in the ScenarioPlayer's
    // Kite player; its setupMiniGame loads the minigame prefab under a node and binds the game's commands, play runs
    // over frames until a tap on the game's button (through the event system) or the time-out, and result hands the
    // outcome back to the script.
    [Collection("Engine")]
    public class MomentaryTests : IDisposable
    {
        const int Win = 1, Lose = 2, Draw = 3;
        readonly string dir_ = Path.Combine(Path.GetTempPath(), "minigame-" + Guid.NewGuid().ToString("N"));
        readonly List<long> marks_ = new List<long>();

        public MomentaryTests()
        {
            EngineLoop.Reset();
            Configs.initialize(new Config.ConfigsParameters());
            Directory.CreateDirectory(dir_);
        }
        public void Dispose() { Directory.Delete(dir_, true); }

        class Finder : KitePlayer.FileFinder
        {
            public string Dir;
            public override bool getPath(string scriptName, ref string scriptPath)
            {
                scriptPath = Path.Combine(Dir, scriptName);
                return true;
            }
        }

        static GameObject Ui(string name, GameObject parent)
        {
            var go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent.transform, false);
            return go;
        }

        // What the minigame's prefab holds: the body, the flag and two fakes, the reaction timer, its tap button on top.
        static void BuildPrefab()
        {
            var lib = new GameObject("bundle");
            lib.SetActive(false);   // the prefab itself stays out of the scene
            var root = Ui("MiniGameMomentary", lib);
            var body = root.AddComponent<Momentary.Body>();
            set(body, "flag_", Ui("flag", root));
            set(body, "fakeList_", new[] { Ui("fake0", root), Ui("fake1", root) });
            var timer = Ui("timer", root).AddComponent<global::UI.NumericText.Root>();
            set(timer, "text_", timer.gameObject.AddComponent<Text>());
            set(body, "timer_", timer);
            var btn = Ui("btn", root);   // the tap area over the whole game
            btn.AddComponent<Image>();
            set(body, "btn_", btn.AddComponent<UIButtonEx>());
            AssetBundle.Provide("MiniGameMomentary", root);
        }

        // The minigame's bundle as the scene's downloads leave it: the path of its name known, the bundle in the asset cache.
        void CacheBundle(string name)
        {
            var path = Path.Combine(dir_, name + ".unity3d");
            File.WriteAllText(path, "UnityFS");
            UI.FullscreenWindowTests.keepBundlePath(path, name);
            var bundle = new IO.AssetBundleAccessor();
            bundle.setupAsync(AssetBundle.LoadFromFile(path), false, true).Subscribe();
            ServiceLocator<IO.AssetCache>.Instance.load("", path, bundle);
        }

        static string Call(string id, params string[] args)
        {
            return "<call id=\"" + id + "\" prefix=\"t\">" + (args.Length > 0 ? "<value_list>" + string.Concat(args) + "</value_list>" : "") + "</call>";
        }

        static string Str(string s) { return "<string>" + s + "</string>"; }
        static string Int(long i) { return "<integer>" + i + "</integer>"; }

        // The scenario: start the game, play a round, hand its result and time to the test, end the game.
        string Script(long wholeMSec, long flagMSec, bool real)
        {
            return Call("setupMiniGame", Str("mg"), Str("MiniGameMomentary"), Str("stageNode"))
                + Call("momentary_reset")
                + Call("momentary_play", Int(wholeMSec), Int(flagMSec), "<boolean>" + (real ? "true" : "false") + "</boolean>")
                + Call("mark", Call("momentary_result", Str("result")))
                + Call("mark", Call("momentary_result", Str("time")))
                + Call("deleteMiniGame", Str("mg"));
        }

        class Scene
        {
            public global::Scenario.ScenarioPlayer player;
            public AliceKitePlayer kite;
            public GameObject node;
        }

        // The scenario player on a canvas with its stage node, running the script as its loadScript sets it up.
        Scene Start(string script)
        {
            BuildPrefab();
            CacheBundle("MiniGameMomentary");
            new GameObject("EventSystem", typeof(EventSystemEx), typeof(StandaloneInputModuleEx));
            var canvas = new GameObject("Canvas", typeof(Canvas));
            canvas.transform.position = new Vector3(100f, 100f, 0f);
            var s = new Scene();
            s.node = Ui("stageNode", canvas);
            s.player = new GameObject("ScenarioPlayer").AddComponent<global::Scenario.ScenarioPlayer>();
            EngineLoop.Frame();
            s.player.addNode(s.node);

            File.WriteAllText(Path.Combine(dir_, "mg.xml"), "<root scriptSpecVersion=\"100\"><mg>" + script + "</mg></root>");
            s.kite = new AliceKitePlayer { LoadingMode = KitePlayer.ScriptLoadingMode.LocalDebug };
            var setup = s.kite.setup("mg", new Finder { Dir = dir_ }, null);
            while (setup.MoveNext()) { }
            var wrapper = get<object>(s.player, "kitePlayer_");
            set(wrapper, "player_", s.kite);
            var binder = new FunctionBinder();
            typeof(global::Scenario.ScenarioPlayer).GetMethod("bind", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(s.player, new object[] { binder });
            s.player.addBindFunction("ScenarioPlayer", binder);
            var test = new FunctionBinder();
            test.bindSA("mark", (ScrArg a) => marks_.Add(a.I64));
            s.player.addBindFunction("test", test);
            return s;
        }

        static Momentary.Body Game(Scene s) { return s.node.GetComponentInChildren<Momentary.Body>(); }

        // One frame of the scene and one step of the script, as ScenarioPlayerBase.Update does.
        static bool Step(Scene s)
        {
            EngineLoop.Frame();
            return s.kite.update();
        }

        static void Tap() { UnityEngine.Input.Click(new Vector2(100f, 100f)); }

        [Fact]
        public void ARoundStartedByTheScriptIsWonByATapAfterTheFlagAndTheResultGoesBackToTheScript()
        {
            var s = Start(Script(60000, 0, true));
            int frames = 0;
            while (Game(s) == null && frames++ < 20) Assert.True(Step(s));
            var game = Game(s);
            Assert.NotNull(game);   // the prefab's copy, under the node the script named
            Assert.True(Step(s));
            Assert.True(Step(s));
            Assert.True(((GameObject)get<object>(game, "flag_")).activeSelf);   // the flag is up from the start
            Assert.Empty(marks_);   // play holds the script until the round ends
            Tap();
            while (Step(s) && frames++ < 40) { }
            Assert.False(s.kite.isError(), s.kite.ErrorMessage);
            Assert.Equal(Win, marks_[0]);
            Assert.True(marks_[1] >= 0 && marks_[1] < 60000);
            Assert.False(((UIButtonEx)get<object>(game, "btn_")).gameObject.activeSelf);   // no input once the round is over
            EngineLoop.Frame();
            Assert.Null(Game(s));   // deleteMiniGame took the game away
        }

        [Fact]
        public void ATapBeforeTheFlagOrAtAFakeLosesAndWaitingOutAFakeDraws()
        {
            var s = Start(Script(60000, 60000, true) + Script(60000, 0, false) + Script(0, 60000, false) + Script(0, 60000, true));
            int frames = 0;
            for (int round = 0; round < 2; ++round)
            {
                while (Game(s) == null && frames++ < 40) Step(s);
                Step(s); Step(s);
                Tap();
                while (Game(s) != null && frames++ < 80) Step(s);
            }
            while (Step(s) && frames++ < 200) { }
            Assert.False(s.kite.isError(), s.kite.ErrorMessage);
            Assert.Equal(8, marks_.Count);
            Assert.Equal(Lose, marks_[0]);   // tapped before the flag time
            Assert.Equal(Lose, marks_[2]);   // tapped at a fake
            Assert.Equal(Draw, marks_[4]);   // time-out on a fake: held off
            Assert.Equal(Lose, marks_[6]);   // time-out on a real flag
        }
    }
}
