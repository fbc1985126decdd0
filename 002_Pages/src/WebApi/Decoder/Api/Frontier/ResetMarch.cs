/*
 * Gives typed, read-only access to a decoded map describing a reset march: the frontier, every hex
 * on the map, and the march. Unlike the other envelopes here, ResultType reads "detail" by direct
 * index, so the detail is expected in every response, and there is no tutorial progress field.
 * DetailType reads all three of its keys without ContainsKey guards. Wrappers and lists are
 * rebuilt on each property read.
 */
#pragma warning disable 1591

namespace WebApi.Decoder.Api.Frontier {
    /// <summary>
    /// 続けて攻略可能なヘックスをリセットする
    /// </summary>
    public sealed class ResetMarch : YamlSchemaBakedClassGenerator.BakedBaseOuter<ResetMarch>
    {
        
        /// <summary>
        /// Keeps the decoded object for the lazy getters below.
        /// </summary>
        public ResetMarch(object yaml) : base(yaml)
        {
        }
        

        public System.String Debug
        {
            // Null when "debug" is absent.
            get { return !this.AsMapAny.ContainsKey("debug") ? default(System.String) : this.asMapString("debug"); }
        }
        
        public System.Nullable<System.Int64> ExpireAt
        {
            // An absent key gives null; 0 is kept as 0.
            get { return this.AsMapAny.ContainsKey("expire_at") ? (System.Nullable<System.Int64>)this.asMapInteger("expire_at") : default(System.Nullable<System.Int64>); }
        }
        
        public System.Nullable<System.Int64> ReqId
        {
            // Optional request id.
            get { return this.AsMapAny.ContainsKey("req_id") ? (System.Nullable<System.Int64>)this.asMapInteger("req_id") : default(System.Nullable<System.Int64>); }
        }
        
        /// <summary>
        /// ResetMarchリクエスト結果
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
                // Direct index: "detail" must be present, and an explicit null value gives null,
                // unlike the ContainsKey-guarded Detail getters elsewhere.
                get { object yaml; return (yaml = this.AsMapAny["detail"]) == null ? null : new DetailType(yaml); }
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
                /// フロンティア
                /// </summary>
            
                public CommonFrontierType Frontier
                {
                    // Required; only an explicit null gives null.
                    get { object yaml; return (yaml = this.AsMapAny["frontier"]) == null ? null : new CommonFrontierType(yaml); }
                }

            
                /// <summary>
                /// マップに存在するヘクス
                /// </summary>
                public System.Collections.Generic.IList<CommonFrontierHexType> Hexes
                {
                    // The full hex set, not just changed hexes. Each read builds a new list with
                    // null entries preserved.
                    get { return System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(this.asMapArrayAny("hexes"), i => i == null ? null : new CommonFrontierHexType(i))); }
                }

            
                /// <summary>
                /// マーチ
                /// </summary>
                public CommonMarchType March
                {
                    // Required here, whereas in OccupyHex the march is optional.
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
