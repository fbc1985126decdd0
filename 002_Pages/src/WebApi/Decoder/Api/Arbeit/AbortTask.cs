/*
 * Gives typed access to a parsed map whose "result" section carries a single arbeit_progress
 * object, with the same layout as AbortProject. Envelope fields follow the shared rules: optional
 * debug, expire_at, req_id and session_id read as null when missing, and result_code and
 * server_time are read directly.
 */
namespace WebApi.Decoder.Api.Arbeit {
    public sealed class AbortTask : YamlSchemaBakedClassGenerator.BakedBaseOuter<AbortTask> {
        public AbortTask(object yaml) : base(yaml) {
        }

        static AbortTask() {
        }

        public string Debug {
            get {
                return AsMapAny.ContainsKey("debug") ? asMapString("debug") : null;
            }
        }

        public long? ExpireAt {
            get {
                return AsMapAny.ContainsKey("expire_at") ? (long?)(asMapInteger("expire_at")) : null;
            }
        }

        public long? ReqId {
            get {
                return AsMapAny.ContainsKey("req_id") ? (long?)(asMapInteger("req_id")) : null;
            }
        }

        public ResultType Result {
            get {
                var v = AsMapAny["result"];
                return v != null ? new ResultType(v) : null;
            }
        }

        public long ResultCode {
            get {
                return asMapInteger("result_code");
            }
        }

        public long ServerTime {
            get {
                return asMapInteger("server_time");
            }
        }

        public string SessionId {
            get {
                return AsMapAny.ContainsKey("session_id") ? asMapString("session_id") : null;
            }
        }

        /// <summary>
        /// Identical in shape to AbortProject.ResultType, but a separate nested type, so instances
        /// of the two are not interchangeable even though their fields match.
        /// </summary>
        public sealed class ResultType : JsonSchemaBakedClassGenerator.BakedBase {
            public ResultType(object yaml) : base(yaml) {
            }

            public CommonArbeitProgressType ArbeitProgress {
                get {
                    var v = AsMapAny["arbeit_progress"];
                    // A null "arbeit_progress" value gives null; a non-null one is wrapped anew on
                    // each read, so repeated calls do not return the same instance.
                    return v != null ? new CommonArbeitProgressType(v) : null;
                }
            }
        }
    }
}
