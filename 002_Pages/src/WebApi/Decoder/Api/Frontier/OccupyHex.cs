/*
 * Gives typed, read-only access to a decoded map whose nested "result" and "detail" objects carry
 * the outcome of occupying a hex: rewards, frontier, inventory, resource, march, map item drops
 * and the changed hexes. Data flows from the outer object through Result to ResultType and then
 * through Detail to DetailType, which hands sub-objects to the Common* wrappers. Each getter reads
 * its key when it is called and builds new wrappers or lists, so nothing is cached. Keys guarded
 * by ContainsKey are optional and give null when absent, while keys read by direct indexing are
 * expected to be present. Warning 1591 (missing XML comment) is off for the file and restored at
 * its end.
 */
#pragma warning disable 1591

namespace WebApi.Decoder.Api.Frontier {
    /// <summary>
    /// 要塞のヘックスを占領する
    /// </summary>
    public sealed class OccupyHex : YamlSchemaBakedClassGenerator.BakedBaseOuter<OccupyHex>
    {
        
        /// <summary>
        /// Keeps the raw decoded object in the base class; the properties below read from it lazily
        /// and do no validation here.
        /// </summary>
        public OccupyHex(object yaml) : base(yaml)
        {
        }
        

        public System.String Debug
        {
            // An absent "debug" key gives null rather than an empty string, so callers must
            // null-check before use.
            get { return !this.AsMapAny.ContainsKey("debug") ? default(System.String) : this.asMapString("debug"); }
        }
        
        public System.Nullable<System.Int64> ExpireAt
        {
            // Nullable so that an absent key can be told apart from a real zero: with no
            // "expire_at" key the result is null, and "expire_at: 0" gives 0.
            get { return this.AsMapAny.ContainsKey("expire_at") ? (System.Nullable<System.Int64>)this.asMapInteger("expire_at") : default(System.Nullable<System.Int64>); }
        }
        
        public System.Nullable<System.Int64> ReqId
        {
            // Same optional pattern as ExpireAt; null means the response carried no request id.
            get { return this.AsMapAny.ContainsKey("req_id") ? (System.Nullable<System.Int64>)this.asMapInteger("req_id") : default(System.Nullable<System.Int64>); }
        }
        
        /// <summary>
        /// 占領実施結果
        /// </summary>
        public ResultType Result
        {
            // Indexed without a ContainsKey check, so the "result" key must exist. An explicit
            // null value maps to null, and any other value is wrapped in a new ResultType on every
            // read, so cache it in a local for repeated use.
            get { object yaml; return (yaml = this.AsMapAny["result"]) == null ? null : new ResultType(yaml); }
        }
        

        public System.Int64 ResultCode
        {
            // Not nullable and not guarded, so the key is treated as mandatory; contrast ReqId,
            // which tolerates absence.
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

        /// <summary>
        /// Wraps the object stored under "result"; only Status is read unguarded.
        /// </summary>
        public sealed class ResultType : JsonSchemaBakedClassGenerator.BakedBase
        {
            public ResultType(object yaml) : base(yaml)
            {
            }

            
            public DetailType Detail
            {
                // Absence gives null, but a key that is present with a null value is still passed
                // to the DetailType constructor instead of being mapped to null.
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
                // Optional; null when the response reports no tutorial progress change.
                get { return !this.AsMapAny.ContainsKey("tutorial_progress") ? null : new CommonTutorialProgressType(this.AsMapAny["tutorial_progress"]); }
            }

            #region generated

            /// <summary>
            /// Wraps the "detail" object. Lists and optional sub-objects are rebuilt on every read.
            /// </summary>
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
                    // Optional; null when "accum_bonus" is absent.
                    get { return !this.AsMapAny.ContainsKey("accum_bonus") ? null : new CommonFrontierAccumBonusType(this.AsMapAny["accum_bonus"]); }
                }

            
                /// <summary>
                /// ヘックスクリア報酬
                /// </summary>
                public System.Collections.Generic.IList<CommonRewardType> ClearRewards
                {
                    // Unlike MapClearRewards, this key has no ContainsKey guard, so
                    // "clear_rewards" is expected to be present. Each read builds a new List in
                    // which null entries stay null and other entries are wrapped; for example, two
                    // items where the second is null give a two-element list whose second slot is
                    // null.
                    get { return System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(this.asMapArrayAny("clear_rewards"), i => i == null ? null : new CommonRewardType(i))); }
                }

            
                /// <summary>
                /// 要塞
                /// </summary>
                public CommonFrontierType Frontier
                {
                    // Required key; only an explicit null value gives null.
                    get { object yaml; return (yaml = this.AsMapAny["frontier"]) == null ? null : new CommonFrontierType(yaml); }
                }

            
                /// <summary>
                /// インベントリ
                /// </summary>
                public CommonInventoryType Inventory
                {
                    // Required like Frontier; the inventory snapshot is wrapped in a new object on
                    // each read.
                    get { object yaml; return (yaml = this.AsMapAny["inventory"]) == null ? null : new CommonInventoryType(yaml); }
                }

            
                /// <summary>
                /// マップクリア報酬
                /// </summary>
                public System.Collections.Generic.IList<CommonRewardType> MapClearRewards
                {
                    // Absence gives a null list, not an empty one, so test for null before
                    // iterating.
                    get { return !this.AsMapAny.ContainsKey("map_clear_rewards") ? null : System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(this.asMapArrayAny("map_clear_rewards"), i => i == null ? null : new CommonRewardType(i))); }
                }

            
                /// <summary>
                /// マップコンプリート報酬
                /// </summary>
                public System.Collections.Generic.IList<CommonRewardType> MapCompleteRewards
                {
                    get { return !this.AsMapAny.ContainsKey("map_complete_rewards") ? null : System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(this.asMapArrayAny("map_complete_rewards"), i => i == null ? null : new CommonRewardType(i))); }
                }

            
                /// <summary>
                /// マップアイテムドロップ
                /// </summary>
                public System.Collections.Generic.IList<System.Int64> MapItems
                {
                    // Returns whatever asMapArrayInteger yields, without the per-element wrapping
                    // that the reward lists use; null when "map_items" is absent.
                    get { return !this.AsMapAny.ContainsKey("map_items") ? null : this.asMapArrayInteger("map_items"); }
                }

            
                /// <summary>
                /// マーチ
                /// </summary>
                public CommonMarchType March
                {
                    // Optional, unlike the direct-index March reads in ResetMarch and SetupMarch.
                    get { return !this.AsMapAny.ContainsKey("march") ? null : new CommonMarchType(this.AsMapAny["march"]); }
                }

            
                /// <summary>
                /// 更新された要塞のヘックス
                /// </summary>
                public System.Collections.Generic.IList<CommonFrontierHexType> ModifiedHexes
                {
                    // No guard, so "modified_hexes" is expected even when no hex changed; null
                    // entries are kept as null.
                    get { return System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(this.asMapArrayAny("modified_hexes"), i => i == null ? null : new CommonFrontierHexType(i))); }
                }

            
                /// <summary>
                /// 開放されたチャプター
                /// </summary>
                public System.Collections.Generic.IList<System.String> OpenChapterIds
                {
                    // Null when the occupation opened no chapter key at all.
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
