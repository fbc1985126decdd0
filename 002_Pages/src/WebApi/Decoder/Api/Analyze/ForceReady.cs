/*
 * Gives typed access to a parsed map whose "result" section carries inventory, resource and either
 * a single order, a list of orders, or both. Envelope fields follow the same null rules as the
 * other wrappers. Order and Orders are both optional keys, so callers have to check each one for
 * null on its own.
 */
using System.Collections.Generic;
using System.Linq;

namespace WebApi.Decoder.Api.Analyze {
    public sealed class ForceReady : YamlSchemaBakedClassGenerator.BakedBaseOuter<ForceReady> {
        public ForceReady(object yaml) : base(yaml) {
        }

        static ForceReady() {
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

            public CommonInventoryType Inventory {
                get {
                    var v = AsMapAny["inventory"];
                    return v != null ? new CommonInventoryType(v) : null;
                }
            }

            public CommonAnalyzeOrderType Order {
                get {
                    // Tests the key rather than the value, so a present "order" holding null still
                    // goes into CommonAnalyzeOrderType.
                    return AsMapAny.ContainsKey("order") ? new CommonAnalyzeOrderType(AsMapAny["order"]) : null;
                }
            }

            public IList<CommonAnalyzeOrderType> Orders {
                get {
                    // A missing "orders" key gives null, while an empty array gives an empty list;
                    // present null elements stay null in the list.
                    return AsMapAny.ContainsKey("orders") ? asMapArrayAny("orders").Select(i => i != null ? new CommonAnalyzeOrderType(i) : null).ToList() : null;
                }
            }

            public CommonResourceType Resource {
                get {
                    // Read through the indexer with a value test, unlike Order and Orders above.
                    var v = AsMapAny["resource"];
                    return v != null ? new CommonResourceType(v) : null;
                }
            }
        }
    }
}
