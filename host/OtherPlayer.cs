// The relay side of the host example: the relay stand-in on loopback, which the game server's relay login names, and
// another player's device: it holds a lobby of the multi section on the game server and has opened its room on the relay,
// so that the recommended join of the quest top's multi page finds a room to enter.
using System;
using Brarovik.KtbWebSocket;
using UniRx;

namespace Host
{
    public static class OtherPlayer
    {
        public const long UserId = 999;

        public static IDisposable Start(GameServer.Server server)
        {
            var bytes = new Func<int, string>(n => { var b = new byte[n]; System.Security.Cryptography.RandomNumberGenerator.Fill(b); return Convert.ToBase64String(b); });
            var agent = new GameServer.Server.RelayAgent { SessionId = Guid.NewGuid().ToString(), Key = bytes(32), Nonce = bytes(8), MacKey = bytes(32) };
            var relay = new RelayServer.Server(0, new Care.Library.Crypto(new Guid(agent.SessionId), Convert.FromBase64String(agent.Key),
                Convert.FromBase64String(agent.Nonce), Convert.FromBase64String(agent.MacKey)));
            relay.Start();
            agent.Port = relay.Port;
            server.Relay = agent;

            var room = server.Multi.Open(UserId, Pages.Frame.QuestTop.QuestType.MultiQuest.Index, GameServer.Multi.Section);
            var ws = new KtbWebSocket3();
            ws.connectAsObservable(UserId.ToString(), "127.0.0.1", relay.Port, "127.0.0.1", relay.Port, agent.SessionId, agent.Key, agent.Nonce, agent.MacKey)
                .Subscribe(_ => { }, () => ws.createRoom(room, WebSocketServer.ROOM_MEMBER_CAPACITY).Subscribe());
            return new CompositeDisposable(ws, relay);
        }
    }
}
