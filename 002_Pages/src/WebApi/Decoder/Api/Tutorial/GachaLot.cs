/*
 * Wraps the response of a tutorial gacha-lot call. The outer getters read the envelope, and
 * ResultType exposes the inventory, a reward list and a status from the nested result map.
 * Inventory and rewards both check for their key first, so either can be null when the server
 * omits it. The status field has no such check.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

namespace WebApi.Decoder.Api.Tutorial
{
    public sealed class GachaLot : YamlSchemaBakedClassGenerator.BakedBaseOuter<GachaLot>
    {
        public GachaLot(object yaml) :
            base(yaml)
        {
        }

        static GachaLot()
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

            public CommonInventoryType Inventory
            {
                get
                {
                    // The key check makes a missing inventory return null. A present key with a
                    // null value is still passed to the wrapper constructor.
                    return AsMapAny.ContainsKey("inventory")
                        ? new CommonInventoryType(AsMapAny["inventory"])
                        : null;
                }
            }
            public IList<CommonRewardType> Rewards
            {
                get
                {
                    // An absent rewards key gives null, while an empty array gives an empty list.
                    // Null elements are kept, so [r1, null, r2] gives three items.
                    return AsMapAny.ContainsKey("rewards")
                        ? asMapArrayAny("rewards").Select(i => i != null ? new CommonRewardType(i) : null).ToList()
                        : null;
                }
            }

            public long Status
            {
                get
                {
                    // status is a plain long with no key check, so there is no null fallback.
                    return asMapInteger("status");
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
