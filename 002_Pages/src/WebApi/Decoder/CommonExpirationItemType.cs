/*
 * Reads one remaining-count record for an exchange material: catalog id, expiry time, number and
 * status. Every key is read as required, with no presence check.
 */
namespace WebApi.Decoder {

    #region JsonSchemaClassGenerator


    /// <summary>
    /// 交換素材の残個数
    /// </summary>
    public sealed class CommonExpirationItemType : global::JsonSchemaBakedClassGenerator.BakedBase {


        public CommonExpirationItemType(object yaml) : base(yaml) {}
        public string CatalogId => asMapString("catalog_id");
        public long ExpireAt => asMapInteger("expire_at");
        public long Number => asMapInteger("number");
        public long Status => asMapInteger("status");
    }



    #endregion


}
