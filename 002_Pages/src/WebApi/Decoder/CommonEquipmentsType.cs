/*
 * Turns a decoded array into a list of CommonEquipmentType and keeps null entries as null. Value
 * rebuilds the list and its wrappers on every read.
 */
using System.Linq;

namespace WebApi.Decoder {

    #region JsonSchemaClassGenerator


    public sealed class CommonEquipmentsType : global::JsonSchemaBakedClassGenerator.BakedBase {

        public global::System.Collections.Generic.IList<global::WebApi.Decoder.CommonEquipmentType> Value => AsArrayAny.Select(i => i != null ? new global::WebApi.Decoder.CommonEquipmentType(i) : null).ToList();


        public CommonEquipmentsType(object yaml) : base(yaml) {}
    }



    #endregion


}
