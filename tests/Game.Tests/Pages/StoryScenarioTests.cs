using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using FramePageController = global::Pages.FramePageController;

namespace Game.Tests.Pages
{
    // A story section's scenario as the section list plays it: the tap, the server's start, Game's ScenarioPlayerQuest
    // (QuestTop.BootupPage.playScenarioStream) over frames, the server's end, and the list showing the section read.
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
            Tables.GameTableStartupTests.drop<Story_Quest_SectionTableAccessor>();
            Tables.GameTableStartupTests.drop<Story_Quest_LevelTableAccessor>();
            foreach (var t in new[] { "story_quest_section", "story_quest_level" }) File.Delete(TableAccessor.getFilePath(t + ".json"));
        }

        // The script, read locally as plain text: a 0.2 s wait (6 frames).
        void writeScript()
        {
            Scenario.ScenarioPlayerTests.moveDataFolder(root_);
            scriptTarget_ = Configs.ScriptLoadTarget;
            Configs.setLoadTargets(Configs.AssetLoadTarget, Configs.TableLoadTarget, Configs.LoadTarget.Local);
            var dir = Path.Combine(root_, "scripts", "src", "tst");
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "tst_story.xml"), "<root scriptSpecVersion=\"100\"><tst_story>"
                + "<call id=\"waitSecOrTap\" prefix=\"t\"><value_list><number>0.2</number></value_list></call></tst_story></root>");
        }

        static Dictionary<string, object> row(params object[] kv)
        {
            var d = new Dictionary<string, object>();
            for (int i = 0; i < kv.Length; i += 2) d.Add((string)kv[i], kv[i + 1]);
            return d;
        }

        [Fact]
        public void ATappedStorySectionPlaysItsScenarioAndIsReportedRead()
        {
            Startup.LoginHostTests.withServer(server =>
            {
                FramePageTests.openHome(server);
                writeScript();
                // One chapter's one section, a scenario whose level names the test's script.
                Tables.GameTableStartupTests.drop<Story_Quest_SectionTableAccessor>();
                Tables.GameTableStartupTests.drop<Story_Quest_LevelTableAccessor>();
                Tables.TableTests.writeTable("story_quest_section", new Dictionary<string, Dictionary<string, object>> { { "sec_01", row("id", "sec_01",
                    "sortPriority", 1, "titleIndex", 1, "name", "", "desc", "", "normal", "", "hard", "", "scenario", "lv_sec_01", "tips", 0, "titleStr", "", "banner", "") } });
                Tables.TableTests.writeTable("story_quest_level", new Dictionary<string, Dictionary<string, object>> { { "lv_sec_01", row("questId", "tst_story", "recomLv", 0, "stageMission1", 0, "stageMission2", 0, "stageMission3", 0) } });
                server.Sections.Add(row("section_id", "sec_01", "part_id", "part_01", "chapter_id", "chap_01", "quest_type", 1L, "start_at", 0L, "banner_label", "",
                    "scenario", row("status", 0L, "high_score", 0L, "missions", new List<object>()), "normal", null, "hard", null));
                var page = (global::Pages.Frame.QuestTop.SubPages.StorySecList.Main)Resources.Load("pages/QuestSubPageStorySecList", typeof(global::Pages.Frame.QuestTop.SubPages.StorySecList.Main));
                Common.Wiring.set(page, "onlyDfcObj_", System.Array.CreateInstance(typeof(global::Pages.Frame.QuestTop.SubPages.StorySecList.Main).GetNestedType("ToggleVisObj", System.Reflection.BindingFlags.NonPublic), 0));
                // Its list takes taps in its area, one row a section.
                var holder = Host.HomePrefab.part<global::Pages.Frame.QuestTop.SubPages.StorySecList.Holder.ScrollHolder>(page.gameObject, "holder_");
                holder.gameObject.AddComponent<global::UI.UIGraphicPointerInsideChecker>();
                ((RectTransform)holder.transform).sizeDelta = new Vector2(400f, 400f);
                var row1 = Host.HomePrefab.part<global::Pages.Frame.QuestTop.SubPages.StorySecList.Holder.Elem>(holder.gameObject, "elementPrefab_");
                row1.rectTransform.sizeDelta = new Vector2(400f, 100f);
                Common.Wiring.set(holder, "elementPrefab_", row1);
                Common.Wiring.set(page, "holder_", holder);
                AssetBundle.Provide("QuestSubPageStorySecList", page.gameObject);

                // The quest top opens on the chapter's sections, as it does on the way back from a stage.
                Assert.True(FramePageController.manualTrans<global::Pages.Frame.QuestTopPage>(null, global::Common.UniversalFader.TransitionFade.Trans.Solo,
                    new global::Pages.Frame.QuestTop.BootupPage.BootupPageOpenParam(global::Pages.Frame.QuestTop.SubPageRoot.FirstPageType.StorySecList, false,
                        partId: StrId.cnv("part_01"), chapId: StrId.cnv("chap_01"))));
                global::Pages.Frame.QuestTop.SubPages.StorySecList.Holder.Elem elem = null;
                Assert.True(Startup.LoginHostTests.pump(() => (elem = Object.FindObjectsOfType<global::Pages.Frame.QuestTop.SubPages.StorySecList.Holder.Elem>().FirstOrDefault(e => e.Info != null)) != null && !FramePageController.IsTrans));
                Assert.Contains("api/v2/quest/get_sections", server.Calls);

                // The reader taps the section: the scenario plays over frames, then its end is reported and the list shows it read.
                Assert.True(UnityEngine.UI.ScreenView.Touch(UnityEngine.UI.ScreenView.PathOf(elem.transform)));
                var player = ServiceLocator<global::Scenario.ScenarioPlayerQuest>.Instance;
                Assert.True(Startup.LoginHostTests.pump(() => player.IsPlaying));
                Assert.Contains("api/v2/singlequest/start_scenario", server.Calls);
                int start = Time.frameCount;
                Assert.True(Startup.LoginHostTests.pump(() => !player.IsPlaying));
                Assert.InRange(Time.frameCount - start, 6, 10);
                Assert.True(Startup.LoginHostTests.pump(() => server.Calls.Contains("api/v2/singlequest/end_scenario")));
                Assert.True(Startup.LoginHostTests.pump(() => Object.FindObjectsOfType<global::Pages.Frame.QuestTop.SubPages.StorySecList.Holder.Elem>()
                    .Any(e => e.Info?.playStatus == global::Pages.Frame.QuestTop.SubPages.StorySecList.Holder.ElemInfo.PlayStatus.Clear)));
                Assert.True(page != null && Object.FindObjectOfType<global::Pages.Frame.QuestTop.SubPages.StorySecList.Main>() != null);
            });
        }
    }
}
