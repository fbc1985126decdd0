/*
 * Turns a decoded array into a list of CommonFrontierHexType and keeps null entries as null. Value
 * rebuilds the list on every read.
 */
using System.Linq;

namespace WebApi.Decoder {

    #region JsonSchemaClassGenerator


    public sealed class CommonFronterHexesType : global::JsonSchemaBakedClassGenerator.BakedBase {

        public global::System.Collections.Generic.IList<global::WebApi.Decoder.CommonFrontierHexType> Value => AsArrayAny.Select(i => i != null ? new global::WebApi.Decoder.CommonFrontierHexType(i) : null).ToList();


        public CommonFronterHexesType(object yaml) : base(yaml) {}
    }


    #endregion


}
