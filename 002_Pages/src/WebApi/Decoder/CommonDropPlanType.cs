/*
 * Wraps a decoded array so that each element becomes a CommonDropElementType. Null elements stay
 * null, and each read of Value builds a new list and new wrappers.
 */
using System.Linq;

namespace WebApi.Decoder {

    #region JsonSchemaClassGenerator


    public sealed class CommonDropPlanType : global::JsonSchemaBakedClassGenerator.BakedBase {

        public global::System.Collections.Generic.IList<global::WebApi.Decoder.CommonDropElementType> Value => AsArrayAny.Select(i => i != null ? new global::WebApi.Decoder.CommonDropElementType(i) : null).ToList();


        public CommonDropPlanType(object yaml) : base(yaml) {}
    }



    #endregion


}
