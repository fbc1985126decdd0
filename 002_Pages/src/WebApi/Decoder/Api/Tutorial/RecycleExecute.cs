/*
 * Wraps the response of a tutorial recycle-execute call. ResultType exposes the inventory, a lot
 * status, a resource, rewards and tutorial progress from the nested result map. The fields use two
 * lookup styles: a ContainsKey guard yields null for a missing key, while a direct read only maps
 * a null value to null. Each getter builds new wrappers on every access.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

namespace WebApi.Decoder.Api.Tutorial
{
    public sealed class RecycleExecute : YamlSchemaBakedClassGenerator.BakedBaseOuter<RecycleExecute>
    {
        public RecycleExecute(object yaml) :
            base(yaml)
        {
        }

        static RecycleExecute()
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
                    // The key is read directly, so only a null value gives null here. Resource
                    // below checks the key first instead.
                    var inventory = AsMapAny["inventory"];
                    return inventory != null ? new CommonInventoryType(inventory) : null;
                }
            }

            // lot_status
            public long LotStatus
            {
                get
                {
                    // lot_status is a non-nullable long read without a key check.
                    return asMapInteger("lot_status");
                }
            }

            public CommonResourceType Resource
            {
                get
                {
                    // A missing resource key gives null, and a present key is wrapped whatever its
                    // value.
                    return AsMapAny.ContainsKey("resource")
                        ? new CommonResourceType(AsMapAny["resource"])
                        : null;
                }
            }
            public IList<CommonRewardType> Rewards
            {
                get
                {
                    // rewards has no key guard, so an absent key is handled by asMapArrayAny
                    // rather than mapped to null. Null array entries stay in place, so positions
                    // match the source.
                    return asMapArrayAny("rewards").Select(i => i != null ? new CommonRewardType(i) : null).ToList();
                }
            }

            // tutorial_progress
            public CommonTutorialProgressType TutorialProgress
            {
                get
                {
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
