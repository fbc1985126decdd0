/*
 * Exposes a decoded end-of-scenario response. The envelope is on the outer class. ResultType
 * combines inventory, resource, profile, tutorial progress, rewards and a nested map of modified
 * scenarios. Optional objects are tested in two ways: some check whether the value is null, others
 * check whether the key is present. Lists are rebuilt with Select and ToList on every access, and
 * null elements are kept.
 */
using System.Linq;
namespace WebApi.Decoder.Api.Scenario
{
    public sealed class EndScenario : YamlSchemaBakedClassGenerator.BakedBaseOuter<EndScenario>
    {
        public EndScenario(object yaml) : base(yaml) { }
        static EndScenario() { }
        public string Debug { get { return AsMapAny.ContainsKey("debug") ? asMapString("debug") : null; } }
        public long? ExpireAt { get { return AsMapAny.ContainsKey("expire_at") ? asMapInteger("expire_at") : (long?)null; } }
        public long? ReqId { get { return AsMapAny.ContainsKey("req_id") ? asMapInteger("req_id") : (long?)null; } }
        /// <summary>
        /// Result has no presence check, and a new wrapper is built on every read.
        /// </summary>
        public ResultType Result { get { var g = AsMapAny["result"]; return g == null ? null : new ResultType(g); } }
        public long ResultCode { get { return asMapInteger("result_code"); } }
        public long ServerTime { get { return asMapInteger("server_time"); } }
        public string SessionId { get { return AsMapAny.ContainsKey("session_id") ? asMapString("session_id") : null; } }
        
        public sealed class ResultType : JsonSchemaBakedClassGenerator.BakedBase
        {
            public ResultType(object yaml) : base(yaml) { }
            /// <summary>
            /// Inventory is wrapped only when its value is not null.
            /// </summary>
            public CommonInventoryType Inventory { get { var g = AsMapAny["inventory"]; return g == null ? null : new CommonInventoryType(g); } }
            /// <summary>
            /// Here presence of the key alone decides. If max_resource exists but holds null, the
            /// null is still passed to the CommonMaxResourceType constructor. Profile, Resource and
            /// TutorialProgress follow the same rule.
            /// </summary>
            public CommonMaxResourceType MaxResource { get { return AsMapAny.ContainsKey("max_resource") ? new CommonMaxResourceType(AsMapAny["max_resource"]) : null; } }
            /// <summary>
            /// The value is null-checked, not the key, the same as Inventory.
            /// </summary>
            public ModifiedScenariosType ModifiedScenarios { get { var g = AsMapAny["modified_scenarios"]; return g == null ? null : new ModifiedScenariosType(g); } }
            public CommonProfileType Profile { get { return AsMapAny.ContainsKey("profile") ? new CommonProfileType(AsMapAny["profile"]) : null; } }
            public CommonResourceType Resource { get { return AsMapAny.ContainsKey("resource") ? new CommonResourceType(AsMapAny["resource"]) : null; } }
            /// <summary>
            /// The rewards key is read with no presence check. Each element becomes a
            /// CommonRewardType, or stays null if the element is null.
            /// </summary>
            public System.Collections.Generic.IList<CommonRewardType> Rewards { get { return asMapArrayAny("rewards").Select(i => i == null ? null : new CommonRewardType(i)).ToList(); } }
            public CommonTutorialProgressType TutorialProgress { get { return AsMapAny.ContainsKey("tutorial_progress") ? new CommonTutorialProgressType(AsMapAny["tutorial_progress"]) : null; } }
            public sealed class ModifiedScenariosType : JsonSchemaBakedClassGenerator.BakedBase
            {
                public ModifiedScenariosType(object yaml) : base(yaml) { }
                /// <summary>
                /// Actress is read unconditionally, while Unit returns null when its key is absent.
                /// So for a map holding only actress, Unit is null and Actress is a list.
                /// </summary>
                public System.Collections.Generic.IList<CommonScenarioType> Actress { get { return asMapArrayAny("actress").Select(i => i == null ? null : new CommonScenarioType(i)).ToList(); } }
                public System.Collections.Generic.IList<CommonScenarioType> Unit { get { return !AsMapAny.ContainsKey("unit") ? null : asMapArrayAny("unit").Select(i => i == null ? null : new CommonScenarioType(i)).ToList(); } }
            }
        }
    }
}
