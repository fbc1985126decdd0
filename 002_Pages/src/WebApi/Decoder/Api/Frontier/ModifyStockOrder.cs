/*
 * Wraps a response map with the shared envelope getters and a Result that exposes only an integer
 * Status. It imports only System and WebApi.Decoder because no getter here maps a list with LINQ.
 */
namespace WebApi.Decoder.Api.Frontier
{
    #pragma warning disable CS1591
    #pragma warning disable CS0108
    
    using System;
    using WebApi.Decoder;

    public sealed class ModifyStockOrder : YamlSchemaBakedClassGenerator.BakedBaseOuter<ModifyStockOrder>
    {
        public ModifyStockOrder (System.Object yaml) : base(yaml)
        {
        }
        static ModifyStockOrder()
        {
        }

        public System.String Debug => AsMapAny.ContainsKey("debug") ? ((asMapString("debug"))) : default(System.String);

        public System.Nullable<System.Int64> ExpireAt => AsMapAny.ContainsKey("expire_at") ? ((asMapInteger("expire_at"))) : default(System.Nullable<System.Int64>);

        public System.Nullable<System.Int64> ReqId => AsMapAny.ContainsKey("req_id") ? ((asMapInteger("req_id"))) : default(System.Nullable<System.Int64>);

        public ModifyStockOrder.ResultType Result => AsMapAny["result"] != null ? new ModifyStockOrder.ResultType(AsMapAny["result"]) : null;

        /// <summary>
        /// ResultCode and ServerTime are read without a key check and as non-nullable Int64, so
        /// neither can signal absence with null.
        /// </summary>
        public System.Int64 ResultCode => asMapInteger("result_code");

        public System.Int64 ServerTime => asMapInteger("server_time");

        public System.String SessionId => AsMapAny.ContainsKey("session_id") ? ((asMapString("session_id"))) : default(System.String);

        public sealed class ResultType : JsonSchemaBakedClassGenerator.BakedBase
        {
            public ResultType (System.Object yaml) : base(yaml)
            {
            }

            /// <summary>
            /// The only field of this result. Like the other Status getters, it is a non-nullable
            /// read with no key check.
            /// </summary>
            public System.Int64 Status => asMapInteger("status");
        }
    }
}
