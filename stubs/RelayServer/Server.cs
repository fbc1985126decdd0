// Stand-in for the game's room relay server: listens on 127.0.0.1 (TCP and UDP on one port number) and answers
// register, heartbeat and the room commands of Care.Protocol, pushing joins, leaves, chats and relayed packets
// to the other members of a room. UDP answers register and ping and takes relayed packets; every push goes over TCP.
// A member's leave of a room (its own, a kick or its connection's end) is told to the game server (Left: room id, uid).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Care;
using Care.Library;
using Care.Protocol;

namespace RelayServer
{
    public class Server : IDisposable
    {
        readonly TcpListener _listener;
        readonly Crypto _crypto;
        UdpClient _udp;
        readonly object _lock = new object();
        readonly List<Session> _sessions = new List<Session>();
        readonly Dictionary<string, Room> _rooms = new Dictionary<string, Room>();
        volatile bool _stopped;

        public int Port { get; private set; }

        public event Action<string, string> Left;

        public Server(int port, Crypto crypto = null)
        {
            _listener = new TcpListener(IPAddress.Loopback, port);
            _crypto = crypto;
        }

        public void Start()
        {
            _listener.Start();
            Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
            _udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, Port));
            new Thread(AcceptLoop) { IsBackground = true }.Start();
            new Thread(UdpLoop) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            _stopped = true;
            _listener.Stop();
            if (_udp != null)
            {
                _udp.Close();
            }
            lock (_lock)
            {
                _sessions.ForEach(s => s.Close());
            }
        }

        void AcceptLoop()
        {
            try
            {
                while (!_stopped)
                {
                    var session = new Session(_listener.AcceptTcpClient(), _crypto);
                    lock (_lock)
                    {
                        _sessions.Add(session);
                    }
                    new Thread(() => Serve(session)) { IsBackground = true }.Start();
                }
            }
            catch (Exception) when (_stopped) { }
            catch (SocketException) { }
        }

        void Serve(Session session)
        {
            try
            {
                byte[] batch;
                while ((batch = session.ReadBatch()) != null)
                {
                    foreach (var cmd in Packet.ParseBatch(batch))
                    {
                        lock (_lock)
                        {
                            Handle(session, cmd.Command, cmd.Payload);
                        }
                    }
                }
            }
            catch (Exception) { }
            finally
            {
                session.Close();
                lock (_lock)
                {
                    _sessions.Remove(session);
                    // A member's connection that ends leaves its rooms, unless it is connected again (a new connection's rooms are its own).
                    foreach (var room in _rooms.Values.Where(r => session.Uid != null && r.Slots.ContainsKey(session.Uid) && !_sessions.Any(s => s.Uid == session.Uid)).ToList())
                    {
                        Leave(room, session.Uid);
                    }
                }
            }
        }

        void UdpLoop()
        {
            while (!_stopped)
            {
                var from = new IPEndPoint(IPAddress.Any, 0);
                byte[] datagram;
                try
                {
                    datagram = _udp.Receive(ref from);
                }
                catch (Exception) when (_stopped)
                {
                    return;
                }
                catch (SocketException)
                {
                    continue;
                }
                try
                {
                    HandleUdp(from, datagram);
                }
                catch (Exception)
                {
                    // A datagram that does not parse or decrypt is dropped.
                }
            }
        }

        void HandleUdp(IPEndPoint from, byte[] datagram)
        {
            var parsed = Packet.Parse(datagram);
            if (parsed.Invalid)
            {
                return;
            }
            foreach (var cmd in Packet.ParseBatch(_crypto != null ? _crypto.Decrypt(parsed.Payload) : parsed.Payload))
            {
                var id = Proto.ParseId(cmd.Payload);
                if (cmd.Command == UdpManager.REG_CMD)
                {
                    // UDP_LOCAL_PORT(2byte) + UDP_LOCAL_IP, as UdpManager reads it.
                    var ip = Encoding.UTF8.GetBytes(from.Address.ToString());
                    var message = new byte[2 + ip.Length];
                    message[0] = (byte)(from.Port >> 8);
                    message[1] = (byte)from.Port;
                    Buffer.BlockCopy(ip, 0, message, 2, ip.Length);
                    SendUdp(from, Packet.FLAG_REPLY, Status.OK, new byte[] { 1, 0, (byte)UdpManager.REG_CMD, 1, 0, (byte)message.Length }.Concat(message).ToArray());
                }
                else if (cmd.Command == UdpManager.PING_ID)
                {
                    SendUdp(from, Packet.FLAG_PING, Status.OK, new byte[0]);
                }
                else if (cmd.Command == 200)
                {
                    lock (_lock)
                    {
                        Relay(new RelayPacket(id.Remain), id.Id);
                    }
                }
            }
        }

        void SendUdp(IPEndPoint to, byte flags, int status, byte[] body)
        {
            var packet = Packet.Create(flags, (uint)status, 0, body);
            if (_crypto != null)
            {
                packet = _crypto.Encrypt(packet);
            }
            _udp.Send(packet, packet.Length, to);
        }

        void Handle(Session session, short command, byte[] payload)
        {
            switch (command)
            {
                case RpcManager.REG_CMD:
                    session.Uid = Proto.ParseId(payload).Id;
                    session.Reply(command, Status.OK, true, new byte[0]);
                    break;
                case RpcManager.HEARTBEAT_CMD:
                    session.Write(Packet.FLAG_REPLY, Status.OK, new byte[] { 0xde, 0xad, 0xbe, 0xef, 0x01 });
                    break;
                case 200:
                {
                    var req = new RelayPacket(payload);
                    int status = Relay(req, session.Uid) ? Status.OK : Status.NOT_FOUND;
                    session.Reply(command, status, status == Status.OK, new PacketDataRes { CallerId = req.CallerId, Uid = req.Uid, RoomKey = req.RoomKey, Type = req.Type, TargetUid = req.TargetUid, Data = new byte[0] }.Pack());
                    break;
                }
                case 300:
                {
                    var req = new CreateRoom(payload);
                    var res = new CreateRoomRes { CallerId = req.CallerId, RoomId = req.RoomId, RoomKey = string.Empty };
                    if (_rooms.ContainsKey(req.RoomId))
                    {
                        session.Reply(command, Status.FORBIDDEN, false, res.Pack());
                        break;
                    }
                    var room = new Room { Id = req.RoomId, Key = Guid.NewGuid().ToString("N"), MaxMembers = req.MaxMembers == 0 ? byte.MaxValue : req.MaxMembers, Host = session.Uid };
                    room.Slots[session.Uid] = 1;
                    _rooms[room.Id] = room;
                    res.RoomKey = room.Key;
                    session.Reply(command, Status.OK, true, res.Pack());
                    break;
                }
                case 301:
                {
                    var req = new JoinRoom(payload);
                    var res = new JoinRoomRes { CallerId = req.CallerId, Uid = req.Uid, RoomId = req.RoomId, RoomKey = string.Empty, Members = new string[0], Slots = new byte[0] };
                    Room room;
                    if (!_rooms.TryGetValue(req.RoomId, out room))
                    {
                        session.Reply(command, Status.NOT_FOUND, false, res.Pack());
                        break;
                    }
                    byte slot = room.Slots.ContainsKey(session.Uid) ? room.Slots[session.Uid] : room.FreeSlot(req.SlotNumber);
                    if (slot == 0)
                    {
                        session.Reply(command, Status.FORBIDDEN, false, res.Pack());
                        break;
                    }
                    room.Slots[session.Uid] = slot;
                    res.RoomKey = room.Key;
                    res.SlotNumber = slot;
                    res.Members = room.Members();
                    res.Slots = room.SlotNumbers();
                    session.Reply(command, Status.OK, true, res.Pack());
                    PushToRoom(room, session.Uid, command, new JoinRoomSync { Uid = session.Uid, RoomId = room.Id, RoomKey = room.Key, SlotNumber = slot }.Pack());
                    break;
                }
                case 302:
                {
                    var req = new LeaveRoom(payload);
                    var room = Find(req.RoomId, session.Uid);
                    if (room != null)
                    {
                        Leave(room, session.Uid);
                    }
                    session.Reply(command, room != null ? Status.OK : Status.NOT_FOUND, room != null, new LeaveRoomRes { CallerId = req.CallerId, Uid = req.Uid, RoomId = req.RoomId }.Pack());
                    break;
                }
                case 303:
                {
                    var req = new KickUser(payload);
                    var res = new KickUserRes { CallerId = req.CallerId, Uid = req.Uid, TargetUid = req.TargetUid, RoomId = req.RoomId };
                    var room = Find(req.RoomId, session.Uid);
                    int status = room == null || !room.Slots.ContainsKey(req.TargetUid) ? Status.NOT_FOUND : room.Host != session.Uid ? Status.FORBIDDEN : Status.OK;
                    if (status == Status.OK)
                    {
                        SessionOf(req.TargetUid, s => s.Push(302, new LeaveRoomSync { Uid = req.TargetUid, RoomId = room.Id }.Pack(), room.Id));
                        Leave(room, req.TargetUid);
                    }
                    session.Reply(command, status, status == Status.OK, res.Pack());
                    break;
                }
                case 400:
                {
                    var req = new SendChat(payload);
                    Chat(session, command, req.RoomId, room => new ChatSync { Uid = session.Uid, RoomId = room.Id, Message = req.Message }.Pack(), new SendChatRes { CallerId = req.CallerId }.Pack());
                    break;
                }
                case 401:
                {
                    var req = new SendSymbolchat(payload);
                    Chat(session, command, req.RoomId, room => new SymbolchatSync { Uid = session.Uid, RoomId = room.Id, MessageHash = req.MessageHash }.Pack(), new SendSymbolchatRes { CallerId = req.CallerId }.Pack());
                    break;
                }
                case 410:
                {
                    var req = new RoomPing(payload);
                    var room = Find(req.RoomId, session.Uid);
                    session.Reply(command, room != null ? Status.OK : Status.NOT_FOUND, true, new RoomPingRes { CallerId = req.CallerId, Uid = req.Uid, RoomId = req.RoomId, Status = (byte)(room != null ? 1 : 0) }.Pack());
                    break;
                }
            }
        }

        // Pushes a chat to the other members of the sender's room, then answers the sender.
        void Chat(Session session, short command, string roomKey, Func<Room, byte[]> sync, byte[] response)
        {
            var room = Find(roomKey, session.Uid);
            if (room != null)
            {
                PushToRoom(room, session.Uid, command, sync(room));
            }
            session.Reply(command, room != null ? Status.OK : Status.NOT_FOUND, room != null, response);
        }

        // A room of the member by id or key.
        Room Find(string idOrKey, string uid)
        {
            return _rooms.Values.FirstOrDefault(r => (r.Id == idOrKey || r.Key == idOrKey) && uid != null && r.Slots.ContainsKey(uid));
        }

        bool Relay(RelayPacket req, string uid)
        {
            var room = Find(req.RoomKey, uid);
            if (room == null)
            {
                return false;
            }
            var data = new PacketData { Uid = uid, RoomKey = room.Key, Type = req.Type, TargetUid = req.TargetUid, Data = req.Data }.Pack();
            if (string.IsNullOrEmpty(req.TargetUid))
            {
                PushToRoom(room, uid, 200, data);
            }
            else if (room.Slots.ContainsKey(req.TargetUid))
            {
                SessionOf(req.TargetUid, s => s.Push(200, data, room.Id));
            }
            return true;
        }

        void Leave(Room room, string uid)
        {
            room.Slots.Remove(uid);
            Left?.Invoke(room.Id, uid);
            if (room.Slots.Count == 0)
            {
                _rooms.Remove(room.Id);
                return;
            }
            PushToRoom(room, uid, 302, new LeaveRoomSync { Uid = uid, RoomId = room.Id }.Pack());
        }

        void PushToRoom(Room room, string except, short command, byte[] message)
        {
            foreach (var uid in room.Members().Where(m => m != except))
            {
                SessionOf(uid, s => s.Push(command, message, room.Id));
            }
        }

        void SessionOf(string uid, Action<Session> action)
        {
            foreach (var s in _sessions.Where(s => s.Uid == uid).ToList())
            {
                action(s);
            }
        }
    }
}
