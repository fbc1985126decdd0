using System;
using System.Linq;
using UniRx;
using UnityEngine;
using Xunit;

namespace Game.Tests.Startup
{
    // Login.Start's and Title's work: Boot.LoginHostSelector reads the server list from GAME_SERVER_URL (the game server stand-in
    // on loopback), picks the first server and signs in, creating the account on first start.
    [Collection("EngineLoop")]
    public class LoginHostTests
    {
        internal static bool pump(Func<bool> done) { return global::Game.Tests.WebApi.CallerTests.pump(done); }

        // A test against the game server stand-in, with the device's answers given; both go when it ends.
        internal static void withServer(Action<GameServer.Server> test)
        {
            try
            {
                // The start tables an earlier test's game scene read are read again from what this one installs.
                Tables.GameTableStartupTests.dropStartTables();
                using (var server = start()) test(server);
            }
            finally
            {
                AndroidDevice.Clear();
                // The avatar assets the test loaded go with its objects, else a later load of the same character waits on them.
                Singleton<global::Common.Avatar.AvatarAssetsCache>.clear();
                ((System.Collections.IDictionary)typeof(IO.AsyncAssetLoader).GetField("assetBundleCache_g", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null)).Clear();
                // The tables read from what the test installed are not kept for the next test.
                typeof(TableAccessor).GetField("instance_g", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
            }
        }

        static GameServer.Server start()
        {
            EngineLoop.Reset();
            // A cleanup that an earlier test's reset cut short would hold back every later one.
            foreach (var f in new[] { "onUnloadResourcesSubject_g", "unloadResourcesCB_g" })
                typeof(RegularGarbageCollector).GetField(f, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
            ServiceLocator<RpcQueue>.clear();
            ServiceLocator<global::WebApi.Client>.clear();
            ServiceLocator<Config.SessionKeeper>.clear();
            Singleton<Config.DestinationReceptor>.clear();
            var server = Host.Program.StartServer();
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.BaseUrl);
            // Configs takes its parameters once a process; this start is a new one.
            typeof(Configs).GetField("param_g", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
            Configs.initialize(new Config.ConfigsParameters());
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
            Configs.resetPlayerToken();
            // A new install: no account copy held by an earlier test (Login would recover it and wait on its dialog), no assets.
            System.IO.File.Delete(System.IO.Path.Combine(AppInfo.DiskPath, "account.dat"));
            Configs.FileListJSON = "{}";
            DeviceAnswerTests.giveAppVersion("1.0.0");
            Host.StartPrefab.WriteBuiltIn();
            return server;
        }

        [Fact]
        public void FirstStartSignsInWithANewAccountOnTheListedServer()
        {
            LoginHostTests.withServer(server =>
            {
                // Login picks the host; Title signs in.
                bool? result = null, signedIn = null;
                var host = new Boot.LoginHostSelector();
                host.process(r => result = r, null, true);
                Assert.True(pump(() => result != null));
                Assert.True(result);
                Assert.False(Configs.SessionKeeper.IsValid);
                host.login().Subscribe(r => signedIn = r);

                Assert.True(pump(() => signedIn != null));
                Assert.True(signedIn);
                Assert.True(Configs.SessionKeeper.IsValid);
                Assert.NotEqual(0, Configs.UserId);
                Assert.Equal(server.BaseUrl, Configs.WebApiHostName.TrimEnd('/'));
                Assert.Equal(new[] { "reception/v2/access/go_through", "api/v2/account/create" }, server.Calls.ToArray());
            });
        }

        [Fact]
        public void AnEmptyServerListStopsStartUpWithItsMessage()
        {
            LoginHostTests.withServer(server =>
            {
                server.EmptyServerList = true;
                bool? result = null;
                string error = null;
                var host = new Boot.LoginHostSelector();
                host.setErrorNotifer((url, e) => error = e);
                host.process(r => result = r, null, true);

                Assert.True(pump(() => result != null));
                Assert.False(result);
                Assert.Equal("booting exception", error);
                Assert.DoesNotContain("api/v2/account/create", server.Calls);
            });
        }
    }
}
