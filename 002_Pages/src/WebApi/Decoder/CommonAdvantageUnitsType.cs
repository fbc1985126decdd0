/*
 * Wraps a top-level decoded array of unit entries. Each non-null element becomes a
 * CommonAdvantageUnitType, null elements stay null, and the original order is kept.
 */
using System.Linq;
using System.Collections.Generic;

namespace WebApi.Decoder
{
    public sealed class CommonAdvantageUnitsType : JsonSchemaBakedClassGenerator.BakedBase
    {
        public CommonAdvantageUnitsType(object yaml) : base(yaml)
        {
        }

        public IList<CommonAdvantageUnitType> Value
        {
            get
            {
                return AsArrayAny.Select(i => i == null ? null : new CommonAdvantageUnitType(i)).ToList();
            }
        }
    }
}
