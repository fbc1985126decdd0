/*
 * Wraps the inbox add debug response, whose result carries the added entries, each turned into a
 * CommonInboxReceiveType.
 */
#pragma warning disable 1591
using System;
using System.Linq;

namespace WebApi.Decoder.Apidebug.Inbox
{
    public sealed class Add : YamlSchemaBakedClassGenerator.BakedBaseOuter<WebApi.Decoder.Apidebug.Inbox.Add>
	{
        public Add(Object yaml) : base(yaml) {}

        public string Debug { get { return AsMapAny.ContainsKey("debug") ? asMapString("debug") : null; } }
        public long? ExpireAt { get { return AsMapAny.ContainsKey("expire_at") ? asMapInteger("expire_at") : (long?)null; } }
        public long? ReqId { get { return AsMapAny.ContainsKey("req_id") ? asMapInteger("req_id") : (long?)null; } }
        /// <summary>
        /// A null result value gives null. Any other value is wrapped anew, and its shape is not
        /// checked until a result getter runs.
        /// </summary>
        public ResultType Result { get { var o = AsMapAny["result"]; return (o != null) ? new ResultType(o) : null; } }
        public long ResultCode { get { return asMapInteger("result_code"); } }
        public long ServerTime { get { return asMapInteger("server_time"); } }
        public string SessionId { get { return AsMapAny.ContainsKey("session_id") ? asMapString("session_id") : null; } }

        public sealed class ResultType : JsonSchemaBakedClassGenerator.BakedBase
        {
            public ResultType(Object yaml) : base(yaml) {}

            /// <summary>
            /// Keeps the source order and any null entries. An empty array gives an empty list.
            /// </summary>
            public System.Collections.Generic.IList<WebApi.Decoder.CommonInboxReceiveType> Addeds { get { return asMapArrayAny("addeds").Select(i => (i != null) ? new WebApi.Decoder.CommonInboxReceiveType(i) : null).ToList(); } }
        }
    }
}
