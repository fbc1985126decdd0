/*
 * Wraps a decoded end-of-quiz response whose result is exposed as a raw string-keyed map instead
 * of a typed nested class. The other properties follow the shared envelope pattern of optional
 * nullable fields and two integers read with no presence check.
 */
namespace WebApi.Decoder.Api.Questquiz
{
    public sealed class EndQuiz : YamlSchemaBakedClassGenerator.BakedBaseOuter<EndQuiz>
    {
        public EndQuiz(object yaml) : base(yaml) { }
        static EndQuiz() { }
        public string Debug { get { return AsMapAny.ContainsKey("debug") ? asMapString("debug") : null; } }
        public long? ExpireAt { get { return AsMapAny.ContainsKey("expire_at") ? asMapInteger("expire_at") : (long?)null; } }
        public long? ReqId { get { return AsMapAny.ContainsKey("req_id") ? asMapInteger("req_id") : (long?)null; } }
        /// <summary>
        /// No typed accessors exist for the contents of result, so callers must look up its keys
        /// and cast its values themselves.
        /// </summary>
        public System.Collections.Generic.Dictionary<string, object> Result { get { return asMapMapAny("result"); } }
        public long ResultCode { get { return asMapInteger("result_code"); } }
        public long ServerTime { get { return asMapInteger("server_time"); } }
        public string SessionId { get { return AsMapAny.ContainsKey("session_id") ? asMapString("session_id") : null; } }
    }
}
