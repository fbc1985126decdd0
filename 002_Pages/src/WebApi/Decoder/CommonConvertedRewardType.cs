/*
 * Reads one converted reward from a decoded map: a required amount and catalog identifier, plus an
 * optional number that is null when its key is missing.
 */
namespace WebApi.Decoder
{
    public sealed class CommonConvertedRewardType : JsonSchemaBakedClassGenerator.BakedBase
    {
        public CommonConvertedRewardType(object yaml) : base(yaml)
        {
        }

        public long Amount
        {
            get
            {
                return asMapInteger("amount");
            }
        }
        public string CatalogId
        {
            get
            {
                return asMapString("catalog_id");
            }
        }
        public long? Number
        {
            get
            {
                // Example: a map holding amount and catalog_id but no "number" key gives Number ==
                // null.
                return AsMapAny.ContainsKey("number") ? (long?)asMapInteger("number") : null;
            }
        }
    }
}
