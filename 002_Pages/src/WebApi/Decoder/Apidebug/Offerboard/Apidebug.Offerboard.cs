/*
 * Exposes the response of the offerboard force-complete debug call: the envelope fields plus the
 * missions in its result, each wrapped as a CommonOfferboardMissionType.
 */
#pragma warning disable 1591
using System;
using System.Linq;

namespace WebApi.Decoder.Apidebug.Offerboard
{
    public sealed class ForceComplete : YamlSchemaBakedClassGenerator.BakedBaseOuter<WebApi.Decoder.Apidebug.Offerboard.ForceComplete>
	{
        public ForceComplete(Object yaml) : base(yaml) {}

        public string Debug { get { return AsMapAny.ContainsKey("debug") ? asMapString("debug") : null; } }
        /// <summary>
        /// ExpireAt and ReqId are nullable longs. An absent key gives null instead of zero, so a
        /// missing value can be told apart from 0.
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
            /// Each read runs a fresh Select and ToList, so adding to or removing from the returned
            /// list leaves the underlying array unchanged.
            /// </summary>
            public System.Collections.Generic.IList<WebApi.Decoder.CommonOfferboardMissionType> Missions { get { return asMapArrayAny("missions").Select(i => (i != null) ? new WebApi.Decoder.CommonOfferboardMissionType(i) : null).ToList(); } }
        }
    }
}
