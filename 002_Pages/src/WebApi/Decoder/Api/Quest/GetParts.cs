/*
 * Exposes a decoded quest-parts response with the envelope fields on the outer class. ResultType
 * carries three lists: parts, which is always read, and event_announce and frontieres, which are
 * optional. Each list getter wraps every array element in its Common type on each call, keeps null
 * elements as null entries and returns a new list.
 */
using System.Linq;
namespace WebApi.Decoder.Api.Quest
{
    public sealed class GetParts : YamlSchemaBakedClassGenerator.BakedBaseOuter<GetParts>
    {
        public GetParts(object yaml) : base(yaml) { }
        static GetParts() { }
        public string Debug { get { return AsMapAny.ContainsKey("debug") ? asMapString("debug") : null; } }
        public long? ExpireAt { get { return AsMapAny.ContainsKey("expire_at") ? asMapInteger("expire_at") : (long?)null; } }
        public long? ReqId { get { return AsMapAny.ContainsKey("req_id") ? asMapInteger("req_id") : (long?)null; } }
        /// <summary>
        /// This getter has no ContainsKey check, so only a present null value makes Result null.
        /// </summary>
        public ResultType Result { get { var g = AsMapAny["result"]; return g == null ? null : new ResultType(g); } }
        public long ResultCode { get { return asMapInteger("result_code"); } }
        public long ServerTime { get { return asMapInteger("server_time"); } }
        public string SessionId { get { return AsMapAny.ContainsKey("session_id") ? asMapString("session_id") : null; } }
        
        public sealed class ResultType : JsonSchemaBakedClassGenerator.BakedBase
        {
            public ResultType(object yaml) : base(yaml) { }
            /// <summary>
            /// An absent event_announce key gives null rather than a list, so callers must tell
            /// "absent" apart from "present but empty".
            /// </summary>
            public System.Collections.Generic.IList<CommonEventAnnounceType> EventAnnounce { get { return !AsMapAny.ContainsKey("event_announce") ? null : asMapArrayAny("event_announce").Select(i => i == null ? null : new CommonEventAnnounceType(i)).ToList(); } }
            public System.Collections.Generic.IList<CommonFrontierType> Frontieres { get { return !AsMapAny.ContainsKey("frontieres") ? null : asMapArrayAny("frontieres").Select(i => i == null ? null : new CommonFrontierType(i)).ToList(); } }
            /// <summary>
            /// Parts is the only list here read without a presence check, and each element is
            /// wrapped as CommonQuestPartInfoType. For example, [p1, null] gives a two-item list
            /// whose second item is null.
            /// </summary>
            public System.Collections.Generic.IList<CommonQuestPartInfoType> Parts { get { return asMapArrayAny("parts").Select(i => i == null ? null : new CommonQuestPartInfoType(i)).ToList(); } }
        }
    }
}
