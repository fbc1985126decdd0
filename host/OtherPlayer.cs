// The relay side of the host example: the relay stand-in on loopback, which the game server's relay login names, and
// another player's device: it holds a lobby of the multi section on the game server and has opened its room on the relay,
// so that the recommended join of the quest top's multi page finds a room to enter; alone there, it joins the lobby the
// user opens in the multi or the multi event section, or one it is invited to, and goes back to a room of its own (a new
// lobby) when the user kicks it or the room loses its host. The relay's leaves reach the server's lobbies. In a room it sends
// what a second game client sends (Synchronizer2's message forms, the game's packets): its player setting when a member
// joins, until confirmed; a few times a second its status (ready from the start, or never with the mode "unready"), the
// battle condition and its battle progress, which follows the user's; the confirms of the user's settings. As the room's
// host it counts down once the user is ready, then starts the battle with a game of the server's, decides each progress
// the user reaches and ends the game on the server, lost when the user's battle went through its forced exit (the time
// limit's game over), else won; as a guest it sends back the host's condition. A chat line or stamp from the user is
// answered in kind. With the mode "drop" its connection ends 10 s after a member joined it (a member who drops).
using System;
using System.Collections.Generic;
using System.Linq;
using Care.Protocol;
using Common.Network;
using RTC.Protocol;
using UniRx;
using Room = Pages.Frame.BattleRoom.BattleRoomController;
using Multi = GameServer.Multi;

namespace Host
{
    public sealed class OtherPlayer
    {
        public const long UserId = 999;
        // Synchronizer2's sync message type (its SYNC_HASH_CODE) and countdown (BattleRoomController's COUNTDOWN_TIME).
        const int SyncType = 1192;
        const float Countdown = 5f;

        readonly GameServer.Server server_;
        readonly Care.Client client_ = new Care.Client(UserId.ToString());
        readonly Dictionary<string, int> members_ = new Dictionary<string, int>();
        readonly HeaderPacket header_ = new HeaderPacket(false), headerTcp_ = new HeaderPacket(true);
        readonly SyncStatusPacket status_ = new SyncStatusPacket { checkStatus = (byte)Room.ReadyCheckStatus.Ready, displayTime = -1f };
        readonly PlayerSettingPacket setting_ = new PlayerSettingPacket();
        readonly BattleProgressClientPacket progress_ = new BattleProgressClientPacket();
        readonly BattleProgressHostPacket decided_ = new BattleProgressHostPacket();
        readonly List<PlayerSettingConfirmPacket> confirms_ = new List<PlayerSettingConfirmPacket>();
        SyncStatusPacket user_;
        BattleConditionPacket condition_ = new BattleConditionPacket();
        bool confirmed_;
        float countdown_ = Countdown;
        int frame_, inRoom_;
        string lobby_, room_, kickedFrom_, joining_;
        readonly bool drops_;
        bool forcedExit_;

        OtherPlayer(GameServer.Server server, string mode)
        {
            server_ = server;
            drops_ = mode == "drop";
            if (mode == "unready") status_.checkStatus = (byte)Room.ReadyCheckStatus.Wait;
        }

        // The device's own relay client (a Care.Client of its own: KtbWebSocket3 sends its commands through the one client
        // the process set up last, which is the user's).
        // mode (the host's OTHER_PLAYER): "unready" stays not ready, "drop" drops out of a room it was joined in; else neither.
        public static IDisposable Start(GameServer.Server server, string mode = null)
        {
            var bytes = new Func<int, string>(n => { var b = new byte[n]; System.Security.Cryptography.RandomNumberGenerator.Fill(b); return Convert.ToBase64String(b); });
            var agent = new GameServer.Server.RelayAgent { SessionId = Guid.NewGuid().ToString(), Key = bytes(32), Nonce = bytes(8), MacKey = bytes(32) };
            var relay = new RelayServer.Server(0, new Care.Library.Crypto(new Guid(agent.SessionId), Convert.FromBase64String(agent.Key),
                Convert.FromBase64String(agent.Nonce), Convert.FromBase64String(agent.MacKey)));
            relay.Left += (room, uid) => { long id; if (long.TryParse(uid, out id)) server.Multi.Leave(room, id); };
            relay.Start();
            agent.Port = relay.Port;
            server.Relay = agent;

            var player = new OtherPlayer(server, mode);
            player.lobby_ = server.Multi.Open(UserId, Pages.Frame.QuestTop.QuestType.MultiQuest.Index, Multi.Section);
            var client = player.client_;
            client.UseEncryption(agent.SessionId, agent.Key, agent.Nonce, agent.MacKey);
            client.OnConnect += (status, success) => player.home(null);
            // Its join of the user's room: the members there; then it leaves its own room (which closes its lobby), and joins the
            // user's lobby on the server.
            client.OnResponse += (status, command, success, payload) =>
            {
                // One join at a time: a repeated answer would leave the room it is in.
                if (command != 301 || player.joining_ == null) return;
                player.joining_ = null;
                if (!success) return;
                var res = new JoinRoomRes(payload);
                player.rpc(302, new LeaveRoom { Uid = UserId.ToString(), SlotNumber = 1, RoomId = player.lobby_ }.Pack());
                player.room_ = res.RoomId;
                for (int i = 0; i < res.Members.Length; i++) if (res.Members[i] != UserId.ToString()) player.members_[res.Members[i]] = res.Slots[i];
                player.confirmed_ = false;
                player.setting_.uniqueId++;
                server.Multi.Answer("api/v2/matching/join_lobby", new Dictionary<string, object> { { "lobby_id", res.RoomId } }, UserId);
            };
            var sync = new Sync(client);
            sync.OnJoinRoomSync += (pkt, seq) => { player.members_[pkt.Uid] = pkt.SlotNumber; player.confirmed_ = false; player.setting_.uniqueId++; };
            sync.OnLeaveRoomSync += (pkt, seq) => player.left(pkt.Uid);
            sync.OnPacketData += (pkt, seq) => player.receive(pkt.Data);
            sync.OnChatSync += (pkt, seq) => { if (pkt.Uid != UserId.ToString()) player.rpc(400, new SendChat { Uid = UserId.ToString(), RoomId = player.room_, Message = "> " + pkt.Message }.Pack()); };
            sync.OnSymbolchatSync += (pkt, seq) => { if (pkt.Uid != UserId.ToString()) player.rpc(401, new SendSymbolchat { Uid = UserId.ToString(), RoomId = player.room_, MessageHash = pkt.MessageHash }.Pack()); };
            // A heartbeat every 5 s, as KtbWebSocket3 connects.
            client.Connect("127.0.0.1", relay.Port, "127.0.0.1", relay.Port, 0, 5000);
            var frames = Observable.EveryUpdate().Subscribe(_ => { client.Update(); player.update(); });
            return new CompositeDisposable(frames, Disposable.Create(client.Disconnect), relay);
        }

        void rpc(short command, byte[] payload)
        {
            client_.RpcSend(command, payload);
        }

        // Synchronizer2's sync data to the room (a relay packet, over UDP unless reliable).
        void relay(byte[] data, bool reliable)
        {
            var packet = new RelayPacket { Uid = UserId.ToString(), RoomKey = room_, Type = SyncType, TargetUid = string.Empty, Data = data }.Pack();
            if (reliable || !client_.IsUdpAvailable()) rpc(200, packet);
            else client_.UdpSend(200, packet);
        }

        bool host { get { return lobby_ == room_; } }

        // Its lobby's room made on the relay; when it leaves a room (from), first a new lobby of the multi section.
        void home(string from)
        {
            if (from != null)
            {
                rpc(302, new LeaveRoom { Uid = UserId.ToString(), SlotNumber = (byte)members_.Count, RoomId = from }.Pack());
                foreach (var id in members_.Keys.ToList()) leave(id);
                lobby_ = server_.Multi.Open(UserId, Pages.Frame.QuestTop.QuestType.MultiQuest.Index, Multi.Section);
            }
            rpc(300, new CreateRoom { Uid = UserId.ToString(), RoomId = room_ = lobby_, MaxMembers = WebSocketServer.ROOM_MEMBER_CAPACITY }.Pack());
        }

        // A member's leave; the room it joined loses its host (slot 1): back to a room of its own.
        void left(string id)
        {
            int slot;
            if (!host && members_.TryGetValue(id, out slot) && slot == Brarovik.KtbWebSocket.KtbWebSocket3.Member.HOST_SLOT_ID) home(room_);
            else leave(id);
        }

        void leave(string id)
        {
            members_.Remove(id);
            user_ = null;
            condition_ = new BattleConditionPacket();
            countdown_ = Countdown;
            status_.mainStatus = status_.hostMainStatus = 0;
        }

        // A message of the user's: Synchronizer2.onReceiveMain's header, then records of a short size, a code and the body.
        void receive(byte[] message)
        {
            var packer = new Packer(message);
            new HeaderPacket(false).unpack(ref packer);
            for (int offset = packer.Offset; offset + 2 < message.Length && (message[offset] != 0 || message[offset + 1] != 0); )
            {
                packer.reset(message, offset);
                short size;
                char code;
                packer.read(out size);
                packer.read(out code);
                switch (code)
                {
                    case Synchronizer2.CODE_PLAYER_SETTING:
                        var setting = new PlayerSettingPacket();
                        setting.unpack(ref packer);
                        confirms_.RemoveAll(c => c.userId == setting.UserId);
                        confirms_.Add(new PlayerSettingConfirmPacket(setting.UserId, setting.uniqueId));
                        break;
                    case Synchronizer2.CODE_CONFIRM_SETTING: 
                        var confirm = new PlayerSettingConfirmPacket();
                        for (int i = 0; i < (size - 3) / PlayerSettingConfirmPacket.FixSize; i++)
                        {
                            confirm.unpack(ref packer);
                            confirmed_ |= confirm.userId == UserId && confirm.uid == setting_.uniqueId;
                        }
                        break;
                    case Synchronizer2.CODE_SYNC_STATUS:
                        (user_ = new SyncStatusPacket()).unpack(message, packer.Offset);
                        break;
                    case Synchronizer2.CODE_BATTLE_CONDITION:
                        if (!host) condition_.unpack(message, packer.Offset);
                        break;
                    case Synchronizer2.CODE_KICK_COMMAND:
                        var kick = new KickPacket();
                        kick.unpack(message, packer.Offset);
                        // Kicked by the room's host: back to a room of its own.
                        if (kick.isInMember(UserId.ToString())) home(kickedFrom_ = room_);
                        break;
                    case Synchronizer2.CODE_BATTLE_PROGRESS_CLIENT:
                        progress_.unpack(message, packer.Offset);
                        forcedExit_ |= progress_.requestProgress == (int)SyncStatus.ForceExit;
                        break;
                }
                offset += size;
            }
        }

        void update()
        {
            // Dropping (the mode "drop"): 10 s after a member joined, its connection ends; nothing more is sent.
            if (drops_ && members_.Count > 0 && ++inRoom_ == 300) client_.Disconnect();
            if (inRoom_ >= 300) return;
            // Alone in its own room, it joins a lobby it is invited to, else one the user opened (but one it was kicked from),
            // once a second.
            if (members_.Count == 0 && host && joining_ == null && ++frame_ % 30 == 0)
            {
                var lobbies = new[] { false, true }.SelectMany(ev => (List<object>)server_.Multi.Answer("api/v2/matching/list_lobby", new Dictionary<string, object> {
                    { "quest_type", ev ? Multi.EvQuestType : Multi.QuestType }, { "section_id", ev ? Multi.EvSection : Multi.Section } }, UserId)["lobbies"]);
                var listed = lobbies.Select(l => (string)((Dictionary<string, object>)l)["lobby_id"]).Where(id => id != kickedFrom_);
                foreach (var id in server_.Multi.Invited(UserId).Concat(listed).Take(1))
                    rpc(301, new JoinRoom { Uid = UserId.ToString(), SlotNumber = 0, RoomId = joining_ = id }.Pack());
            }
            if (members_.Count == 0 || ++frame_ % 4 != 0) return;
            if (host) lead();
            else if (null != user_) status_.mainStatus = user_.mainStatus;
            status_.flag = null != user_ && user_.mainStatus == status_.mainStatus ? 1 : 0;
            if (host && decided_.syncProgress != progress_.requestProgress)
            {
                decided_.syncProgress = progress_.requestProgress;
                decided_.isSynced = true;
                // The battle's end: the game ended on the server, and the room holds no battle any more.
                if (progress_.requestProgress == (int)SyncStatus.Barrier && !string.IsNullOrEmpty(condition_.gameId))
                {
                    server_.Multi.End(condition_.gameId, !forcedExit_);
                    forcedExit_ = false;
                    condition_ = new BattleConditionPacket();
                    status_.mainStatus = 0;
                }
            }

            var buffer = new byte[1024];
            var packer = new Packer(buffer);
            header_.sendCount.update();
            header_.pack(ref packer);
            status_.pack(ref record(ref packer, Synchronizer2.CODE_SYNC_STATUS, status_.Size));
            if (!string.IsNullOrEmpty(condition_.gameId)) condition_.pack(ref record(ref packer, Synchronizer2.CODE_BATTLE_CONDITION, condition_.Size));
            progress_.pack(ref record(ref packer, Synchronizer2.CODE_BATTLE_PROGRESS_CLIENT, progress_.Size));
            if (host) decided_.pack(ref record(ref packer, Synchronizer2.CODE_BATTLE_PROGRESS_HOST, decided_.Size));
            if (0 < confirms_.Count)
            {
                record(ref packer, Synchronizer2.CODE_CONFIRM_SETTING, PlayerSettingConfirmPacket.FixSize * confirms_.Count);
                foreach (var c in confirms_) c.pack(ref packer);
                confirms_.Clear();
            }
            packer.write((short)0);
            relay(buffer.Take(packer.Offset).ToArray(), false);

            // Its setting over the reliable channel, a new generation for each member that joins, until confirmed.
            if (!confirmed_ && frame_ % 32 == 0)
            {
                if (0 == setting_.UserId) setup();
                buffer = new byte[1024];
                packer = new Packer(buffer);
                headerTcp_.sendCount.update();
                headerTcp_.pack(ref packer);
                setting_.pack(ref record(ref packer, Synchronizer2.CODE_PLAYER_SETTING, setting_.Size));
                relay(buffer.Take(packer.Offset).ToArray(), true);
            }
        }

        // The host's part (BattleRoomController's ready check and SyncStatusContainer's host fields): once the user is ready,
        // the countdown; at its end the start status and the battle's condition with a game the server prepared.
        void lead()
        {
            if (null == user_) return;

            if (user_.mainStatus == status_.mainStatus && 1 == user_.flag)
            {
                status_.hostMainStatus = status_.mainStatus;
                status_.hostFlag = members_.Values.Concat(new[] { 1 }).Aggregate(0, (flag, slot) => flag | 1 << (slot - 1));
            }
            if (user_.checkStatus != (byte)Room.ReadyCheckStatus.Ready || !string.IsNullOrEmpty(condition_.gameId))
            {
                countdown_ = Countdown;
                status_.displayTime = string.IsNullOrEmpty(condition_.gameId) ? -1f : 0f;
                return;
            }
            countdown_ = Math.Max(0f, countdown_ - 4 / 30f);
            status_.displayTime = countdown_;
            if (0f < countdown_) return;
            status_.mainStatus = (int)Room.SyncStatus.Start;
            var users = new[] { UserId }.Concat(members_.Keys.Select(long.Parse)).ToArray();
            condition_.set(1, false, server_.Multi.Prepare(users), users);
        }

        // Its character: the server's starter, as a new account holds it.
        void setup()
        {
            var starter = GameServer.Server.Starter();
            var unit = new UserData.Unit(new UserData.Chara(new WebApi.Decoder.CommonUnitV2Type(starter["unit"]),
                ((List<object>)starter["weapons"]).Select(w => new WebApi.Decoder.CommonWeaponV2Type(w)).ToList(),
                ((List<object>)starter["equipments"]).Select(e => new WebApi.Decoder.CommonEquipmentV2Type(e)).ToList()));
            unit.playerId = UserId;
            setting_.setup(UserId, "Player" + UserId, 1, 1, StrId.cnv(GameServer.Server.StarterTitleId), false, false, unit, setting_.uniqueId);
        }

        // A record's size (with its own three bytes) and code, before its body.
        static ref Packer record(ref Packer packer, char code, int size)
        {
            packer.write((short)(size + 3));
            packer.write(code);
            return ref packer;
        }
    }
}
