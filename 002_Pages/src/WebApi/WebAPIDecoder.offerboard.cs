/*
 * Wraps the decoded responses of two mission-board calls, one that lists missions and one that
 * claims them, as read-only typed views. Each outer class passes the parsed response object to its
 * base, and every getter reads it back through AsMapAny. Nothing is cached, so each read of a
 * nested or list property builds new wrapper objects. Optional envelope fields (debug, expire_at,
 * req_id, session_id) are checked with ContainsKey and return null when absent, while result_code
 * and server_time are read with no check. The claim response nests before and after snapshots,
 * failed and received rewards, inventory and the updated mission list.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
namespace WebApi
{
    namespace Decoder
    {
        namespace Api
        {
            namespace Offerboard
            {
                /// <summary>
                /// ミッションリスト取得
                /// </summary>
                public sealed class GetMissions : YamlSchemaBakedClassGenerator.BakedBaseOuter<GetMissions>
                {
                    /// <summary>
                    /// Stores nothing itself: the base keeps the parsed object, and every getter
                    /// below looks up its keys in it through AsMapAny.
                    /// </summary>
                    public GetMissions(object yaml) : base(yaml)
                    {
                    }

                    /// <summary>
                    /// Empty static constructor, so no type-level state is set up before first use.
                    /// </summary>
                    static GetMissions()
                    {
                    }

                    public string Debug
                    {
                        // The key is tested first so a missing debug entry returns null and never
                        // reaches asMapString.
                        get { return AsMapAny.ContainsKey("debug") ? asMapString("debug") : null; }
                    }

                    public long? ExpireAt
                    {
                        // The cast to long? lets both branches of the conditional share one type.
                        // With expire_at absent the property is null; with expire_at: 120 it is
                        // 120.
                        get { return AsMapAny.ContainsKey("expire_at") ? (long?)asMapInteger("expire_at") : null; }
                    }

                    public long? ReqId
                    {
                        // Uses the same presence-checked pattern as ExpireAt: a missing req_id
                        // gives null, and a present one gives its integer.
                        get { return AsMapAny.ContainsKey("req_id") ? (long?)asMapInteger("req_id") : null; }
                    }

                    public ResultType Result
                    {
                        // Reads result through the indexer with no ContainsKey test, so a missing
                        // key behaves however AsMapAny's indexer behaves. A present but null value
                        // gives null, and any other value gives a new ResultType on every read.
                        get { var e = AsMapAny["result"]; return (e == null) ? null : new ResultType(e); }
                    }

                    public long ResultCode
                    {
                        // Unlike the optional fields above, this is neither nullable nor
                        // presence-tested, so the response is treated as always carrying
                        // result_code.
                        get { return asMapInteger("result_code"); }
                    }

                    public long ServerTime
                    {
                        get { return asMapInteger("server_time"); }
                    }

                    public string SessionId
                    {
                        get { return AsMapAny.ContainsKey("session_id") ? asMapString("session_id") : null; }
                    }

                    /// <summary>
                    /// Typed view over the listing call's result object, which exposes only the
                    /// missions array.
                    /// </summary>
                    public sealed class ResultType : JsonSchemaBakedClassGenerator.BakedBase
                    {
                        public ResultType(object yaml) : base(yaml)
                        {
                        }

                        public IList<CommonOfferboardMissionType> Missions
                        {
                            // Each read walks the missions array again and returns a new list, and
                            // null entries stay in place. For example, [m1, null, m3] gives a
                            // three-item list with null at index 1. Keep the list if you iterate
                            // it more than once.
                            get { return asMapArrayAny("missions").Select(i => (i == null) ? null : new CommonOfferboardMissionType(i)).ToList(); }
                        }
                    }
                }
                /// <summary>
                /// ミッション受取
                /// </summary>
                public sealed class ReceiveMissions : YamlSchemaBakedClassGenerator.BakedBaseOuter<ReceiveMissions>
                {
                    /// <summary>
                    /// Same envelope as GetMissions; only the nested ResultType differs.
                    /// </summary>
                    public ReceiveMissions(object yaml) : base(yaml)
                    {
                    }

                    static ReceiveMissions()
                    {
                    }

                    public string Debug
                    {
                        get { return AsMapAny.ContainsKey("debug") ? asMapString("debug") : null; }
                    }

                    public long? ExpireAt
                    {
                        get { return AsMapAny.ContainsKey("expire_at") ? (long?)asMapInteger("expire_at") : null; }
                    }

                    public long? ReqId
                    {
                        get { return AsMapAny.ContainsKey("req_id") ? (long?)asMapInteger("req_id") : null; }
                    }

                    public ResultType Result
                    {
                        // Each access builds a new ResultType, so comparisons by reference between
                        // two reads of Result fail.
                        get { var e = AsMapAny["result"]; return (e == null) ? null : new ResultType(e); }
                    }

                    /// <summary>
                    /// 結果コード
                    /// 1         ……成功
                    /// 0 より小さい……失敗
                    /// </summary>
                    public long ResultCode
                    {
                        // Decide success with an equality test against 1. A code of 0 matches
                        // neither listed case, so a test such as >= 0 would wrongly treat it as
                        // success.
                        get { return asMapInteger("result_code"); }
                    }

                    public long ServerTime
                    {
                        get { return asMapInteger("server_time"); }
                    }

                    public string SessionId
                    {
                        get { return AsMapAny.ContainsKey("session_id") ? asMapString("session_id") : null; }
                    }

                    /// <summary>
                    /// 成功=>1 の時
                    /// </summary>
                    public sealed class ResultType : JsonSchemaBakedClassGenerator.BakedBase
                    {
                        public ResultType(object yaml) : base(yaml)
                        {
                        }

                        /// <summary>
                        /// リソース増減前
                        /// </summary>
                        public BeforeType Before
                        {
                            // Before and After expose the same three fields (MaxResource, Profile,
                            // Resource), so a caller can pair them up field by field.
                            get { var e = AsMapAny["before"]; return (e == null) ? null : new BeforeType(e); }
                        }

                        /// <summary>
                        /// 配布されなかった報酬
                        /// </summary>
                        public IList<FailedRewardsType> FailedRewards
                        {
                            // Rebuilt from failed_rewards on each access. Each element becomes a
                            // FailedRewardsType that carries a mission number and a numeric
                            // reason.
                            get { return asMapArrayAny("failed_rewards").Select(i => (i == null) ? null : new FailedRewardsType(i)).ToList(); }
                        }

                        /// <summary>
                        /// インベントリ（仕様書「共通データ型インベントリ」参照、インベントリに増減があったもののみ記載）
                        /// </summary>
                        public CommonInventoryType Inventory
                        {
                            // A null value under inventory gives null, and any other value is
                            // wrapped anew on each read.
                            get { var e = AsMapAny["inventory"]; return (e == null) ? null : new CommonInventoryType(e); }
                        }

                        /// <summary>
                        /// 進行中・未受領ミッション（配布された報酬に限らず、更新後のミッション一覧を返却）
                        /// </summary>
                        public IList<CommonOfferboardMissionType> Missions
                        {
                            // Elements have the same CommonOfferboardMissionType as
                            // GetMissions.ResultType.Missions, so a list kept from the listing
                            // call can be swapped for this one.
                            get { return asMapArrayAny("missions").Select(i => (i == null) ? null : new CommonOfferboardMissionType(i)).ToList(); }
                        }

                        /// <summary>
                        /// リソース増減後（リソースに増減があったもののみ記載）
                        /// </summary>
                        public AfterType After
                        {
                            // A null here or in one of its sub-objects means the getter found
                            // null, not a zero amount, so do not read it as a reset to zero.
                            get { var e = AsMapAny["after"]; return (e == null) ? null : new AfterType(e); }
                        }

                        /// <summary>
                        /// 受け取った報酬
                        /// </summary>
                        public IList<CommonMissionRewardType> ReceivedRewards
                        {
                            // Mapped from received_rewards on every read; null array elements stay
                            // as null entries in the returned list.
                            get { return asMapArrayAny("received_rewards").Select(i => (i == null) ? null : new CommonMissionRewardType(i)).ToList(); }
                        }

                        /// <summary>
                        /// Snapshot after the claim. Each of its three getters wraps its sub-object
                        /// only when the stored value is non-null.
                        /// </summary>
                        public sealed class AfterType : JsonSchemaBakedClassGenerator.BakedBase
                        {
                            public AfterType(object yaml) : base(yaml)
                            {
                            }

                            public CommonMaxResourceType MaxResource
                            {
                                get { var e = AsMapAny["max_resource"]; return (e == null) ? null : new CommonMaxResourceType(e); }
                            }

                            public CommonProfileType Profile
                            {
                                get { var e = AsMapAny["profile"]; return (e == null) ? null : new CommonProfileType(e); }
                            }

                            public CommonResourceType Resource
                            {
                                get { var e = AsMapAny["resource"]; return (e == null) ? null : new CommonResourceType(e); }
                            }
                        }

                        /// <summary>
                        /// Mirrors AfterType over the before key, so the same comparison code can
                        /// walk both snapshots.
                        /// </summary>
                        public sealed class BeforeType : JsonSchemaBakedClassGenerator.BakedBase
                        {
                            public BeforeType(object yaml) : base(yaml)
                            {
                            }

                            public CommonMaxResourceType MaxResource
                            {
                                get { var e = AsMapAny["max_resource"]; return (e == null) ? null : new CommonMaxResourceType(e); }
                            }

                            public CommonProfileType Profile
                            {
                                get { var e = AsMapAny["profile"]; return (e == null) ? null : new CommonProfileType(e); }
                            }

                            public CommonResourceType Resource
                            {
                                get { var e = AsMapAny["resource"]; return (e == null) ? null : new CommonResourceType(e); }
                            }
                        }

                        /// <summary>
                        /// One entry for a reward that was not granted, read from one element of
                        /// failed_rewards.
                        /// </summary>
                        public sealed class FailedRewardsType : JsonSchemaBakedClassGenerator.BakedBase
                        {
                            public FailedRewardsType(object yaml) : base(yaml)
                            {
                            }

                            /// <summary>
                            /// ミッションNo.
                            /// </summary>
                            public long MissionNumber
                            {
                                get { return asMapInteger("mission_number"); }
                            }

                            /// <summary>
                            /// Returned as a raw long with no mapping in this type, so callers must
                            /// interpret the code themselves.
                            /// </summary>
                            public long Reason
                            {
                                get { return asMapInteger("reason"); }
                            }
                        }
                    }
                }
            }
        }
    }
}
