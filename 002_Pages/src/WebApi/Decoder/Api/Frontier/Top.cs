/*
 * Reads the frontier top reply: the map, its hexes, the accumulated bonus, the march, and some
 * optional counters and IDs. Result and Frontier are null when their stored value is null. The
 * other optional fields are null when their key is absent.
 */
namespace WebApi.Decoder.Api.Frontier
{
    using System.Linq;
    using System.Collections.Generic;
    using WebApi.Decoder;

    /// <summary>
    /// フロンティアのトップ: マップ、ヘックス、累積ボーナス、遠征の状態を返します
    /// </summary>
    public sealed class Top : YamlSchemaBakedClassGenerator.BakedBaseOuter<Top>
    {
        public Top(object yaml) : base(yaml)
        {
        }

        public Top.ResultType Result => AsMapAny["result"] != null ? new Top.ResultType(AsMapAny["result"]) : null;

        public long ResultCode => asMapInteger("result_code");

        public long ServerTime => asMapInteger("server_time");

        public sealed class ResultType : JsonSchemaBakedClassGenerator.BakedBase
        {
            public ResultType(object yaml) : base(yaml)
            {
            }

            public CommonFrontierType Frontier => AsMapAny["frontier"] != null ? new CommonFrontierType(AsMapAny["frontier"]) : null;

            /// <summary>
            /// Hexes has no presence test, and null elements stay null in the list.
            /// </summary>
            public IList<CommonFrontierHexType> Hexes => asMapArrayAny("hexes").Select(i => i == null ? null : new CommonFrontierHexType(i)).ToList();

            public CommonFrontierAccumBonusType AccumBonus => AsMapAny.ContainsKey("accum_bonus") ? new CommonFrontierAccumBonusType(AsMapAny["accum_bonus"]) : null;

            public CommonMarchType March => AsMapAny.ContainsKey("march") ? new CommonMarchType(AsMapAny["march"]) : null;

            /// <summary>
            /// An absent count comes back as null rather than zero, so callers can tell a missing
            /// count from a real zero.
            /// </summary>
            public long? FestaUnreadCount => AsMapAny.ContainsKey("festa_unread_count") ? asMapInteger("festa_unread_count") : (long?)null;

            public string ShowNewsId => AsMapAny.ContainsKey("show_news_id") ? asMapString("show_news_id") : null;

            /// <summary>
            /// 時限解放のヘックス (status 10, 20 は解放演出なし)
            /// </summary>
            public IList<TimeReleaseHexType> TimeReleaseHexes => AsMapAny.ContainsKey("time_release_hexes") ? asMapArrayAny("time_release_hexes").Select(i => i == null ? null : new TimeReleaseHexType(i)).ToList() : null;

            /// <summary>
            /// Pairs a hex ID with its release status, both as plain integers.
            /// </summary>
            public sealed class TimeReleaseHexType : JsonSchemaBakedClassGenerator.BakedBase
            {
                public TimeReleaseHexType(object yaml) : base(yaml)
                {
                }

                public long HexId => asMapInteger("hex_id");

                public long Status => asMapInteger("status");
            }
        }
    }
}
