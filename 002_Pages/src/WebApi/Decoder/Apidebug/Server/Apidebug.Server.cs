/*
 * Wraps the response of the server error debug call; only the envelope fields are typed and the
 * result is handed back as a raw map.
 */
#pragma warning disable 1591
using System;

namespace WebApi.Decoder.Apidebug.Server
{
    public sealed class Error : YamlSchemaBakedClassGenerator.BakedBaseOuter<WebApi.Decoder.Apidebug.Server.Error>
	{
        public Error(Object yaml) : base(yaml) {}

        public string Debug { get { return AsMapAny.ContainsKey("debug") ? asMapString("debug") : null; } }
        public long? ExpireAt { get { return AsMapAny.ContainsKey("expire_at") ? asMapInteger("expire_at") : (long?)null; } }
        public long? ReqId { get { return AsMapAny.ContainsKey("req_id") ? asMapInteger("req_id") : (long?)null; } }
        /// <summary>
        /// Returned as the dictionary from asMapMapAny with no typed wrapper, so its keys must be
        /// looked up by name.
        /// </summary>
        public System.Collections.Generic.Dictionary<string, Object> Result { get { return asMapMapAny("result"); } }
        public long ResultCode { get { return asMapInteger("result_code"); } }
        public long ServerTime { get { return asMapInteger("server_time"); } }
        public string SessionId { get { return AsMapAny.ContainsKey("session_id") ? asMapString("session_id") : null; } }
    }
}
