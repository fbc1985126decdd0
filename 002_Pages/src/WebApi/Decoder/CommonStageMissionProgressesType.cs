/*
 * Wraps a decoded array and returns it as a list of CommonStageMissionProgressType. Value builds a
 * fresh list on every read, and a null element becomes a null entry in the list.
 */
namespace WebApi.Decoder
{
    using System.Collections.Generic;
    using System.Linq;

    public sealed class CommonStageMissionProgressesType
        : JsonSchemaBakedClassGenerator.BakedBase
    {
        public CommonStageMissionProgressesType(object yaml)
            : base(yaml)
        {
        }

        public IList<CommonStageMissionProgressType> Value
        {
            get
            {
                return AsArrayAny.Select(i => i == null ? default(CommonStageMissionProgressType) : new CommonStageMissionProgressType(i)).ToList();
            }
        }
    }
}
