/*
 * Gives typed access to a parsed map whose "result" section is the widest of the Analyze wrappers:
 * before/after snapshots, inventory, a lot status, an optional order or order list, rewards and
 * optional tutorial progress. Envelope fields follow the shared null rules. The nested snapshots
 * add an optional item list next to the resource block. Callers should test each optional property
 * for null, since the getters return null rather than empty objects when a key is missing.
 */
using System.Collections.Generic;
using System.Linq;

namespace WebApi.Decoder.Api.Analyze {
    public sealed class RequestOrder : YamlSchemaBakedClassGenerator.BakedBaseOuter<RequestOrder> {
        public RequestOrder(object yaml) : base(yaml) {
        }

        static RequestOrder() {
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

            public AfterType After {
                get {
                    var v = AsMapAny["after"];
                    return v != null ? new AfterType(v) : null;
                }
            }

            public BeforeType Before {
                get {
                    var v = AsMapAny["before"];
                    return v != null ? new BeforeType(v) : null;
                }
            }

            public CommonInventoryType Inventory {
                get {
                    var v = AsMapAny["inventory"];
                    return v != null ? new CommonInventoryType(v) : null;
                }
            }

            public long LotStatus {
                get {
                    // A required integer with no presence check, unlike the optional Order, Orders
                    // and TutorialProgress around it.
                    return asMapInteger("lot_status");
                }
            }

            public CommonAnalyzeOrderType Order {
                get {
                    return AsMapAny.ContainsKey("order") ? new CommonAnalyzeOrderType(AsMapAny["order"]) : null;
                }
            }

            public IList<CommonAnalyzeOrderType> Orders {
                get {
                    // A missing "orders" key gives null, not an empty list; a present array keeps
                    // its null elements in place.
                    return AsMapAny.ContainsKey("orders") ? asMapArrayAny("orders").Select(i => i != null ? new CommonAnalyzeOrderType(i) : null).ToList() : null;
                }
            }

            public IList<CommonRewardType> Rewards {
                get {
                    // Read without a presence check, so the key is expected; each element is
                    // wrapped in the shared CommonRewardType, and null elements are kept.
                    return asMapArrayAny("rewards").Select(i => i != null ? new CommonRewardType(i) : null).ToList();
                }
            }

            public CommonTutorialProgressType TutorialProgress {
                get {
                    // Tests the key and not the value, so a present but null "tutorial_progress"
                    // is still passed into CommonTutorialProgressType.
                    return AsMapAny.ContainsKey("tutorial_progress") ? new CommonTutorialProgressType(AsMapAny["tutorial_progress"]) : null;
                }
            }

            public sealed class AfterType : JsonSchemaBakedClassGenerator.BakedBase {
                public AfterType(object yaml) : base(yaml) {
                }

                public IList<CommonItemType> Items {
                    get {
                        // Optional list: a missing "items" key gives null, and each present
                        // element becomes a CommonItemType, or stays null if it is null.
                        return AsMapAny.ContainsKey("items") ? asMapArrayAny("items").Select(i => i != null ? new CommonItemType(i) : null).ToList() : null;
                    }
                }

                public CommonResourceType Resource {
                    get {
                        var v = AsMapAny["resource"];
                        return v != null ? new CommonResourceType(v) : null;
                    }
                }
            }

            /// <summary>
            /// Same shape and null handling as AfterType, so a caller can compare Items and
            /// Resource between the two.
            /// </summary>
            public sealed class BeforeType : JsonSchemaBakedClassGenerator.BakedBase {
                public BeforeType(object yaml) : base(yaml) {
                }

                public IList<CommonItemType> Items {
                    get {
                        return AsMapAny.ContainsKey("items") ? asMapArrayAny("items").Select(i => i != null ? new CommonItemType(i) : null).ToList() : null;
                    }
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
