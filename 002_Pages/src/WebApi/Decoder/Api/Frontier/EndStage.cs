/*
 * Gives typed, read-only access to a nested response map through property getters that do no
 * parsing or caching of their own. EndStage holds envelope fields that every file in this folder
 * repeats. Its Result is a ResultType, and Result.Detail is a DetailType, whose Before and After
 * carry the same six fields side by side. Every getter reads the underlying map on each access and
 * wraps the value anew, so two reads give distinct objects and lists. Keys guarded by ContainsKey
 * are optional and give null when absent, while the other keys are read directly.
 */
namespace WebApi.Decoder.Api.Frontier
{
    #pragma warning disable CS1591
    #pragma warning disable CS0108
    
    using System;
    using System.Linq;
    using System.Collections.Generic;
    using WebApi.Decoder;

    /// <summary>
    /// Passes its own type as the generic argument of the outer base, while the nested types derive
    /// from JsonSchemaBakedClassGenerator.BakedBase instead.
    /// </summary>
    public sealed class EndStage : YamlSchemaBakedClassGenerator.BakedBaseOuter<EndStage>
    {
        /// <summary>
        /// All state is whatever the base constructor keeps from yaml, and every getter below reads
        /// it back through AsMapAny and the asMap helpers.
        /// </summary>
        public EndStage (System.Object yaml) : base(yaml)
        {
        }
        static EndStage()
        {
        }

        /// <summary>
        /// Optional key: an absent debug gives null, otherwise the value comes from asMapString.
        /// </summary>
        public System.String Debug => AsMapAny.ContainsKey("debug") ? ((asMapString("debug"))) : default(System.String);

        /// <summary>
        /// Nullable, so a missing expire_at (null) stays distinct from a present value of 0.
        /// </summary>
        public System.Nullable<System.Int64> ExpireAt => AsMapAny.ContainsKey("expire_at") ? ((asMapInteger("expire_at"))) : default(System.Nullable<System.Int64>);

        public System.Nullable<System.Int64> ReqId => AsMapAny.ContainsKey("req_id") ? ((asMapInteger("req_id"))) : default(System.Nullable<System.Int64>);

        /// <summary>
        /// No ContainsKey guard, so result is read as always present, and only an explicit null
        /// value gives null. A new ResultType is built on every read.
        /// </summary>
        public EndStage.ResultType Result => AsMapAny["result"] != null ? new EndStage.ResultType(AsMapAny["result"]) : null;

        /// <summary>
        /// Non-nullable and read without a guard, so unlike ExpireAt it cannot report absence as
        /// null.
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
            /// Optional nested object: a missing detail key gives null, but a present key is
            /// wrapped even when its value is null, so Detail is non-null whenever the key exists.
            /// </summary>
            public EndStage.ResultType.DetailType Detail => AsMapAny.ContainsKey("detail") ? new EndStage.ResultType.DetailType(AsMapAny["detail"]) : default(EndStage.ResultType.DetailType);

            public System.Int64 Status => asMapInteger("status");

            /// <summary>
            /// Uses a shared Common view type rather than a nested one, so its fields are defined
            /// once for all responses that carry it.
            /// </summary>
            public CommonTutorialProgressType TutorialProgress => AsMapAny.ContainsKey("tutorial_progress") ? new CommonTutorialProgressType(AsMapAny["tutorial_progress"]) : default(CommonTutorialProgressType);

            public sealed class DetailType : JsonSchemaBakedClassGenerator.BakedBase
            {
                public DetailType (System.Object yaml) : base(yaml)
                {
                }

                public CommonFrontierAccumBonusType AccumBonus => AsMapAny.ContainsKey("accum_bonus") ? new CommonFrontierAccumBonusType(AsMapAny["accum_bonus"]) : default(CommonFrontierAccumBonusType);

                /// <summary>
                /// Missing key gives null. Otherwise each array element becomes a new
                /// CommonRewardIdType, and null elements stay null at the same index, so [a, null,
                /// b] gives a three-item list with null in the middle. The cast chain only changes
                /// the static type of the List that ToList builds.
                /// </summary>
                public System.Collections.Generic.IList<CommonRewardIdType> ActressPointRewardIds => AsMapAny.ContainsKey("actress_point_reward_ids") ? (System.Collections.Generic.IList<CommonRewardIdType>)(System.Collections.Generic.IEnumerable<CommonRewardIdType>)asMapArrayAny("actress_point_reward_ids").Select(i=>i != null ? new CommonRewardIdType(i) : null).ToList() : default(System.Collections.Generic.IList<CommonRewardIdType>);

                public System.Collections.Generic.IList<CommonRewardType> ActressPointRewards => AsMapAny.ContainsKey("actress_point_rewards") ? (System.Collections.Generic.IList<CommonRewardType>)(System.Collections.Generic.IEnumerable<CommonRewardType>)asMapArrayAny("actress_point_rewards").Select(i=>i != null ? new CommonRewardType(i) : null).ToList() : default(System.Collections.Generic.IList<CommonRewardType>);

                /// <summary>
                /// BeforeType and AfterType have identical getters over their own maps, so
                /// corresponding fields of the two snapshots can be compared one to one.
                /// </summary>
                public EndStage.ResultType.DetailType.AfterType After => AsMapAny["after"] != null ? new EndStage.ResultType.DetailType.AfterType(AsMapAny["after"]) : null;

                /// <summary>
                /// Required object: only a present null value gives null here, and a missing key is
                /// left to AsMapAny's indexer.
                /// </summary>
                public CommonEndStageBasicRewardsType BasicRewards => AsMapAny["basic_rewards"] != null ? new CommonEndStageBasicRewardsType(AsMapAny["basic_rewards"]) : null;

                public EndStage.ResultType.DetailType.BeforeType Before => AsMapAny["before"] != null ? new EndStage.ResultType.DetailType.BeforeType(AsMapAny["before"]) : null;

                /// <summary>
                /// Read without a ContainsKey guard, so whatever asMapArrayAny does for a missing
                /// key applies here, whereas MapClearRewards returns null on its own for that case.
                /// </summary>
                public System.Collections.Generic.IList<CommonRewardType> ClearRewards => asMapArrayAny("clear_rewards").Select(i=>i != null ? new CommonRewardType(i) : null).ToList();

                /// <summary>
                /// Same nullable pattern as ExpireAt: absent means null, and 0 means a present
                /// zero.
                /// </summary>
                public System.Nullable<System.Int64> FestaUnreadCount => AsMapAny.ContainsKey("festa_unread_count") ? ((asMapInteger("festa_unread_count"))) : default(System.Nullable<System.Int64>);

                public System.Nullable<System.Int64> FollowForecast => AsMapAny.ContainsKey("follow_forecast") ? ((asMapInteger("follow_forecast"))) : default(System.Nullable<System.Int64>);

                public CommonFrontierType Frontier => AsMapAny["frontier"] != null ? new CommonFrontierType(AsMapAny["frontier"]) : null;

                public CommonInventoryType Inventory => AsMapAny["inventory"] != null ? new CommonInventoryType(AsMapAny["inventory"]) : null;

                public System.Collections.Generic.IList<CommonRewardType> MapClearRewards => AsMapAny.ContainsKey("map_clear_rewards") ? (System.Collections.Generic.IList<CommonRewardType>)(System.Collections.Generic.IEnumerable<CommonRewardType>)asMapArrayAny("map_clear_rewards").Select(i=>i != null ? new CommonRewardType(i) : null).ToList() : default(System.Collections.Generic.IList<CommonRewardType>);

                public System.Collections.Generic.IList<CommonRewardType> MapCompleteRewards => AsMapAny.ContainsKey("map_complete_rewards") ? (System.Collections.Generic.IList<CommonRewardType>)(System.Collections.Generic.IEnumerable<CommonRewardType>)asMapArrayAny("map_complete_rewards").Select(i=>i != null ? new CommonRewardType(i) : null).ToList() : default(System.Collections.Generic.IList<CommonRewardType>);

                /// <summary>
                /// Integer and string arrays come straight from asMapArrayInteger or
                /// asMapArrayString with no per-item wrapping or null mapping.
                /// </summary>
                public System.Collections.Generic.IList<System.Int64> MapItems => AsMapAny.ContainsKey("map_items") ? asMapArrayInteger("map_items") : default(System.Collections.Generic.IList<System.Int64>);

                public CommonMarchType March => AsMapAny.ContainsKey("march") ? new CommonMarchType(AsMapAny["march"]) : default(CommonMarchType);

                /// <summary>
                /// ToList makes a fresh list on each read. Adding or removing items does not change
                /// the underlying array, and repeated reads re-wrap every hex, so keep the result
                /// when iterating more than once.
                /// </summary>
                public System.Collections.Generic.IList<CommonFrontierHexType> ModifiedHexes => asMapArrayAny("modified_hexes").Select(i=>i != null ? new CommonFrontierHexType(i) : null).ToList();

                public System.Collections.Generic.IList<System.String> OpenChapterIds => AsMapAny.ContainsKey("open_chapter_ids") ? asMapArrayString("open_chapter_ids") : default(System.Collections.Generic.IList<System.String>);

                public CommonPerfectBonusInfo PerfectBonusInfo => AsMapAny.ContainsKey("perfect_bonus_info") ? new CommonPerfectBonusInfo(AsMapAny["perfect_bonus_info"]) : default(CommonPerfectBonusInfo);

                public System.Collections.Generic.IList<CommonTreasureType> Treasures => asMapArrayAny("treasures").Select(i=>i != null ? new CommonTreasureType(i) : null).ToList();

                /// <summary>
                /// Optional like AccumBonus, so a missing user_level_fluctuation gives null rather
                /// than an empty object.
                /// </summary>
                public CommonUserLevelFluctuationType UserLevelFluctuation => AsMapAny.ContainsKey("user_level_fluctuation") ? new CommonUserLevelFluctuationType(AsMapAny["user_level_fluctuation"]) : default(CommonUserLevelFluctuationType);

                public sealed class AfterType : JsonSchemaBakedClassGenerator.BakedBase
                {
                    public AfterType (System.Object yaml) : base(yaml)
                    {
                    }

                    /// <summary>
                    /// Same element rule as the reward lists: null array entries stay null, and the
                    /// rest become new CommonActressType views on each read.
                    /// </summary>
                    public System.Collections.Generic.IList<CommonActressType> Actresses => asMapArrayAny("actresses").Select(i=>i != null ? new CommonActressType(i) : null).ToList();

                    /// <summary>
                    /// Nested objects in this type are required keys, so only a present null value
                    /// gives null.
                    /// </summary>
                    public CommonCapacitiesType Capacities => AsMapAny["capacities"] != null ? new CommonCapacitiesType(AsMapAny["capacities"]) : null;

                    public CommonMaxResourceType MaxResource => AsMapAny["max_resource"] != null ? new CommonMaxResourceType(AsMapAny["max_resource"]) : null;

                    public CommonProfileType Profile => AsMapAny["profile"] != null ? new CommonProfileType(AsMapAny["profile"]) : null;

                    public CommonResourceType Resource => AsMapAny["resource"] != null ? new CommonResourceType(AsMapAny["resource"]) : null;

                    public System.Collections.Generic.IList<CommonUnitV2Type> Units => asMapArrayAny("units").Select(i=>i != null ? new CommonUnitV2Type(i) : null).ToList();
                }

                /// <summary>
                /// Has the same six getters as AfterType, each reading the same key from this
                /// type's own map.
                /// </summary>
                public sealed class BeforeType : JsonSchemaBakedClassGenerator.BakedBase
                {
                    public BeforeType (System.Object yaml) : base(yaml)
                    {
                    }

                    public System.Collections.Generic.IList<CommonActressType> Actresses => asMapArrayAny("actresses").Select(i=>i != null ? new CommonActressType(i) : null).ToList();

                    public CommonCapacitiesType Capacities => AsMapAny["capacities"] != null ? new CommonCapacitiesType(AsMapAny["capacities"]) : null;

                    public CommonMaxResourceType MaxResource => AsMapAny["max_resource"] != null ? new CommonMaxResourceType(AsMapAny["max_resource"]) : null;

                    public CommonProfileType Profile => AsMapAny["profile"] != null ? new CommonProfileType(AsMapAny["profile"]) : null;

                    public CommonResourceType Resource => AsMapAny["resource"] != null ? new CommonResourceType(AsMapAny["resource"]) : null;

                    /// <summary>
                    /// Units are wrapped as CommonUnitV2Type, the same element type AfterType uses,
                    /// so entries from either list have the same shape.
                    /// </summary>
                    public System.Collections.Generic.IList<CommonUnitV2Type> Units => asMapArrayAny("units").Select(i=>i != null ? new CommonUnitV2Type(i) : null).ToList();
                }
            }
        }
    }
}
