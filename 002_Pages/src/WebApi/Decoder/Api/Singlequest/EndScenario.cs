/*
 * Wraps the scenario end response and exposes its nested data as typed properties read on demand
 * from the decoded node. The outer class holds the envelope, and ResultType holds the status,
 * optional tutorial progress and an optional detail. DetailType gathers rewards, inventory,
 * resource caps, quest sections, opened chapter ids, profile and resource. Lists are rebuilt and
 * nested wrappers re-created on every getter call. Most optional keys are checked with ContainsKey
 * first and yield null when missing; the other keys go straight to the indexer or the asMap*
 * helpers.
 */
using System.Linq;
using System.Collections.Generic;

namespace WebApi.Decoder.Api.Singlequest
{
    /// <summary>
    /// シナリオ再生終了情報
    /// </summary>
    public sealed class EndScenario : YamlSchemaBakedClassGenerator.BakedBaseOuter<EndScenario>
    {
        /// <summary>
        /// The decoded node passed here is the only input that every property reads.
        /// </summary>
        public EndScenario(object yaml) : base(yaml)
        {
        }
        /// <summary>
        /// デバッグ情報
        /// </summary>
        public string Debug
        {
            get
            {
                return
                    !this.AsMapAny.ContainsKey("debug")
                    ? null
                    : this.asMapString("debug")
                    ;
            }
        }
        public long? ExpireAt
        {
            get
            {
                // The (long?)null cast makes the conditional's type long?, giving null for a
                // missing expire_at.
                return
                    this.AsMapAny.ContainsKey("expire_at")
                    ? this.asMapInteger("expire_at")
                    : (long?)null
                    ;
            }
        }
        public long? ReqId
        {
            get
            {
                return
                    this.AsMapAny.ContainsKey("req_id")
                    ? this.asMapInteger("req_id")
                    : (long?)null
                    ;
            }
        }
        public ResultType Result
        {
            get
            {
                // No ContainsKey guard; a present null value gives a null Result, and absence is
                // left to the AsMapAny indexer.
                var jsonBaked = this.AsMapAny["result"];
                return jsonBaked == null ? null : new ResultType(jsonBaked);
            }
        }
        public long ResultCode
        {
            get
            {
                return this.asMapInteger("result_code");
            }
        }
        public long ServerTime
        {
            get
            {
                // server_time is required here and comes back as a plain long.
                return this.asMapInteger("server_time");
            }
        }
        public string SessionId
        {
            get
            {
                return
                    !this.AsMapAny.ContainsKey("session_id")
                    ? null
                    : this.asMapString("session_id")
                    ;
            }
        }
        /// <summary>
        /// プレイヤーと演者の成長、取得報酬、クエストの進捗の情報
        /// </summary>
        public sealed class ResultType : JsonSchemaBakedClassGenerator.BakedBase
        {
            public ResultType(object yaml) : base(yaml) { }
            public DetailType Detail
            {
                get
                {
                    // detail is optional, so Detail is null when the key is missing and no
                    // DetailType property can then be reached.
                    return
                        !this.AsMapAny.ContainsKey("detail")
                        ? null
                        : new DetailType(this.AsMapAny["detail"])
                        ;
                }
            }
            /// <summary>
            /// シナリオ再生の結果
            /// </summary>
            public long Status
            {
                get
                {
                    // status is a required integer with no null case.
                    return this.asMapInteger("status");
                }
            }
            public CommonTutorialProgressType TutorialProgress
            {
                get
                {
                    // Returns null when tutorial_progress is absent instead of wrapping a missing
                    // value.
                    return
                        !this.AsMapAny.ContainsKey("tutorial_progress")
                        ? null
                        : new CommonTutorialProgressType(this.AsMapAny["tutorial_progress"])
                        ;
                }
            }
            /// <summary>
            /// プレイヤーと演者の成長、取得報酬、クエストの進捗の情報
            /// </summary>
            public sealed class DetailType : JsonSchemaBakedClassGenerator.BakedBase
            {
                public DetailType(object yaml) : base(yaml) { }
                /// <summary>
                /// シナリオ再生終了時に参照して獲得報酬を出す用
                /// </summary>
                public IList<CommonRewardType> ClearRewards
                {
                    get
                    {
                        // clear_rewards is read without a presence check; null entries are kept as
                        // null so the list matches the source length.
                        return this.asMapArrayAny("clear_rewards").Select(i => i == null ? null : new CommonRewardType(i)).ToList();
                    }
                }
                public CommonInventoryType Inventory
                {
                    get
                    {
                        // Inventory is read by indexer with only a null-value check, unlike
                        // MaxResource, Profile and Resource, which test ContainsKey first.
                        var jsonBaked = this.AsMapAny["inventory"];
                        return jsonBaked == null ? null : new CommonInventoryType(jsonBaked);
                    }
                }
                public CommonMaxResourceType MaxResource
                {
                    get
                    {
                        // max_resource is optional and wrapped only when present.
                        return
                            !this.AsMapAny.ContainsKey("max_resource")
                            ? null
                            : new CommonMaxResourceType(this.AsMapAny["max_resource"])
                            ;
                    }
                }
                /// <summary>
                /// シナリオ再生終了時に参照して報酬を出す用
                /// </summary>
                public IList<CommonQuestSectionType> ModifiedSections
                {
                    get
                    {
                        // Each null in modified_sections stays null in the result, and a new list
                        // is built on every call.
                        return this.asMapArrayAny("modified_sections").Select(i => i == null ? null : new CommonQuestSectionType(i)).ToList();
                    }
                }
                /// <summary>
                /// シナリオ再生終了時に参照して報酬を出す用
                /// </summary>
                public IList<string> OpenChapterIds
                {
                    get
                    {
                        // Null when open_chapter_ids is absent; otherwise the strings from
                        // asMapArrayString.
                        return
                            !this.AsMapAny.ContainsKey("open_chapter_ids")
                            ? null
                            : this.asMapArrayString("open_chapter_ids")
                            ;
                    }
                }
                /// <summary>
                /// シナリオ再生終了時に参照して獲得報酬を出す用
                /// </summary>
                public IList<CommonRewardType> OtherRewards
                {
                    get
                    {
                        // Only built when other_rewards exists, so a missing key gives null, while
                        // an array [x, null] gives a two-element list whose second entry is null.
                        return
                            !this.AsMapAny.ContainsKey("other_rewards")
                            ? null
                            : this.asMapArrayAny("other_rewards").Select(i => i == null ? null : new CommonRewardType(i)).ToList()
                            ;
                    }
                }
                public CommonProfileType Profile
                {
                    get
                    {
                        // Profile follows the same rule: a missing profile key gives null.
                        return
                            !this.AsMapAny.ContainsKey("profile")
                            ? null
                            : new CommonProfileType(this.AsMapAny["profile"])
                            ;
                    }
                }
                public CommonResourceType Resource
                {
                    get
                    {
                        // Null when resource is missing; otherwise a new CommonResourceType on
                        // each read.
                        return
                            !this.AsMapAny.ContainsKey("resource")
                            ? null
                            : new CommonResourceType(this.AsMapAny["resource"])
                            ;
                    }
                }
            }
        }
    }
}
