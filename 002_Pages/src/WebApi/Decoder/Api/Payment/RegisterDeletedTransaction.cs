/*
 * Gives typed, read-only access to a decoded response map. The outer class holds the envelope
 * fields, and the nested ResultType holds one status value. Nothing is cached: each getter reads
 * the map when it is called. Optional keys come back as null, while result_code and server_time
 * are read with no presence check.
 */
namespace WebApi.Decoder.Api.Payment
{
    public sealed class RegisterDeletedTransaction : YamlSchemaBakedClassGenerator.BakedBaseOuter<RegisterDeletedTransaction>
    {
        public RegisterDeletedTransaction(object yaml) : base(yaml) { }
        /// <summary>
        /// An explicit static constructor, even an empty one, makes the runtime run static
        /// initialization at first access instead of at an earlier point of its choosing.
        /// </summary>
        static RegisterDeletedTransaction() { }
        public string Debug { get { return AsMapAny.ContainsKey("debug") ? asMapString("debug") : null; } }
        public long? ExpireAt { get { return AsMapAny.ContainsKey("expire_at") ? asMapInteger("expire_at") : (long?)null; } }
        public long? ReqId { get { return AsMapAny.ContainsKey("req_id") ? asMapInteger("req_id") : (long?)null; } }
        /// <summary>
        /// Only a null value gives a null Result, because this getter has no ContainsKey check like
        /// the optional fields do. A new ResultType is built on every read.
        /// </summary>
        public ResultType Result { get { var g = AsMapAny["result"]; return g == null ? null : new ResultType(g); } }
        public long ResultCode { get { return asMapInteger("result_code"); } }
        public long ServerTime { get { return asMapInteger("server_time"); } }
        public string SessionId { get { return AsMapAny.ContainsKey("session_id") ? asMapString("session_id") : null; } }
        
        public sealed class ResultType : JsonSchemaBakedClassGenerator.BakedBase
        {
            public ResultType(object yaml) : base(yaml) { }
            public long Status { get { return asMapInteger("status"); } }
        }
    }
}
