/*
 * Decodes a follower-list response: the envelope fields come from AsMapAny, and the "result" map
 * is wrapped in a ResultType holding a follower count and the follower users. Every getter
 * re-reads its key, and optional envelope keys give null when missing.
 */
using System.Collections.Generic;
using System.Linq;




namespace WebApi.Decoder.Api.User
{
    public sealed class GetFollower : YamlSchemaBakedClassGenerator.BakedBaseOuter<GetFollower>
    {
        public GetFollower(object yaml) : base(yaml){}


        static GetFollower(){}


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
            /// The count is read from its own "follower_count" key rather than taken from the
            /// length of Followers.
            /// </summary>
            public long FollowerCount { get { return asMapInteger("follower_count"); } }
            /// <summary>
            /// Each get converts "followers" into a fresh list, with null entries kept as null and
            /// the others wrapped in CommonOtherUserType.
            /// </summary>
            public IList<CommonOtherUserType> Followers { get { return asMapArrayAny("followers").Select((i) => i != null ? new CommonOtherUserType(i) : null).ToList(); } }
        }
    }
}
