/*
 * Wraps the response of a single-quest retry-stage call and exposes its fields as typed, read-only
 * properties. The outer class reads the envelope keys from the top-level map. Result wraps the
 * nested result map in ResultType, whose Detail wraps detail and turns its drop_plan array into a
 * list. Nothing is cached: each getter looks its key up again and builds new wrapper objects, so
 * repeated reads allocate again.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

namespace WebApi.Decoder.Api.Singlequest
{
    public sealed class RetryStage : YamlSchemaBakedClassGenerator.BakedBaseOuter<RetryStage>
    {
        public RetryStage(object yaml) :
            base(yaml)
        {
        }

        static RetryStage()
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
                // A missing expire_at yields null rather than 0, so callers can tell absence from
                // zero. The lambda only produces a typed null, which makes both branches of the
                // conditional long?.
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

        public sealed class ResultType : JsonSchemaBakedClassGenerator.BakedBase
        {
            public ResultType(object yaml) :
                base(yaml)
            {
            }

            public sealed class DetailType : JsonSchemaBakedClassGenerator.BakedBase
            {
                public DetailType(object yaml) :
                    base(yaml)
                {
                }

                public IList<CommonDropElementType> DropPlan
                {
                    get
                    {
                        // Null array entries stay null in the list, so indexes match the source.
                        // For example, [a, null, b] gives three items with the middle one null.
                        // The key is not checked first, so an absent drop_plan is handled by
                        // asMapArrayAny.
                        return asMapArrayAny("drop_plan").Select(i => i != null ? new CommonDropElementType(i) : null).ToList();
                    }
                }
            }

            public DetailType Detail
            {
                get
                {
                    return AsMapAny.ContainsKey("detail")
                        ? new DetailType(AsMapAny["detail"])
                        : null;
                }
            }

            public long Status
            {
                get
                {
                    return asMapInteger("status");
                }
            }
        }

        public ResultType Result
        {
            get
            {
                // Only a null value maps to null here. Unlike detail, the key is not tested first,
                // so an absent result is left to the map's indexer.
                var result = AsMapAny["result"];
                return result != null ? new ResultType(result) : null;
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
