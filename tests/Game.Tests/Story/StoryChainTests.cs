using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using FramePageController = global::Pages.FramePageController;
using QuestTop = global::Pages.Frame.QuestTop.SubPages;

namespace Game.Tests.Story
{
    // The story as a reader taps through it from the home page's story button: the story top's part, the part's chapter,
    // the chapter's battle section, whose briefing asks the server for the stage; its start button leaves the pages for
    // the battle (Game.createBattle, phaseBattle), which starts the stage on the server. The story is the game server
    // stand-in's, with the host's prefab data and scripts.
    [Collection("Engine")]
    public class StoryChainTests : System.IDisposable
    {
        readonly string root_ = Path.Combine(Path.GetTempPath(), "story-" + System.Guid.NewGuid().ToString("N"));
        readonly string oldDataDir_ = System.Environment.GetEnvironmentVariable("UNITY_DATA_DIR");
        Configs.LoadTarget scriptTarget_;

        public void Dispose()
        {
            EngineLoop.Reset();
            Configs.setLoadTargets(Configs.AssetLoadTarget, Configs.TableLoadTarget, scriptTarget_);
            System.Environment.SetEnvironmentVariable("UNITY_DATA_DIR", oldDataDir_);
            foreach (var link in new[] { "persistent", "cache", "StreamingAssets" }) Directory.Delete(Path.Combine(root_, "a", "b", link));
            Directory.Delete(root_, true);
            UserStatus.Instance.battleSetting = null;
            typeof(global::Pages.Frame.QuestTop.QuestType).GetField("stgTbl_g", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
        }

        // The first element of the kind with its information, once its sub-page is shown.
        static T shown<TPage, T>(System.Func<T, bool> which) where TPage : global::Common.PageLayout.SubPageBase where T : Component
        {
            T found = null;
            Assert.True(Startup.LoginHostTests.pump(() => Object.FindObjectOfType<TPage>()?.CurrentFadingState == global::Common.PageLayout.FadeIORootBase.FadingState.Shown
                && (found = Object.FindObjectsOfType<T>().FirstOrDefault(which)) != null));
            return found;
        }

        // A tap on an element, in the frame after it was filled (the story top's pages are laid out in the frame after).
        static void tap(Component c)
        {
            EngineLoop.Frame();
            Assert.True(ScreenView.Touch(ScreenView.PathOf(c.transform)));
        }

        [Fact]
        public void TheStoryTopLeadsThroughPartAndChapterToABattleSectionsBriefingAndItsBattle()
        {
            Startup.LoginHostTests.withServer(server =>
            {
                Pages.FramePageTests.openHome(server);
                Scenario.ScenarioPlayerTests.moveDataFolder(root_);
                scriptTarget_ = Configs.ScriptLoadTarget;
                Configs.setLoadTargets(Configs.AssetLoadTarget, Configs.TableLoadTarget, Configs.LoadTarget.Local);
                Host.StoryPrefab.Scripts(root_);
                Host.StoryPrefab.Prefabs();
                Pages.StoryScenarioTests.windowBundles();

                var story = Object.FindObjectsOfType<global::Pages.Frame.HomeTop.Menu.Button>().Single(b => b.name == "btn_story");
                Common.Wiring.get<global::UI.UIButtonEx>(story, "button_").onClick.Invoke();
                tap(shown<QuestTop.StoryTop.Main, QuestTop.StoryTop.Holder.Elem>(e => e.Info != null));
                // The part's banner is fetched as its bundle (a bare name would ask the asset host for a file it does not have).
                var banner = "/" + PMath.MD5.compute(Singleton<Story_Quest_PartTableAccessor>.Instance.getBanner(StrId.cnv(GameServer.Story.Part))) + ".unity3d";
                Assert.True(Startup.LoginHostTests.pump(() => server.Calls.Any(c => c.EndsWith(banner))));
                tap(shown<QuestTop.StoryChapList.Main, QuestTop.StoryChapList.Elem>(e => e.Info != null));
                Assert.Contains("api/v2/quest/get_chapters", server.Calls);
                tap(shown<QuestTop.StorySecList.Main, QuestTop.StorySecList.Holder.Elem>(e => e.Info != null && e.Info.scenarioId == 0));
                Assert.True(Startup.LoginHostTests.pump(() => Object.FindObjectOfType<QuestTop.StoryBriefing.Main>() != null && server.Calls.Contains("api/v2/singlequest/get_stage_info")));
            });
        }
    }
}
