/*
 * Wraps a decoded array as a list of CommonStageMissionType, one wrapper per element and null for
 * a null element, rebuilt on every read of Value.
 */
namespace WebApi.Decoder
{
    using System.Collections.Generic;
    using System.Linq;

    public sealed class CommonStageMissionsType
        : JsonSchemaBakedClassGenerator.BakedBase
    {
        public CommonStageMissionsType(object yaml)
            : base(yaml)
        {
        }

        public IList<CommonStageMissionType> Value
        {
            get
            {
                return AsArrayAny.Select(i => i == null ? default(CommonStageMissionType) : new CommonStageMissionType(i)).ToList();
            }
        }
    }
}
