/*
 * Turns a decoded array into a list of CommonEquipmentV2Type and keeps null entries as null. Value
 * rebuilds the list and its wrappers on every read.
 */
using System.Linq;

namespace WebApi.Decoder {

    #region JsonSchemaClassGenerator


    public sealed class CommonEquipmentsV2Type : global::JsonSchemaBakedClassGenerator.BakedBase {

        public global::System.Collections.Generic.IList<global::WebApi.Decoder.CommonEquipmentV2Type> Value => AsArrayAny.Select(i => i != null ? new global::WebApi.Decoder.CommonEquipmentV2Type(i) : null).ToList();


        public CommonEquipmentsV2Type(object yaml) : base(yaml) {}
    }



    #endregion


}
