/*
 * Wraps a decoded array whose elements are read by the nested ValueType class. Each element map
 * supplies an amount, a catalog identifier and an optional level, while the outer Value property
 * does the per-element wrapping.
 */
using System.Linq;
using System.Collections.Generic;

namespace WebApi.Decoder
{
    public sealed class CommonCatalogElementsType : JsonSchemaBakedClassGenerator.BakedBase
    {
        public CommonCatalogElementsType(object yaml) : base(yaml)
        {
        }

        public IList<CommonCatalogElementsType.ValueType> Value
        {
            get
            {
                return AsArrayAny.Select(i => i == null ? null : new CommonCatalogElementsType.ValueType(i)).ToList();
            }
        }
        /// <summary>
        /// The Value projection above builds one of these for each non-null element, each holding
        /// one element map.
        /// </summary>
        public sealed class ValueType : JsonSchemaBakedClassGenerator.BakedBase
        {
            public ValueType(object yaml) : base(yaml)
            {
            }

            public long Amount
            {
                get
                {
                    return asMapInteger("amount");
                }
            }
            public string CatalogId
            {
                get
                {
                    return asMapString("catalog_id");
                }
            }
            public long? Level
            {
                get
                {
                    // Level is optional: an element map without a "level" key gives null, and one
                    // with it is read by asMapInteger.
                    return AsMapAny.ContainsKey("level") ? (long?)asMapInteger("level") : null;
                }
            }
        }
    }
}
