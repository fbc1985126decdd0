/*
 * Decodes a following-list response: the envelope fields come from AsMapAny, and the "result" map
 * is wrapped in a ResultType that exposes the followed users and a count. Each property re-reads
 * its key on every access, and optional envelope keys give null when absent.
 */
using System.Collections.Generic;
using System.Linq;




namespace WebApi.Decoder.Api.User
{
    public sealed class GetFollow : YamlSchemaBakedClassGenerator.BakedBaseOuter<GetFollow>
    {
        public GetFollow(object yaml) : base(yaml){}


        static GetFollow(){}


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
            /// Each get builds a new list from "following", with null entries kept as null and the
            /// others wrapped in CommonOtherUserType. The key is read without a presence check.
            /// </summary>
            public IList<CommonOtherUserType> Following { get { return asMapArrayAny("following").Select((i) => i != null ? new CommonOtherUserType(i) : null).ToList(); } }
            /// <summary>
            /// FollowingCount is read from its own key rather than counted from the Following list.
            /// </summary>
            public long FollowingCount { get { return asMapInteger("following_count"); } }
        }
    }
}
