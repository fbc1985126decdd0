/*
 * Wraps a decoded array of server records. Each non-null element becomes a CommonAgentServerType
 * and null elements stay null, in the original order.
 */
using System.Linq;
using System.Collections.Generic;

namespace WebApi.Decoder
{
    public sealed class CommonAgentServersType : JsonSchemaBakedClassGenerator.BakedBase
    {
        public CommonAgentServersType(object yaml) : base(yaml)
        {
        }

        public IList<CommonAgentServerType> Value
        {
            get
            {
                return AsArrayAny.Select(i => i == null ? null : new CommonAgentServerType(i)).ToList();
            }
        }
    }
}
