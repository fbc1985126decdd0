/*
 * Decodes the frontier map-switch debug response into nested wrappers. The envelope holds result,
 * result holds detail, and detail exposes the frontier and its hex list. Each level is built only
 * when its getter runs.
 */
#pragma warning disable 1591
using System;
using System.Linq;

namespace WebApi.Decoder.Apidebug.Frontier
{
    public sealed class SwitchMap : YamlSchemaBakedClassGenerator.BakedBaseOuter<WebApi.Decoder.Apidebug.Frontier.SwitchMap>
	{
        public SwitchMap(Object yaml) : base(yaml) {}

        public string Debug { get { return AsMapAny.ContainsKey("debug") ? asMapString("debug") : null; } }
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
            /// Follows the same null rule as Result, so a null detail value ends the chain. Callers
            /// must check for null before reading Frontier or Hexes.
            /// </summary>
            public DetailType Detail { get { var o = AsMapAny["detail"]; return (o != null) ? new DetailType(o) : null; } }

            public sealed class DetailType : JsonSchemaBakedClassGenerator.BakedBase
            {
                public DetailType(Object yaml) : base(yaml) {}

                public WebApi.Decoder.CommonFrontierType Frontier { get { var o = AsMapAny["frontier"]; return (o != null) ? new WebApi.Decoder.CommonFrontierType(o) : null; } }
                /// <summary>
                /// Rebuilt on every read. With hexes holding two entries, each access returns a new
                /// two-element list of new wrappers, so holding on to the list avoids repeated
                /// allocation.
                /// </summary>
                public System.Collections.Generic.IList<WebApi.Decoder.CommonFrontierHexType> Hexes { get { return asMapArrayAny("hexes").Select(i => (i != null) ? new WebApi.Decoder.CommonFrontierHexType(i) : null).ToList(); } }
            }
        }
    }
}
