using System.Reflection;
using UnityEngine;
using Xunit;
using Game.Tests.WebApi;
using static Game.Tests.Common.Wiring;

namespace Game.Tests.Tools
{
    // The exception window that Game adds to itself in a development build (an app version whose fourth part starts with
    // "dev", AppInfo.DevType): it keeps the first exception logged, to show it over the game.
    [Collection("EngineLoop")]
    public class ExceptionWindowTests : System.IDisposable
    {
        const BindingFlags Static = BindingFlags.NonPublic | BindingFlags.Static;
        readonly GameServer.Server server_ = CallerTests.start();
        readonly object version_ = typeof(AppInfo).GetField("version_g", Static).GetValue(null);

        public void Dispose()
        {
            EngineLoop.Reset();
            server_.Dispose();
            typeof(AppInfo).GetField("version_g", Static).SetValue(null, version_);
            typeof(AppInfo).GetField("devType_g", Static).SetValue(null, AppInfo.DevelopmentType.Invalid);
        }

        [Fact]
        public void ADevelopmentBuildsGameKeepsTheFirstExceptionLogged()
        {
            typeof(AppInfo).GetField("version_g", Static).SetValue(null, "1.0.0.dev1");
            typeof(AppInfo).GetField("devType_g", Static).SetValue(null, AppInfo.DevelopmentType.Invalid);
            Timer.ServerClock.update(System.DateTimeOffset.UtcNow.ToUnixTimeSeconds());     // as the login's replies leave it
            BattleTestSceneTests.loadGameScene("game");
            EngineLoop.Frame();

            var window = ((Component)Object.FindObjectOfType(typeof(Foreground).Assembly.GetType("Game"))).GetComponent<Sub.ExceptionWindow>();
            Assert.NotNull(window);
            UnityEngine.Debug.LogException(new System.InvalidOperationException("first"));
            UnityEngine.Debug.LogException(new System.InvalidOperationException("second"));
            UnityEngine.Debug.LogError("not an exception");
            Assert.True(get<bool>(window, "isException_"));
            Assert.Contains("first", get<string>(window, "condition_"));
            Assert.Equal("Exception", get<string>(window, "type_"));
        }
    }
}
