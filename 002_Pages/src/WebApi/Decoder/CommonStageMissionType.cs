/*
 * Reads one stage mission map: an integer under "index" and a "rewards" array whose elements are
 * wrapped as CommonRewardType, with a null element kept as null.
 */
namespace WebApi.Decoder
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public sealed class CommonStageMissionType
        : JsonSchemaBakedClassGenerator.BakedBase
    {
        public CommonStageMissionType(object yaml)
            : base(yaml)
        {
        }

        // index
        public long Index
        {
            get
            {
                return asMapInteger("index");
            }
        }

        // rewards
        public IList<CommonRewardType> Rewards
        {
            get
            {
                // A new list is built on each read, so adding to or removing from it does not
                // change the wrapped data.
                return asMapArrayAny("rewards").Select(i => i == null ? default(CommonRewardType) : new CommonRewardType(i)).ToList();
            }
        }
    }
}
