/*
 * Gives typed, read-only access to a decoded map reporting a hex release: rewards, frontier,
 * inventory, resource, modified hexes and opened chapters. The outer object exposes envelope
 * fields and Result, whose ResultType exposes Status, an optional Detail and TutorialProgress,
 * with DetailType holding the payload. Each access rereads the map and allocates new wrappers or
 * lists. Guarded keys give null when missing, and directly indexed keys are expected to be
 * present. Warning 1591 (missing XML comment) is off for the file and restored at its end.
 */
#pragma warning disable 1591

namespace WebApi.Decoder.Api.Frontier {
    /// <summary>
    /// 要塞のヘックスを開放する
    /// </summary>
    public sealed class ReleaseHex : YamlSchemaBakedClassGenerator.BakedBaseOuter<ReleaseHex>
    {
        
        /// <summary>
        /// Stores the decoded object; every property below reads from it on demand.
        /// </summary>
        public ReleaseHex(object yaml) : base(yaml)
        {
        }
        

        public System.String Debug
        {
            // Null when the "debug" key is absent.
            get { return !this.AsMapAny.ContainsKey("debug") ? default(System.String) : this.asMapString("debug"); }
        }
        
        public System.Nullable<System.Int64> ExpireAt
        {
            // Nullable so that absence is null while a present 0 stays 0.
            get { return this.AsMapAny.ContainsKey("expire_at") ? (System.Nullable<System.Int64>)this.asMapInteger("expire_at") : default(System.Nullable<System.Int64>); }
        }
        
        public System.Nullable<System.Int64> ReqId
        {
            // Optional request id; null when absent.
            get { return this.AsMapAny.ContainsKey("req_id") ? (System.Nullable<System.Int64>)this.asMapInteger("req_id") : default(System.Nullable<System.Int64>); }
        }
        
        /// <summary>
        /// Releaseリクエスト結果
        /// </summary>
        public ResultType Result
        {
            // The "result" key must be present, since there is no ContainsKey check. A null value
            // gives null; otherwise a fresh ResultType is built on each read.
            get { object yaml; return (yaml = this.AsMapAny["result"]) == null ? null : new ResultType(yaml); }
        }
        

        public System.Int64 ResultCode
        {
            // Mandatory integer; no absence handling.
            get { return this.asMapInteger("result_code"); }
        }
        

        public System.Int64 ServerTime
        {
            // Mandatory like ResultCode.
            get { return this.asMapInteger("server_time"); }
        }
        

        public System.String SessionId
        {
            get { return !this.AsMapAny.ContainsKey("session_id") ? default(System.String) : this.asMapString("session_id"); }
        }

        #region generated

        /// <summary>
        /// Wraps the "result" object of the release response.
        /// </summary>
        public sealed class ResultType : JsonSchemaBakedClassGenerator.BakedBase
        {
            public ResultType(object yaml) : base(yaml)
            {
            }

            
            public DetailType Detail
            {
                // Absence gives null, but a present null value is still handed to the DetailType
                // constructor.
                get { return !this.AsMapAny.ContainsKey("detail") ? null : new DetailType(this.AsMapAny["detail"]); }
            }


            public System.Int64 Status
            {
                get { return this.asMapInteger("status"); }
            }

            
            /// <summary>
            /// 関連するチュートリアル進行状態
            /// </summary>
            public CommonTutorialProgressType TutorialProgress
            {
                // Optional tutorial progress; null when absent.
                get { return !this.AsMapAny.ContainsKey("tutorial_progress") ? null : new CommonTutorialProgressType(this.AsMapAny["tutorial_progress"]); }
            }

            #region generated

            public sealed class DetailType : JsonSchemaBakedClassGenerator.BakedBase
            {
                /// <summary>
                /// Holds the release payload; each list property builds a new List per read.
                /// </summary>
                public DetailType(object yaml) : base(yaml)
                {
                }

                #region non generated

                /// <summary>
                /// 解放成功報酬
                /// </summary>
            
                public System.Collections.Generic.IList<CommonRewardType> ClearRewards
                {
                    // Guarded here, unlike the OccupyHex detail, so an absent "clear_rewards"
                    // gives null rather than relying on the key existing.
                    get { return !this.AsMapAny.ContainsKey("clear_rewards") ? null : System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(this.asMapArrayAny("clear_rewards"), i => i == null ? null : new CommonRewardType(i))); }
                }

            
                /// <summary>
                /// 要塞
                /// </summary>
                public CommonFrontierType Frontier
                {
                    // Required; only an explicit null value gives null.
                    get { object yaml; return (yaml = this.AsMapAny["frontier"]) == null ? null : new CommonFrontierType(yaml); }
                }

            
                /// <summary>
                /// インベントリ
                /// </summary>
                public CommonInventoryType Inventory
                {
                    get { object yaml; return (yaml = this.AsMapAny["inventory"]) == null ? null : new CommonInventoryType(yaml); }
                }

            
                /// <summary>
                /// マップ解放成功報酬
                /// </summary>
                public System.Collections.Generic.IList<CommonRewardType> MapClearRewards
                {
                    // Null when absent; otherwise nulls in the array stay null and other items
                    // become CommonRewardType.
                    get { return !this.AsMapAny.ContainsKey("map_clear_rewards") ? null : System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(this.asMapArrayAny("map_clear_rewards"), i => i == null ? null : new CommonRewardType(i))); }
                }

            
                /// <summary>
                /// マップ完全解放成功報酬
                /// </summary>
                public System.Collections.Generic.IList<CommonRewardType> MapCompleteRewards
                {
                    // Same shape as MapClearRewards: a null list means the key was missing.
                    get { return !this.AsMapAny.ContainsKey("map_complete_rewards") ? null : System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(this.asMapArrayAny("map_complete_rewards"), i => i == null ? null : new CommonRewardType(i))); }
                }

            
                /// <summary>
                /// 更新された要塞のヘックス
                /// </summary>
                public System.Collections.Generic.IList<CommonFrontierHexType> ModifiedHexes
                {
                    // Unguarded, so "modified_hexes" must be present; a new list is built on each
                    // access.
                    get { return System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(this.asMapArrayAny("modified_hexes"), i => i == null ? null : new CommonFrontierHexType(i))); }
                }

            
                /// <summary>
                /// 開放されたチャプター
                /// </summary>
                public System.Collections.Generic.IList<System.String> OpenChapterIds
                {
                    // Null when absent, which is distinct from an empty list.
                    get { return !this.AsMapAny.ContainsKey("open_chapter_ids") ? null : this.asMapArrayString("open_chapter_ids"); }
                }

            
                /// <summary>
                /// リソース
                /// </summary>
                public CommonResourceType Resource
                {
                    // Required key; an explicit null gives null.
                    get { object yaml; return (yaml = this.AsMapAny["resource"]) == null ? null : new CommonResourceType(yaml); }
                }

                #endregion
            }

            #endregion
        }

        #endregion
    }
}
#pragma warning restore 1591
