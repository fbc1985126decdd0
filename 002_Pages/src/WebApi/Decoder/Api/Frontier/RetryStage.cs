/*
 * Gives typed, read-only access to a decoded map describing a stage retry: a drop plan and
 * optional perfect bonus information under result/detail. The outer object exposes envelope fields
 * and Result, and ResultType exposes Status and an optional Detail. Every getter rereads the map
 * and allocates fresh wrappers or lists.
 */
#pragma warning disable 1591

namespace WebApi.Decoder.Api.Frontier {
    /// <summary>
    /// ステージをリトライする
    /// </summary>
    public sealed class RetryStage : YamlSchemaBakedClassGenerator.BakedBaseOuter<RetryStage>
    {
        
        /// <summary>
        /// Keeps the decoded object for the lazy getters.
        /// </summary>
        public RetryStage(object yaml) : base(yaml)
        {
        }
        

        public System.String Debug
        {
            // Null when "debug" is absent.
            get { return !this.AsMapAny.ContainsKey("debug") ? default(System.String) : this.asMapString("debug"); }
        }
        
        public System.Nullable<System.Int64> ExpireAt
        {
            // An absent key gives null; 0 stays 0.
            get { return this.AsMapAny.ContainsKey("expire_at") ? (System.Nullable<System.Int64>)this.asMapInteger("expire_at") : default(System.Nullable<System.Int64>); }
        }
        
        public System.Nullable<System.Int64> ReqId
        {
            // Optional request id.
            get { return this.AsMapAny.ContainsKey("req_id") ? (System.Nullable<System.Int64>)this.asMapInteger("req_id") : default(System.Nullable<System.Int64>); }
        }
        
        /// <summary>
        /// ステージリトライ結果
        /// </summary>
        public ResultType Result
        {
            // Requires the "result" key; a null value gives null.
            get { object yaml; return (yaml = this.AsMapAny["result"]) == null ? null : new ResultType(yaml); }
        }
        

        public System.Int64 ResultCode
        {
            // Mandatory, with no guard.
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
                // Absence gives null; a present null value is still passed to the constructor.
                get { return !this.AsMapAny.ContainsKey("detail") ? null : new DetailType(this.AsMapAny["detail"]); }
            }


            public System.Int64 Status
            {
                // Mandatory status.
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
                /// ドロップ計画
                /// </summary>
            
                public System.Collections.Generic.IList<CommonDropElementType> DropPlan
                {
                    // Unguarded, so "drop_plan" must exist. Each read returns a new list, keeping
                    // null entries as null.
                    get { return System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(this.asMapArrayAny("drop_plan"), i => i == null ? null : new CommonDropElementType(i))); }
                }

            
                /// <summary>
                /// パーフェクトボーナス情報
                /// </summary>
                public CommonPerfectBonusInfo PerfectBonusInfo
                {
                    // Null when the response has no perfect bonus information.
                    get { return !this.AsMapAny.ContainsKey("perfect_bonus_info") ? null : new CommonPerfectBonusInfo(this.AsMapAny["perfect_bonus_info"]); }
                }

                #endregion
            }

            #endregion
        }

        #endregion
    }
}
#pragma warning restore 1591
