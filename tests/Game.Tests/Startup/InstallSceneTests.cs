using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests.Startup
{
    // The install scene, as the title leaves for it: the assets the app holds are installed, then the game scene
    // follows through SceneChanger's fade.
    [Collection("EngineLoop")]
    public class InstallSceneTests
    {
        [Fact]
        public void InstallGoesOnToTheGameScene()
        {
            EngineLoop.Reset();
            Configs.initialize(new Config.ConfigsParameters());
            var gameBuilt = false;
            SceneManager.RegisterScene("install", () => new GameObject("Install").AddComponent<Install>());
            SceneManager.RegisterScene("game", () => gameBuilt = true);

            Install.setInstallType(Install.InstallType.Internal);
            SceneManager.LoadScene("install");

            Assert.True(EngineLoop.RunUntil(() => gameBuilt, 300));
            Assert.Equal("game", SceneManager.GetActiveScene().name);
            Assert.Equal(1f, IO.AssetInstaller2.Progress);
        }
    }
}
