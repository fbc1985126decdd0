/*
 * Wraps a decoded array as a list of CommonUnitType, mapping null elements to null entries and
 * building a new list on each read.
 */
namespace WebApi.Decoder
{
    using System.Collections.Generic;
    using System.Linq;

    public sealed class CommonUnitsType
        : JsonSchemaBakedClassGenerator.BakedBase
    {
        public CommonUnitsType(object yaml)
            : base(yaml)
        {
        }

        public IList<CommonUnitType> Value
        {
            get
            {
                return AsArrayAny.Select(i => i == null ? default(CommonUnitType) : new CommonUnitType(i)).ToList();
            }
        }
    }
}
