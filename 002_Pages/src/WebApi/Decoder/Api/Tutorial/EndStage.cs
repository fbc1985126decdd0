/*
 * Wraps the response of a tutorial end-stage call. The envelope getters read top-level keys.
 * ResultType exposes the shared end-stage detail type and the tutorial progress, each built fresh
 * from the nested result map on every read. ResultType has no status field, unlike the start-stage
 * responses.
 */
using System;

namespace WebApi.Decoder.Api.Tutorial
{
    public sealed class EndStage : YamlSchemaBakedClassGenerator.BakedBaseOuter<EndStage>
    {
        public EndStage(object yaml) :
            base(yaml)
        {
        }

        static EndStage()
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
                // A missing req_id gives null, not 0. The lambda supplies the typed null the
                // conditional needs.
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

            public CommonSingleEndStageOutputDetailType Detail
            {
                get
                {
                    // Unlike the start-stage responses, detail is not checked with ContainsKey. A
                    // null value gives null, and an absent key is left to the map's indexer.
                    var detail = AsMapAny["detail"];
                    return detail != null ? new CommonSingleEndStageOutputDetailType(detail) : null;
                }
            }

            // tutorial_progress
            public CommonTutorialProgressType TutorialProgress
            {
                get
                {
                    var tutorialProgress = AsMapAny["tutorial_progress"];
                    return tutorialProgress != null ? new CommonTutorialProgressType(tutorialProgress) : null;
                }
            }
        }

        public ResultType Result
        {
            get
            {
                var result = AsMapAny["result"];
                // Result and every nested wrapper are recreated on each access, so object identity
                // differs between reads of the same field.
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
