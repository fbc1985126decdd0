/*
 * Turns a decoded array into a list of CommonExchangeDetailType and keeps null entries as null.
 * Value rebuilds the list on every read.
 */
using System.Linq;

namespace WebApi.Decoder {

    #region JsonSchemaClassGenerator


    public sealed class CommonExchangeDetailsType : global::JsonSchemaBakedClassGenerator.BakedBase {

        public global::System.Collections.Generic.IList<global::WebApi.Decoder.CommonExchangeDetailType> Value => AsArrayAny.Select(i => i != null ? new global::WebApi.Decoder.CommonExchangeDetailType(i) : null).ToList();


        public CommonExchangeDetailsType(object yaml) : base(yaml) {}
    }



    #endregion


}
