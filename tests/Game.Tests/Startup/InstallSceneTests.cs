using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests.Startup
{
    // The install scene, as the title leaves for it: the app's asset list comes from the asset host (the game server
    // stand-in), the files it names are installed, then the game scene follows through SceneChanger's fade.
    [Collection("EngineLoop")]
    public class InstallSceneTests
    {
        [Fact]
        public void InstallGoesOnToTheGameScene()
        {
            LoginHostTests.withServer(server =>
            {
                Configs.setup(server.BaseUrl, server.BaseUrl + "/asset");
                var gameBuilt = false;
                SceneManager.RegisterScene("install", () => new GameObject("Install").AddComponent<Install>());
                SceneManager.RegisterScene("game", () => gameBuilt = true);

                Install.setInstallType(Install.InstallType.Internal);
                SceneManager.LoadScene("install");

                Assert.True(LoginHostTests.pump(() => gameBuilt));
                Assert.Equal("game", SceneManager.GetActiveScene().name);
                Assert.Equal(1f, IO.AssetInstaller2.Progress);
                TableAccessor.Instance.unload("tutorial_progress.json");
                Assert.NotNull(TableAccessor.Instance.getMap("tutorial_progress.json", false));
                // The clean-up the scene change started runs to its end (left running, it would hold back the next one).
                Assert.True(LoginHostTests.pump(() => !RegularGarbageCollector.IsRunning));
            });
        }
    }
}
