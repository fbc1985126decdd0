/*
 * Gives typed access to a parsed map whose "result" section holds an order plus resource snapshots
 * taken before and after. Envelope fields follow the usual rule: optional keys give null when
 * missing, and required integers are read directly. Its nested AfterType and BeforeType each wrap
 * only a "resource" block, unlike the richer snapshots in EndMissions.
 */
namespace WebApi.Decoder.Api.Analyze {
    public sealed class AddOrderIndex : YamlSchemaBakedClassGenerator.BakedBaseOuter<AddOrderIndex> {
        public AddOrderIndex(object yaml) : base(yaml) {
        }

        static AddOrderIndex() {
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
        /// Every field here is read through the indexer and null-tested on the value, so a null
        /// entry yields a null property.
        /// </summary>
        public sealed class ResultType : JsonSchemaBakedClassGenerator.BakedBase {
            public ResultType(object yaml) : base(yaml) {
            }

            public AfterType After {
                get {
                    var v = AsMapAny["after"];
                    return v != null ? new AfterType(v) : null;
                }
            }

            /// <summary>
            /// Before and After carry the same Resource shape; reading Before.Resource and
            /// After.Resource gives the two states of the same block.
            /// </summary>
            public BeforeType Before {
                get {
                    var v = AsMapAny["before"];
                    return v != null ? new BeforeType(v) : null;
                }
            }

            public CommonAnalyzeOrderType Order {
                get {
                    // Wraps "order" in the shared CommonAnalyzeOrderType, which is also used by
                    // ForceReady, GetOrders and RequestOrder.
                    var v = AsMapAny["order"];
                    return v != null ? new CommonAnalyzeOrderType(v) : null;
                }
            }

            /// <summary>
            /// AfterType and BeforeType are identical in shape and are separate classes only so
            /// each property has its own type.
            /// </summary>
            public sealed class AfterType : JsonSchemaBakedClassGenerator.BakedBase {
                public AfterType(object yaml) : base(yaml) {
                }

                public CommonResourceType Resource {
                    get {
                        var v = AsMapAny["resource"];
                        return v != null ? new CommonResourceType(v) : null;
                    }
                }
            }

            public sealed class BeforeType : JsonSchemaBakedClassGenerator.BakedBase {
                public BeforeType(object yaml) : base(yaml) {
                }

                public CommonResourceType Resource {
                    get {
                        var v = AsMapAny["resource"];
                        return v != null ? new CommonResourceType(v) : null;
                    }
                }
            }
        }
    }
}
