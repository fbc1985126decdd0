/*
 * Exposes a decoded array of strings as a list, returning the base-class string array accessor
 * directly with no per-element wrapping.
 */
using System.Collections.Generic;

namespace WebApi.Decoder
{
    public sealed class CommonCostumesType : JsonSchemaBakedClassGenerator.BakedBase
    {
        public CommonCostumesType(object yaml) : base(yaml)
        {
        }

        public IList<string> Value
        {
            get
            {
                return AsArrayString;
            }
        }
    }
}
