using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

namespace Game.Tests.WebApi
{
    // WebApi.Caller through CallerBase, RpcQueue and WebApi.Client against the game server stand-in
    // on loopback: a start-up call read back decoded, an API error that Client.cs reports, and a request that
    // clearAllRequest drops.
    public class CallerTests
    {
        internal static bool pump(Func<bool> done)
        {
            var watch = Stopwatch.StartNew();
            while (!done() && watch.ElapsedMilliseconds < 30000)
            {
                EngineLoop.Frame();
                Thread.Sleep(1);
            }
            return done();
        }

        internal static GameServer.Server start()
        {
            EngineLoop.Reset();
            // The version the device's package manager would report (no Android runtime here).
            typeof(AppInfo).GetField("version_g", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, "1.0.0");
            ServiceLocator<RpcQueue>.clear();
            ServiceLocator<global::WebApi.Client>.clear();
            var server = Host.Program.StartServer();
            Configs.initialize(new Config.ConfigsParameters());
            Configs.setup(server.BaseUrl, server.BaseUrl + "/asset/");
            return server;
        }

        [Fact]
        public void GetPropertyIsReadDecoded()
        {
            using (var server = start())
            {
                global::WebApi.Decoder.Api.User.GetProperty got = null;
                global::WebApi.Caller.api_user_get_property(new Dictionary<string, object> { { "need_profile", true } }, r => got = r);

                Assert.True(pump(() => got != null));
                Assert.Equal(0, got.ResultCode);
                Assert.Equal("Player1", got.Result.Profile.Name);
                Assert.InRange(Timer.ServerClock.CurrentUTS, got.ServerTime - 5, got.ServerTime + 5);
            }
        }

        // With compressed replies turned off (the boot menu's toggle) the message-pack reply is still read.
        [Fact]
        public void GetPropertyIsReadWithCompressedRepliesOff()
        {
            using (var server = start())
            {
                Configs.IsCmpressedWebApiResponse = false;
                try
                {
                    global::WebApi.Decoder.Api.User.GetProperty got = null;
                    global::WebApi.Caller.api_user_get_property(new Dictionary<string, object> { { "need_profile", true } }, r => got = r);

                    Assert.True(pump(() => got != null));
                    Assert.Equal("Player1", got.Result.Profile.Name);
                }
                finally
                {
                    Configs.IsCmpressedWebApiResponse = true;
                }
            }
        }

        [Fact]
        public void ServerErrorGoesToTheErrorNotifier()
        {
            using (var server = start())
            {
                string api = null;
                int status = 0;
                ServiceLocator<global::WebApi.Client>.Instance.addErrorNotifer((a, e, s) => { api = a; status = s; });
                bool answered = false;
                global::WebApi.Caller.apidebug_server_error(null, r => answered = true);

                // 500 is not among the statuses that are resent (503, 504, 408, none): it is told at once.
                Assert.True(pump(() => api != null));
                Assert.Equal("apidebug/v2/server/error", api);
                Assert.Equal(500, status);
                Assert.Equal(1, server.Calls.Count(c => c == "apidebug/v2/server/error"));
                Assert.False(answered);
            }
        }

        // clearAllRequest drops the requests in flight: the one cleared answers no one, and the one sent after it is
        // answered while it still counts as running.
        [Fact]
        public void AClearedRequestAnswersNoOne()
        {
            using (var server = start())
            {
                var client = ServiceLocator<global::WebApi.Client>.Instance;
                global::WebApi.Decoder.Api.User.GetProperty cleared = null, next = null;
                global::WebApi.Caller.api_user_get_property(new Dictionary<string, object> { { "need_profile", true } }, r => cleared = r);
                Assert.True(pump(() => client.IsRunning));
                client.clearAllRequest();

                bool runningAtAnswer = false;
                global::WebApi.Caller.api_user_get_property(new Dictionary<string, object> { { "need_profile", true } }, r => { next = r; runningAtAnswer = client.IsRunning; });
                Assert.True(pump(() => next != null));
                for (int i = 0; i < 120; i++) { EngineLoop.Frame(); Thread.Sleep(1); }

                Assert.Null(cleared);
                Assert.True(runningAtAnswer);
            }
        }
    }
}
