/*
 * Exposes a decoded scenarios response with the same structure as the list response: envelope
 * fields on the outer class, a scenarios map on ResultType, and actress and unit lists of
 * CommonScenarioType under it. Wrappers and lists are built when each getter is called, and
 * nothing is cached between reads.
 */
using System.Linq;
namespace WebApi.Decoder.Api.Scenario
{
    public sealed class GetScenarios : YamlSchemaBakedClassGenerator.BakedBaseOuter<GetScenarios>
    {
        public GetScenarios(object yaml) : base(yaml) { }
        static GetScenarios() { }
        public string Debug { get { return AsMapAny.ContainsKey("debug") ? asMapString("debug") : null; } }
        public long? ExpireAt { get { return AsMapAny.ContainsKey("expire_at") ? asMapInteger("expire_at") : (long?)null; } }
        public long? ReqId { get { return AsMapAny.ContainsKey("req_id") ? asMapInteger("req_id") : (long?)null; } }
        /// <summary>
        /// Only a null stored value makes Result null, and each read makes a new ResultType.
        /// </summary>
        public ResultType Result { get { var g = AsMapAny["result"]; return g == null ? null : new ResultType(g); } }
        public long ResultCode { get { return asMapInteger("result_code"); } }
        public long ServerTime { get { return asMapInteger("server_time"); } }
        public string SessionId { get { return AsMapAny.ContainsKey("session_id") ? asMapString("session_id") : null; } }
        
        public sealed class ResultType : JsonSchemaBakedClassGenerator.BakedBase
        {
            public ResultType(object yaml) : base(yaml) { }
            /// <summary>
            /// The value is null-checked, not the key, before it is wrapped.
            /// </summary>
            public ScenariosType Scenarios { get { var g = AsMapAny["scenarios"]; return g == null ? null : new ScenariosType(g); } }
            public sealed class ScenariosType : JsonSchemaBakedClassGenerator.BakedBase
            {
                public ScenariosType(object yaml) : base(yaml) { }
                /// <summary>
                /// Actress is read unconditionally and keeps null elements, so [s1, null] yields
                /// two entries.
                /// </summary>
                public System.Collections.Generic.IList<CommonScenarioType> Actress { get { return asMapArrayAny("actress").Select(i => i == null ? null : new CommonScenarioType(i)).ToList(); } }
                /// <summary>
                /// Unit is optional: an absent key gives null, while a present empty array gives an
                /// empty list.
                /// </summary>
                public System.Collections.Generic.IList<CommonScenarioType> Unit { get { return !AsMapAny.ContainsKey("unit") ? null : asMapArrayAny("unit").Select(i => i == null ? null : new CommonScenarioType(i)).ToList(); } }
            }
        }
    }
}
