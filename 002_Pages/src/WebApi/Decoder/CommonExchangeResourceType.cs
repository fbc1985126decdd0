/*
 * Reads the item id and amount of one material handed over in an exchange. Both keys are read with
 * no presence check.
 */
namespace WebApi.Decoder {

    #region JsonSchemaClassGenerator


    /// <summary>
    /// オーブ交換時に渡す素材のデータ
    /// </summary>
    public sealed class CommonExchangeResourceType : global::JsonSchemaBakedClassGenerator.BakedBase {


        public CommonExchangeResourceType(object yaml) : base(yaml) {}
        public long Amount => asMapInteger("amount");
        public string ItemId => asMapString("item_id");
    }



    #endregion


}
