/*
 * Gives typed access to a parsed map whose "result" section holds a list of orders and an optional
 * timestamp. Envelope fields follow the shared pattern, with optional keys read as null and
 * required integers read directly.
 */
using System.Collections.Generic;
using System.Linq;

namespace WebApi.Decoder.Api.Analyze {
    public sealed class GetOrders : YamlSchemaBakedClassGenerator.BakedBaseOuter<GetOrders> {
        public GetOrders(object yaml) : base(yaml) {
        }

        static GetOrders() {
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

        public sealed class ResultType : JsonSchemaBakedClassGenerator.BakedBase {
            public ResultType(object yaml) : base(yaml) {
            }

            public IList<CommonAnalyzeOrderType> Orders {
                get {
                    // Unlike the optional Orders in ForceReady and RequestOrder, this list has no
                    // presence check, so the key is expected to be present; null elements are
                    // kept.
                    return asMapArrayAny("orders").Select(i => i != null ? new CommonAnalyzeOrderType(i) : null).ToList();
                }
            }

            public long? SellReadyAt {
                get {
                    // Optional here as long?, whereas SellAll reads the same "sell_ready_at" key
                    // as a plain long with no presence check.
                    return AsMapAny.ContainsKey("sell_ready_at") ? (long?)(asMapInteger("sell_ready_at")) : null;
                }
            }
        }
    }
}
