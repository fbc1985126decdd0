/*
 * Gives typed, read-only access to a decoded map describing a claimed accumulated bonus: the bonus
 * state, inventory, resource and received rewards. Data goes from the envelope through Result to
 * ResultType and then through an optional Detail to DetailType. In DetailType, every key is read
 * without a ContainsKey guard, so each of the four is expected when a detail is present. Each read
 * builds new wrapper objects.
 */
#pragma warning disable 1591

namespace WebApi.Decoder.Api.Frontier {
    /// <summary>
    /// 累積ボーナスを受け取る
    /// </summary>
    public sealed class ResolveAccumBonus : YamlSchemaBakedClassGenerator.BakedBaseOuter<ResolveAccumBonus>
    {
        
        /// <summary>
        /// Stores the decoded object; no parsing happens until a property is read.
        /// </summary>
        public ResolveAccumBonus(object yaml) : base(yaml)
        {
        }
        

        public System.String Debug
        {
            // Null when "debug" is absent.
            get { return !this.AsMapAny.ContainsKey("debug") ? default(System.String) : this.asMapString("debug"); }
        }
        
        public System.Nullable<System.Int64> ExpireAt
        {
            // Nullable so absence (null) differs from 0.
            get { return this.AsMapAny.ContainsKey("expire_at") ? (System.Nullable<System.Int64>)this.asMapInteger("expire_at") : default(System.Nullable<System.Int64>); }
        }
        
        public System.Nullable<System.Int64> ReqId
        {
            // Optional request id; null when absent.
            get { return this.AsMapAny.ContainsKey("req_id") ? (System.Nullable<System.Int64>)this.asMapInteger("req_id") : default(System.Nullable<System.Int64>); }
        }
        
        /// <summary>
        /// 受取実施結果
        /// </summary>
        public ResultType Result
        {
            // Requires the "result" key; a null value gives null.
            get { object yaml; return (yaml = this.AsMapAny["result"]) == null ? null : new ResultType(yaml); }
        }
        

        public System.Int64 ResultCode
        {
            // Mandatory, with no absence handling.
            get { return this.asMapInteger("result_code"); }
        }
        

        public System.Int64 ServerTime
        {
            // Mandatory server time.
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
                /// 累積ボーナス
                /// </summary>
            
                public CommonFrontierAccumBonusType AccumBonus
                {
                    // Required here, unlike the guarded AccumBonus in OccupyHex; an explicit null
                    // gives null.
                    get { object yaml; return (yaml = this.AsMapAny["accum_bonus"]) == null ? null : new CommonFrontierAccumBonusType(yaml); }
                }

            
                /// <summary>
                /// インベントリ
                /// </summary>
                public CommonInventoryType Inventory
                {
                    // Required; wrapped anew on every read.
                    get { object yaml; return (yaml = this.AsMapAny["inventory"]) == null ? null : new CommonInventoryType(yaml); }
                }

            
                /// <summary>
                /// リソース
                /// </summary>
                public CommonResourceType Resource
                {
                    // Required; an explicit null gives null.
                    get { object yaml; return (yaml = this.AsMapAny["resource"]) == null ? null : new CommonResourceType(yaml); }
                }

            
                /// <summary>
                /// 受取報酬
                /// </summary>
                public System.Collections.Generic.IList<CommonRewardType> Rewards
                {
                    // Unguarded, so "rewards" must be present. Null entries stay null and others
                    // become CommonRewardType in a new list each call.
                    get { return System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(this.asMapArrayAny("rewards"), i => i == null ? null : new CommonRewardType(i))); }
                }

                #endregion
            }

            #endregion
        }

        #endregion
    }
}
#pragma warning restore 1591
