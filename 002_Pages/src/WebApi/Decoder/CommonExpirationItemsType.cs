/*
 * Turns a decoded array into a list of CommonExpirationItemType and keeps null entries as null.
 * Value rebuilds the list on every read.
 */
using System.Linq;

namespace WebApi.Decoder {

    #region JsonSchemaClassGenerator


    public sealed class CommonExpirationItemsType : global::JsonSchemaBakedClassGenerator.BakedBase {

        public global::System.Collections.Generic.IList<global::WebApi.Decoder.CommonExpirationItemType> Value => AsArrayAny.Select(i => i != null ? new global::WebApi.Decoder.CommonExpirationItemType(i) : null).ToList();


        public CommonExpirationItemsType(object yaml) : base(yaml) {}
    }



    #endregion


}
