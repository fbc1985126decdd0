/*
 * Tests build decoder replies from plain dictionaries, feed them to UserStatus.updateUserParams,
 * and check what the shared instance then reports. Each test first clears the UserStatus
 * singleton, so state from an earlier test cannot leak in. The EngineLoop collection keeps these
 * tests from running in parallel with the other tests in that collection.
 */
using System.Collections.Generic;
using Xunit;

namespace Game.Tests.UserData
{
    // What the home reads off UserStatus: the analyze slots from user/get_property (the analyze badge shows only
    // while a slot is free), and an API's inventory, which adds to or replaces what is held.
    [Collection("EngineLoop")]
    public class HomeUserStatusTests
    {
        /// <summary>
        /// Builds one analyze_orders entry for slot index. Status 1 with a ready_at in the future
        /// keeps the slot busy, and status 0 frees it; remain_count is always zero here.
        /// </summary>
        static Dictionary<string, object> order(long index, long status, long readyAt)
        {
            return new Dictionary<string, object> { { "order_index", index }, { "status", status }, { "ready_at", readyAt }, { "remain_count", 0L } };
        }

        /// <summary>
        /// Wraps the given orders in a get_property reply with an empty parties map, so only the
        /// analyze slots carry data.
        /// </summary>
        static global::WebApi.Decoder.Api.User.GetProperty.ResultType property(params object[] orders)
        {
            return new global::WebApi.Decoder.Api.User.GetProperty.ResultType(new Dictionary<string, object> { { "analyze_orders", new List<object>(orders) }, { "parties", new Dictionary<string, object>() } });
        }

        static global::WebApi.Decoder.CommonInventoryType inventory(List<object> items, List<object> costumes)
        {
            // The other five categories all get this one empty list, so only items and costumes
            // change what is held.
            var empty = new List<object>();
            return new global::WebApi.Decoder.CommonInventoryType(new Dictionary<string, object> {
                { "items", items }, { "costumes", costumes }, { "accessories", empty }, { "weapons", empty },
                { "equipments", empty }, { "units", empty }, { "actresses", empty },
            });
        }

        [Fact]
        public void PropertyAnalyzeOrdersDecideWhetherASlotCanAnalyze()
        {
            Singleton<UserStatus>.clear();
            Configs.initialize(new Config.ConfigsParameters());
            // The clock runs on the server time that every reply carries.
            Timer.ServerClock.reset();
            // Feeding the current wall time makes CurrentUTS "now". The later value is one hour
            // past it, so both orders are still running.
            Timer.ServerClock.update(System.DateTimeOffset.UtcNow.ToUnixTimeSeconds());
            var later = Timer.ServerClock.CurrentUTS + 3600;
            UserStatus.Instance.updateUserParams(property(order(0, 1, later), order(1, 1, later)));
            // Both slots are busy, so there is no free slot and no badge.
            Assert.False(UserStatus.Instance.analyzeSlots.CanAnalyze);

            // A later property with slot 1 emptied frees it; slot 0 keeps its end time.
            UserStatus.Instance.updateUserParams(property(order(1, 0, later)));
            Assert.True(UserStatus.Instance.analyzeSlots.CanAnalyze);
            // Slot 0 is absent from the second reply yet stays busy, so a reply changes only the
            // slots it lists.
            Assert.False(UserStatus.Instance.analyzeSlots.isOpen(0));
        }

        [Fact]
        public void InventoryReplacesItemAmountsAndAddsEachIdOnce()
        {
            Singleton<UserStatus>.clear();
            var us = UserStatus.Instance;
            us.updateUserParams(inventory(
                new List<object> { new Dictionary<string, object> { { "item_id", "ticket_a" }, { "amount", 5L } } },
                new List<object> { "cos_a" }));
            // Second reply: ticket_a goes from 5 to 2 (replaced, not summed to 7), ticket_b is new
            // with 0, and cos_a is listed again.
            us.updateUserParams(inventory(
                new List<object> {
                    new Dictionary<string, object> { { "item_id", "ticket_a" }, { "amount", 2L } },
                    new Dictionary<string, object> { { "item_id", "ticket_b" }, { "amount", 0L } } },
                new List<object> { "cos_a", "cos_b" }));

            Assert.Equal(2, us.itemList.getAmount(StrId.cnv("ticket_a")));
            Assert.Equal(0, us.itemList.getAmount(StrId.cnv("ticket_b")));
            // cos_a is held once and keeps its place from the first reply, and cos_b follows it.
            Assert.Equal(new List<uint> { StrId.cnv("cos_a"), StrId.cnv("cos_b") }, us.costumeList);
        }
    }
}
