/*
 * Tests a TicketCounter of capacity 4. A purchased ticket is consumed only once, identifiers that
 * differ by the capacity land on one slot, and clear forgets every ticket.
 */
using Xunit;
using TicketCounter = global::WebApi.TicketCounter;

namespace Game.Tests.WebApi
{
    // The req_id tickets that WebApi.Client matches replies with (Client.cs isPassThrough).
    public class TicketCounterTests
    {
        [Fact]
        public void AReplyConsumesItsTicketOnce()
        {
            var counter = new TicketCounter(4);
            var ticket = counter.purchase();

            Assert.True(counter.consume(new TicketCounter.Ticket(ticket.Identifier)));
            Assert.False(counter.consume(new TicketCounter.Ticket(ticket.Identifier)));
        }

        [Fact]
        public void TicketsACapacityApartShareASlotAndClearDropsAll()
        {
            var counter = new TicketCounter(4);
            var ticket = counter.purchase();

            // Identifier + 4 wraps onto the purchased ticket's slot and verifies, while + 1 lands
            // on a slot never purchased.
            Assert.True(counter.verify(new TicketCounter.Ticket(ticket.Identifier + 4)));
            Assert.False(counter.verify(new TicketCounter.Ticket(ticket.Identifier + 1)));
            counter.clear();
            Assert.False(counter.verify(ticket));
        }
    }
}
