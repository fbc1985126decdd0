using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using FramePageController = global::Pages.FramePageController;
using HomeMain = global::Pages.Frame.HomeTop.MainPage;
using Menu = global::Pages.Frame.HomeTop.Menu;

namespace Game.Tests.Pages
{
    // The page tree as the game scene builds it (Game.setup, then Game.phaseHomePage: PageRoot → FramePage → BootupPage,
    // which opens the start page through FramePageController once the controller's prefab has loaded), from the
    // install scene on, against the game server stand-in.
    [Collection("Engine")]
    public class FramePageTests
    {
        // Each scene's objects as the host builds them: blank prefabs carrying the game's classes, copied with their
        // references wired.
        internal static GameObject prefab(System.Type type, string name = null)
        {
            var p = (GameObject)Resources.Load("scenes/" + (name ?? type.FullName), typeof(GameObject));
            p.GetComponent(type);
            return p;
        }

        // The install scene, then the game scene (with the toasts, named as the host names them, and the tutorial mask it
        // holds besides), as the title leaves for them.
        static void startPages(GameServer.Server server)
        {
            Configs.setup(server.BaseUrl, server.BaseUrl + "/asset");
            // A scene change that an earlier test's reset cut short would hold back this one.
            typeof(SceneChanger).GetField("subject_g", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
            // The home page's prefab as the host provides it: its top menu line of six buttons.
            Host.HomePrefab.Provide();
            var roots = new[] { prefab(typeof(GameInitializer)), prefab(typeof(Foreground)), prefab(typeof(Foreground).Assembly.GetType("Game")),
                prefab(typeof(global::Common.AegisHeader.Root)), prefab(typeof(global::Common.Toast.Root), "Toast"), prefab(typeof(global::Common.TutorialMask.Root)) };
            SceneManager.RegisterScene("install", () => new GameObject("Install").AddComponent<Install>());
            SceneManager.RegisterScene("game", () => { foreach (var p in roots) Object.Instantiate(p).name = p.name; });
            Install.setInstallType(Install.InstallType.Internal);
            SceneManager.LoadScene("install");
            Assert.True(Startup.LoginHostTests.pump(() => Object.FindObjectOfType<global::Pages.Frame.BootupPage>() != null));
        }

        internal static HomeMain openHome(GameServer.Server server)
        {
            startPages(server);
            return waitHome();
        }

        // The home menu's button of that name.
        internal static Menu.Button menuButton(string name)
        {
            return Object.FindObjectsOfType<Menu.Button>().Single(b => b.name == name);
        }

        // A tap on the home menu's button of that name.
        internal static void tapMenu(string name)
        {
            Common.Wiring.get<global::UI.UIButtonEx>(menuButton(name), "button_").onClick.Invoke();
        }

        static HomeMain waitHome()
        {
            HomeMain home = null;
            Assert.True(Startup.LoginHostTests.pump(() => (home = Object.FindObjectOfType<HomeMain>()) != null && home.HomeInfo != null));
            return home;
        }

        [Fact]
        public void TheStartPageIsHomeWithItsInfoFromTheServer()
        {
            Startup.LoginHostTests.withServer(server =>
            {
                startPages(server);
                // Until the controller's prefab has loaded, a transition is ignored.
                Assert.False(FramePageController.IsActive);
                Assert.False(FramePageController.transQuestPage(false));
                var home = waitHome();
                Assert.IsType<global::Pages.Frame.HomeTopPage>(home.ParentPage);
                Assert.Contains("api/v2/home/top", server.Calls);
                Assert.False(home.HomeInfo.HasRejoinableLobby);
            });
        }

        [Fact]
        public void TheMenusStoryButtonOpensQuestTopWithTheStoryParts()
        {
            Startup.LoginHostTests.withServer(server =>
            {
                var home = openHome(server);
                tapMenu("btn_story");
                Assert.True(FramePageController.IsTrans);
                // The story top, its first sub-page, is shown once the server has given its parts.
                Assert.True(Startup.LoginHostTests.pump(() => Object.FindObjectOfType<global::Pages.Frame.QuestTop.SubPages.StoryTop.Main>()?.CurrentFadingState == global::Common.PageLayout.FadeIORootBase.FadingState.Shown));
                Assert.Contains("api/v2/quest/get_parts", server.Calls);
                Assert.NotNull(Object.FindObjectOfType<global::Pages.Frame.QuestTopPage>());
                Assert.False(FramePageController.IsTrans);
                Assert.True(home == null);
            });
        }

        [Fact]
        public void AMaintainedSectionIsRefusedAndHomeStays()
        {
            Startup.LoginHostTests.withServer(server =>
            {
                var home = openHome(server);
                // The maintenance status as the session's keep-alive hands it to Game's Suppression.
                global::Common.Suppression.Instance.update(new global::WebApi.Decoder.Api.Server.MaintenanceStatus.ResultType(new Dictionary<string, object> {
                    { "statuses", new List<object> { new Dictionary<string, object> {
                        { "target", (long)global::Common.Suppression.Mode.Party }, { "start_at", 0L }, { "end_plan_at", long.MaxValue }, { "message", "party under maintenance" } } } } }));

                tapMenu("btn_party");
                Assert.False(FramePageController.IsTrans);
                EngineLoop.Frame();
                // The server's message is shown as a warning toast.
                var toast = Common.Wiring.get<global::Common.Toast.Body[]>(Object.FindObjectOfType<global::Common.Toast.Root>(), "bodies_").Single(b => b.Visible);
                Assert.Equal("party under maintenance", Common.Wiring.get<global::UI.UITextEx>(toast, "label_").text);
                Assert.True(home != null);
                Assert.Null(Object.FindObjectOfType<global::Pages.Frame.PartyTopPage>());
            });
        }
    }
}
