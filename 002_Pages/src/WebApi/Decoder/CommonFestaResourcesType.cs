/*
 * Turns a decoded array into a list of CommonFestaResouceType and keeps null entries as null.
 * Value rebuilds the list on every read.
 */
using System.Linq;

namespace WebApi.Decoder {

    #region JsonSchemaClassGenerator


    public sealed class CommonFestaResourcesType : global::JsonSchemaBakedClassGenerator.BakedBase {

        public global::System.Collections.Generic.IList<global::WebApi.Decoder.CommonFestaResouceType> Value => AsArrayAny.Select(i => i != null ? new global::WebApi.Decoder.CommonFestaResouceType(i) : null).ToList();


        public CommonFestaResourcesType(object yaml) : base(yaml) {}
    }


    #endregion


}
