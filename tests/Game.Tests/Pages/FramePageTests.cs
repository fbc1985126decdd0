using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Game.Tests.WebApi;
using FramePageController = global::Pages.FramePageController;
using HomeMain = global::Pages.Frame.HomeTop.MainPage;
using Menu = global::Pages.Frame.HomeTop.Menu;

namespace Game.Tests.Pages
{
    // The page tree as the game scene builds it (Game.phaseHomePage: PageRoot → FramePage → BootupPage, which opens the
    // start page through FramePageController once the controller's prefab has loaded), against the game server stand-in.
    [Collection("Engine")]
    public class FramePageTests : Common.TablesTest
    {
        readonly GameServer.Server server_;

        public FramePageTests()
        {
            server_ = CallerTests.start();
            // The app's own files: its asset list (none installed yet) and the scene's page bundle.
            Directory.CreateDirectory(Path.Combine(Application.dataPath, "Resources"));
            File.WriteAllBytes(Path.Combine(Application.dataPath, "Resources/assetbundle.bytes"),
                new JsonTablePacker().Pack(new Dictionary<object, object> { { "assetbundle", new Dictionary<object, object>() } }));
            File.WriteAllBytes(Path.Combine(Application.streamingAssetsPath, "pageAssets.unity3d"), new byte[0]);
            // The master data: the page fades (their pictures are blank here) and the tutorial's chains, each of one step.
            reads<Universal_FadeTableAccessor>();
            reads<Tutorial_ProgressTableAccessor>();
            reads<Tutorial_FlagTableAccessor>();
            reads<UserStatus>();
            columns("universal_fade", new[] { "Home", "Solo" }.ToDictionary(k => k, k => new Dictionary<string, object> {
                { "id", k }, { "mainTexName", "" }, { "ruleTexName", "" }, { "subTexName", "" }, { "mainColor", 0xffffffffL },
                { "ruleStep", 0.1 }, { "subOffset", new List<object> { 1.0, 1.0, 0.0, 0.0 } } }));
            columns("tutorial_progress", new[] { "main_end", "frontier_end" }.ToDictionary(k => k, k => new Dictionary<string, object> {
                { "id", k }, { "stepIndex", 1L }, { "next", 0L }, { "sectionId", 0L } }));
            columns("tutorial_flag", new Dictionary<string, Dictionary<string, object>>());
        }

        public override void Dispose()
        {
            EngineLoop.Reset();
            server_.Dispose();
            File.Delete(Path.Combine(Application.dataPath, "Resources/assetbundle.bytes"));
            File.Delete(Path.Combine(Application.streamingAssetsPath, "pageAssets.unity3d"));
            base.Dispose();
        }

        internal static GameObject prefab(System.Type type)
        {
            var p = (GameObject)Resources.Load("scenes/" + type.FullName, typeof(GameObject));
            p.GetComponent(type);
            return p;
        }

        internal static T child<T>(GameObject parent, string name) where T : Component
        {
            var go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent.transform, false);
            return go.AddComponent<T>();
        }

        // The foreground with its universal fader and the fader's control, as the scene holds them.
        internal static GameObject foreground()
        {
            var fg = prefab(typeof(Foreground));
            var fader = child<global::Common.UniversalFader.UniversalFader>(fg, "universalFader");
            var ctrl = child<global::Common.UniversalFader.UniversalFadeGraphicCtrl>(fader.gameObject, "fade");
            Common.Wiring.set(ctrl, "graphic_", ctrl.gameObject.AddComponent<UnityEngine.UI.Image>());
            Common.Wiring.set(fader, "universalFadeCtrl_", ctrl);
            Common.Wiring.set(fg.GetComponent<Foreground>(), "universalFader_", fader);
            return fg;
        }

        static T part<T>(GameObject parent, string name) where T : Component
        {
            var go = (GameObject)Resources.Load("pages/" + name, typeof(GameObject));
            go.AddComponent<RectTransform>();
            go.transform.SetParent(parent.transform, false);
            return go.GetComponent<T>();
        }

        // The home page's prefab as far as the test taps it: the menu's top line of six buttons, in the order of
        // Menu.Root.setup (story, multi, party, analyze, gacha, config).
        static void provideHome()
        {
            var prefab = (GameObject)Resources.Load("pages/" + HomeMain.PrefabName, typeof(GameObject));
            var root = part<Menu.Root>(prefab, "menuRoot");
            var top = part<Menu.TopMenu>(root.gameObject, "topMenu");
            var resType = typeof(Menu.TopMenu).GetNestedType("BtnRes", System.Reflection.BindingFlags.NonPublic);
            var res = System.Array.CreateInstance(resType, 6);
            var names = new[] { "story", "multi", "party", "analyze", "gacha", "config" };
            for (int i = 0; i < names.Length; i++)
            {
                var r = System.Activator.CreateInstance(resType);
                resType.GetField("name").SetValue(r, names[i]);
                res.SetValue(r, i);
            }
            Common.Wiring.set(top, "btnRes_", res);
            Common.Wiring.set(root, "topMenu_", top);
            Common.Wiring.set(root, "btnPrefab_", part<Menu.Button>(root.gameObject, "btnPrefab"));
            Common.Wiring.set(prefab.GetComponent<HomeMain>(), "menuRoot_", root);
            AssetBundle.Provide(HomeMain.PrefabName, prefab);
        }

        // The game scene after Game.setup, which the login left with its loader and server time: the page root made
        // as Game.phaseHomePage makes it, the home page as the start page.
        void startPages()
        {
            provideHome();
            ServiceLocator<IO.Loader>.create();
            Timer.ServerClock.update(System.DateTimeOffset.UtcNow.ToUnixTimeSeconds());
            var roots = new[] { prefab(typeof(GameInitializer)), foreground(), prefab(typeof(global::Common.AegisHeader.Root)), prefab(typeof(global::Common.Toast.Root)), prefab(typeof(global::Common.TutorialMask.Root)) };
            SceneManager.RegisterScene("game", () => { foreach (var p in roots) Object.Instantiate(p).name = p.name; });
            SceneManager.LoadScene("game");
            EngineLoop.Frame();
            Sound.Player.setup(() => { });
            // Game.setup keeps the account's property: this account has played through the tutorial (its progress is
            // at the last step of the master data's chains).
            UserStatus.Instance.updateUserParams(new global::WebApi.Decoder.Api.User.GetProperty.ResultType(new Dictionary<string, object> {
                { "tutorial_progress", new Dictionary<string, object> { { "main_id", "main_end" }, { "main_step", 1L },
                    { "frontier_id", "frontier_end" }, { "frontier_step", 1L }, { "flags", new List<object>() } } } }));
            ServiceLocator<global::Common.Suppression>.create();
            global::Pages.Frame.BootupPage.startPage_g = global::Pages.Frame.BootupPage.Page.Home;
            global::Pages.PageRoot.create(new GameObject("safeArea", typeof(RectTransform)).transform, null);
        }

        HomeMain openHome()
        {
            startPages();
            return waitHome();
        }

        HomeMain waitHome()
        {
            HomeMain home = null;
            Assert.True(CallerTests.pump(() => (home = Object.FindObjectOfType<HomeMain>()) != null && home.HomeInfo != null));
            return home;
        }

        [Fact]
        public void TheStartPageIsHomeWithItsInfoFromTheServer()
        {
            startPages();
            // Until the controller's prefab has loaded, a transition is ignored.
            Assert.False(FramePageController.transQuestPage(false));
            var home = waitHome();
            Assert.True(FramePageController.IsActive);
            Assert.IsType<global::Pages.Frame.HomeTopPage>(home.ParentPage);
            Assert.Contains("api/v2/home/top", server_.Calls);
            Assert.False(home.HomeInfo.HasRejoinableLobby);
        }

        [Fact]
        public void TheMenusStoryButtonOpensQuestTopWithTheStoryParts()
        {
            var home = openHome();
            var story = Object.FindObjectsOfType<Menu.Button>().Single(b => b.name == "btn_story");
            Common.Wiring.get<global::UI.UIButtonEx>(story, "button_").onClick.Invoke();
            Assert.True(FramePageController.IsTrans);
            // The story top, its first sub-page, is shown once the server has given its parts.
            Assert.True(CallerTests.pump(() => Object.FindObjectOfType<global::Pages.Frame.QuestTop.SubPages.StoryTop.Main>()?.CurrentFadingState == global::Common.PageLayout.FadeIORootBase.FadingState.Shown));
            Assert.Contains("api/v2/quest/get_parts", server_.Calls);
            Assert.NotNull(Object.FindObjectOfType<global::Pages.Frame.QuestTopPage>());
            Assert.False(FramePageController.IsTrans);
            Assert.True(home == null);
        }

        [Fact]
        public void AMaintainedSectionIsRefusedAndHomeStays()
        {
            var home = openHome();
            global::Common.Suppression.Instance.update(new global::WebApi.Decoder.Api.Server.MaintenanceStatus.ResultType(new Dictionary<string, object> {
                { "statuses", new List<object> { new Dictionary<string, object> {
                    { "target", (long)global::Common.Suppression.Mode.Party }, { "start_at", 0L }, { "end_plan_at", long.MaxValue }, { "message", "party under maintenance" } } } } }));

            var party = Object.FindObjectsOfType<Menu.Button>().Single(b => b.name == "btn_party");
            Common.Wiring.get<global::UI.UIButtonEx>(party, "button_").onClick.Invoke();
            Assert.False(FramePageController.IsTrans);
            EngineLoop.Frame();
            // The server's message is shown as a warning toast.
            var toast = Common.Wiring.get<global::Common.Toast.Body[]>(Object.FindObjectOfType<global::Common.Toast.Root>(), "bodies_").Single(b => b.Visible);
            Assert.Equal("party under maintenance", Common.Wiring.get<global::UI.UITextEx>(toast, "label_").text);
            Assert.True(home != null);
            Assert.Null(Object.FindObjectOfType<global::Pages.Frame.PartyTopPage>());
        }
    }
}
