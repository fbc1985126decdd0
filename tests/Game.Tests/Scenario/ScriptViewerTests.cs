using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Viewer = global::Scenario.AliceScriptViewer;

namespace Game.Tests.Scenario
{
    // The script viewer's scene as GameInitializer names it (aliceScriptViewer), as the host builds it: the initializer,
    // Foreground (the player fades through it) and the viewer's root (AliceScriptViewer with its debug player). The viewer
    // lists the scripts of the script bundle (scriptAssets.unity3d) that it finds in the asset cache, which nothing in this
    // version loads: the test puts it there as the host does, naming its own scripts. Its window is the immediate-mode GUI,
    // used as the host does: taps on a button's text. The picked script plays with the scripts loaded locally, set as the
    // host sets them (before the viewer's player starts, which takes the load target then), so the player reads the test's
    // own plain script.
    [Collection("Engine")]
    public class ScriptViewerTests : IDisposable
    {
        readonly string root_ = Path.Combine(Path.GetTempPath(), "viewer-" + Guid.NewGuid().ToString("N"));
        readonly string oldDataDir_ = Environment.GetEnvironmentVariable("UNITY_DATA_DIR");
        Configs.LoadTarget scriptTarget_;

        public ScriptViewerTests()
        {
            EngineLoop.Reset();
            Configs.initialize(new Config.ConfigsParameters());
            ScenarioPlayerTests.moveDataFolder(root_);
            scriptTarget_ = Configs.ScriptLoadTarget;
            Configs.setLoadTargets(Configs.AssetLoadTarget, Configs.TableLoadTarget, Configs.LoadTarget.Server);
            Host.StoryPrefab.LocalScripts();
            Host.StartPrefab.WriteBuiltIn();
        }

        public void Dispose()
        {
            Configs.setLoadTargets(Configs.AssetLoadTarget, Configs.TableLoadTarget, scriptTarget_);
            Environment.SetEnvironmentVariable("UNITY_DATA_DIR", oldDataDir_);
            foreach (var link in new[] { "persistent", "cache", "StreamingAssets" }) Directory.Delete(Path.Combine(root_, "a", "b", link));
            Directory.Delete(root_, true);
            PlayerPrefs.DeleteKey("AliceScriptViewer:ScriptId");
        }

        [Fact]
        public void TheViewerListsTheBundlesScriptsAndPlaysThePickedOne()
        {
            var dir = Path.Combine(root_, "scripts", "src", "tst");
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "tst_v.xml"), "<root scriptSpecVersion=\"100\"><tst_v><call id=\"waitSecOrTap\" prefix=\"t\"><value_list><number>1</number></value_list></call></tst_v></root>");
            Host.Tools.ScriptBundle(Path.Combine(root_, "scriptAssets.unity3d"), "tst_v", "tst_w", "readme.txt");

            PlayerPrefs.SetString("AliceScriptViewer:ScriptId", "tst_v");
            Host.Tools.Register(Host.Program.Scenes, "aliceScriptViewer");
            SceneManager.LoadScene("aliceScriptViewer");
            Viewer viewer = null;
            Assert.True(EngineLoop.RunUntil(() => (viewer = Viewer.Instance) != null && get<bool>(viewer, "init_"), 200));
            // The list: the bundle's scripts (.bytes) by their name's first part, a folder's on a tap on it.
            Assert.True(ScreenView.Click("tst"));
            EngineLoop.Frame();
            EngineLoop.Frame();
            Assert.NotNull(ScreenView.Find("tst_v"));
            Assert.NotNull(ScreenView.Find("tst_w"));
            Assert.Null(ScreenView.Find("readme"));
            Assert.Equal("tst_v", get<string>(viewer, "selectScriptId_"));     // the one picked last time

            // Play (the viewer's button): the view goes off while the script plays and comes back at its end.
            Assert.True(ScreenView.Click("Play"));
            EngineLoop.Frame();
            var player = ServiceLocator<global::Scenario.ScenarioPlayerDebug>.Instance;
            var start = Time.frameCount;
            Assert.True(player.IsPlaying);
            Assert.False(get<bool>(viewer, "viewEnabled_"));
            Assert.True(EngineLoop.RunUntil(() => !player.IsPlaying && get<bool>(viewer, "viewEnabled_"), 100));
            Assert.InRange(Time.frameCount - start, 40, 60);        // the fades (about 20 frames) and the script's 1 s wait at 1/30 s a frame
            Assert.Empty(get<System.Collections.Generic.List<string>>(viewer, "log_"));     // no error logged on the way
            // Then the play's clean-up runs to its end (left running, it would hold back the next one, as a battle's).
            Assert.True(RegularGarbageCollector.IsRunning);
            Assert.True(EngineLoop.RunUntil(() => !RegularGarbageCollector.IsRunning, 200));
        }

        const System.Reflection.BindingFlags Flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
        static T get<T>(object o, string field) { return (T)o.GetType().GetField(field, Flags).GetValue(o); }
    }
}
