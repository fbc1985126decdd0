/*
 * Wraps the response of a tutorial analyze-request-order call. ResultType holds before and after
 * snapshots, each with an item list and a resource, plus the inventory, a lot status, a single
 * order, an order list, rewards and tutorial progress. Every property is computed on read by
 * looking up its key and wrapping the value in a shared Common type or a nested type. No result is
 * stored, so each access allocates new wrappers and lists.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

namespace WebApi.Decoder.Api.Tutorial
{
    public sealed class AnalyzeRequestOrder : YamlSchemaBakedClassGenerator.BakedBaseOuter<AnalyzeRequestOrder>
    {
        public AnalyzeRequestOrder(object yaml) :
            base(yaml)
        {
        }

        static AnalyzeRequestOrder()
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
            /// AfterType and BeforeType read the same two keys in the same way, so a comparison can
            /// read matching fields from both. A change to one should normally be mirrored in the
            /// other.
            /// </summary>
            public sealed class AfterType : JsonSchemaBakedClassGenerator.BakedBase
            {
                public AfterType(object yaml) :
                    base(yaml)
                {
                }

                public IList<CommonItemType> Items
                {
                    get
                    {
                        // When items is absent, this returns null rather than an empty list. An
                        // empty array yields an empty list, so callers can tell "not sent" from
                        // "sent with none". Null elements inside the array stay null.
                        return AsMapAny.ContainsKey("items")
                            ? asMapArrayAny("items").Select(i => i != null ? new CommonItemType(i) : null).ToList()
                            : null;
                    }
                }
                public CommonResourceType Resource
                {
                    get
                    {
                        // resource is read without a key check. A null value gives null, and an
                        // absent key is left to the map's indexer.
                        var resource = AsMapAny["resource"];
                        return resource != null ? new CommonResourceType(resource) : null;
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

            public sealed class BeforeType : JsonSchemaBakedClassGenerator.BakedBase
            {
                public BeforeType(object yaml) :
                    base(yaml)
                {
                }

                public IList<CommonItemType> Items
                {
                    get
                    {
                        return AsMapAny.ContainsKey("items")
                            ? asMapArrayAny("items").Select(i => i != null ? new CommonItemType(i) : null).ToList()
                            : null;
                    }
                }
                public CommonResourceType Resource
                {
                    get
                    {
                        var resource = AsMapAny["resource"];
                        return resource != null ? new CommonResourceType(resource) : null;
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

            // inventory
            public CommonInventoryType Inventory
            {
                get
                {
                    var inventory = AsMapAny["inventory"];
                    return inventory != null ? new CommonInventoryType(inventory) : null;
                }
            }

            // lot_status
            public long LotStatus
            {
                get
                {
                    // lot_status is typed long, not long?, and has no ContainsKey guard, so there
                    // is no null result for a missing key.
                    return asMapInteger("lot_status");
                }
            }

            /// <summary>
            /// order and orders are separate keys. Order wraps one object, while Orders wraps an
            /// array of the same type, and neither property derives from the other.
            /// </summary>
            public CommonAnalyzeOrderType Order
            {
                get
                {
                    var order = AsMapAny["order"];
                    return order != null ? new CommonAnalyzeOrderType(order) : null;
                }
            }
            public IList<CommonAnalyzeOrderType> Orders
            {
                get
                {
                    // A missing orders key gives null, and an empty array gives an empty list.
                    // Null elements are kept, so [o1, null] gives a two-item list.
                    return AsMapAny.ContainsKey("orders")
                        ? asMapArrayAny("orders").Select(i => i != null ? new CommonAnalyzeOrderType(i) : null).ToList()
                        : null;
                }
            }
            public IList<CommonRewardType> Rewards
            {
                get
                {
                    // rewards has no ContainsKey guard, unlike orders, so an absent key is not
                    // mapped to null here. Null entries stay in place.
                    return asMapArrayAny("rewards").Select(i => i != null ? new CommonRewardType(i) : null).ToList();
                }
            }

            // tutorial_progress
            public CommonTutorialProgressType TutorialProgress
            {
                get
                {
                    // The key is read directly, and only a null value is mapped to null.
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
