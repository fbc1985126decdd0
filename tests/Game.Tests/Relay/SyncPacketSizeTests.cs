using Common.Network;
using RTC.Protocol;
using UnityEngine;
using Xunit;

namespace Game.Tests.Relay
{
    // A receiver finds each command by the size its sender wrote from Size, so a packet whose optional parts are left
    // out must say so in Size, and read back without them.
    public class SyncPacketSizeTests
    {
        [Fact]
        public void OptionalPartsAreLeftOutOfTheBytesAndOfSize()
        {
            var target = new EnemyStatusPacket { uid = new ObjId("2:0:0:1"), hp = 5f, isEnableTarget = true, targetUid = new ObjId("1:0:0:0") };
            var bare = new BossStatusPacket(new ObjId("2:0:0:9"), true, new[] { 1f, 2f }, "t", 3, 4);
            var moved = new BossStatusPacket(new ObjId("2:0:0:9"), false, null, null, 0, 0, new Vector3(1f, 2f, 3f), new Quaternion(0f, 0f, 0f, 1f));

            var buffer = new byte[256];
            var packer = new Packer(buffer, 0);
            target.pack(ref packer);
            Assert.Equal(target.Size, packer.Offset);
            bare.pack(ref packer);
            Assert.Equal(target.Size + bare.Size, packer.Offset);
            moved.pack(ref packer);
            Assert.Equal(target.Size + bare.Size + moved.Size, packer.Offset);

            var reader = new Packer(buffer, 0);
            var targetIn = new EnemyStatusPacket();
            targetIn.unpack(ref reader);
            Assert.False(targetIn.isEnablePos);
            Assert.Equal("1:0:0:0", targetIn.targetUid.Id);
            Assert.Null(targetIn.data1);

            var bareIn = new BossStatusPacket();
            bareIn.unpack(ref reader);
            Assert.True(bareIn.IsHost);
            Assert.False(bareIn.syncTrans);
            Assert.Equal(new[] { 1f, 2f }, bareIn.hps);
            Assert.Equal(("t", 3, 4), (bareIn.tgt, bareIn.act, bareIn.inc));

            var movedIn = new BossStatusPacket();
            movedIn.unpack(ref reader);
            Assert.True(movedIn.syncTrans);
            Assert.Empty(movedIn.hps);
            Assert.Equal(new Vector3(1f, 2f, 3f), movedIn.pos);
            Assert.Equal(1f, movedIn.rot.w);
            Assert.Equal(packer.Offset, reader.Offset);
        }

        // The enemy status record's size, as its emit returns it for the next record's offset, counts its size, code and
        // count bytes: whole and divided alike.
        [Fact]
        public void EnemyStatusEmitReturnsTheBytesItWrote()
        {
            var container = new EnemyStatusContainer('E');
            for (int i = 0; i < 15; i++)
                container.requestAddEnemyStatus(new EnemyStatusPacket { uid = new ObjId("2:0:0:" + i), hp = 5f });
            var buffer = new byte[1024];
            var packer = new Packer(buffer, 0);
            int divided = container.divideEmit(ref packer);
            Assert.Equal(packer.Offset, divided);
            int whole = container.normalEmit(ref packer);
            Assert.Equal(packer.Offset, divided + whole);
        }

        // The host's battle condition cleared after its battle (an empty game id) is sent as the container writes every
        // condition, its size and code before it: whole, so that it reads back as out of battle with the host's counter.
        [Fact]
        public void AClearedBattleConditionIsSentWholeAndReadsBackOutOfBattle()
        {
            var cleared = new BattleConditionPacket();
            cleared.set(2, false, null, null);
            var buffer = new byte[64];
            var packer = new Packer(buffer, 0);
            cleared.pack(ref packer);
            Assert.Equal(cleared.Size, packer.Offset);

            var read = new BattleConditionPacket();
            read.set(1, true, "game", new[] { 1L });
            read.unpack(buffer, 0);
            Assert.Equal((2, false, ""), (read.counter, read.isOutside, read.gameId));
            Assert.Empty(read.members);
        }
    }
}
