/*
 * Exposes a decoded quest-sections response as typed properties. The outer class holds the shared
 * envelope. ResultType adds the chapters and sections lists, which are read unconditionally, and
 * an optional nullable unread count. Every list access maps the raw array element by element into
 * wrapper objects and returns a new list.
 */
using System.Linq;
namespace WebApi.Decoder.Api.Quest
{
    public sealed class GetSections : YamlSchemaBakedClassGenerator.BakedBaseOuter<GetSections>
    {
        public GetSections(object yaml) : base(yaml) { }
        static GetSections() { }
        public string Debug { get { return AsMapAny.ContainsKey("debug") ? asMapString("debug") : null; } }
        public long? ExpireAt { get { return AsMapAny.ContainsKey("expire_at") ? asMapInteger("expire_at") : (long?)null; } }
        public long? ReqId { get { return AsMapAny.ContainsKey("req_id") ? asMapInteger("req_id") : (long?)null; } }
        /// <summary>
        /// There is no ContainsKey check here, and a new wrapper is created per access, so repeated
        /// reads return distinct objects.
        /// </summary>
        public ResultType Result { get { var g = AsMapAny["result"]; return g == null ? null : new ResultType(g); } }
        public long ResultCode { get { return asMapInteger("result_code"); } }
        public long ServerTime { get { return asMapInteger("server_time"); } }
        public string SessionId { get { return AsMapAny.ContainsKey("session_id") ? asMapString("session_id") : null; } }
        
        public sealed class ResultType : JsonSchemaBakedClassGenerator.BakedBase
        {
            public ResultType(object yaml) : base(yaml) { }
            /// <summary>
            /// The chapters and sections keys are read with no presence check. Null elements are
            /// kept in place, so the list count matches the source array length.
            /// </summary>
            public System.Collections.Generic.IList<CommonQuestChapterType> Chapters { get { return asMapArrayAny("chapters").Select(i => i == null ? null : new CommonQuestChapterType(i)).ToList(); } }
            /// <summary>
            /// An absent festa_unread_count key gives null, which is not the same as a present
            /// value of 0.
            /// </summary>
            public long? FestaUnreadCount { get { return AsMapAny.ContainsKey("festa_unread_count") ? asMapInteger("festa_unread_count") : (long?)null; } }
            public System.Collections.Generic.IList<CommonQuestSectionType> Sections { get { return asMapArrayAny("sections").Select(i => i == null ? null : new CommonQuestSectionType(i)).ToList(); } }
        }
    }
}
