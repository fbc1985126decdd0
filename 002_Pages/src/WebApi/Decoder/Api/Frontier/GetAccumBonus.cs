/*
 * Wraps a response map in the same envelope getters as the other files in this folder, with Result
 * holding Status and an optional Detail. Detail exposes one bonus object, an optional list of
 * PartyPrivateCubesType entries that each pair two strings, and a list of id strings. As
 * elsewhere, each property read re-wraps the current map value instead of caching it.
 */
namespace WebApi.Decoder.Api.Frontier
{
    #pragma warning disable CS1591
    #pragma warning disable CS0108
    
    using System;
    using System.Linq;
    using System.Collections.Generic;
    using WebApi.Decoder;

    public sealed class GetAccumBonus : YamlSchemaBakedClassGenerator.BakedBaseOuter<GetAccumBonus>
    {
        public GetAccumBonus (System.Object yaml) : base(yaml)
        {
        }
        static GetAccumBonus()
        {
        }

        public System.String Debug => AsMapAny.ContainsKey("debug") ? ((asMapString("debug"))) : default(System.String);

        public System.Nullable<System.Int64> ExpireAt => AsMapAny.ContainsKey("expire_at") ? ((asMapInteger("expire_at"))) : default(System.Nullable<System.Int64>);

        public System.Nullable<System.Int64> ReqId => AsMapAny.ContainsKey("req_id") ? ((asMapInteger("req_id"))) : default(System.Nullable<System.Int64>);

        public GetAccumBonus.ResultType Result => AsMapAny["result"] != null ? new GetAccumBonus.ResultType(AsMapAny["result"]) : null;

        public System.Int64 ResultCode => asMapInteger("result_code");

        public System.Int64 ServerTime => asMapInteger("server_time");

        public System.String SessionId => AsMapAny.ContainsKey("session_id") ? ((asMapString("session_id"))) : default(System.String);

        public sealed class ResultType : JsonSchemaBakedClassGenerator.BakedBase
        {
            public ResultType (System.Object yaml) : base(yaml)
            {
            }

            /// <summary>
            /// A missing detail key gives null, and a present key is wrapped even if its value is
            /// null.
            /// </summary>
            public GetAccumBonus.ResultType.DetailType Detail => AsMapAny.ContainsKey("detail") ? new GetAccumBonus.ResultType.DetailType(AsMapAny["detail"]) : default(GetAccumBonus.ResultType.DetailType);

            public System.Int64 Status => asMapInteger("status");

            public sealed class DetailType : JsonSchemaBakedClassGenerator.BakedBase
            {
                public DetailType (System.Object yaml) : base(yaml)
                {
                }

                /// <summary>
                /// Here accum_bonus is read without a ContainsKey guard, whereas EndStage's
                /// DetailType guards the same key, so this getter does not turn a missing key into
                /// null.
                /// </summary>
                public CommonFrontierAccumBonusType AccumBonus => AsMapAny["accum_bonus"] != null ? new CommonFrontierAccumBonusType(AsMapAny["accum_bonus"]) : null;

                /// <summary>
                /// Missing key gives null. Otherwise each non-null element becomes a new
                /// PartyPrivateCubesType, and null elements are kept, so [x, null] gives two
                /// entries.
                /// </summary>
                public System.Collections.Generic.IList<GetAccumBonus.ResultType.DetailType.PartyPrivateCubesType> PartyPrivateCubes => AsMapAny.ContainsKey("party_private_cubes") ? (System.Collections.Generic.IList<GetAccumBonus.ResultType.DetailType.PartyPrivateCubesType>)(System.Collections.Generic.IEnumerable<GetAccumBonus.ResultType.DetailType.PartyPrivateCubesType>)asMapArrayAny("party_private_cubes").Select(i=>i != null ? new GetAccumBonus.ResultType.DetailType.PartyPrivateCubesType(i) : null).ToList() : default(System.Collections.Generic.IList<GetAccumBonus.ResultType.DetailType.PartyPrivateCubesType>);

                /// <summary>
                /// Plain string list from asMapArrayString, read without a key check and with no
                /// per-item wrapping.
                /// </summary>
                public System.Collections.Generic.IList<System.String> ResolvableUnitIds => asMapArrayString("resolvable_unit_ids");

                public sealed class PartyPrivateCubesType : JsonSchemaBakedClassGenerator.BakedBase
                {
                    public PartyPrivateCubesType (System.Object yaml) : base(yaml)
                    {
                    }

                    /// <summary>
                    /// Both strings are read without a key check, so this getter gives no null
                    /// default of its own.
                    /// </summary>
                    public System.String PrivateCube => asMapString("private_cube");

                    public System.String UnitId => asMapString("unit_id");
                }
            }
        }
    }
}
