/*
 * Wraps a decoded array of order records. Each non-null element becomes a CommonAnalyzeOrderType
 * and null elements stay null, in the original order.
 */
using System.Linq;
using System.Collections.Generic;

namespace WebApi.Decoder
{
    public sealed class CommonAnalyzeOrdersType : JsonSchemaBakedClassGenerator.BakedBase
    {
        public CommonAnalyzeOrdersType(object yaml) : base(yaml)
        {
        }

        public IList<CommonAnalyzeOrderType> Value
        {
            get
            {
                return AsArrayAny.Select(i => i == null ? null : new CommonAnalyzeOrderType(i)).ToList();
            }
        }
    }
}
