/*
 * Wraps a decoded array of continuation records. Each non-null element becomes a
 * CommonContinuationType and null elements stay null, in the original order.
 */
using System.Linq;
using System.Collections.Generic;

namespace WebApi.Decoder
{
    public sealed class CommonContinuationsType : JsonSchemaBakedClassGenerator.BakedBase
    {
        public CommonContinuationsType(object yaml) : base(yaml)
        {
        }

        public IList<CommonContinuationType> Value
        {
            get
            {
                return AsArrayAny.Select(i => i == null ? null : new CommonContinuationType(i)).ToList();
            }
        }
    }
}
