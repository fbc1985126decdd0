using System;
using Brarovik.KtbWebSocket;
using UniRx;
using Xunit;
using static Game.Tests.Care.KtbWebSocket3Tests;

namespace Game.Tests.Relay
{
    // The relay login over the web API hands over the relay's address and cipher, and a client that connects with
    // them can open a room on the (ciphered) relay stand-in.
    public class RelayLoginTests
    {
        [Fact]
        public void TheRelayLoginLeadsToTheRelay()
        {
            using (var game = Game.Tests.WebApi.CallerTests.start())
            using (var relay = StartServer(true))
            {
                game.Relay = new GameServer.Server.RelayAgent { Port = relay.Port, SessionId = Sid, Key = Key, Nonce = Nonce, MacKey = MacKey };
                global::WebApi.Decoder.Api.Relay.Login login = null;
                Rpc.Instance.TerminateLogin(Configs.UniqueDeviceId, string.Empty).Subscribe(r => login = r);
                Until(() => login != null, 10000);
                Assert.Equal(0, login.ResultCode);
                Assert.Contains("api/v2/relay/login", game.Calls);

                var rpc = login.Result.Agents.Rpc[0];
                var udp = login.Result.Agents.Udp[0];
                var cipher = login.Result.Cipher;
                using (var ws = new KtbWebSocket3())
                {
                    bool open = false, created = false;
                    ws.connectAsObservable("300", rpc.Host, (int)rpc.Port, udp.Host, (int)udp.Port, cipher.SessionId, cipher.Key, cipher.Nonce, cipher.MacKey)
                        .Subscribe(_ => { }, () => open = true);
                    Until(() => open);
                    ws.createRoom("room-3", 4).Subscribe(_ => created = true);
                    Until(() => created);
                    Assert.True(ws.IsInRoom);
                }
            }
        }

        // The relay client let go of while its login is on the way: the login's answer ends the connect with an error for
        // its caller.
        [Fact]
        public void ARelayClientGoneBeforeTheLoginAnswersEndsTheConnectWithAnError()
        {
            using (var game = Game.Tests.WebApi.CallerTests.start())
            {
                game.Relay = new GameServer.Server.RelayAgent { Port = 1, SessionId = Sid, Key = Key, Nonce = Nonce, MacKey = MacKey };
                var server = new UnityEngine.GameObject("WebSocketServer").AddComponent<WebSocketServer>();
                var socket = Singleton<KtbWebSocket3>.Instance;
                Exception error = null;
                server.connect().Subscribe(_ => { }, e => error = e);
                socket.Dispose();
                Singleton<KtbWebSocket3>.clear();
                Until(() => error != null, 10000);
                Assert.Equal("Socket is null", error.Message);
            }
        }

        // A room the relay already holds: the room page's create of it ends with the relay's refusal for its caller.
        [Fact]
        public void CreatingARoomTheRelayAlreadyHoldsEndsWithAnError()
        {
            using (var game = Game.Tests.WebApi.CallerTests.start())
            using (var relay = StartServer(true))
            using (var other = Connect(relay, "900", true))
            {
                bool created = false;
                other.createRoom("room-8", 4).Subscribe(_ => created = true);
                Until(() => created);
                var error = RoomRequestError(game, relay, server => server.createRoom(0, "room-8"));
                Assert.Contains("status:" + global::Care.Library.Status.FORBIDDEN, error.Message);
            }
        }

        // A room the relay does not hold: the room page's join of it ends with the relay's refusal for its caller.
        [Fact]
        public void JoiningARoomTheRelayDoesNotHoldEndsWithAnError()
        {
            using (var game = Game.Tests.WebApi.CallerTests.start())
            using (var relay = StartServer(true))
            {
                var error = RoomRequestError(game, relay, server => server.joinRoom(0, "no-such-room", 0));
                Assert.Contains("status:" + global::Care.Library.Status.NOT_FOUND, error.Message);
            }
        }

        // The room page's WebSocketServer connected to the relay through the relay login: the error its room request
        // ends with, the server left outside any room.
        static Exception RoomRequestError(GameServer.Server game, RelayServer.Server relay, Func<WebSocketServer, UniRx.IObservable<Unit>> request)
        {
            game.Relay = new GameServer.Server.RelayAgent { Port = relay.Port, SessionId = Sid, Key = Key, Nonce = Nonce, MacKey = MacKey };
            new UnityEngine.GameObject("Synchronizer2").AddComponent<Synchronizer2>();
            var server = new UnityEngine.GameObject("WebSocketServer").AddComponent<WebSocketServer>();
            try
            {
                server.setup();
                bool open = false;
                server.connect().Subscribe(_ => { }, () => open = true);
                Until(() => open, 10000);
                Exception error = null;
                request(server).Subscribe(_ => { }, e => error = e);
                Until(() => error != null);
                Assert.False(server.IsInRoom);
                return error;
            }
            finally
            {
                Singleton<KtbWebSocket3>.InstanceOrNull?.Dispose();
                Singleton<KtbWebSocket3>.clear();
            }
        }
    }
}
