/*
 * Groups the event progress, inventory and resource parts of an event bonus, and wraps each part
 * in its own decoder type.
 */
namespace WebApi.Decoder {

    #region JsonSchemaClassGenerator


    public sealed class CommonEventBonusType : global::JsonSchemaBakedClassGenerator.BakedBase {


        public CommonEventBonusType(object yaml) : base(yaml) {}
        /// <summary>
        /// Each part is fetched through the indexer and checked only for a null value. A null value
        /// gives a null wrapper, and each read builds a new wrapper.
        /// </summary>
        public global::WebApi.Decoder.CommonEventProgressType EventProgress { get { var r = AsMapAny["event_progress"]; return r != null ? new global::WebApi.Decoder.CommonEventProgressType(r) : null; } }
        public global::WebApi.Decoder.CommonInventoryType Inventory { get { var r = AsMapAny["inventory"]; return r != null ? new global::WebApi.Decoder.CommonInventoryType(r) : null; } }
        public global::WebApi.Decoder.CommonResourceType Resource { get { var r = AsMapAny["resource"]; return r != null ? new global::WebApi.Decoder.CommonResourceType(r) : null; } }
    }



    #endregion


}
