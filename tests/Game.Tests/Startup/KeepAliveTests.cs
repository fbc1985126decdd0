using System.Linq;
using UniRx;
using UnityEngine;
using Xunit;

namespace Game.Tests.Startup
{
    // Game.setup's session work: the first tips show only on the start that made the account, and while the
    // game runs the session keeper asks the server's maintenance status every minute of game time (Suppression reads it).
    [Collection("EngineLoop")]
    public class KeepAliveTests
    {
        static bool signIn()
        {
            bool? signedIn = null;
            Configs.SessionKeeper.login(r => signedIn = r);
            return LoginHostTests.pump(() => signedIn != null) && signedIn == true;
        }

        [Fact]
        public void MaintenanceStatusIsAskedAfterAMinuteOfPlay()
        {
            LoginHostTests.withServer(server =>
            {
                Assert.True(signIn());
                var keeper = ServiceLocator<Config.SessionKeeper>.Instance;
                global::WebApi.Decoder.Api.Server.MaintenanceStatus got = null;
                float start = Time.time, at = 0f;
                var sub = keeper.OnRefreshKeepAliveContainer().Subscribe(i => { got = got ?? i; at = Time.time; });

                Assert.True(LoginHostTests.pump(() => got != null));
                sub.Dispose();
                Assert.InRange(at - start, 60f, 62f);
                Assert.NotNull(got.Result);
                Assert.Equal(1, server.Calls.Count(c => c == "api/v2/server/maintenance_status"));
            });
        }

        [Fact]
        public void OnlyTheStartThatMadeTheAccountIsTheFirst()
        {
            LoginHostTests.withServer(server =>
            {
                Assert.True(signIn());
                Assert.True(ServiceLocator<Config.SessionKeeper>.Instance.IsFirstEvent);

                // The next start signs in with the saved account.
                Configs.resetSessionKeeper();
                Assert.True(signIn());
                Assert.False(ServiceLocator<Config.SessionKeeper>.Instance.IsFirstEvent);
                Assert.Equal("api/v2/account/login", server.Calls.Last());
            });
        }
    }
}
