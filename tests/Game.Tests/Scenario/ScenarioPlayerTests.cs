/*
 * Drives the scenario player through page-style requests over scripts written to a temporary
 * folder, stepping the engine loop frame by frame. Each test checks the strings the script passes
 * to the test's own mark function, the frame each one arrived on, and the frame at which the
 * player reports its end. The constructor moves the data folder under a fresh root and switches
 * script loading to local, so each script written by write lands where the player reads it.
 * Dispose restores the load target and the environment variable, then removes the links before the
 * folder tree. Layout tests also provide in-memory prefabs for a layout and its choice buttons.
 */
using System;
using System.Collections.Generic;
using System.IO;
using FunctionUtil;
using UnityEngine;
using UniRx;
using Xunit;

namespace Game.Tests.Scenario
{
    // A scenario as a page asks ScenarioPlayer for one: with the scripts loaded locally (Configs.ScriptLoadTarget),
    // the player's Kite wrapper reads a plain token-tree script from dataPath/../../../scripts/src/<parts>/<name>.xml,
    // adds the page's binder to its own, runs the script over frames and reports the end through the request.
    // (Message lines come from the message tables, which the code always decrypts, so the text shown here is a
    // choice's title and commands, which the script names itself.)
    [Collection("Engine")]
    public class ScenarioPlayerTests : IDisposable
    {
        /// <summary>
        /// A fresh folder for each test instance, so a script written by one test never meets
        /// another test's scripts; Dispose deletes it.
        /// </summary>
        readonly string root_ = Path.Combine(Path.GetTempPath(), "scen-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Kept so Dispose can put back what moveDataFolder overwrites; when the variable was unset
        /// this is null, and setting null removes the variable again.
        /// </summary>
        readonly string oldDataDir_ = System.Environment.GetEnvironmentVariable("UNITY_DATA_DIR");
        /// <summary>
        /// The script load target that was in effect before the test switched it to local; Dispose
        /// puts it back.
        /// </summary>
        Configs.LoadTarget scriptTarget_;
        /// <summary>
        /// True only when provideLayout created the button bundle file itself, so Dispose never
        /// deletes a bundle the app already had.
        /// </summary>
        bool madeButtonBundle_;

        public ScenarioPlayerTests()
        {
            EngineLoop.Reset();
            Configs.initialize(new Config.ConfigsParameters());     // before the data folder moves: Configs keeps its paths
            moveDataFolder(root_);
            // Read after initialize, so Dispose restores the target the fresh configuration chose
            // rather than one left by an earlier test.
            scriptTarget_ = Configs.ScriptLoadTarget;
            // Only the script target changes; the asset and table targets are passed back
            // unchanged.
            Configs.setLoadTargets(Configs.AssetLoadTarget, Configs.TableLoadTarget, Configs.LoadTarget.Local);
            // The player keeps the BGM to restore; the sound player starts with no effect table.
            File.Delete(TableAccessor.getFilePath("sound_effect.json"));
            // The table is unloaded from the accessor and its singleton cleared, not just its file
            // deleted, so the sound player cannot pick up a table cached by an earlier test.
            TableAccessor.Instance.unload("sound_effect.json");
            Singleton<Sound_EffectTableAccessor>.clear();
            Sound.PlayerConfigUnity.initialize(new Config.SoundConfigsParametersUnity());
            Sound.Player.setup(() => { });
        }

        // The scripts read locally, as a local build reads them, with the data folder (and the built-in tables in it) two levels
        // under root; answers the script load target before.
        internal static Configs.LoadTarget localScripts(string root)
        {
            // Returns the earlier target so the caller can restore it, the same way Dispose
            // restores scriptTarget_.
            moveDataFolder(root);
            // Writes the built-in tables into the data folder that was just moved.
            Host.StartPrefab.WriteBuiltIn();
            var was = Configs.ScriptLoadTarget;
            Configs.setLoadTargets(Configs.AssetLoadTarget, Configs.TableLoadTarget, Configs.LoadTarget.Local);
            return was;
        }

        // Only the data folder moves, to <root>/a/b, so that the local scripts (dataPath/../../../scripts/src) are under
        // root: the other folders are the ones the other tests use.
        internal static void moveDataFolder(string root)
        {
            // The data folder sits two levels below root, while write puts scripts in
            // root/scripts/src.
            var data = Path.Combine(root, "a", "b");
            Directory.CreateDirectory(data);
            // These are links, not copies, so files written through them land in the shared
            // folders; that is why the button bundle needs its own clean-up in Dispose.
            Directory.CreateSymbolicLink(Path.Combine(data, "persistent"), Application.persistentDataPath);
            Directory.CreateSymbolicLink(Path.Combine(data, "cache"), Application.temporaryCachePath);
            Directory.CreateSymbolicLink(Path.Combine(data, "StreamingAssets"), Application.streamingAssetsPath);
            // From here on the moved folder is the data directory for this process, until Dispose
            // restores the old value.
            System.Environment.SetEnvironmentVariable("UNITY_DATA_DIR", data);
        }

        public void Dispose()
        {
            Configs.setLoadTargets(Configs.AssetLoadTarget, Configs.TableLoadTarget, scriptTarget_);
            System.Environment.SetEnvironmentVariable("UNITY_DATA_DIR", oldDataDir_);
            // The three links are removed first, so the recursive delete of root_ that follows
            // meets no links into the shared folders.
            foreach (var link in new[] { "persistent", "cache", "StreamingAssets" }) Directory.Delete(Path.Combine(root_, "a", "b", link));
            Directory.Delete(root_, true);
            // The button bundle lives in the shared streaming assets folder, outside root_, so it
            // must be deleted separately.
            if (madeButtonBundle_) File.Delete(buttonBundle());
        }

        void write(string name, string body)
        {
            // The directory comes from the part of the name before its last underscore, with
            // underscores turned into slashes: "tst_long" goes to scripts/src/tst/tst_long.xml.
            // Every name must contain an underscore, or Substring(0, -1) throws.
            var dir = Path.Combine(root_, "scripts", "src", name.Substring(0, name.LastIndexOf('_')).Replace('_', '/'));
            Directory.CreateDirectory(dir);
            // The body is wrapped in an element named after the script, inside a root element that
            // carries the spec version.
            File.WriteAllText(Path.Combine(dir, name + ".xml"), "<root scriptSpecVersion=\"100\"><" + name + ">" + body + "</" + name + "></root>");
        }

        static string call(string id, string args = "")
        {
            // call("mark", "<string>x</string>") gives <call id="mark"
            // prefix="t"><value_list><string>x</string></value_list></call>; with no arguments,
            // the value_list element is left out.
            return "<call id=\"" + id + "\" prefix=\"t\">" + (args.Length > 0 ? "<value_list>" + args + "</value_list>" : "") + "</call>";
        }

        /// <summary>
        /// Created on the first request and reused, so later requests in the same test go to the
        /// same player.
        /// </summary>
        global::Scenario.ScenarioPlayer player_;
        /// <summary>
        /// Parallel to markFrames_: entry i holds the string of the i-th mark call, and
        /// markFrames_[i] holds the frame it came on.
        /// </summary>
        readonly List<string> marks_ = new List<string>();
        readonly List<int> markFrames_ = new List<int>();

        // Requests name with the page's binder; the frame at which the player reported the end (-1: none yet).
        int[] request(string name, string label = "", Dictionary<string, Kite.BCInterpreterBuilder.ConstValue> constValue = null, GameObject layouterParent = null)
        {
            if (player_ == null) player_ = new GameObject("scenario").AddComponent<global::Scenario.ScenarioPlayer>();
            // An array, so the end callback, which runs later, can write the end frame into
            // something the caller already holds.
            var finished = new[] { -1 };
            // The extra binder adds mark to the script's functions. Each call records its string
            // and the current frame, alongside the page's usual binder.
            player_.request(name, () => finished[0] = Time.frameCount, labelId: label, constValue: constValue, layouterParent: layouterParent,
                additionalBinder: (ref FunctionBinder b) => b.bindSA("mark", (ScrArg s) => { marks_.Add(s.Str); markFrames_.Add(Time.frameCount); }));
            return finished;
        }

        void frames(int[] finished)
        {
            // Steps at most 100 frames and stops as soon as an end is reported; a script that
            // never ends simply falls through to the test's asserts.
            for (int i = 0; i < 100 && finished[0] < 0; ++i) EngineLoop.Frame();
        }

        [Fact]
        public void ATimedWaitHoldsTheScriptForItsSecondsOverFramesThenTheEndIsReported()
        {
            // The script marks "start", stores the result of a 0.2 s wait-or-tap in tapped, then
            // marks tapped.
            write("tst_w", call("mark", "<string>start</string>")
                + "<assign id=\"tapped\">" + call("waitSecOrTap", "<number>0.2</number>") + "</assign>" + call("mark", "<var>tapped</var>"));
            for (int run = 0; run < 2; ++run) {      // the player plays a second request as the first
                marks_.Clear();
                markFrames_.Clear();
                var finished = request("tst_w");
                // IsPlaying is already true right after the request, before any frame has run.
                Assert.True(player_.IsPlaying);
                frames(finished);
                Assert.Equal(new[] { "start", "0" }, marks_);                 // false: the time ran out, no tap
                Assert.InRange(markFrames_[1] - markFrames_[0], 6, 8);        // 0.2 s at 1/30 s a frame
                // The end is reported on the frame of the last mark or up to two frames after it.
                Assert.InRange(finished[0], markFrames_[1], markFrames_[1] + 2);
                Assert.False(player_.IsPlaying);
                // The observable is read one frame after IsPlaying turned false.
                EngineLoop.Frame();
                Assert.False(player_.IsPlayingAsObservable.Value);
            }
        }

        [Fact]
        public void TheScriptJumpsToTheStartLabelAndReadsThePagesConstants()
        {
            // jumpto goes to the label getStartLabel gives, and the labels carry the script name
            // and a colon. Requested with "cleared", the run skips the "first" mark; requested
            // with "first", it runs both blocks.
            write("tst_j", "<jumpto>" + call("getStartLabel") + "</jumpto>"
                + "<label id=\"tst_j:first\"/>" + call("mark", "<string>first</string>")
                + "<label id=\"tst_j:cleared\"/>"
                + "<if><eq><var>Scenario_Clear_Flag</var><integer>1</integer></eq>"
                + "<state_block>" + call("mark", "<string>again</string>") + "</state_block>"
                + "<else><state_block>" + call("mark", "<string>new</string>") + "</state_block></else></if>");
            // The request's constants reach the script as variables, here Scenario_Clear_Flag.
            var flag = new Dictionary<string, Kite.BCInterpreterBuilder.ConstValue> { { "Scenario_Clear_Flag", new Kite.BCInterpreterBuilder.ConstValue(1) } };
            // The flag is 1, so the if takes its first branch and only "again" is marked.
            frames(request("tst_j", "cleared", flag));
            Assert.Equal(new[] { "again" }, marks_);

            marks_.Clear();
            // The same dictionary is reused with the flag changed and sent to the same player;
            // with 0 the else branch marks "new".
            flag["Scenario_Clear_Flag"] = new Kite.BCInterpreterBuilder.ConstValue(0);
            frames(request("tst_j", "first", flag));
            Assert.Equal(new[] { "first", "new" }, marks_);
        }

        [Fact]
        public void ANewRequestStopsTheRunningScriptWhichStillReportsItsEnd()
        {
            // The 10 s wait keeps the first script running when the second request arrives, so
            // "never" is never marked.
            write("tst_long", call("mark", "<string>long</string>") + call("waitSecOrTap", "<number>10</number>") + call("mark", "<string>never</string>"));
            write("tst_short", call("mark", "<string>short</string>"));
            var first = request("tst_long");
            // Five frames is far short of 10 s, so the first script has not reported its end.
            for (int i = 0; i < 5; ++i) EngineLoop.Frame();
            Assert.Equal(-1, first[0]);
            var second = request("tst_short");
            frames(second);
            // The stopped script's end is reported at a real frame, no later than the second
            // script's end.
            Assert.True(first[0] > 0 && first[0] <= second[0]);
            Assert.Equal(new[] { "long", "short" }, marks_);
            Assert.False(player_.IsPlaying);
        }

        [Fact]
        public void AScriptErrorEndsThePlayAndStillReportsTheEnd()
        {
            // noSuchFunction is bound nowhere, so the run stops there and "after" is never marked.
            write("tst_err", call("mark", "<string>before</string>") + call("noSuchFunction") + call("mark", "<string>after</string>"));
            var finished = request("tst_err");
            frames(finished);
            Assert.True(finished[0] > 0);
            Assert.Equal(new[] { "before" }, marks_);
            Assert.False(player_.IsPlaying);
        }

        [Fact]
        public void AScriptThatIsNotThereReportsItsEndOnceAlsoWhenThePlayerGoes()
        {
            // The player is built directly, without request's binder, because nothing here marks
            // anything.
            player_ = new GameObject("scenario").AddComponent<global::Scenario.ScenarioPlayer>();
            int ends = 0;
            // No file is written for tst_none, so the load cannot find it.
            player_.request("tst_none", () => ends++);
            for (int i = 0; i < 30; ++i) EngineLoop.Frame();
            // Destroying the player after the failed load must not report the end a second time;
            // the count stays at one.
            UnityEngine.Object.Destroy(player_.gameObject);
            EngineLoop.Frame();
            Assert.Equal(1, ends);
        }

        [Fact]
        public void AForcedStopWhileTheScriptLoadsTakesDownItsLoadingEffect()
        {
            // The loading effect is set up under this canvas, so its children can be inspected for
            // the effect.
            var canvas = new GameObject("canvas", typeof(RectTransform));
            global::Common.LoadingEffect.setup(canvas);
            try {
                write("tst_l", call("mark", "<string>run</string>"));
                int shown = -1;
                var finished = request("tst_l");
                // Each frame scans the canvas children for an active one and stops at the first
                // frame where one appears; shown holds that child's index.
                for (int i = 0; i < 30 && shown < 0; ++i) {
                    EngineLoop.Frame();
                    for (int c = 0; c < canvas.transform.childCount; ++c) if (canvas.transform.GetChild(c).gameObject.activeSelf) shown = c;
                }
                Assert.True(shown >= 0);            // the player shows its effect while the script loads
                // The script is still loading, so no mark has run yet.
                Assert.Empty(marks_);
                player_.stop(true);
                EngineLoop.Frame();
                Assert.True(finished[0] > 0);
                // The same child that was shown is now inactive after the forced stop.
                Assert.False(canvas.transform.GetChild(shown).gameObject.activeSelf);
            } finally {
                // Cleared even when an assert fails, so no later test finds this effect
                // registered.
                ServiceLocator<global::Common.LoadingEffect>.clear();
            }
        }

        // The bundles a layout and its choice buttons come from, the prefabs wired as the editor would: the layout with
        // its message window, the selector and its title; a button with its image, label and argument carrier.
        // The buttons' bundle is one the app holds (SceneResources opens it among the streaming assets).
        static string buttonBundle() { return Path.Combine(Application.streamingAssetsPath, Script.EffectiveSprite.bundleName_g); }

        /// <summary>
        /// Creates an empty bundle file registered under the path FullscreenWindowTests keeps for
        /// TestLayout, loads it into the asset cache, and makes sure the button bundle file exists.
        /// It then provides the two prefabs by the names the scripts ask for.
        /// </summary>
        void provideLayout()
        {
            var bundle = Path.Combine(root_, "layout.unity3d");
            File.WriteAllBytes(bundle, new byte[0]);
            global::Game.Tests.UI.FullscreenWindowTests.keepBundlePath(bundle, "TestLayout");
            ServiceLocator<IO.AssetCache>.Instance.loadAsync("", bundle, AssetBundle.LoadFromFile(bundle)).Subscribe();
            // Checked before writing: a button bundle the app already has is left alone and never
            // deleted.
            madeButtonBundle_ = !File.Exists(buttonBundle());
            if (madeButtonBundle_) File.WriteAllBytes(buttonBundle(), new byte[0]);

            var layout = new GameObject("TestLayout", typeof(RectTransform));
            // The layout stays inactive while its private fields are wired by name, so the
            // component's Awake runs only on activation, with every field in place.
            layout.SetActive(false);
            var cmpt = layout.AddComponent<global::Scenario.AliceLayoutComponents>();
            // "Msg" is the node name the shake script addresses.
            Common.Wiring.set(cmpt, "messageWindow_", Common.Wiring.child<global::Scenario.MessageWindow>(layout.transform, "Msg"));
            Common.Wiring.set(cmpt, "addMWList_", new global::Scenario.MessageWindow[0]);
            Common.Wiring.set(cmpt, "selectorTitle_", Common.Wiring.child<global::UI.UITextEx>(layout.transform, "title"));
            Common.Wiring.set(cmpt, "commandSelector_", Common.Wiring.child<Script.CommandSelector>(layout.transform, "selector"));
            Common.Wiring.set(cmpt, "collider_", Common.Wiring.child<global::UI.UIGraphicPointerInsideChecker>(layout.transform, "tapArea"));
            layout.SetActive(true);
            // Provided under the name that createLayouter asks for.
            AssetBundle.Provide("TestLayout", layout);

            var button = new GameObject("selectButton", typeof(RectTransform));
            button.AddComponent<global::UI.UIButtonEx>().targetGraphic = button.AddComponent<UnityEngine.UI.Image>();
            button.AddComponent<Script.ButtonEventMediator>();
            // The label child holds the Text that the choice test reads each button's caption
            // from.
            Common.Wiring.child<UnityEngine.UI.Text>(button.transform, "label");
            AssetBundle.Provide("selectButton", button);
        }

        [Fact]
        public void AScriptShowsAChoiceInItsLayoutAndBranchesOnTheReadersPick()
        {
            provideLayout();
            // The script builds the layout, sets a title, adds Left and Right as choices, stores
            // the pick in picked, and marks "right" if picked equals 1, otherwise "left".
            write("tst_c", call("createLayouter", "<string>TestLayout</string>")
                + call("setSelectTitle", "<string>Which way?</string>")
                + call("addSelectCommand", "<string>Left</string>") + call("addSelectCommand", "<string>Right</string>")
                + "<assign id=\"picked\">" + call("showSelectCommand") + "</assign>"
                + "<if><eq><var>picked</var><integer>1</integer></eq>"
                + "<state_block>" + call("mark", "<string>right</string>") + "</state_block>"
                + "<else><state_block>" + call("mark", "<string>left</string>") + "</state_block></else></if>");
            var page = new GameObject("page", typeof(RectTransform));
            var finished = request("tst_c", layouterParent: page);
            global::UI.UIButtonEx[] choices = null;
            // Steps up to 60 frames until buttons appear under the page, keeping them in choices.
            Assert.True(EngineLoop.RunUntil(() => (choices = page.GetComponentsInChildren<global::UI.UIButtonEx>()).Length > 0, 60));
            Assert.Equal(new[] { "Left", "Right" }, Array.ConvertAll(choices, b => b.GetComponentInChildren<UnityEngine.UI.Text>().text));
            Assert.Equal("Which way?", page.GetComponentInChildren<Script.CommandSelector>().getTitle());
            for (int i = 0; i < 5; ++i) EngineLoop.Frame();
            Assert.Equal(-1, finished[0]);      // the script waits for the reader
            Assert.Empty(marks_);

            // Clicking the second button gives picked the value 1, which is the branch that marks
            // "right".
            choices[1].onClick.Invoke();
            frames(finished);
            Assert.Equal(new[] { "right" }, marks_);
            Assert.True(finished[0] > 0);
            // Once the pick is made, no button remains under the page.
            Assert.Empty(page.GetComponentsInChildren<global::UI.UIButtonEx>());
        }

        [Fact]
        public void AShakeThatWaitsWithAnEaseTypeThePlayerLacksOnlyWarnsAndTheScriptGoesOn()
        {
            provideLayout();
            // The shake names an ease type the player does not know and waits 0.1 s, yet the
            // script goes on to mark "after".
            write("tst_s", call("createLayouter", "<string>TestLayout</string>")
                + call("setVariationVector", "<string>Msg</string><number>0</number><number>4</number><number>0</number>")
                + call("playNodeShakeWithWait", "<string>Msg</string><string>noSuchEase</string><number>0.1</number><integer>0</integer>")
                + call("mark", "<string>after</string>"));
            var page = new GameObject("page", typeof(RectTransform));
            var finished = request("tst_s", layouterParent: page);
            frames(finished);
            Assert.Equal(new[] { "after" }, marks_);
            Assert.True(finished[0] > 0);
        }

        [Fact]
        public void ATapOnTheLayoutEndsATimedWaitEarlyAndTheScriptSeesTheTap()
        {
            provideLayout();
            // The script marks "wait", then stores the result of a 10 s wait-or-tap in tapped and
            // marks it.
            write("tst_t", call("createLayouter", "<string>TestLayout</string>") + call("mark", "<string>wait</string>")
                + "<assign id=\"tapped\">" + call("waitSecOrTap", "<number>10</number>") + "</assign>" + call("mark", "<var>tapped</var>"));
            var page = new GameObject("page", typeof(RectTransform));
            var finished = request("tst_t", layouterParent: page);
            Assert.True(EngineLoop.RunUntil(() => marks_.Count == 1, 60));
            // A few more frames, so the wait has started before the touch.
            for (int i = 0; i < 3; ++i) EngineLoop.Frame();
            // Touches the layout's tap area through its path under the screen view.
            Assert.True(UnityEngine.UI.ScreenView.Touch(UnityEngine.UI.ScreenView.PathOf(page.GetComponentInChildren<global::UI.UIGraphicPointerInsideChecker>().transform)));
            frames(finished);
            Assert.Equal(new[] { "wait", "1" }, marks_);
            // The tap ends the wait 3 to 10 frames after "wait", far short of the 300 frames that
            // 10 s at 1/30 s a frame would take.
            Assert.InRange(markFrames_[1] - markFrames_[0], 3, 10);
        }
    }
}
