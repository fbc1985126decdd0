using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests.Startup
{
    // Login loads the "restart" scene when the account cannot be checked; GameRestarter tells its subscribers
    // (GameInitializer's and Game's loading effects) then, and only then.
    [Collection("EngineLoop")]
    public class GameRestarterTests
    {
        [Fact]
        public void RestartSceneIsTold()
        {
            EngineLoop.Reset();
            ServiceLocator<GameRestarter>.clear();
            SceneManager.RegisterScene("title", () => { });
            SceneManager.RegisterScene("restart", () => { });
            ServiceLocator<GameRestarter>.create();
            var told = 0;
            ServiceLocator<GameRestarter>.Instance.OnRestartAsObservable().Subscribe(_ => told++);

            SceneManager.LoadScene("title");
            EngineLoop.Frame();
            Assert.Equal(0, told);
            SceneManager.LoadScene("restart");
            EngineLoop.Frame();
            Assert.Equal(1, told);
        }
    }
}
