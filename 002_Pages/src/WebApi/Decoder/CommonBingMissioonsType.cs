/*
 * Wraps a decoded array as a list of CommonBingoMissionType, the same element type
 * CommonBingoCardType uses for its missions key. Null elements stay null.
 */
using System.Linq;
using System.Collections.Generic;

namespace WebApi.Decoder
{
    public sealed class CommonBingMissioonsType : JsonSchemaBakedClassGenerator.BakedBase
    {
        public CommonBingMissioonsType(object yaml) : base(yaml)
        {
        }

        public IList<CommonBingoMissionType> Value
        {
            get
            {
                return AsArrayAny.Select(i => i == null ? null : new CommonBingoMissionType(i)).ToList();
            }
        }
    }
}
