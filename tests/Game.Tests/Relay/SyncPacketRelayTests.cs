using System.Collections.Generic;
using Brarovik.KtbWebSocket;
using Common.Network;
using RTC.Protocol;
using UniRx;
using UnityEngine;
using Xunit;
using static Game.Tests.Care.KtbWebSocket3Tests;

namespace Game.Tests.Relay
{
    // A co-op battle message goes from one player to the other through the relay stand-in as Synchronizer2 lays it
    // out: the sender's header, then commands of [size][code][packet], then two zero bytes.
    public class SyncPacketRelayTests
    {
        /// <summary>
        /// The message type the guest sends with; the host checks it on the received data.
        /// </summary>
        const int SyncHashCode = 1192;
        /// <summary>
        /// Command codes are written after each size and become the dictionary keys in the host's
        /// walk.
        /// </summary>
        const char ShotCode = 'S';
        const char EnemyCode = 'E';

        [Fact]
        public void AShotAndAnEnemyStatusFromTheGuestReachTheHost()
        {
            EngineLoop.Reset();
            using (var server = StartServer(true))
            using (var host = Connect(server, "100", true))
            {
                // The host subscribes before the guest joins or sends, so the one message is
                // caught in received.
                var received = new List<KtbWebSocket3.ReceiveData>();
                host.OnReceiveAsObservable().Subscribe(received.Add);
                bool created = false;
                // The room must exist before the guest connects and joins it by the same name.
                host.createRoom("battle-1", 4).Subscribe(_ => created = true);
                Until(() => created);

                using (var guest = Connect(server, "200", true))
                {
                    bool joined = false;
                    guest.joinRoom("battle-1", 2).Subscribe(_ => joined = true);
                    Until(() => joined);

                    var shot = new ShotCommandPacket(new ObjId("1:2:0:0"), 3, 17, new Vector3(0.5f, -1f, 2f), 99u, 0x8001);
                    // isEnableTarget is left unset here, so it must read back false.
                    var enemy = new EnemyStatusPacket { uid = new ObjId("2:0:0:5"), hp = 812.5f, isEnablePos = true, pos = new Vector3(1f, 2f, 3f), data1 = new[] { 4, 6 } };
                    var sent = new byte[512];
                    var packer = new Packer(sent, 0);
                    new HeaderContainer(false).emit(ref packer);
                    // The 3 counts the size field and the code that come before the packet. A
                    // reader that adds the size to a command's start therefore lands on the next
                    // command's size.
                    packer.write((short)(3 + shot.Size));
                    packer.write(ShotCode);
                    shot.pack(ref packer);
                    packer.write((short)(3 + enemy.Size));
                    packer.write(EnemyCode);
                    enemy.pack(ref packer);
                    // Two zero bytes end the command list; the host's loop stops on them.
                    packer.write((short)0);
                    guest.send(null, SyncHashCode, sent);
                    Until(() => received.Count > 0);
                }

                var data = received[0];
                Assert.Equal("200", data.sender);
                Assert.Equal(SyncHashCode, data.type);
                var headers = new HeaderContainer(false);
                // The sender is registered before checkUpdate judges its header.
                headers.addMember(data.sender);
                var reader = new Packer(data.data, 0);
                var header = new HeaderPacket(false);
                header.unpack(ref reader);
                Assert.True(headers.checkUpdate(data.sender, data.data, header));

                var commands = new Dictionary<char, int>();
                int offset = reader.Offset;
                // Each step reads a command's size and code, records where its packet begins, then
                // moves on by the size. With the header ending at h, the shot packet starts at h+3
                // and the enemy command at h+3+shot.Size.
                while (!(data.data[offset] == 0 && data.data[offset + 1] == 0))
                {
                    reader.reset(data.data, offset);
                    short size;
                    char code;
                    reader.read(out size);
                    reader.read(out code);
                    commands[code] = reader.Offset;
                    offset += size;
                }
                // Both commands are found, in the order they were packed.
                Assert.Equal(new[] { ShotCode, EnemyCode }, commands.Keys);

                var shotIn = new ShotCommandPacket();
                // Each packet is read from its recorded start, not from wherever the walk left the
                // reader.
                reader.reset(data.data, commands[ShotCode]);
                shotIn.unpack(ref reader);
                Assert.Equal("1:2:0:0", shotIn.uid.Id);
                Assert.Equal(ObjId.ManagedType.Player, shotIn.uid.ManageType);
                Assert.Equal((3, 17, 99u, (ushort)0x8001), (shotIn.type, shotIn.command, shotIn.seed, shotIn.flag));
                Assert.Equal(new Vector3(0.5f, -1f, 2f), shotIn.dir);

                var enemyIn = new EnemyStatusPacket();
                reader.reset(data.data, commands[EnemyCode]);
                enemyIn.unpack(ref reader);
                Assert.Equal("2:0:0:5", enemyIn.uid.Id);
                Assert.Equal(812.5f, enemyIn.hp);
                Assert.True(enemyIn.isEnablePos);
                Assert.Equal(new Vector3(1f, 2f, 3f), enemyIn.pos);
                // Never set by the sender, so it reads back false.
                Assert.False(enemyIn.isEnableTarget);
                Assert.Equal(new[] { 4, 6 }, enemyIn.data1);
            }
        }

        // A player setting after the header is read from its command's start, and fills the sender's slot.
        [Fact]
        public void APlayerSettingAfterTheHeaderFillsTheSendersSlot()
        {
            EngineLoop.Reset();
            var server = new GameObject("WebSocketServer").AddComponent<WebSocketServer>();
            // Reflection gives the server a member list holding only "999", the sender of the
            // command below, with no relay connection.
            typeof(WebSocketServer).GetField("memberList_", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .SetValue(server, new List<KtbWebSocket3.Member> { new KtbWebSocket3.Member(true, "999", 1) });
            var sync = new GameObject("Synchronizer2").AddComponent<Synchronizer2>();
            // The synchronizer is pointed at that server, so the container's deserialize reads
            // members through it.
            typeof(Synchronizer2).GetField("server_", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(sync, server);

            // A blank unit (read from zero bytes: no tables here) of the sender's.
            var unit = new global::UserData.Unit();
            // A zero-filled buffer gives a blank unit with no tables to load.
            var blank = new Packer(new byte[1024], 0);
            unit.unpack(ref blank);
            unit.playerId = 999;
            var setting = new PlayerSettingPacket();
            setting.setup(999, "Player999", 3, 2, 0, false, false, unit);
            var sent = new byte[512];
            var packer = new Packer(sent, 0);
            new HeaderContainer(false).emit(ref packer);
            // The packet begins 3 bytes after the size field's start, past the size and the code.
            // Deserialize is given that offset and the packet's own Size.
            int start = packer.Offset + 3;
            packer.write((short)(3 + setting.Size));
            packer.write(Synchronizer2.CODE_PLAYER_SETTING);
            setting.pack(ref packer);

            var container = new PlayerSettingContainer(Synchronizer2.CODE_PLAYER_SETTING);
            container.deserialize(sync, new NetCommand { sender = "999", commType = Synchronizer2.CODE_PLAYER_SETTING, message = sent, startOffset = start, size = setting.Size });
            // The sender's id fills the container's one slot, along with the name set above.
            Assert.Equal(new[] { 999L }, container.UserIds);
            Assert.Equal("Player999", container.UserInfos[0].Name);
            EngineLoop.Reset();
        }
    }
}
