/*
 * Reads one festa resource entry, its festa resource id and amount, with no presence check on
 * either key.
 */
namespace WebApi.Decoder {

    #region JsonSchemaClassGenerator


    public sealed class CommonFestaResouceType : global::JsonSchemaBakedClassGenerator.BakedBase {


        public CommonFestaResouceType(object yaml) : base(yaml) {}
        public long Amount => asMapInteger("amount");
        public string FestaResourceId => asMapString("festa_resource_id");
    }



    #endregion


}
