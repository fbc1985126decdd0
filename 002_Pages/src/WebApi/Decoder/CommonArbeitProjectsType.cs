/*
 * Wraps a decoded array of project entries. Each non-null element becomes a
 * CommonArbeitProjectType and null elements stay null, in the original order.
 */
using System.Linq;
using System.Collections.Generic;

namespace WebApi.Decoder
{
    public sealed class CommonArbeitProjectsType : JsonSchemaBakedClassGenerator.BakedBase
    {
        public CommonArbeitProjectsType(object yaml) : base(yaml)
        {
        }

        public IList<CommonArbeitProjectType> Value
        {
            get
            {
                return AsArrayAny.Select(i => i == null ? null : new CommonArbeitProjectType(i)).ToList();
            }
        }
    }
}
