/*
 * Wraps a decoded response map for the achievement force-complete debug call in typed getters.
 * Each getter reads the map again when called and caches nothing.
 */
#pragma warning disable 1591
using System;
using System.Linq;

namespace WebApi.Decoder.Apidebug.Achievement
{
    public sealed class ForceComplete : YamlSchemaBakedClassGenerator.BakedBaseOuter<WebApi.Decoder.Apidebug.Achievement.ForceComplete>
	{
        public ForceComplete(Object yaml) : base(yaml) {}

        public string Debug { get { return AsMapAny.ContainsKey("debug") ? asMapString("debug") : null; } }
        /// <summary>
        /// Debug, ExpireAt, ReqId and SessionId check ContainsKey first, so an absent key gives
        /// null rather than reaching the typed accessor.
        /// </summary>
        public long? ExpireAt { get { return AsMapAny.ContainsKey("expire_at") ? asMapInteger("expire_at") : (long?)null; } }
        public long? ReqId { get { return AsMapAny.ContainsKey("req_id") ? asMapInteger("req_id") : (long?)null; } }
        public ResultType Result { get { var o = AsMapAny["result"]; return (o != null) ? new ResultType(o) : null; } }
        public long ResultCode { get { return asMapInteger("result_code"); } }
        public long ServerTime { get { return asMapInteger("server_time"); } }
        public string SessionId { get { return AsMapAny.ContainsKey("session_id") ? asMapString("session_id") : null; } }

        public sealed class ResultType : JsonSchemaBakedClassGenerator.BakedBase
        {
            public ResultType(Object yaml) : base(yaml) {}

            /// <summary>
            /// Builds a new list on every read and keeps null entries in place. For example, a
            /// missions array of three items with one null gives a three-element list.
            /// </summary>
            public System.Collections.Generic.IList<WebApi.Decoder.CommonAchievementMissionType> Missions { get { return asMapArrayAny("missions").Select(i => (i != null) ? new WebApi.Decoder.CommonAchievementMissionType(i) : null).ToList(); } }
        }
    }
}
