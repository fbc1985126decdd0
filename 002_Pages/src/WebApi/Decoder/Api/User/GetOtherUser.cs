

/*
 * Decodes a single-user lookup response: the envelope fields come from AsMapAny, and the "result"
 * map is wrapped in a ResultType exposing one other user. Each getter re-reads its key and creates
 * a new wrapper, and optional envelope keys give null when absent.
 */
namespace WebApi.Decoder.Api.User
{
    public sealed class GetOtherUser : YamlSchemaBakedClassGenerator.BakedBaseOuter<GetOtherUser>
    {
        public GetOtherUser(object yaml) : base(yaml){}


        static GetOtherUser(){}


        public string Debug { get { return AsMapAny.ContainsKey("debug") ? asMapString("debug") : null; } }
        public long? ExpireAt { get { return AsMapAny.ContainsKey("expire_at") ? (long?)asMapInteger("expire_at") : null; } }
        public long? ReqId { get { return AsMapAny.ContainsKey("req_id") ? (long?)asMapInteger("req_id") : null; } }
        public ResultType Result
        {
          get
          {
            // A null "result" gives null; the key is read without a ContainsKey check, so it is
            // expected to be present.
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


            public CommonOtherUserType OtherUser
            {
              get
              {
                // The same rule applies one level down: a null "other_user" gives null, otherwise
                // a new CommonOtherUserType wraps the value.
                object i = AsMapAny["other_user"];
                return i != null ? new CommonOtherUserType(i) : null;
              }
            }
        }
    }
}
