using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using FramePageController = global::Pages.FramePageController;

namespace Game.Tests.Pages
{
    // A story section's scenario as the section list plays it: the tap, the server's start, Game's ScenarioPlayerQuest
    // (QuestTop.BootupPage.playScenarioStream) over frames, the server's end, and the list showing the section read. The
    // story is the game server stand-in's (its first section a scenario).
    [Collection("Engine")]
    public class StoryScenarioTests : System.IDisposable
    {
        readonly string root_ = Path.Combine(Path.GetTempPath(), "story-" + System.Guid.NewGuid().ToString("N"));
        readonly string oldDataDir_ = System.Environment.GetEnvironmentVariable("UNITY_DATA_DIR");
        Configs.LoadTarget scriptTarget_;

        public void Dispose()
        {
            Configs.setLoadTargets(Configs.AssetLoadTarget, Configs.TableLoadTarget, scriptTarget_);
            System.Environment.SetEnvironmentVariable("UNITY_DATA_DIR", oldDataDir_);
            foreach (var link in new[] { "persistent", "cache", "StreamingAssets" }) Directory.Delete(Path.Combine(root_, "a", "b", link));
            Directory.Delete(root_, true);
            // The section list's battle section read the stage tables, which the quest types keep.
            typeof(global::Pages.Frame.QuestTop.QuestType).GetField("stgTbl_g", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
        }

        // The story's scripts, read locally as plain text (its scenario: a 0.2 s wait, 6 frames).
        void writeScript()
        {
            Scenario.ScenarioPlayerTests.moveDataFolder(root_);
            scriptTarget_ = Configs.ScriptLoadTarget;
            Configs.setLoadTargets(Configs.AssetLoadTarget, Configs.TableLoadTarget, Configs.LoadTarget.Local);
            Host.StoryPrefab.Scripts(root_);
        }

        // The quest top opened on the story chapter's sections, as it does on the way back from a stage (the lists as the host
        // provides them: they take taps in their area, one row a section); the scenario section's row once shown.
        global::Pages.Frame.QuestTop.SubPages.StorySecList.Holder.Elem openSections(GameServer.Server server)
        {
            FramePageTests.openHome(server);
            writeScript();
            Host.StoryPrefab.Prefabs();
            windowBundles();
            Assert.True(FramePageController.manualTrans<global::Pages.Frame.QuestTopPage>(null, global::Common.UniversalFader.TransitionFade.Trans.Solo,
                new global::Pages.Frame.QuestTop.BootupPage.BootupPageOpenParam(global::Pages.Frame.QuestTop.SubPageRoot.FirstPageType.StorySecList, false,
                    partId: StrId.cnv(GameServer.Story.Part), chapId: StrId.cnv(GameServer.Story.Chapter))));
            global::Pages.Frame.QuestTop.SubPages.StorySecList.Holder.Elem elem = null;
            Assert.True(Startup.LoginHostTests.pump(() => (elem = Object.FindObjectsOfType<global::Pages.Frame.QuestTop.SubPages.StorySecList.Holder.Elem>().FirstOrDefault(e => e.Info?.scenarioId > 0)) != null && !FramePageController.IsTrans));
            Assert.Contains("api/v2/quest/get_sections", server.Calls);
            return elem;
        }

        // The window bundles the app holds among its streaming assets, which the dialogs open at once (blank, as the host puts them).
        internal static void windowBundles()
        {
            foreach (var bundle in new[] { "SimpleWindow", "BackBlackCurtain" }) File.WriteAllBytes(Path.Combine(Application.streamingAssetsPath, bundle + ".unity3d"), new byte[0]);
        }

        static void tap(Component c) { Assert.True(UnityEngine.UI.ScreenView.Touch(UnityEngine.UI.ScreenView.PathOf(c.transform))); }

        // The server's scenario section, as the server holds it.
        static Dictionary<string, object> scenarioSection(GameServer.Server server)
        {
            return server.Sections.Cast<Dictionary<string, object>>().Single(s => (string)s["section_id"] == GameServer.Story.ScenarioSection);
        }

        [Fact]
        public void ATappedStorySectionPlaysItsScenarioAndIsReportedRead()
        {
            Startup.LoginHostTests.withServer(server =>
            {
                var elem = openSections(server);

                // The reader taps the section: the scenario plays over frames, then its end is reported and the list shows it read.
                tap(elem);
                var player = ServiceLocator<global::Scenario.ScenarioPlayerQuest>.Instance;
                Assert.True(Startup.LoginHostTests.pump(() => player.IsPlaying));
                Assert.Contains("api/v2/singlequest/start_scenario", server.Calls);
                int start = Time.frameCount;
                Assert.True(Startup.LoginHostTests.pump(() => !player.IsPlaying));
                Assert.InRange(Time.frameCount - start, 6, 10);
                Assert.True(Startup.LoginHostTests.pump(() => server.Calls.Contains("api/v2/singlequest/end_scenario")));
                Assert.True(Startup.LoginHostTests.pump(() => Object.FindObjectsOfType<global::Pages.Frame.QuestTop.SubPages.StorySecList.Holder.Elem>()
                    .Any(e => e.Info?.playStatus == global::Pages.Frame.QuestTop.SubPages.StorySecList.Holder.ElemInfo.PlayStatus.Clear)));
                Assert.NotNull(Object.FindObjectOfType<global::Pages.Frame.QuestTop.SubPages.StorySecList.Main>());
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
