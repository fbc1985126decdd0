/*
 * Wraps a response map with the shared envelope getters, a Result with Status and an optional
 * Detail, and a Detail holding a frontier object, a hex list and a resource object. The hex list
 * uses the same CommonFrontierHexType view as EndStage's ModifiedHexes. All three Detail getters
 * read their key without a ContainsKey check.
 */
namespace WebApi.Decoder.Api.Frontier
{
    #pragma warning disable CS1591
    #pragma warning disable CS0108
    
    using System;
    using System.Linq;
    using System.Collections.Generic;
    using WebApi.Decoder;

    public sealed class GiveUp : YamlSchemaBakedClassGenerator.BakedBaseOuter<GiveUp>
    {
        public GiveUp (System.Object yaml) : base(yaml)
        {
        }
        static GiveUp()
        {
        }

        public System.String Debug => AsMapAny.ContainsKey("debug") ? ((asMapString("debug"))) : default(System.String);

        public System.Nullable<System.Int64> ExpireAt => AsMapAny.ContainsKey("expire_at") ? ((asMapInteger("expire_at"))) : default(System.Nullable<System.Int64>);

        public System.Nullable<System.Int64> ReqId => AsMapAny.ContainsKey("req_id") ? ((asMapInteger("req_id"))) : default(System.Nullable<System.Int64>);

        public GiveUp.ResultType Result => AsMapAny["result"] != null ? new GiveUp.ResultType(AsMapAny["result"]) : null;

        public System.Int64 ResultCode => asMapInteger("result_code");

        public System.Int64 ServerTime => asMapInteger("server_time");

        public System.String SessionId => AsMapAny.ContainsKey("session_id") ? ((asMapString("session_id"))) : default(System.String);

        public sealed class ResultType : JsonSchemaBakedClassGenerator.BakedBase
        {
            public ResultType (System.Object yaml) : base(yaml)
            {
            }

            /// <summary>
            /// A missing detail key gives null, and a present key is wrapped even when its value is
            /// null, so Detail is non-null whenever the key exists.
            /// </summary>
            public GiveUp.ResultType.DetailType Detail => AsMapAny.ContainsKey("detail") ? new GiveUp.ResultType.DetailType(AsMapAny["detail"]) : default(GiveUp.ResultType.DetailType);

            public System.Int64 Status => asMapInteger("status");

            public sealed class DetailType : JsonSchemaBakedClassGenerator.BakedBase
            {
                public DetailType (System.Object yaml) : base(yaml)
                {
                }

                /// <summary>
                /// Required object: only a present null value gives null.
                /// </summary>
                public CommonFrontierType Frontier => AsMapAny["frontier"] != null ? new CommonFrontierType(AsMapAny["frontier"]) : null;

                /// <summary>
                /// Rebuilt on every read, with null entries kept as null, so hold the list before
                /// iterating it more than once.
                /// </summary>
                public System.Collections.Generic.IList<CommonFrontierHexType> Hexes => asMapArrayAny("hexes").Select(i=>i != null ? new CommonFrontierHexType(i) : null).ToList();

                public CommonResourceType Resource => AsMapAny["resource"] != null ? new CommonResourceType(AsMapAny["resource"]) : null;
            }
        }
    }
}
