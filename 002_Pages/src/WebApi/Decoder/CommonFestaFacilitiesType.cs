/*
 * Turns a decoded array into a list of CommonFestaFacilityType and keeps null entries as null.
 * Value rebuilds the list on every read.
 */
using System.Linq;

namespace WebApi.Decoder {

    #region JsonSchemaClassGenerator


    public sealed class CommonFestaFacilitiesType : global::JsonSchemaBakedClassGenerator.BakedBase {

        public global::System.Collections.Generic.IList<global::WebApi.Decoder.CommonFestaFacilityType> Value => AsArrayAny.Select(i => i != null ? new global::WebApi.Decoder.CommonFestaFacilityType(i) : null).ToList();


        public CommonFestaFacilitiesType(object yaml) : base(yaml) {}
    }


    #endregion


}
