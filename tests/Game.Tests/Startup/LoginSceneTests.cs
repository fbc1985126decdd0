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
    }
}
