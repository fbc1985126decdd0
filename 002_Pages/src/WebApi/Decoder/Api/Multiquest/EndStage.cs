/*
 * Exposes a decoded key/value tree as typed, read-only objects. EndStage reads the top-level
 * fields and passes the "result" node to ResultType, which leads on to DetailType, its Before and
 * After snapshots, and InventoryType. Nothing is cached: each getter looks its snake_case key up
 * in AsMapAny again and wraps the value in a new object, so two reads of one property give two
 * different wrappers over the same node. Keys treated as optional are tested with ContainsKey and
 * give null when absent; the others are read directly and are expected to be present.
 */
using System.Collections.Generic;
using System.Linq;

namespace WebApi.Decoder.Api.Multiquest
{
    /// <summary>
    /// Root of the tree. It passes itself as the type argument of the outer base, while every
    /// nested type derives from the plain JSON-schema base instead.
    /// </summary>
    public sealed class EndStage
    : YamlSchemaBakedClassGenerator.BakedBaseOuter<EndStage>
    {
        /// <summary>
        /// The given object goes straight to the base, which is what the AsMapAny and asMap*
        /// helpers read from; no checks are added here.
        /// </summary>
        public EndStage(object yaml) : base(yaml)
        {
        }

        static EndStage()
        {
        }


        /// <summary>
        /// When "debug" is absent the result is null without calling asMapString. When it is
        /// present, even with a null value, that helper decides what comes back.
        /// </summary>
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
        /// The long? cast lets both branches of the conditional share one type, so a missing
        /// "expire_at" yields null instead of 0; with expire_at set to 42 the getter returns 42.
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

        /// <summary>
        /// Same optional pattern as ExpireAt, which lets callers tell an absent "req_id" from an id
        /// of 0.
        /// </summary>
        public long? ReqId
        {
            get
            {
                return AsMapAny.ContainsKey("req_id")
                    ? (long?)asMapInteger("req_id")
                    : null;
            }
        }

        /// <summary>
        /// Not guarded by ContainsKey: only a "result" key that exists with a null value produces
        /// null here. A new ResultType is built on every call, so comparing two reads by reference
        /// gives false.
        /// </summary>
        public ResultType Result
        {
            get
            {
                var v = AsMapAny["result"];

                return v != null
                    ? new ResultType(v)
                    : null;
            }
        }

        /// <summary>
        /// Read without a key check, so the type is a plain long and a missing "result_code" is
        /// left to asMapInteger; ServerTime below works the same way.
        /// </summary>
        public long ResultCode
        {
            get { return asMapInteger("result_code"); }
        }

        public long ServerTime
        {
            get { return asMapInteger("server_time"); }
        }

        /// <summary>
        /// Optional like Debug: an absent "session_id" gives null.
        /// </summary>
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
        /// Wraps the "result" node. Detail and Inventory may each be null when their keys are
        /// missing, while Status is read unconditionally.
        /// </summary>
        public sealed class ResultType : JsonSchemaBakedClassGenerator.BakedBase
        {
            public ResultType(object yaml) : base(yaml)
            {
            }

            public DetailType Detail
            {
                get
                {
                    // Tests the key, not the value, so a "detail" key present with a null value
                    // still yields a DetailType, built over null.
                    return AsMapAny.ContainsKey("detail")
                        ? new DetailType(AsMapAny["detail"])
                        : null;
                }
            }

            public InventoryType Inventory
            {
                get
                {
                    // Returns this file's own InventoryType, not the CommonInventoryType that
                    // DetailType.Inventory returns, though both come from a key named "inventory"
                    // at different depths.
                    return AsMapAny.ContainsKey("inventory")
                        ? new InventoryType(AsMapAny["inventory"])
                        : null;
                }
            }

            public long Status
            {
                get { return asMapInteger("status"); }
            }

            /// <summary>
            /// Wraps the "detail" node. Its two actress-point lists are optional, its other lists
            /// are read without a guard, and Before and After share one shape.
            /// </summary>
            public sealed class DetailType : JsonSchemaBakedClassGenerator.BakedBase
            {
                public DetailType(object yaml) : base(yaml)
                {
                }

                public IList<CommonRewardIdType> ActressPointRewardIds
                {
                    get
                    {
                        // An absent key gives null rather than an empty list. Each element is
                        // wrapped on its own and null elements stay null, so [a, null, b] becomes
                        // three entries with a null in the middle, and indexes match the source.
                        return AsMapAny.ContainsKey("actress_point_reward_ids")
                            ? asMapArrayAny("actress_point_reward_ids")
                                .Select(i => i != null ? new CommonRewardIdType(i) : null)
                                .ToList()
                            : null;
                    }
                }

                public IList<CommonRewardType> ActressPointRewards
                {
                    get
                    {
                        // Read independently of ActressPointRewardIds; nothing here checks that
                        // the two lists exist together or have equal lengths.
                        return AsMapAny.ContainsKey("actress_point_rewards")
                            ? asMapArrayAny("actress_point_rewards")
                                .Select(i => i != null ? new CommonRewardType(i) : null)
                                .ToList()
                            : null;
                    }
                }

                public AfterType After
                {
                    get
                    {
                        // A direct read with a null test on the value; BasicRewards, Before and
                        // Inventory below follow the same pattern.
                        var v = AsMapAny["after"];

                        return v != null
                            ? new AfterType(v)
                            : null;
                    }
                }

                public CommonEndStageBasicRewardsType BasicRewards
                {
                    get
                    {
                        var v = AsMapAny["basic_rewards"];

                        return v != null
                            ? new CommonEndStageBasicRewardsType(v)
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

                /// <summary>
                /// Unlike the actress-point lists, there is no ContainsKey guard. ToList builds a
                /// fresh List on each call, so adding or removing entries in it leaves the map
                /// unchanged.
                /// </summary>
                public IList<CommonRewardType> ClearRewards
                {
                    get
                    {
                        return asMapArrayAny("clear_rewards")
                            .Select(i => i != null ? new CommonRewardType(i) : null)
                            .ToList();
                    }
                }

                public CommonInventoryType Inventory
                {
                    get
                    {
                        var v = AsMapAny["inventory"];

                        return v != null
                            ? new CommonInventoryType(v)
                            : null;
                    }
                }

                /// <summary>
                /// A required flag read through asMapBoolean. A missing key is not turned into
                /// false here but left to that helper, and IsWin below is read the same way.
                /// </summary>
                public bool IsContribute
                {
                    get { return asMapBoolean("is_contribute"); }
                }

                public bool IsWin
                {
                    get { return asMapBoolean("is_win"); }
                }

                /// <summary>
                /// Same element type and null handling as StartStage's DetailType.ModifiedSections.
                /// </summary>
                public IList<CommonQuestSectionType> ModifiedSections
                {
                    get
                    {
                        return asMapArrayAny("modified_sections")
                            .Select(i => i != null ? new CommonQuestSectionType(i) : null)
                            .ToList();
                    }
                }

                public IList<CommonTreasureType> Treasures
                {
                    get
                    {
                        // Order and null entries of the "treasures" array carry over one for one.
                        return asMapArrayAny("treasures")
                            .Select(i => i != null ? new CommonTreasureType(i) : null)
                            .ToList();
                    }
                }

                /// <summary>
                /// Exposes the same six keys and wrapper types as BeforeType, so the two can be
                /// compared property by property, for example After.Resource against
                /// Before.Resource.
                /// </summary>
                public sealed class AfterType : JsonSchemaBakedClassGenerator.BakedBase
                {
                    public AfterType(object yaml) : base(yaml)
                    {
                    }

                    public IList<CommonActressType> Actresses
                    {
                        get
                        {
                            // Unguarded list; a null entry in "actresses" becomes a null item
                            // rather than being skipped.
                            return asMapArrayAny("actresses")
                                .Select(i => i != null ? new CommonActressType(i) : null)
                                .ToList();
                        }
                    }

                    public CommonCapacitiesType Capacities
                    {
                        get
                        {
                            // Capacities, MaxResource, Profile and Resource each return null only
                            // for a present key holding null.
                            var v = AsMapAny["capacities"];

                            return v != null
                                ? new CommonCapacitiesType(v)
                                : null;
                        }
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

                    public IList<CommonUnitV2Type> Units
                    {
                        get
                        {
                            return asMapArrayAny("units")
                                .Select(i => i != null ? new CommonUnitV2Type(i) : null)
                                .ToList();
                        }
                    }
                }

                /// <summary>
                /// Mirror of AfterType with identical keys; a change to one of these two classes
                /// needs the same change in the other to keep them comparable.
                /// </summary>
                public sealed class BeforeType : JsonSchemaBakedClassGenerator.BakedBase
                {
                    public BeforeType(object yaml) : base(yaml)
                    {
                    }

                    public IList<CommonActressType> Actresses
                    {
                        get
                        {
                            return asMapArrayAny("actresses")
                                .Select(i => i != null ? new CommonActressType(i) : null)
                                .ToList();
                        }
                    }

                    public CommonCapacitiesType Capacities
                    {
                        get
                        {
                            var v = AsMapAny["capacities"];

                            return v != null
                                ? new CommonCapacitiesType(v)
                                : null;
                        }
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

                    public IList<CommonUnitV2Type> Units
                    {
                        get
                        {
                            return asMapArrayAny("units")
                                .Select(i => i != null ? new CommonUnitV2Type(i) : null)
                                .ToList();
                        }
                    }
                }
            }

            /// <summary>
            /// Holds just two required lists, "achievements" and "offerboards", each rebuilt from
            /// the map on every access.
            /// </summary>
            public sealed class InventoryType : JsonSchemaBakedClassGenerator.BakedBase
            {
                public InventoryType(object yaml) : base(yaml)
                {
                }

                public IList<CommonAchievementMissionType> Achievements
                {
                    get
                    {
                        // Null elements map to null, so Count matches the source array.
                        return asMapArrayAny("achievements")
                            .Select(i => i != null ? new CommonAchievementMissionType(i) : null)
                            .ToList();
                    }
                }

                public IList<CommonOfferboardMissionType> Offerboards
                {
                    get
                    {
                        return asMapArrayAny("offerboards")
                            .Select(i => i != null ? new CommonOfferboardMissionType(i) : null)
                            .ToList();
                    }
                }
            }
        }
    }
}
