/*
 * Decodes a name-search response: the envelope fields come from AsMapAny, and the "result" map is
 * wrapped in a ResultType whose only member turns the "other_users" array into typed user objects.
 * Nothing is cached, so each property access repeats the lookup and the conversion.
 */
using System.Collections.Generic;
using System.Linq;




namespace WebApi.Decoder.Api.User
{
    public sealed class FindByName : YamlSchemaBakedClassGenerator.BakedBaseOuter<FindByName>
    {
        public FindByName(object yaml) : base(yaml){}


        static FindByName(){}


        public string Debug { get { return AsMapAny.ContainsKey("debug") ? asMapString("debug") : null; } }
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
            /// Each get re-reads "other_users" and builds a new list, in which null entries stay
            /// null and the others become CommonOtherUserType. The key has no presence check, so it
            /// is expected to be present.
            /// </summary>
            public IList<CommonOtherUserType> OtherUsers { get { return asMapArrayAny("other_users").Select((i) => i != null ? new CommonOtherUserType(i) : null).ToList(); } }
        }
    }
}
