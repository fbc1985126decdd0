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

        internal static GameServer.Server start()
        {
            EngineLoop.Reset();
            // A cleanup that an earlier test's reset cut short would hold back every later one.
            foreach (var f in new[] { "onUnloadResourcesSubject_g", "unloadResourcesCB_g" })
                typeof(RegularGarbageCollector).GetField(f, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
            ServiceLocator<RpcQueue>.clear();
            ServiceLocator<global::WebApi.Client>.clear();
            ServiceLocator<Config.SessionKeeper>.clear();
            Singleton<Config.DestinationReceptor>.clear();
            var server = new GameServer.Server(global::Game.Tests.WebApi.ServerReplyTests.FreePort());
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.BaseUrl);
            // Configs takes its parameters once a process; this start is a new one.
            typeof(Configs).GetField("param_g", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
            Configs.initialize(new Config.ConfigsParameters());
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
            Configs.resetPlayerToken();
            // The app's version, as the device's package manager answers it.
            var info = AndroidDevice.NewObject("android.content.pm.PackageInfo").SetField("versionName", "1.0.0");
            var pm = AndroidDevice.NewObject("android.content.pm.PackageManager").SetMethod("getPackageInfo", a => info);
            var context = AndroidDevice.NewObject("android.content.Context").SetMethod("getPackageManager", a => pm).SetMethod("getPackageName", a => "app.id");
            AndroidDevice.AddClass("com.unity3d.player.UnityPlayer")
                .SetField("currentActivity", AndroidDevice.NewObject("android.app.Activity").SetMethod("getApplicationContext", a => context));
            return server;
        }

        [Fact]
        public void FirstStartSignsInWithANewAccountOnTheListedServer()
        {
            try
            {
                using (var server = start())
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
                }
            }
            finally
            {
                AndroidDevice.Clear();
            }
        }

        [Fact]
        public void AnEmptyServerListStopsStartUpWithItsMessage()
        {
            try
            {
                using (var server = start())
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
                }
            }
            finally
            {
                AndroidDevice.Clear();
            }
        }
    }
}
