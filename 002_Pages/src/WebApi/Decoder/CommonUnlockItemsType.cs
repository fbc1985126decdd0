/*
 * Wraps a decoded array as a list of CommonUnlockItemType, one wrapper per element and null for a
 * null element, rebuilt on every read of Value.
 */
namespace WebApi.Decoder
{
    using System.Collections.Generic;
    using System.Linq;

    public sealed class CommonUnlockItemsType
        : JsonSchemaBakedClassGenerator.BakedBase
    {
        public CommonUnlockItemsType(object yaml)
            : base(yaml)
        {
        }

        public IList<CommonUnlockItemType> Value
        {
            get
            {
                return AsArrayAny.Select(i => i == null ? default(CommonUnlockItemType) : new CommonUnlockItemType(i)).ToList();
            }
        }
    }
}
