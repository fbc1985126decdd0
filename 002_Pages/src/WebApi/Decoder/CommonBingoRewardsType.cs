/*
 * Wraps a decoded array of reward entries. Each non-null element becomes a CommonBingoRewardType
 * and null elements stay null, in the original order.
 */
using System.Linq;
using System.Collections.Generic;

namespace WebApi.Decoder
{
    public sealed class CommonBingoRewardsType : JsonSchemaBakedClassGenerator.BakedBase
    {
        public CommonBingoRewardsType(object yaml) : base(yaml)
        {
        }

        public IList<CommonBingoRewardType> Value
        {
            get
            {
                return AsArrayAny.Select(i => i == null ? null : new CommonBingoRewardType(i)).ToList();
            }
        }
    }
}
