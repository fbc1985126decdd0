/*
 * Wraps a decoded array as a list of CommonUnitV2Type, mapping null elements to null entries and
 * building a new list on each read.
 */
namespace WebApi.Decoder
{
    using System.Collections.Generic;
    using System.Linq;

    public sealed class CommonUnitsV2Type
        : JsonSchemaBakedClassGenerator.BakedBase
    {
        public CommonUnitsV2Type(object yaml)
            : base(yaml)
        {
        }

        public IList<CommonUnitV2Type> Value
        {
            get
            {
                return AsArrayAny.Select(i => i == null ? default(CommonUnitV2Type) : new CommonUnitV2Type(i)).ToList();
            }
        }
    }
}
