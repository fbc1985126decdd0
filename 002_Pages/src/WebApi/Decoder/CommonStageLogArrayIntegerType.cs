/*
 * Exposes a decoded value that is itself an integer array as a list of longs, read through the
 * base class's AsArrayInteger with no key lookup.
 */
namespace WebApi.Decoder
{
    
    public sealed class CommonStageLogArrayIntegerType : JsonSchemaBakedClassGenerator.BakedBase
    {
        public CommonStageLogArrayIntegerType(object yaml) : base(yaml)
        {
        }

        public System.Collections.Generic.IList<long> Value
        {
            get
            {
                return AsArrayInteger;
            }
        }
    }
}
