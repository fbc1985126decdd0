/*
 * Decodes the unit parameter-modify debug response, whose result carries two typed objects, an
 * actress and a unit, each wrapped only when its value is non-null.
 */
#pragma warning disable 1591
using System;

namespace WebApi.Decoder.Apidebug.Unit
{
    public sealed class ModifyParameter : YamlSchemaBakedClassGenerator.BakedBaseOuter<WebApi.Decoder.Apidebug.Unit.ModifyParameter>
	{
        public ModifyParameter(Object yaml) : base(yaml) {}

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
            /// Actress and Unit read their value by indexer and test it for null, so a null under
            /// actress or unit gives null. Otherwise a new wrapper is made on each read.
            /// </summary>
            public WebApi.Decoder.CommonActressType Actress { get { var o = AsMapAny["actress"]; return (o != null) ? new WebApi.Decoder.CommonActressType(o) : null; } }
            public WebApi.Decoder.CommonUnitV2Type Unit { get { var o = AsMapAny["unit"]; return (o != null) ? new WebApi.Decoder.CommonUnitV2Type(o) : null; } }
        }
    }
}
