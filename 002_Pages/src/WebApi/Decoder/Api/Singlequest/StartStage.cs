/*
 * Wraps the response of a single-quest start-stage call as typed, read-only properties. Result
 * wraps the nested result map, and its Detail is the shared CommonSingleStartStageOutputDetailType
 * rather than a type nested here. Each read builds a new wrapper over the current map value.
 */
using System;

namespace WebApi.Decoder.Api.Singlequest
{
    public sealed class StartStage : YamlSchemaBakedClassGenerator.BakedBaseOuter<StartStage>
    {
        public StartStage(object yaml) :
            base(yaml)
        {
        }

        static StartStage()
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

        public sealed class ResultType : JsonSchemaBakedClassGenerator.BakedBase
        {
            public ResultType(object yaml) :
                base(yaml)
            {
            }

            public CommonSingleStartStageOutputDetailType Detail
            {
                get
                {
                    // Detail is null only when the detail key is absent. A present key is wrapped
                    // even if its value is null, since only the key is checked here.
                    return AsMapAny.ContainsKey("detail")
                        ? new CommonSingleStartStageOutputDetailType(AsMapAny["detail"])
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
                // Unlike Detail, the key is not tested. A null value gives null, and an absent key
                // is left to the map's indexer.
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
