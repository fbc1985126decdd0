/*
 * Checks that HeaderContainer.checkUpdate accepts a header from a member only when its count is
 * newer than the last one accepted from that member. It rejects a repeat, an older header and a
 * sender that was never added. Headers reach the receiver as they would over the wire: the sender
 * emits them and a HeaderPacket unpacks them.
 */
using Common.Network;
using RTC.Protocol;
using Xunit;

namespace Game.Tests.Care
{
    // The header in front of each sync message: a receiver takes a sender's message only when its count is newer.
    public class HeaderContainerTests
    {
        /// <summary>
        /// Writes the sender's next header into a buffer of exactly BufferSize bytes at offset 0,
        /// then reads it back with a Packer from the same offset. Because the second call is
        /// accepted after the first, each emit must advance the sender's count.
        /// </summary>
        static HeaderPacket Received(HeaderContainer sender)
        {
            var buffer = new byte[sender.BufferSize];
            sender.emit(ref buffer, 0);
            var header = new HeaderPacket(false);
            var packer = new Packer(buffer, 0);
            header.unpack(ref packer);
            return header;
        }

        [Fact]
        public void StaleRepeatedAndUnknownSendersAreDropped()
        {
            var sender = new HeaderContainer(true);
            var receiver = new HeaderContainer(true);
            receiver.addMember("a");

            var first = Received(sender);
            var second = Received(sender);
            Assert.True(first.isTCP);
            // The trace runs as follows: first is accepted, first again is refused as a repeat,
            // second is accepted as newer, and first is then refused as stale.
            Assert.True(receiver.checkUpdate("a", null, first));
            Assert.False(receiver.checkUpdate("a", null, first));
            Assert.True(receiver.checkUpdate("a", null, second));
            Assert.False(receiver.checkUpdate("a", null, first));
            // The member "b" was never passed to addMember, so even the newest header is refused
            // for it.
            Assert.False(receiver.checkUpdate("b", null, second));
        }
    }
}
