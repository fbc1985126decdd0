/*
 * Wraps the response of a unit modify call. Unlike the other responses, the result is not typed:
 * Result returns the nested map as a dictionary, and callers read its keys themselves. The
 * envelope getters follow the usual pattern, in which optional fields check their key and give
 * null when it is absent.
 */
using System;
using System.Collections.Generic;

namespace WebApi.Decoder.Api.Unit
{
    public sealed class Modify : YamlSchemaBakedClassGenerator.BakedBaseOuter<Modify>
    {
        public Modify(object yaml) :
            base(yaml)
        {
        }

        static Modify()
        {
        }

        public string Debug
        {
            get
            {
                return AsMapAny.ContainsKey("debug")
                    ? asMapString("debug")
                    : null;
            }
        }
        public long? ExpireAt
        {
            get
            {
                return AsMapAny.ContainsKey("expire_at")
                    ? asMapInteger("expire_at")
                    : new Func<long?>(() => { return default(long?); })()
                    as long?;
            }
        }
        public long? ReqId
        {
            get
            {
                return AsMapAny.ContainsKey("req_id")
                    ? asMapInteger("req_id")
                    : new Func<long?>(() => { return default(long?); })()
                    as long?;
            }
        }

        /// <summary>
        /// Result has no wrapper type, so field names inside it are not checked here. Any key a
        /// caller needs must be looked up on the returned dictionary by name.
        /// </summary>
        public Dictionary<string, object> Result
        {
            get
            {
                // The key is not tested before the call, so an absent result is handled by
                // asMapMapAny, not mapped to null here.
                return asMapMapAny("result");
            }
        }
        public long ResultCode
        {
            get
            {
                return asMapInteger("result_code");
            }
        }
        public long ServerTime
        {
            get
            {
                return asMapInteger("server_time");
            }
        }
        public string SessionId
        {
            get
            {
                return AsMapAny.ContainsKey("session_id")
                    ? asMapString("session_id")
                    : null;
            }
        }
    }
}
