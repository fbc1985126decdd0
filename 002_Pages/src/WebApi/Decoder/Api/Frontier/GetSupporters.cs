/*
 * Wraps a response map with the shared envelope getters and a Result that holds only a list of
 * supporters. Nothing is cached, so Result and Supporters build new wrapper objects on each
 * access.
 */
namespace WebApi.Decoder.Api.Frontier
{
    #pragma warning disable CS1591
    #pragma warning disable CS0108
    
    using System;
    using System.Linq;
    using System.Collections.Generic;
    using WebApi.Decoder;

    public sealed class GetSupporters : YamlSchemaBakedClassGenerator.BakedBaseOuter<GetSupporters>
    {
        public GetSupporters (System.Object yaml) : base(yaml)
        {
        }
        static GetSupporters()
        {
        }

        public System.String Debug => AsMapAny.ContainsKey("debug") ? ((asMapString("debug"))) : default(System.String);

        public System.Nullable<System.Int64> ExpireAt => AsMapAny.ContainsKey("expire_at") ? ((asMapInteger("expire_at"))) : default(System.Nullable<System.Int64>);

        public System.Nullable<System.Int64> ReqId => AsMapAny.ContainsKey("req_id") ? ((asMapInteger("req_id"))) : default(System.Nullable<System.Int64>);

        /// <summary>
        /// Only a present null result gives null here, and the key itself is read without a guard.
        /// </summary>
        public GetSupporters.ResultType Result => AsMapAny["result"] != null ? new GetSupporters.ResultType(AsMapAny["result"]) : null;

        public System.Int64 ResultCode => asMapInteger("result_code");

        public System.Int64 ServerTime => asMapInteger("server_time");

        public System.String SessionId => AsMapAny.ContainsKey("session_id") ? ((asMapString("session_id"))) : default(System.String);

        public sealed class ResultType : JsonSchemaBakedClassGenerator.BakedBase
        {
            public ResultType (System.Object yaml) : base(yaml)
            {
            }

            /// <summary>
            /// An element that is null in the array stays null in the list, so two supporters and
            /// one null give a three-item list.
            /// </summary>
            public System.Collections.Generic.IList<CommonSupporterType> Supporters => asMapArrayAny("supporters").Select(i=>i != null ? new CommonSupporterType(i) : null).ToList();
        }
    }
}
