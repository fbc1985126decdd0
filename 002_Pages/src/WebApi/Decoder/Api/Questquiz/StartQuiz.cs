/*
 * Exposes a decoded start-of-quiz response. The envelope is on the outer class, and ResultType
 * holds four values read with no presence check: three integers and a list of question id strings.
 * None of them are cached; each getter reads the underlying map when it is called.
 */
namespace WebApi.Decoder.Api.Questquiz
{
    public sealed class StartQuiz : YamlSchemaBakedClassGenerator.BakedBaseOuter<StartQuiz>
    {
        public StartQuiz(object yaml) : base(yaml) { }
        static StartQuiz() { }
        public string Debug { get { return AsMapAny.ContainsKey("debug") ? asMapString("debug") : null; } }
        public long? ExpireAt { get { return AsMapAny.ContainsKey("expire_at") ? asMapInteger("expire_at") : (long?)null; } }
        public long? ReqId { get { return AsMapAny.ContainsKey("req_id") ? asMapInteger("req_id") : (long?)null; } }
        /// <summary>
        /// Result is null only when the stored value is null. Otherwise a new ResultType wraps it
        /// on each read.
        /// </summary>
        public ResultType Result { get { var g = AsMapAny["result"]; return g == null ? null : new ResultType(g); } }
        public long ResultCode { get { return asMapInteger("result_code"); } }
        public long ServerTime { get { return asMapInteger("server_time"); } }
        public string SessionId { get { return AsMapAny.ContainsKey("session_id") ? asMapString("session_id") : null; } }
        
        public sealed class ResultType : JsonSchemaBakedClassGenerator.BakedBase
        {
            public ResultType(object yaml) : base(yaml) { }
            public long GoldPerQuestion { get { return asMapInteger("gold_per_question"); } }
            public long Life { get { return asMapInteger("life"); } }
            /// <summary>
            /// The ids are returned as strings straight from asMapArrayString, with no per-element
            /// wrapping or null filtering.
            /// </summary>
            public System.Collections.Generic.IList<string> QuestQuizQuestionIds { get { return asMapArrayString("quest_quiz_question_ids"); } }
            /// <summary>
            /// This count is read as its own field; nothing here checks it against the length of
            /// QuestQuizQuestionIds.
            /// </summary>
            public long QuestionsCount { get { return asMapInteger("questions_count"); } }
        }
    }
}
