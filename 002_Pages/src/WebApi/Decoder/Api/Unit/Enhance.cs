/*
 * Wraps the response of a unit enhance call. ResultType carries before and after snapshots, each
 * with a resource and a unit, plus the inventory and tutorial progress. Callers can compare Before
 * and After field by field to see what the enhancement changed. Every property is looked up and
 * wrapped again on each read, and nothing is cached between calls.
 */
using System;

namespace WebApi.Decoder.Api.Unit
{
    public sealed class Enhance : YamlSchemaBakedClassGenerator.BakedBaseOuter<Enhance>
    {
        public Enhance(object yaml) :
            base(yaml)
        {
        }

        static Enhance()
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

            /// <summary>
            /// AfterType mirrors BeforeType key for key, reading resource and unit the same way, so
            /// the same field can be read from either snapshot.
            /// </summary>
            public sealed class AfterType : JsonSchemaBakedClassGenerator.BakedBase
            {
                public AfterType(object yaml) :
                    base(yaml)
                {
                }

                public CommonResourceType Resource
                {
                    get
                    {
                        // resource is not key-checked. A null value gives null, and an absent key
                        // is left to the map's indexer.
                        var resource = AsMapAny["resource"];
                        return resource != null ? new CommonResourceType(resource) : null;
                    }
                }
                public CommonUnitV2Type Unit
                {
                    get
                    {
                        var unit = AsMapAny["unit"];
                        // unit is read the same way as resource, and only a null value maps to
                        // null.
                        return unit != null ? new CommonUnitV2Type(unit) : null;
                    }
                }
            }

            // after
            public AfterType After
            {
                get
                {
                    var after = AsMapAny["after"];
                    return after != null ? new AfterType(after) : null;
                }
            }

            /// <summary>
            /// BeforeType has the same two fields and lookup rules as AfterType. Changing one
            /// without the other would break field-by-field comparison.
            /// </summary>
            public sealed class BeforeType : JsonSchemaBakedClassGenerator.BakedBase
            {
                public BeforeType(object yaml) :
                    base(yaml)
                {
                }

                public CommonResourceType Resource
                {
                    get
                    {
                        var resource = AsMapAny["resource"];
                        return resource != null ? new CommonResourceType(resource) : null;
                    }
                }
                public CommonUnitV2Type Unit
                {
                    get
                    {
                        var unit = AsMapAny["unit"];
                        return unit != null ? new CommonUnitV2Type(unit) : null;
                    }
                }
            }

            // before
            public BeforeType Before
            {
                get
                {
                    var before = AsMapAny["before"];
                    return before != null ? new BeforeType(before) : null;
                }
            }

            public CommonInventoryType Inventory
            {
                get
                {
                    // Unlike the snapshot fields, inventory checks for its key, so an omitted
                    // inventory gives null. A present key is wrapped even when its value is null.
                    return AsMapAny.ContainsKey("inventory")
                        ? new CommonInventoryType(AsMapAny["inventory"])
                        : null;
                }
            }

            // tutorial_progress
            public CommonTutorialProgressType TutorialProgress
            {
                get
                {
                    // tutorial_progress is guarded by ContainsKey here, so a missing key gives
                    // null.
                    return AsMapAny.ContainsKey("tutorial_progress")
                        ? new CommonTutorialProgressType(AsMapAny["tutorial_progress"])
                        : null;
                }
            }
        }

        public ResultType Result
        {
            get
            {
                // Only a null result value maps to null. The key itself is not checked.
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
