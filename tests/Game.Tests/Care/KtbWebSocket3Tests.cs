/*
 * Starts the relay Server on a free loopback port and drives KtbWebSocket3 clients through it.
 * Until pumps EngineLoop frames while the relay answers on its own threads. The tests cover
 * creating and joining a room, relaying chat and data, leaving a room, joining a missing room and
 * connecting to a closed port. One test puts a raw TcpListener in place of the relay to check on
 * which thread RpcManager raises its disconnect event. The encrypted server builds its Crypto from
 * the same Sid, Key, Nonce and MacKey that the clients pass, so both sides share this key
 * material.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Brarovik.KtbWebSocket;
using Care.Library;
using RelayServer;
using UniRx;
using UnityEngine;
using Xunit;

namespace Game.Tests.Care
{
    // Two KtbWebSocket3 clients meet through the relay stand-in on loopback, as the lobby and co-op battles do.
    // The program has one KtbWebSocket3 at a time: the room commands go through the static Care.Protocol.Command,
    // which follows the client connected last, so the host acts before the guest connects and then only listens.
    public class KtbWebSocket3Tests
    {
        /// <summary>
        /// StartServer parses this with new Guid, so it must stay a valid GUID string.
        /// </summary>
        internal const string Sid = "5f0c8a34-2b1e-4c8e-9a53-0d6f4e2b7c11";
        /// <summary>
        /// Fixed key material made from byte runs and encoded as Base64, giving 32 bytes here, 8
        /// for Nonce and 32 for MacKey. The server decodes the strings and the clients receive them
        /// as they are.
        /// </summary>
        internal static readonly string Key = Convert.ToBase64String(Enumerable.Range(1, 32).Select(i => (byte)i).ToArray());
        internal static readonly string Nonce = Convert.ToBase64String(Enumerable.Range(40, 8).Select(i => (byte)i).ToArray());
        internal static readonly string MacKey = Convert.ToBase64String(Enumerable.Range(90, 32).Select(i => (byte)i).ToArray());

        // Runs frames until done, or fails after timeoutMs of wall time (the relay answers on its own threads).
        internal static void Until(Func<bool> done, int timeoutMs = 5000)
        {
            var watch = Stopwatch.StartNew();
            while (!done())
            {
                // The assert sits inside the loop, so a test fails with "timed out" instead of
                // hanging when done never turns true.
                Assert.True(watch.ElapsedMilliseconds < timeoutMs, "timed out");
                EngineLoop.Frame();
                // The short sleep gives the relay's threads time to answer between frames.
                Thread.Sleep(2);
            }
        }

        internal static Server StartServer(bool encrypted)
        {
            var crypto = encrypted ? new Crypto(new Guid(Sid), Convert.FromBase64String(Key), Convert.FromBase64String(Nonce), Convert.FromBase64String(MacKey)) : null;
            // Port 0 lets the system choose a free port, which Connect reads back through
            // server.Port. The crypto is null when encryption is off.
            var server = new Server(0, crypto);
            server.Start();
            return server;
        }

        internal static KtbWebSocket3 Connect(Server server, string uid, bool encrypted)
        {
            var ws = new KtbWebSocket3();
            bool open = false;
            // The relay's host and port are given for both address pairs. The unencrypted path
            // passes an empty sid but still passes the same keys.
            ws.connectAsObservable(uid, "127.0.0.1", server.Port, "127.0.0.1", server.Port, encrypted ? Sid : string.Empty, Key, Nonce, MacKey)
                .Subscribe(_ => { }, () => open = true);
            // The connection counts as open only when the observable completes; its values are
            // ignored.
            Until(() => open);
            Assert.True(ws.IsConnected);
            return ws;
        }

        [Fact]
        public void TwoClientsMeetChatRelayAndOneLeaves()
        {
            EngineLoop.Reset();
            using (var server = StartServer(true))
            using (var host = Connect(server, "host-1", true))
            {
                var joined = new List<KtbWebSocket3.Member>();
                var removed = new List<KtbWebSocket3.Member>();
                var chats = new List<KtbWebSocket3.ReceiveChatData>();
                var data = new List<KtbWebSocket3.ReceiveData>();
                // These subscriptions are made before the room exists, so no join, removal, chat
                // or data push can arrive ahead of them.
                host.OnJoinMemberAsObservable().Subscribe(joined.Add);
                host.OnRemoveMemberAsObservable().Subscribe(removed.Add);
                host.OnChatReceiveAsObservable().Subscribe(chats.Add);
                host.OnReceiveAsObservable().Subscribe(data.Add);

                bool created = false;
                host.createRoom("room-1", 4).Subscribe(_ => created = true);
                Until(() => created);
                Assert.True(host.IsInRoom);
                Assert.False(string.IsNullOrEmpty(host.RoomKey));

                using (var guest = Connect(server, "guest-2", true))
                {
                    bool guestJoined = false;
                    guest.joinRoom("room-1", 2).Subscribe(_ => guestJoined = true);
                    // The wait needs both the guest's own join to complete and the host to receive
                    // the guest's join push, because either one can arrive first.
                    Until(() => guestJoined && joined.Any(m => m.Id == "guest-2"));
                    Assert.Equal(host.RoomKey, guest.RoomKey);
                    List<KtbWebSocket3.Member> members = null;
                    // members is read right after Subscribe with no Until in between, so the test
                    // relies on the list being delivered synchronously.
                    guest.getRoomMembers().Subscribe(m => members = m);
                    // The creator comes first in the list and is marked as owner.
                    Assert.Equal(new[] { "host-1", "guest-2" }, members.Select(m => m.Id));
                    Assert.True(members[0].IsOwner);

                    guest.sendChat("hello").Subscribe();
                    // The host receives this as data from guest-2 with type 7 and the same three
                    // bytes.
                    guest.send(null, 7, new byte[] { 1, 2, 3 });
                    Until(() => chats.Any(c => c.sender == "guest-2") && data.Count > 0);
                    Assert.Equal("hello", chats.Single(c => c.sender == "guest-2").data);
                    // The slot 2 that joinRoom asked for comes back as the slot of the guest's
                    // chat, and again below as the slot of its removal.
                    Assert.Equal(2, chats.Single(c => c.sender == "guest-2").slot);
                    Assert.Equal("guest-2", data[0].sender);
                    Assert.Equal(7, data[0].type);
                    Assert.Equal(new byte[] { 1, 2, 3 }, data[0].data);

                    bool left = false;
                    guest.leaveRoom().Subscribe(_ => left = true);
                    // The wait covers both the guest's leave completing and the host hearing of
                    // the removal.
                    Until(() => left && removed.Count > 0);
                    Assert.False(guest.IsInRoom);
                    Assert.Equal("guest-2", removed[0].Id);
                    Assert.Equal(2, removed[0].Slot);
                }
            }
        }

        [Fact]
        public void TheRoomCreatorsOwnChatShowsTheHostSlot()
        {
            EngineLoop.Reset();
            using (var server = StartServer(false))
            using (var host = Connect(server, "host-6", false))
            {
                var chats = new List<KtbWebSocket3.ReceiveChatData>();
                host.OnChatReceiveAsObservable().Subscribe(chats.Add);
                bool created = false;
                host.createRoom("room-6", 4).Subscribe(_ => created = true);
                Until(() => created);

                host.sendChat("hi").Subscribe();
                Until(() => chats.Count > 0);
                // A chat the creator sends comes back to the creator itself, carrying HOST_SLOT_ID
                // as its slot.
                Assert.Equal(KtbWebSocket3.Member.HOST_SLOT_ID, chats[0].slot);
            }
        }

        [Fact]
        public void TheRelaysDisconnectIsHandledOnTheGameThread()
        {
            // The relay's disconnect push; Care.Client answers it by stopping the manager, as here.
            var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            listener.Start();
            try
            {
                // No relay Server is started here; the test's listener plays the relay and writes
                // raw packets to the RpcManager.
                var rpc = new global::Care.RpcManager("kicked-7");
                int thread = 0;
                bool stopped = false;
                // The handler records the thread it runs on and stops the manager from inside the
                // event.
                rpc.OnDisconnectedFromServer += () => { thread = Thread.CurrentThread.ManagedThreadId; rpc.Stop(); };
                rpc.OnStop += () => stopped = true;
                rpc.Start("127.0.0.1", ((System.Net.IPEndPoint)listener.LocalEndpoint).Port, "127.0.0.1", 0);
                using (var relay = listener.AcceptTcpClient())
                {
                    var push = Packet.Create(0, Status.OK, 0, new byte[] { 0xde, 0xad, 0xbe, 0xef, 0xff });
                    relay.GetStream().Write(push, 0, push.Length);
                    // rpc.Update is called on the test thread every frame, and the assert that
                    // follows requires the disconnect event to run on that thread rather than on a
                    // socket thread.
                    Until(() => { rpc.Update(); return stopped; });
                    Assert.Equal(Thread.CurrentThread.ManagedThreadId, thread);
                }
            }
            finally
            {
                // The listener is stopped even when an assertion above throws.
                listener.Stop();
            }
        }

        [Fact]
        public void JoiningARoomThatDoesNotExistFails()
        {
            EngineLoop.Reset();
            using (var server = StartServer(false))
            using (var guest = Connect(server, "guest-3", false))
            {
                Exception error = null;
                guest.joinRoom("no-such-room", 2).Subscribe(_ => { }, e => error = e);
                Until(() => error != null);
                // The failure reaches the error callback with the relay's NOT_FOUND status written
                // into the message, and the guest stays outside any room.
                Assert.Contains("status:" + Status.NOT_FOUND, error.Message);
                Assert.False(guest.IsInRoom);
            }
        }

        [Fact]
        public void ARefusedConnectionReachesTheErrorStream()
        {
            EngineLoop.Reset();
            // Starting and stopping a listener reserves a free port number on which nothing then
            // listens, so the connect below is refused.
            var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            listener.Start();
            int port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            using (var ws = new KtbWebSocket3())
            {
                Exception error = null;
                // connect returns no observable, so the error stream is subscribed before
                // connecting to catch the refusal.
                ws.OnErrorAsObservable().Subscribe(e => error = e);
                ws.connect("lonely-4", "127.0.0.1", port, "127.0.0.1", port, string.Empty, Key, Nonce, MacKey);
                Until(() => error != null);
                Assert.Contains("RPC", error.Message);
                Assert.False(ws.IsConnected);
            }
        }
    }
}
