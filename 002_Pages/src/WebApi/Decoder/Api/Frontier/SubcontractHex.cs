/*
 * Reads the server reply to subcontracting a frontier hex by wrapping the raw map in typed
 * accessors. Every property reads the map on access and builds new wrappers and lists each time,
 * so repeated reads allocate again. Optional fields come back as null in two ways: some test
 * whether the key exists, and others test whether the stored value is null.
 */
using System.Collections.Generic;
using System.Linq;

namespace WebApi.Decoder.Api.Frontier
{
    /// <summary>
    /// ヘックスを委託します
    /// </summary>
    public sealed class SubcontractHex : YamlSchemaBakedClassGenerator.BakedBaseOuter<SubcontractHex>
    {
        public SubcontractHex(object yaml) : base(yaml)
        {
        }

        public long ResultCode => asMapInteger("result_code");

        public long ServerTime => asMapInteger("server_time");

        /// <summary>
        /// Result is null when the stored result value is null; otherwise it wraps that value.
        /// </summary>
        public ResultType Result => AsMapAny["result"] == null ? null : new ResultType(AsMapAny["result"]);

        /// <summary>
        /// The reply to a subcontracted hex: its status and, on success, what changed on the map (as an occupied hex).
        /// </summary>
        public sealed class ResultType : JsonSchemaBakedClassGenerator.BakedBase
        {
            public ResultType(object yaml) : base(yaml) { }
            public long Status => asMapInteger("status");
            /// <summary>
            /// Detail is tested by key presence, so a reply without detail gives null.
            /// </summary>
            public DetailType Detail => !AsMapAny.ContainsKey("detail") ? null : new DetailType(AsMapAny["detail"]);

            public sealed class DetailType : JsonSchemaBakedClassGenerator.BakedBase
            {
                public DetailType(object yaml) : base(yaml) { }
                public CommonFrontierAccumBonusType AccumBonus => !AsMapAny.ContainsKey("accum_bonus") ? null : new CommonFrontierAccumBonusType(AsMapAny["accum_bonus"]);
                public IList<CommonRewardType> ClearRewards => rewards("clear_rewards");
                /// <summary>
                /// Frontier, Inventory and Resource test the stored value for null instead of the
                /// key.
                /// </summary>
                public CommonFrontierType Frontier => AsMapAny["frontier"] == null ? null : new CommonFrontierType(AsMapAny["frontier"]);
                public CommonInventoryType Inventory => AsMapAny["inventory"] == null ? null : new CommonInventoryType(AsMapAny["inventory"]);
                public IList<CommonRewardType> MapClearRewards => rewards("map_clear_rewards");
                public IList<CommonRewardType> MapCompleteRewards => rewards("map_complete_rewards");
                /// <summary>
                /// MapItems, OpenChapterIds and Treasures give null when their key is absent rather
                /// than an empty list.
                /// </summary>
                public IList<long> MapItems => !AsMapAny.ContainsKey("map_items") ? null : asMapArrayInteger("map_items");
                /// <summary>
                /// ModifiedHexes has no presence test. Null elements stay null in the list, and the
                /// others are wrapped.
                /// </summary>
                public IList<CommonFrontierHexType> ModifiedHexes => asMapArrayAny("modified_hexes").Select(i => i == null ? null : new CommonFrontierHexType(i)).ToList();
                public IList<string> OpenChapterIds => !AsMapAny.ContainsKey("open_chapter_ids") ? null : asMapArrayString("open_chapter_ids");
                public CommonResourceType Resource => AsMapAny["resource"] == null ? null : new CommonResourceType(AsMapAny["resource"]);
                public IList<CommonTreasureType> Treasures => !AsMapAny.ContainsKey("treasures") ? null : asMapArrayAny("treasures").Select(i => i == null ? null : new CommonTreasureType(i)).ToList();

                // Reward lists may be left out of this reply; a missing one reads as null.
                IList<CommonRewardType> rewards(string key) => !AsMapAny.ContainsKey(key) ? null : asMapArrayAny(key).Select(i => i == null ? null : new CommonRewardType(i)).ToList();
            }
        }
    }
}
