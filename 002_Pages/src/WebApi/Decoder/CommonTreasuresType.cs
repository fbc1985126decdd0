/*
 * Wraps a decoded array as a list of CommonTreasureType, one wrapper per element and null for a
 * null element, rebuilt on each read of Value.
 */
namespace WebApi.Decoder
{
    using System.Collections.Generic;
    using System.Linq;

    public sealed class CommonTreasuresType
        : JsonSchemaBakedClassGenerator.BakedBase
    {
        public CommonTreasuresType(object yaml)
            : base(yaml)
        {
        }

        public IList<CommonTreasureType> Value
        {
            get
            {
                return AsArrayAny.Select(i => i == null ? default(CommonTreasureType) : new CommonTreasureType(i)).ToList();
            }
        }
    }
}
