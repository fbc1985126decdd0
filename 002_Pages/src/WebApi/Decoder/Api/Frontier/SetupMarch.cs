/*
 * Gives typed, read-only access to a decoded map whose result/detail holds a single march object
 * after setup. The envelope exposes Debug, ExpireAt, ReqId, ResultCode, ServerTime and SessionId,
 * plus Result, whose ResultType has Status and an optional Detail. Each read creates new wrappers,
 * so nothing is cached.
 */
#pragma warning disable 1591

namespace WebApi.Decoder.Api.Frontier {
    /// <summary>
    /// マーチ経路のセットアップをする
    /// </summary>
    public sealed class SetupMarch : YamlSchemaBakedClassGenerator.BakedBaseOuter<SetupMarch>
    {
        
        /// <summary>
        /// Stores the decoded object; properties read from it on demand.
        /// </summary>
        public SetupMarch(object yaml) : base(yaml)
        {
        }
        

        public System.String Debug
        {
            // Null when "debug" is absent.
            get { return !this.AsMapAny.ContainsKey("debug") ? default(System.String) : this.asMapString("debug"); }
        }
        
        public System.Nullable<System.Int64> ExpireAt
        {
            // Nullable so that an absent key gives null and 0 stays 0.
            get { return this.AsMapAny.ContainsKey("expire_at") ? (System.Nullable<System.Int64>)this.asMapInteger("expire_at") : default(System.Nullable<System.Int64>); }
        }
        
        public System.Nullable<System.Int64> ReqId
        {
            // Optional request id.
            get { return this.AsMapAny.ContainsKey("req_id") ? (System.Nullable<System.Int64>)this.asMapInteger("req_id") : default(System.Nullable<System.Int64>); }
        }
        
        /// <summary>
        /// SetupMarchリクエスト結果
        /// </summary>
        public ResultType Result
        {
            // Requires the "result" key; an explicit null gives null.
            get { object yaml; return (yaml = this.AsMapAny["result"]) == null ? null : new ResultType(yaml); }
        }
        

        public System.Int64 ResultCode
        {
            // Mandatory, with no absence handling.
            get { return this.asMapInteger("result_code"); }
        }
        

        public System.Int64 ServerTime
        {
            get { return this.asMapInteger("server_time"); }
        }
        

        public System.String SessionId
        {
            get { return !this.AsMapAny.ContainsKey("session_id") ? default(System.String) : this.asMapString("session_id"); }
        }

        #region generated

        public sealed class ResultType : JsonSchemaBakedClassGenerator.BakedBase
        {
            public ResultType(object yaml) : base(yaml)
            {
            }

            
            public DetailType Detail
            {
                // Null when absent; a present null value is still wrapped.
                get { return !this.AsMapAny.ContainsKey("detail") ? null : new DetailType(this.AsMapAny["detail"]); }
            }


            public System.Int64 Status
            {
                // Mandatory status integer.
                get { return this.asMapInteger("status"); }
            }

            #region generated

            public sealed class DetailType : JsonSchemaBakedClassGenerator.BakedBase
            {
                public DetailType(object yaml) : base(yaml)
                {
                }

                #region non generated

                /// <summary>
                /// マーチ
                /// </summary>
            
                public CommonMarchType March
                {
                    // Direct index: "march" must be present in the detail, and an explicit null
                    // gives null.
                    get { object yaml; return (yaml = this.AsMapAny["march"]) == null ? null : new CommonMarchType(yaml); }
                }

                #endregion
            }

            #endregion
        }

        #endregion
    }
}
#pragma warning restore 1591
