/*
 * Wraps a decoded response node for starting scenario playback and exposes its fields as typed,
 * read-only properties. No field is copied or cached: each getter looks its key up again through
 * AsMapAny or an asMap* helper on every call. The outer class carries the envelope fields shared
 * with the other responses. Result wraps the result sub-map in ResultType, which in turn nests
 * ModifiedScenariosType, and each level reads its own sub-map the same way.
 */
using System;
using System.Linq;
using System.Collections.Generic;

namespace WebApi.Decoder.Api.Scenario
{
    /// <summary>
    /// シナリオ再生開始情報
    /// </summary>
    public sealed class StartScenario : YamlSchemaBakedClassGenerator.BakedBaseOuter<StartScenario>
    {
        /// <summary>
        /// The node given here is what every property reads from; the constructor does nothing
        /// else.
        /// </summary>
        public StartScenario(object yaml) : base(yaml)
        {
        }
        /// <summary>
        /// デバッグ情報
        /// </summary>
        public string Debug
        {
            get
            {
                // Optional key: when debug is absent the result is null instead of a call to
                // asMapString on a missing key.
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
                // The (long?)null cast gives both branches the type long?, so an absent expire_at
                // comes back as null rather than a number.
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
                // Unlike the optional fields, result is read by indexer with no ContainsKey check,
                // so a missing key is left to AsMapAny; only a present null value becomes a null
                // Result.
                var jsonBaked = this.AsMapAny["result"];
                return jsonBaked == null ? null : new ResultType(jsonBaked);
            }
        }
        public long ResultCode
        {
            get
            {
                // Read without a presence check, unlike ExpireAt and ReqId; the value is a plain
                // long, so there is no null case.
                return this.asMapInteger("result_code");
            }
        }
        public long ServerTime
        {
            get
            {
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
        /// レベルアップや編成数上昇の情報
        /// </summary>
        public sealed class ResultType : JsonSchemaBakedClassGenerator.BakedBase
        {
            public ResultType(object yaml) : base(yaml) { }
            public ModifiedScenariosType ModifiedScenarios
            {
                get
                {
                    var jsonBaked = this.AsMapAny["modified_scenarios"];
                    return jsonBaked == null ? null : new ModifiedScenariosType(jsonBaked);
                }
            }
            public IList<CommonRewardType> Rewards
            {
                get
                {
                    // Each null entry stays null and the others are wrapped, so positions match
                    // the source array: [a, null, b] gives [CommonRewardType(a), null,
                    // CommonRewardType(b)], Count 3. Each read builds a new list.
                    return this.asMapArrayAny("rewards").Select(i => i == null ? null : new CommonRewardType(i)).ToList();
                }
            }
            public string ScenarioId
            {
                get
                {
                    return this.asMapString("scenario_id");
                }
            }
            public long Type
            {
                get
                {
                    return this.asMapInteger("type");
                }
            }
            public string UnitId
            {
                get
                {
                    return this.asMapString("unit_id");
                }
            }
            /// <summary>
            /// レベルアップや編成数上昇の情報
            /// </summary>
            public sealed class ModifiedScenariosType : JsonSchemaBakedClassGenerator.BakedBase
            {
                public ModifiedScenariosType(object yaml) : base(yaml) { }
                /// <summary>
                /// 役者のレアリティ上昇など
                /// </summary>
                public IList<CommonScenarioType> Actress
                {
                    get
                    {
                        return this.asMapArrayAny("actress").Select(i => i == null ? null : new CommonScenarioType(i)).ToList();
                    }
                }
                /// <summary>
                /// 演者のレベルアップなど
                /// </summary>
                public IList<CommonScenarioType> Unit
                {
                    get
                    {
                        // Unit is guarded where Actress is not: an absent unit key gives null
                        // instead of a list, so callers must null-check Unit before iterating.
                        return
                            !this.AsMapAny.ContainsKey("unit")
                            ? null
                            : this.asMapArrayAny("unit").Select(i => i == null ? null : new CommonScenarioType(i)).ToList()
                            ;
                    }
                }
            }
        }
    }
}
