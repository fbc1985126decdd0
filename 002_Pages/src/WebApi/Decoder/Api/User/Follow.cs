

/*
 * Decodes a response into typed envelope properties and a nested ResultType that holds a single
 * status number. Optional keys give null when missing, required ones are read directly, and every
 * access builds its result anew from AsMapAny.
 */
namespace WebApi.Decoder.Api.User
{
    public sealed class Follow : YamlSchemaBakedClassGenerator.BakedBaseOuter<Follow>
    {
        public Follow(object yaml) : base(yaml){}


        static Follow(){}


        public string Debug { get { return AsMapAny.ContainsKey("debug") ? asMapString("debug") : null; } }
        public long? ExpireAt { get { return AsMapAny.ContainsKey("expire_at") ? (long?)asMapInteger("expire_at") : null; } }
        public long? ReqId { get { return AsMapAny.ContainsKey("req_id") ? (long?)asMapInteger("req_id") : null; } }
        public ResultType Result
        {
          get
          {
            object i = AsMapAny["result"];
            // Only a stored null yields a null ResultType; the "result" key is read without a
            // ContainsKey check.
            return i != null ? new ResultType(i) : null;
          }
        }
        public long ResultCode { get { return asMapInteger("result_code"); } }
        public long ServerTime { get { return asMapInteger("server_time"); } }
        public string SessionId { get { return AsMapAny.ContainsKey("session_id") ? asMapString("session_id") : null; } }


        public sealed class ResultType : JsonSchemaBakedClassGenerator.BakedBase
        {
            public ResultType(object yaml) : base(yaml){}


            public long Status { get { return asMapInteger("status"); } }
        }
    }
}
