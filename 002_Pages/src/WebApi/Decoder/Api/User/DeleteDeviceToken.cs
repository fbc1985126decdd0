

/*
 * Decodes a response into typed envelope properties and a nested ResultType that holds only a
 * status number. Each getter reads AsMapAny afresh, returns null for an optional key that is
 * absent, and builds a new wrapper on every access.
 */
namespace WebApi.Decoder.Api.User
{
    public sealed class DeleteDeviceToken : YamlSchemaBakedClassGenerator.BakedBaseOuter<DeleteDeviceToken>
    {
        public DeleteDeviceToken(object yaml) : base(yaml){}


        static DeleteDeviceToken(){}


        public string Debug { get { return AsMapAny.ContainsKey("debug") ? asMapString("debug") : null; } }
        /// <summary>
        /// The (long?) cast lets the conditional return either the integer or null when "expire_at"
        /// is missing.
        /// </summary>
        public long? ExpireAt { get { return AsMapAny.ContainsKey("expire_at") ? (long?)asMapInteger("expire_at") : null; } }
        public long? ReqId { get { return AsMapAny.ContainsKey("req_id") ? (long?)asMapInteger("req_id") : null; } }
        public ResultType Result
        {
          get
          {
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


            /// <summary>
            /// Status is read without a presence check, so a result map is expected to contain
            /// "status".
            /// </summary>
            public long Status { get { return asMapInteger("status"); } }
        }
    }
}
