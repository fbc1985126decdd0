/*
 * Wraps a decoded array of chat messages. Each non-null element becomes a CommonChatMessageType
 * and null elements stay null, in the original order.
 */
using System.Linq;
using System.Collections.Generic;

namespace WebApi.Decoder
{
    public sealed class CommonChatMessagesType : JsonSchemaBakedClassGenerator.BakedBase
    {
        public CommonChatMessagesType(object yaml) : base(yaml)
        {
        }

        public IList<CommonChatMessageType> Value
        {
            get
            {
                return AsArrayAny.Select(i => i == null ? null : new CommonChatMessageType(i)).ToList();
            }
        }
    }
}
