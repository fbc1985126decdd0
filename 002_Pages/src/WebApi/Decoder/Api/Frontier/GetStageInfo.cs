/*
 * Wraps a response map whose Result, unlike the others in this folder, has no Status or Detail and
 * puts its collections directly under result. Two lists, advantage_units and supporters, are read
 * without a key check, while preset_units and perfect_bonus_info give null when their key is
 * missing. Lists are rebuilt with LINQ on every read.
 */
namespace WebApi.Decoder.Api.Frontier
{
    #pragma warning disable CS1591
    #pragma warning disable CS0108
    
    using System;
    using System.Linq;
    using System.Collections.Generic;
    using WebApi.Decoder;

    public sealed class GetStageInfo : YamlSchemaBakedClassGenerator.BakedBaseOuter<GetStageInfo>
    {
        public GetStageInfo (System.Object yaml) : base(yaml)
        {
        }
        static GetStageInfo()
        {
        }

        public System.String Debug => AsMapAny.ContainsKey("debug") ? ((asMapString("debug"))) : default(System.String);

        public System.Nullable<System.Int64> ExpireAt => AsMapAny.ContainsKey("expire_at") ? ((asMapInteger("expire_at"))) : default(System.Nullable<System.Int64>);

        public System.Nullable<System.Int64> ReqId => AsMapAny.ContainsKey("req_id") ? ((asMapInteger("req_id"))) : default(System.Nullable<System.Int64>);

        public GetStageInfo.ResultType Result => AsMapAny["result"] != null ? new GetStageInfo.ResultType(AsMapAny["result"]) : null;

        public System.Int64 ResultCode => asMapInteger("result_code");

        public System.Int64 ServerTime => asMapInteger("server_time");

        public System.String SessionId => AsMapAny.ContainsKey("session_id") ? ((asMapString("session_id"))) : default(System.String);

        public sealed class ResultType : JsonSchemaBakedClassGenerator.BakedBase
        {
            public ResultType (System.Object yaml) : base(yaml)
            {
            }

            /// <summary>
            /// Null elements stay null, and the others become new CommonAdvantageUnitType views on
            /// each read.
            /// </summary>
            public System.Collections.Generic.IList<CommonAdvantageUnitType> AdvantageUnits => asMapArrayAny("advantage_units").Select(i=>i != null ? new CommonAdvantageUnitType(i) : null).ToList();

            public CommonPerfectBonusInfo PerfectBonusInfo => AsMapAny.ContainsKey("perfect_bonus_info") ? new CommonPerfectBonusInfo(AsMapAny["perfect_bonus_info"]) : default(CommonPerfectBonusInfo);

            /// <summary>
            /// Returns null rather than an empty list when preset_units is absent, so callers must
            /// tell a missing key apart from an empty array.
            /// </summary>
            public System.Collections.Generic.IList<CommonPresetUnitType> PresetUnits => AsMapAny.ContainsKey("preset_units") ? (System.Collections.Generic.IList<CommonPresetUnitType>)(System.Collections.Generic.IEnumerable<CommonPresetUnitType>)asMapArrayAny("preset_units").Select(i=>i != null ? new CommonPresetUnitType(i) : null).ToList() : default(System.Collections.Generic.IList<CommonPresetUnitType>);

            /// <summary>
            /// Same element type as GetSupporters.Result.Supporters, so both lists hold the same
            /// view type.
            /// </summary>
            public System.Collections.Generic.IList<CommonSupporterType> Supporters => asMapArrayAny("supporters").Select(i=>i != null ? new CommonSupporterType(i) : null).ToList();
        }
    }
}
