using System.IO;
using UniRx;
using System.Linq;
using UnityEngine;
using Xunit;
using FramePageController = global::Pages.FramePageController;
using Menu = global::Pages.Frame.HomeTop.Menu;

namespace Game.Tests.Pages
{
    // A story scenario as the quest top asks Game's ScenarioPlayerQuest for it (QuestTop.BootupPage.playScenarioStream,
    // which the section lists call): fade out, the script with the page's constants, its end, fade back in; the page stays.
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
        }

        [Fact]
        public void TheQuestTopPlaysAStoryScenarioToItsEndAndStays()
        {
            Startup.LoginHostTests.withServer(server =>
            {
                FramePageTests.openHome(server);
                var story = Object.FindObjectsOfType<Menu.Button>().Single(b => b.name == "btn_story");
                Common.Wiring.get<global::UI.UIButtonEx>(story, "button_").onClick.Invoke();
                global::Pages.Frame.QuestTop.BootupPage quest = null;
                Assert.True(Startup.LoginHostTests.pump(() => (quest = Object.FindObjectOfType<global::Pages.Frame.QuestTop.BootupPage>()) != null && !FramePageController.IsTrans));

                // The script, read locally as plain text: a 0.2 s wait (6 frames).
                Scenario.ScenarioPlayerTests.moveDataFolder(root_);
                scriptTarget_ = Configs.ScriptLoadTarget;
                Configs.setLoadTargets(Configs.AssetLoadTarget, Configs.TableLoadTarget, Configs.LoadTarget.Local);
                var dir = Path.Combine(root_, "scripts", "src", "tst");
                Directory.CreateDirectory(dir);
                File.WriteAllText(Path.Combine(dir, "tst_story.xml"), "<root scriptSpecVersion=\"100\"><tst_story>"
                    + "<call id=\"waitSecOrTap\" prefix=\"t\"><value_list><number>0.2</number></value_list></call></tst_story></root>");

                bool ended = false;
                quest.playScenarioStream("tst_story", true, 0, null, null, null).Subscribe(_ => ended = true);
                var player = ServiceLocator<global::Scenario.ScenarioPlayerQuest>.Instance;
                Assert.True(Startup.LoginHostTests.pump(() => player.IsPlaying));
                int start = Time.frameCount;
                Assert.True(Startup.LoginHostTests.pump(() => !player.IsPlaying));
                Assert.InRange(Time.frameCount - start, 6, 10);
                Assert.True(Startup.LoginHostTests.pump(() => ended));
                Assert.False(player.IsPlaying);
                Assert.True(quest != null);
            });
        }
    }
}
