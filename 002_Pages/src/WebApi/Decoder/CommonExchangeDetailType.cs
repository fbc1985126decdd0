/*
 * Reads one exchange material detail: the catalog and material ids, amount, cost amount and expiry
 * time. Every key is read as required, with no presence check.
 */
namespace WebApi.Decoder {

    #region JsonSchemaClassGenerator


    /// <summary>
    /// 交換素材の詳細
    /// </summary>
    public sealed class CommonExchangeDetailType : global::JsonSchemaBakedClassGenerator.BakedBase {


        public CommonExchangeDetailType(object yaml) : base(yaml) {}
        public long Amount => asMapInteger("amount");
        public string CatalogId => asMapString("catalog_id");
        public long CostAmount => asMapInteger("cost_amount");
        public long ExpireAt => asMapInteger("expire_at");
        public string MaterialId => asMapString("material_id");
    }



    #endregion


}
