/*
 * Reads a decoded top-level array whose entries map a slot number to one integer. Each entry is
 * wrapped as a ValueType every time Value is read.
 */
namespace WebApi.Decoder
{
    using System;
    using System.Linq;
    
    public sealed class CommonStageLogSlotIntegerType : JsonSchemaBakedClassGenerator.BakedBase
    {
        public CommonStageLogSlotIntegerType(object yaml) : base(yaml)
        {
        }

        public System.Collections.Generic.IList<ValueType> Value
        {
            get
            {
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

            public long Value
            {
                get
                {
                    // A plain long rather than a nullable one. For example, {"slot": 2, "value":
                    // 40} gives Slot 2 and Value 40.
                    return asMapInteger("value");
                }
            }
        }
    }
}
