/*
 * Exposes a decoded chapter-list response as typed properties. The envelope is on the outer class,
 * and the chapter and frontier lists are on ResultType. Each list getter runs the raw array
 * through a wrapper constructor with Select and ToList, so every read builds a new list. Adding to
 * or removing from that list leaves the decoded data unchanged.
 */
using System.Linq;
namespace WebApi.Decoder.Api.Quest
{
    public sealed class GetChapters : YamlSchemaBakedClassGenerator.BakedBaseOuter<GetChapters>
    {
        public GetChapters(object yaml) : base(yaml) { }
        static GetChapters() { }
        public string Debug { get { return AsMapAny.ContainsKey("debug") ? asMapString("debug") : null; } }
        public long? ExpireAt { get { return AsMapAny.ContainsKey("expire_at") ? asMapInteger("expire_at") : (long?)null; } }
        public long? ReqId { get { return AsMapAny.ContainsKey("req_id") ? asMapInteger("req_id") : (long?)null; } }
        /// <summary>
        /// A new ResultType is built on each access, and it is null only when the stored value is
        /// null.
        /// </summary>
        public ResultType Result { get { var g = AsMapAny["result"]; return g == null ? null : new ResultType(g); } }
        public long ResultCode { get { return asMapInteger("result_code"); } }
        public long ServerTime { get { return asMapInteger("server_time"); } }
        public string SessionId { get { return AsMapAny.ContainsKey("session_id") ? asMapString("session_id") : null; } }
        
        public sealed class ResultType : JsonSchemaBakedClassGenerator.BakedBase
        {
            public ResultType(object yaml) : base(yaml) { }
            /// <summary>
            /// The chapters key is read with no presence check. A null array element stays a null
            /// entry, so [a, null, b] gives three items with the middle one null.
            /// </summary>
            public System.Collections.Generic.IList<CommonQuestChapterType> Chapters { get { return asMapArrayAny("chapters").Select(i => i == null ? null : new CommonQuestChapterType(i)).ToList(); } }
            /// <summary>
            /// Unlike Chapters, a missing frontieres key returns null rather than a list.
            /// </summary>
            public System.Collections.Generic.IList<CommonFrontierType> Frontieres { get { return !AsMapAny.ContainsKey("frontieres") ? null : asMapArrayAny("frontieres").Select(i => i == null ? null : new CommonFrontierType(i)).ToList(); } }
        }
    }
}
