/*
 * Gives typed access to a parsed map whose "result" section carries an actress object, an
 * inventory and a resource block, each wrapped in a shared Common* type. Envelope fields follow
 * the same pattern as the other wrappers: optional keys become null when missing, and result_code
 * and server_time are read directly.
 */
namespace WebApi.Decoder.Api.Actress {
    public sealed class Enhance : YamlSchemaBakedClassGenerator.BakedBaseOuter<Enhance> {
        public Enhance(object yaml) : base(yaml) {
        }

        static Enhance() {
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
                // A null "result" value stops the chain here, so callers must check Result before
                // reading Actress, Inventory or Resource.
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

            public CommonActressType Actress {
                get {
                    // Each of these three getters reads through the indexer and returns null only
                    // when the stored value itself is null; each non-null read creates a new
                    // wrapper object.
                    var v = AsMapAny["actress"];
                    return v != null ? new CommonActressType(v) : null;
                }
            }

            public CommonInventoryType Inventory {
                get {
                    // Unlike EndMissions, where "inventory" is guarded with ContainsKey, this
                    // getter tests the value instead.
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
        }
    }
}
