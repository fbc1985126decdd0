

/*
 * Decodes a response whose envelope fields are read from AsMapAny on each property access and
 * whose "result" map is wrapped in a ResultType holding one status number. Optional envelope keys
 * return null when missing. ResultCode, ServerTime and status are read without presence checks, so
 * they are expected to be present.
 */
namespace WebApi.Decoder.Api.User
{
    public sealed class CheckParentalPassword : YamlSchemaBakedClassGenerator.BakedBaseOuter<CheckParentalPassword>
    {
        public CheckParentalPassword(object yaml) : base(yaml){}


        static CheckParentalPassword(){}


        public string Debug { get { return AsMapAny.ContainsKey("debug") ? asMapString("debug") : null; } }
        public long? ExpireAt { get { return AsMapAny.ContainsKey("expire_at") ? (long?)asMapInteger("expire_at") : null; } }
        public long? ReqId { get { return AsMapAny.ContainsKey("req_id") ? (long?)asMapInteger("req_id") : null; } }
        public ResultType Result
        {
          get
          {
            // A null "result" value gives a null ResultType; the key itself is read without a
            // ContainsKey check.
            object i = AsMapAny["result"];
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
