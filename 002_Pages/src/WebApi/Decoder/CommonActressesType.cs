/*
 * Wraps a decoded array and turns each non-null element into a CommonActressType, keeping null
 * elements as null.
 */
using System.Linq;
using System.Collections.Generic;

namespace WebApi.Decoder
{
    public sealed class CommonActressesType : JsonSchemaBakedClassGenerator.BakedBase
    {
        public CommonActressesType(object yaml) : base(yaml)
        {
        }

        public IList<CommonActressType> Value
        {
            get
            {
                // A new list of new wrappers is built on every read, so a caller that loops should
                // keep the result.
                return AsArrayAny.Select(i => i == null ? null : new CommonActressType(i)).ToList();
            }
        }
    }
}
