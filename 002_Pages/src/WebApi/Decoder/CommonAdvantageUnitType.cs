/*
 * Decodes one unit entry that groups a unit identifier with two nested arrays. Each array is read
 * from its own key, and each element is wrapped in its own item class.
 */
using System.Linq;
using System.Collections.Generic;

namespace WebApi.Decoder
{
    public sealed class CommonAdvantageUnitType : JsonSchemaBakedClassGenerator.BakedBase
    {
        public CommonAdvantageUnitType(object yaml) : base(yaml)
        {
        }

        public IList<CommonAdvantageCountItemType> CountItems
        {
            get
            {
                // Null elements pass through as null. A fresh list of fresh wrappers is created on
                // every read, so adding or removing list entries does not change the underlying
                // array.
                return asMapArrayAny("count_items").Select(i => i == null ? null : new CommonAdvantageCountItemType(i)).ToList();
            }
        }
        public IList<CommonAdvantageRatioItemType> RatioItems
        {
            get
            {
                return asMapArrayAny("ratio_items").Select(i => i == null ? null : new CommonAdvantageRatioItemType(i)).ToList();
            }
        }
        public string UnitId
        {
            get
            {
                return asMapString("unit_id");
            }
        }
    }
}
