/*
 * Builds server bodies byte by byte and checks what Proto.ParseServerPush reads from them: a push
 * with a command, a message and a room id, a response, a heartbeat and an error status. It also
 * checks that AddId and ParseId round-trip an id together with the rest of a body.
 */
using System.Linq;
using Care.Library;
using Xunit;

namespace Game.Tests.Care
{
    // The relay client's body codec (001_Care/src/Care/Library/Proto.cs).
    public class ProtoTests
    {
        [Fact]
        public void ServerPushCarriesCommandMessageAndRoomId()
        {
            byte[] message = { 0x0f, 0xa0, 0x01 };
            byte[] room = Proto.PackId("room-7");
            // The body is built as a lead byte 0x00, the command 4000 written big-endian as 0x0f
            // 0xa0, a two-byte length (0x00 followed by message.Length), the message itself and
            // then the packed room id.
            byte[] buf = new byte[] { 0x00, 0x0f, 0xa0, 0x00, (byte)message.Length }.Concat(message).Concat(room).ToArray();

            var push = Proto.ParseServerPush(1, buf);

            Assert.False(push.Response);
            Assert.Equal(4000u, push.Command);
            Assert.Equal(message, push.Message);
            Assert.Equal("room-7", push.RoomId);
        }

        [Fact]
        public void ResponseAndHeartbeatAndErrorStatusAreTold()
        {
            // A lead byte of 0x01 makes this a response. The pair 0x01 0x2c is 300 big-endian,
            // read the same way as 4000 above, and the two bytes 0x00 0x02 give the message length
            // 2 for 0xaa 0xbb.
            var res = Proto.ParseServerPush(1, new byte[] { 0x01, 0x01, 0x2c, 0x01, 0x00, 0x02, 0xaa, 0xbb });
            Assert.True(res.Response);
            Assert.True(res.Success);
            Assert.Equal(300u, res.Command);
            Assert.Equal(new byte[] { 0xaa, 0xbb }, res.Message);

            // This five-byte body is read as a heartbeat, and the test expects it to report the
            // peer as offline.
            var offline = Proto.ParseServerPush(1, new byte[] { 0xde, 0xad, 0xbe, 0xef, 0x00 });
            Assert.True(offline.Heartbeat);
            Assert.False(offline.Online);

            // The first argument 5 comes back as Status, and the test expects that status to make
            // the push an error with Success false.
            var error = Proto.ParseServerPush(5, new byte[] { 0x01, 0x01, 0x2c, 0x00, 0x00, 0x00 });
            Assert.True(error.Error);
            Assert.Equal(5u, error.Status);
            Assert.False(error.Success);
        }

        [Fact]
        public void IdRoundTripsWithTheRestOfTheBody()
        {
            // AddId puts the id in front of the body, and ParseId splits the id off and returns
            // the rest unchanged in Remain.
            var parsed = Proto.ParseId(Proto.AddId("uid-1", new byte[] { 9, 8 }));
            Assert.Equal("uid-1", parsed.Id);
            Assert.Equal(new byte[] { 9, 8 }, parsed.Remain);
        }
    }
}
