/*
 * Reads a reward entry from a decoded map: an integer position and a nested rewards array whose
 * elements are wrapped as CommonRewardType.
 */
using System.Linq;
using System.Collections.Generic;

namespace WebApi.Decoder
{
    public sealed class CommonBingoRewardType : JsonSchemaBakedClassGenerator.BakedBase
    {
        public CommonBingoRewardType(object yaml) : base(yaml)
        {
        }

        public long Position
        {
            get
            {
                return asMapInteger("position");
            }
        }
        public IList<CommonRewardType> Rewards
        {
            get
            {
                // CommonRewardType receives each raw element, and null elements are passed through
                // as null.
                return asMapArrayAny("rewards").Select(i => i == null ? null : new CommonRewardType(i)).ToList();
            }
        }
    }
}
