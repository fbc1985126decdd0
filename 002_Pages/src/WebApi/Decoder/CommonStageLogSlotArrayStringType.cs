/*
 * Reads a decoded top-level array whose entries are maps holding a slot number and a string list.
 * Each entry is wrapped as a ValueType on every access.
 */
namespace WebApi.Decoder
{
    using System;
    using System.Linq;
    
    public sealed class CommonStageLogSlotArrayStringType : JsonSchemaBakedClassGenerator.BakedBase
    {
        public CommonStageLogSlotArrayStringType(object yaml) : base(yaml)
        {
        }

        public System.Collections.Generic.IList<ValueType> Value
        {
            get
            {
                // Null entries remain null, which keeps indexes aligned with the source array. A
                // new list is built on each read.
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

            public System.Collections.Generic.IList<string> Value
            {
                get
                {
                    return asMapArrayString("value");
                }
            }
        }
    }
}
