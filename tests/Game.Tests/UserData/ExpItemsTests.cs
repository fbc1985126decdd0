using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Game.Tests.UserData
{
    // UserStatus.expItemList: the expiring items the server lists, one page per catalog id with the
    // earliest expiry first, counted by id (the gacha ticket counts and the present list read it so).
    public class ExpItemsTests
    {
        static global::WebApi.Decoder.CommonExpirationItemType item(string cid, long number, long expireAt)
        {
            return new global::WebApi.Decoder.CommonExpirationItemType(new Dictionary<string, object> {
                { "catalog_id", cid }, { "number", number }, { "expire_at", expireAt }, { "status", 0L },
            });
        }

        [Fact]
        public void ItemsAreGroupedByIdEarliestFirstAndCounted()
        {
            var list = new global::UserData.ExpItems();
            list.update(new[] { item("tkt_a", 1, 300), item("tkt_b", 2, 100), item("tkt_a", 3, 200), null });

            Assert.Equal(2, list.getAmount(StrId.cnv("tkt_a")));
            Assert.Equal(1, list.getAmount(StrId.cnv("tkt_b")));
            Assert.Equal(0, list.getAmount(StrId.cnv("tkt_c")));
            var a = list.First(p => p[0].cid == StrId.cnv("tkt_a"));
            Assert.Equal(new long[] { 200, 300 }, a.Select(e => e.expireAt));

            // A later list replaces the whole one.
            list.update(new[] { item("tkt_b", 4, 50) });
            Assert.Equal(0, list.getAmount(StrId.cnv("tkt_a")));
            Assert.Single(list);
        }
    }
}
