/*
 * Gives typed access to a parsed map whose "result" section holds inventory, resource and a
 * required sell_ready_at integer. Envelope fields follow the shared pattern of null for missing
 * optional keys and direct reads for required integers. Inventory and Resource give null only when
 * their stored value is null.
 */
namespace WebApi.Decoder.Api.Analyze {
    public sealed class SellAll : YamlSchemaBakedClassGenerator.BakedBaseOuter<SellAll> {
        public SellAll(object yaml) : base(yaml) {
        }

        static SellAll() {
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
        /// Both object fields go through the indexer and are null-tested on the value, then wrapped
        /// in the shared Common* types.
        /// </summary>
        public sealed class ResultType : JsonSchemaBakedClassGenerator.BakedBase {
            public ResultType(object yaml) : base(yaml) {
            }

            public CommonInventoryType Inventory {
                get {
                    var v = AsMapAny["inventory"];
                    return v != null ? new CommonInventoryType(v) : null;
                }
            }

            public CommonResourceType Resource {
                get {
                    var v = AsMapAny["resource"];
                    return v != null ? new CommonResourceType(v) : null;
                }
            }

            public long SellReadyAt {
                get {
                    // Unlike GetOrders, where this key is an optional long?, it is read here as a
                    // required long, so a missing value is left to asMapInteger to handle.
                    return asMapInteger("sell_ready_at");
                }
            }
        }
    }
}
