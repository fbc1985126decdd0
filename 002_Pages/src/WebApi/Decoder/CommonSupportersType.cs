/*
 * Wraps a decoded array as a list of CommonSupporterType, mapping each null element to a null
 * entry and building a new list on every read of Value.
 */
namespace WebApi.Decoder
{
    using System.Collections.Generic;
    using System.Linq;

    public sealed class CommonSupportersType
        : JsonSchemaBakedClassGenerator.BakedBase
    {
        public CommonSupportersType(object yaml)
            : base(yaml)
        {
        }

        public IList<CommonSupporterType> Value
        {
            get
            {
                return AsArrayAny.Select(i => i == null ? default(CommonSupporterType) : new CommonSupporterType(i)).ToList();
            }
        }
    }
}
