/*
 * Wraps an already-parsed map and gives typed, read-only access to its fields, with the nested
 * "result" section holding missions, rewards, an inventory and before/after snapshots. Each getter
 * reads its key from AsMapAny when it is called and converts it with asMapString, asMapInteger or
 * asMapArrayAny, so nothing is cached and repeated reads rebuild their wrappers. Optional keys are
 * tested with ContainsKey and give null when missing. Required keys are read directly. Nested
 * objects are wrapped in their own classes, so callers reach them through chained properties such
 * as Result.After.Resource.
 */
using System.Collections.Generic;
using System.Linq;

namespace WebApi.Decoder.Api.Achievement {
    /// <summary>
    /// Holds the parsed object passed to the base constructor; every property below is a view over
    /// it, so a change to the underlying map shows up on the next read.
    /// </summary>
    public sealed class EndMissions : YamlSchemaBakedClassGenerator.BakedBaseOuter<EndMissions> {
        public EndMissions(object yaml) : base(yaml) {
        }

        static EndMissions() {
        }

        public string Debug {
            get {
                // Optional key: when "debug" is absent the getter returns null and asMapString is
                // never called.
                return AsMapAny.ContainsKey("debug") ? asMapString("debug") : null;
            }
        }

        public long? ExpireAt {
            get {
                // The cast to long? lets one conditional return either the integer or null, so a
                // missing "expire_at" reads as null rather than as zero.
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
                // Reads "result" through the indexer with no ContainsKey test; a null value gives
                // a null Result, otherwise a fresh ResultType over the same nested object on each
                // call.
                var v = AsMapAny["result"];
                return v != null ? new ResultType(v) : null;
            }
        }

        public long ResultCode {
            get {
                // Unlike the optional fields, there is no presence check here, so a missing
                // "result_code" is left to asMapInteger to handle.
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
        /// Typed view of the "result" sub-map; it mixes the shared Common* wrappers with its own
        /// nested types for shapes that only this call returns.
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

            public BeforeType Before {
                get {
                    var v = AsMapAny["before"];
                    return v != null ? new BeforeType(v) : null;
                }
            }

            public CommonInventoryType Inventory {
                get {
                    // The test is on the key, not the value: a missing "inventory" gives null, but
                    // a key that is present with a null value still passes null into
                    // CommonInventoryType.
                    return AsMapAny.ContainsKey("inventory") ? new CommonInventoryType(AsMapAny["inventory"]) : null;
                }
            }

            public IList<CommonAchievementMissionType> Missions {
                get {
                    // Wraps each element of "missions" and keeps null elements as null, so count
                    // and order match the source; for example [m1, null, m2] gives three entries
                    // with the middle one null. Each call builds a new list.
                    return asMapArrayAny("missions").Select(i => i != null ? new CommonAchievementMissionType(i) : null).ToList();
                }
            }

            public IList<CommonMissionRewardType> ReceivedRewards {
                get {
                    return asMapArrayAny("received_rewards").Select(i => i != null ? new CommonMissionRewardType(i) : null).ToList();
                }
            }

            /// <summary>
            /// Uses the nested RewardsType instead of the shared CommonMissionRewardType that
            /// ReceivedRewards uses, so the two lists have different shapes.
            /// </summary>
            public IList<RewardsType> Rewards {
                get {
                    return asMapArrayAny("rewards").Select(i => i != null ? new RewardsType(i) : null).ToList();
                }
            }

            /// <summary>
            /// AfterType and BeforeType read the same three keys with the same null handling, so
            /// the two snapshots can be read side by side field by field.
            /// </summary>
            public sealed class AfterType : JsonSchemaBakedClassGenerator.BakedBase {
                public AfterType(object yaml) : base(yaml) {
                }

                public CommonMaxResourceType MaxResource {
                    get {
                        var v = AsMapAny["max_resource"];
                        return v != null ? new CommonMaxResourceType(v) : null;
                    }
                }

                public CommonProfileType Profile {
                    get {
                        var v = AsMapAny["profile"];
                        return v != null ? new CommonProfileType(v) : null;
                    }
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

                public CommonMaxResourceType MaxResource {
                    get {
                        var v = AsMapAny["max_resource"];
                        return v != null ? new CommonMaxResourceType(v) : null;
                    }
                }

                public CommonProfileType Profile {
                    get {
                        var v = AsMapAny["profile"];
                        return v != null ? new CommonProfileType(v) : null;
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
            /// All five fields are read with no presence check, so each entry is expected to carry
            /// every key.
            /// </summary>
            public sealed class RewardsType : JsonSchemaBakedClassGenerator.BakedBase {
                public RewardsType(object yaml) : base(yaml) {
                }

                public long Energy {
                    get {
                        return asMapInteger("energy");
                    }
                }

                public long Gem {
                    get {
                        return asMapInteger("gem");
                    }
                }

                public long Gold {
                    get {
                        return asMapInteger("gold");
                    }
                }

                /// <summary>
                /// The only field of an entry read as a string; the other four go through
                /// asMapInteger.
                /// </summary>
                public string MissionId {
                    get {
                        return asMapString("mission_id");
                    }
                }

                public long UserExp {
                    get {
                        return asMapInteger("user_exp");
                    }
                }
            }
        }
    }
}
