/*
 * Turns a decoded array into a list of CommonFrontierType and keeps null entries as null. Value
 * rebuilds the list on every read.
 */
using System.Linq;

namespace WebApi.Decoder {

    #region JsonSchemaClassGenerator


    public sealed class CommonFronteresType : global::JsonSchemaBakedClassGenerator.BakedBase {

        public global::System.Collections.Generic.IList<global::WebApi.Decoder.CommonFrontierType> Value => AsArrayAny.Select(i => i != null ? new global::WebApi.Decoder.CommonFrontierType(i) : null).ToList();


        public CommonFronteresType(object yaml) : base(yaml) {}
    }


    #endregion


}
