/*
 * Wraps a decoded array of badge entries. Each non-null element becomes a CommonBadgeType and null
 * elements stay null, in the original order.
 */
using System.Linq;
using System.Collections.Generic;

namespace WebApi.Decoder
{
    public sealed class CommonBadgesType : JsonSchemaBakedClassGenerator.BakedBase
    {
        public CommonBadgesType(object yaml) : base(yaml)
        {
        }

        public IList<CommonBadgeType> Value
        {
            get
            {
                return AsArrayAny.Select(i => i == null ? null : new CommonBadgeType(i)).ToList();
            }
        }
    }
}
