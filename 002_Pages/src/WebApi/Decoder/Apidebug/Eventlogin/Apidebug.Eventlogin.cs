/*
 * Holds two response wrappers for event login debug calls. They share the same envelope getters
 * but differ in their result: Addcontainer wraps it in a nested type exposing a container id, and
 * Addcontent returns the raw map.
 */
#pragma warning disable 1591
using System;

namespace WebApi.Decoder.Apidebug.Eventlogin
{
    public sealed class Addcontainer : YamlSchemaBakedClassGenerator.BakedBaseOuter<WebApi.Decoder.Apidebug.Eventlogin.Addcontainer>
	{
        public Addcontainer(Object yaml) : base(yaml) {}

        /// <summary>
        /// Every envelope in this file follows one pattern. Debug, ExpireAt, ReqId and SessionId
        /// are optional and become null when their key is absent, while ResultCode and ServerTime
        /// are read with no presence check.
        /// </summary>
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
            /// Read straight through asMapInteger with no ContainsKey guard, unlike the optional
            /// envelope fields.
            /// </summary>
            public long ContainerId { get { return asMapInteger("container_id"); } }
        }
    }
    public sealed class Addcontent : YamlSchemaBakedClassGenerator.BakedBaseOuter<WebApi.Decoder.Apidebug.Eventlogin.Addcontent>
	{
        public Addcontent(Object yaml) : base(yaml) {}

        public string Debug { get { return AsMapAny.ContainsKey("debug") ? asMapString("debug") : null; } }
        public long? ExpireAt { get { return AsMapAny.ContainsKey("expire_at") ? asMapInteger("expire_at") : (long?)null; } }
        public long? ReqId { get { return AsMapAny.ContainsKey("req_id") ? asMapInteger("req_id") : (long?)null; } }
        /// <summary>
        /// This result has no typed wrapper. Callers get the dictionary returned by asMapMapAny and
        /// must look up keys by name.
        /// </summary>
        public System.Collections.Generic.Dictionary<string, Object> Result { get { return asMapMapAny("result"); } }
        public long ResultCode { get { return asMapInteger("result_code"); } }
        public long ServerTime { get { return asMapInteger("server_time"); } }
        public string SessionId { get { return AsMapAny.ContainsKey("session_id") ? asMapString("session_id") : null; } }
    }
}
