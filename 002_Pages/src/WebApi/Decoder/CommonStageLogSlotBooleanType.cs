/*
 * Reads a decoded top-level array whose entries map a slot number to a boolean. Each entry is
 * wrapped as a ValueType every time Value is read.
 */
namespace WebApi.Decoder
{
    using System;
    using System.Linq;
    
    public sealed class CommonStageLogSlotBooleanType : JsonSchemaBakedClassGenerator.BakedBase
    {
        public CommonStageLogSlotBooleanType(object yaml) : base(yaml)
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

            public bool Value
            {
                get
                {
                    // Returns a plain bool, so a missing value cannot show up as null here; that
                    // case is left to asMapBoolean.
                    return asMapBoolean("value");
                }
            }
        }
    }
}
