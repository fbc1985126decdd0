/*
 * Returns the wrapped array directly as a list of strings, with no per-element wrapping or null
 * mapping done here.
 */
namespace WebApi.Decoder
{
    using System.Collections.Generic;

    public sealed class CommonTitlesType
        : JsonSchemaBakedClassGenerator.BakedBase
    {
        public CommonTitlesType(object yaml)
            : base(yaml)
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
