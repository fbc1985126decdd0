/*
 * Turns a decoded array into a list of CommonExchangeResourceType and keeps null entries as null.
 * Value rebuilds the list on every read.
 */
using System.Linq;

namespace WebApi.Decoder {

    #region JsonSchemaClassGenerator


    public sealed class CommonExchangeResourcesType : global::JsonSchemaBakedClassGenerator.BakedBase {

        public global::System.Collections.Generic.IList<global::WebApi.Decoder.CommonExchangeResourceType> Value => AsArrayAny.Select(i => i != null ? new global::WebApi.Decoder.CommonExchangeResourceType(i) : null).ToList();


        public CommonExchangeResourcesType(object yaml) : base(yaml) {}
    }



    #endregion


}
