using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests.Startup
{
    // The login scene as the host builds it, against the game server stand-in: Login picks the listed server, checks
    // the server status, maintenance and version, and goes on to the title scene. GameInitializer (not in the build
    // yet) would have set Configs up and made its services; the test does those two steps.
    [Collection("EngineLoop")]
    public class LoginSceneTests
    {
        [Fact]
        public void LoginSceneGoesOnToTheTitle()
        {
            LoginHostTests.withServer(server =>
            {
                Singleton<Boot.LoginHostSelector>.clear();
                ServiceLocator<RetryErrorNotifier>.create();
                ServiceLocator<GameRestarter>.create();
                var titleBuilt = false;
                // The scene's object: a blank prefab with Login, copied with its references wired.
                var prefab = (GameObject)Resources.Load("scenes/Login", typeof(GameObject));
                prefab.GetComponent(typeof(Login));
                SceneManager.RegisterScene("login", () => Object.Instantiate(prefab));
                SceneManager.RegisterScene("title", () => titleBuilt = true);

                SceneManager.LoadScene("login");

                Assert.True(LoginHostTests.pump(() => titleBuilt));
                Assert.Contains("api/v2/server/status", server.Calls);
            });
        }

        // Each scene's objects as the host builds them: blank prefabs carrying the game's classes, copied with their
        // references wired.
        internal static void scene(string name, params System.Type[][] roots)
        {
            var prefabs = new System.Collections.Generic.List<GameObject>();
            foreach (var root in roots)
            {
                var prefab = (GameObject)Resources.Load("scenes/" + root[0].Name, typeof(GameObject));
                foreach (var t in root) prefab.GetComponent(t);
                prefabs.Add(prefab);
            }
            SceneManager.RegisterScene(name, () => prefabs.ForEach(p => Object.Instantiate(p).name = p.name));
        }

        internal static bool tap(string path)
        {
            return LoginHostTests.pump(() => UnityEngine.UI.ScreenView.Find(path) != null)
                && (UnityEngine.UI.ScreenView.Click(path) || UnityEngine.UI.ScreenView.Touch(path));
        }

        [Fact]
        public void TitleTapGoesThroughTermsAndInstallToTheHomePage()
        {
            LoginHostTests.withServer(server =>
            {
                Singleton<Boot.LoginHostSelector>.clear();
                scene("login", new[] { typeof(GameInitializer) }, new[] { typeof(Login) });
                scene("title", new[] { typeof(Foreground) }, new[] { typeof(Title.Title) });
                scene("install", new[] { typeof(Install) });
                scene("game", new[] { typeof(GameInitializer) }, new[] { typeof(Foreground) }, new[] { typeof(Foreground).Assembly.GetType("Game") }, new[] { typeof(global::Common.AegisHeader.Root) });
                SceneManager.LoadScene("login");
                Assert.True(LoginHostTests.pump(() => SceneManager.GetActiveScene().name == "title"));
                // Taps on the title count once it has set up: it is touched until the terms window opens.
                const string terms = "Title/ui_/dialogRoot_/ResourcesSimpleWindow(Clone)/contentRoot_/TermsWindow(Clone)/";
                var opened = false;
                for (int i = 0; i < 10 && !opened; i++)
                    opened = tap("Title/ui_/nextArea_") && EngineLoop.RunUntil(() => UnityEngine.UI.ScreenView.Find(terms + "agreeBtn_") != null, 30);
                Assert.True(opened);
                Assert.True(tap(terms + "toggle_") && tap(terms + "torvatraToggle_") && tap(terms + "agreeBtn_"));

                Assert.True(LoginHostTests.pump(() => Object.FindObjectOfType<global::Pages.Frame.HomeTopPage>() != null));
                Assert.Equal("game", SceneManager.GetActiveScene().name);
                Assert.Contains("api/v2/account/agree_tos", server.Calls);
            });
        }
    
        [Fact]
        public void AnAccountLostFromTheSettingsIsRecoveredFromItsCopyAfterTheDialog()
        {
            LoginHostTests.withServer(server =>
            {
                // The app's data folder holds a copy of the account (made on the server) that the settings have lost.
                bool? made = null;
                Singleton<Boot.LoginHostSelector>.Instance.process(r => Singleton<Boot.LoginHostSelector>.Instance.login().Subscribe(m => made = m), null, true);
                Assert.True(LoginHostTests.pump(() => made == true));
                var user = Configs.UserId;
                Singleton<Boot.LoginHostSelector>.clear();
                Singleton<Config.AccountHolder>.Instance.save();
                Configs.resetPlayerToken();
                scene("login", new[] { typeof(GameInitializer) }, new[] { typeof(Login) });
                var titleBuilt = false;
                SceneManager.RegisterScene("title", () => titleBuilt = true);
                SceneManager.LoadScene("login");

                Assert.True(tap("ErrorRestartGameDialog(Clone)/okButton_"));
                Assert.True(LoginHostTests.pump(() => titleBuilt));
                Assert.Equal(user, Configs.UserId);
                Assert.Contains("api/v2/account/login", server.Calls);
                Assert.Single(server.Calls, "api/v2/account/create");
            });
        }

        [Fact]
        public void AnAccountTheServerDoesNotKnowIsRefusedAndLoginRestarts()
        {
            LoginHostTests.withServer(server =>
            {
                Singleton<Boot.LoginHostSelector>.clear();
                Configs.setPlayerToken("token-1");
                Configs.setUserId(42);
                Configs.setUserHashCode("hash-1");
                scene("login", new[] { typeof(GameInitializer) }, new[] { typeof(Login) });
                bool titleBuilt = false, restarted = false;
                SceneManager.RegisterScene("title", () => titleBuilt = true);
                SceneManager.RegisterScene("restart", () => restarted = true);
                SceneManager.LoadScene("login");

                Assert.True(LoginHostTests.pump(() => restarted));
                Assert.False(titleBuilt);
                // The scene change runs to its end (left running, it would hold back the next one).
                Assert.True(LoginHostTests.pump(() => !SceneChanger.IsRunning));
                Assert.Contains("api/v2/account/login", server.Calls);
            });
        }
}
}
