/*
 * Reads a decoded top-level array whose entries are maps holding a slot number and an integer
 * list. Each entry is wrapped as a ValueType on every access.
 */
namespace WebApi.Decoder
{
    using System;
    using System.Linq;
    
    public sealed class CommonStageLogSlotArrayIntegerType : JsonSchemaBakedClassGenerator.BakedBase
    {
        public CommonStageLogSlotArrayIntegerType(object yaml) : base(yaml)
        {
        }

        public System.Collections.Generic.IList<ValueType> Value
        {
            get
            {
                // Null entries stay null in place, so [{...}, null] gives two items. The outer
                // Value and the inner ValueType.Value are different properties.
                return AsArrayAny.Select(i => i == null ? null : new ValueType(i)).ToList();
            }
        }
        
        public sealed class ValueType : JsonSchemaBakedClassGenerator.BakedBase
        {
            public ValueType(object yaml) : base(yaml)
            {
            }

            public long Slot
            {
                get
                {
                    return asMapInteger("slot");
                }
            }

            public System.Collections.Generic.IList<long> Value
            {
                get
                {
                    return asMapArrayInteger("value");
                }
            }
        }
    }
}
