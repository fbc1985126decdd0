/*
 * Presents a decoded map as typed, read-only objects. It has top-level getters like the stage
 * classes, then a result node holding resource snapshots before and after, mission lists, received
 * and failed rewards, and an optional inventory. AfterType and BeforeType share three keys;
 * FailedRewardsType and RewardsType are small entries that each carry a mission number. Every
 * access rereads the map and builds new wrappers and lists.
 */
using System.Collections.Generic;
using System.Linq;

namespace WebApi.Decoder.Api.Offerboard
{
    public sealed class EndMissions
    : YamlSchemaBakedClassGenerator.BakedBaseOuter<EndMissions>
    {
        public EndMissions(object yaml) : base(yaml)
        {
        }

        static EndMissions()
        {
        }


        public string Debug
        {
            get
            {
                return AsMapAny.ContainsKey("debug")
                    ? asMapString("debug")
                    : (string)null;
            }
        }

        /// <summary>
        /// Nullable like ReqId; a missing "expire_at" gives null.
        /// </summary>
        public long? ExpireAt
        {
            get
            {
                return AsMapAny.ContainsKey("expire_at")
                    ? (long?)asMapInteger("expire_at")
                    : null;
            }
        }

        public long? ReqId
        {
            get
            {
                return AsMapAny.ContainsKey("req_id")
                    ? (long?)asMapInteger("req_id")
                    : null;
            }
        }

        public ResultType Result
        {
            get
            {
                // No key test; a "result" entry whose value is null is the one case that returns
                // null.
                var v = AsMapAny["result"];

                return v != null
                    ? new ResultType(v)
                    : null;
            }
        }

        /// <summary>
        /// Required integers, read as plain long without a key check.
        /// </summary>
        public long ResultCode
        {
            get { return asMapInteger("result_code"); }
        }

        public long ServerTime
        {
            get { return asMapInteger("server_time"); }
        }

        public string SessionId
        {
            get
            {
                return AsMapAny.ContainsKey("session_id")
                    ? asMapString("session_id")
                    : (string)null;
            }
        }

        /// <summary>
        /// Inventory and Rewards are the only members here guarded by ContainsKey; the rest read
        /// their keys directly.
        /// </summary>
        public sealed class ResultType : JsonSchemaBakedClassGenerator.BakedBase
        {
            public ResultType(object yaml) : base(yaml)
            {
            }

            public AfterType After
            {
                get
                {
                    // After and Before each build a fresh wrapper per call; a present null value
                    // gives null.
                    var v = AsMapAny["after"];

                    return v != null
                        ? new AfterType(v)
                        : null;
                }
            }

            public BeforeType Before
            {
                get
                {
                    var v = AsMapAny["before"];

                    return v != null
                        ? new BeforeType(v)
                        : null;
                }
            }

            public IList<FailedRewardsType> FailedRewards
            {
                get
                {
                    // Null entries in "failed_rewards" become null items, so code iterating the
                    // list must check each one. For [x, null], the list has two items and the
                    // second is null.
                    return asMapArrayAny("failed_rewards")
                        .Select(i => i != null ? new FailedRewardsType(i) : null)
                        .ToList();
                }
            }

            public CommonInventoryType Inventory
            {
                get
                {
                    // An absent key gives null; a present key always gives a wrapper, even over a
                    // null value.
                    return AsMapAny.ContainsKey("inventory")
                        ? new CommonInventoryType(AsMapAny["inventory"])
                        : null;
                }
            }

            public IList<CommonOfferboardMissionType> Missions
            {
                get
                {
                    // Missions uses the same CommonOfferboardMissionType as EndStage's
                    // InventoryType.Offerboards.
                    return asMapArrayAny("missions")
                        .Select(i => i != null ? new CommonOfferboardMissionType(i) : null)
                        .ToList();
                }
            }

            public IList<CommonMissionRewardType> ReceivedRewards
            {
                get
                {
                    // ReceivedRewards and FailedRewards are separate arrays; nothing here matches
                    // them to each other or to Missions.
                    return asMapArrayAny("received_rewards")
                        .Select(i => i != null ? new CommonMissionRewardType(i) : null)
                        .ToList();
                }
            }

            public IList<RewardsType> Rewards
            {
                get
                {
                    // Optional: a missing "rewards" key yields null, not an empty list, so callers
                    // must null-check before iterating.
                    return AsMapAny.ContainsKey("rewards")
                        ? asMapArrayAny("rewards")
                            .Select(i => i != null ? new RewardsType(i) : null)
                            .ToList()
                        : null;
                }
            }

            /// <summary>
            /// Same three keys as BeforeType with the same wrapper types, which makes
            /// After.Resource and Before.Resource directly comparable.
            /// </summary>
            public sealed class AfterType : JsonSchemaBakedClassGenerator.BakedBase
            {
                public AfterType(object yaml) : base(yaml)
                {
                }

                public CommonMaxResourceType MaxResource
                {
                    get
                    {
                        var v = AsMapAny["max_resource"];

                        return v != null
                            ? new CommonMaxResourceType(v)
                            : null;
                    }
                }

                public CommonProfileType Profile
                {
                    get
                    {
                        var v = AsMapAny["profile"];

                        return v != null
                            ? new CommonProfileType(v)
                            : null;
                    }
                }

                public CommonResourceType Resource
                {
                    get
                    {
                        var v = AsMapAny["resource"];

                        return v != null
                            ? new CommonResourceType(v)
                            : null;
                    }
                }
            }

            /// <summary>
            /// Mirror of AfterType; keep the two in step when adding keys.
            /// </summary>
            public sealed class BeforeType : JsonSchemaBakedClassGenerator.BakedBase
            {
                public BeforeType(object yaml) : base(yaml)
                {
                }

                public CommonMaxResourceType MaxResource
                {
                    get
                    {
                        var v = AsMapAny["max_resource"];

                        return v != null
                            ? new CommonMaxResourceType(v)
                            : null;
                    }
                }

                public CommonProfileType Profile
                {
                    get
                    {
                        var v = AsMapAny["profile"];

                        return v != null
                            ? new CommonProfileType(v)
                            : null;
                    }
                }

                public CommonResourceType Resource
                {
                    get
                    {
                        var v = AsMapAny["resource"];

                        return v != null
                            ? new CommonResourceType(v)
                            : null;
                    }
                }
            }

            /// <summary>
            /// One entry of "failed_rewards": a mission number and a reason code, both required
            /// integers. This code gives the reason no meaning.
            /// </summary>
            public sealed class FailedRewardsType : JsonSchemaBakedClassGenerator.BakedBase
            {
                public FailedRewardsType(object yaml) : base(yaml)
                {
                }

                public long MissionNumber
                {
                    get { return asMapInteger("mission_number"); }
                }

                public long Reason
                {
                    get { return asMapInteger("reason"); }
                }
            }

            /// <summary>
            /// One entry of "rewards": four required integers, each read with asMapInteger and no
            /// key check. A missing field is handled by that helper rather than defaulting to 0
            /// here.
            /// </summary>
            public sealed class RewardsType : JsonSchemaBakedClassGenerator.BakedBase
            {
                public RewardsType(object yaml) : base(yaml)
                {
                }

                public long Energy
                {
                    get { return asMapInteger("energy"); }
                }

                public long Gold
                {
                    get { return asMapInteger("gold"); }
                }

                public long MissionNumber
                {
                    get { return asMapInteger("mission_number"); }
                }

                public long UserExp
                {
                    get { return asMapInteger("user_exp"); }
                }
            }
        }
    }
}
