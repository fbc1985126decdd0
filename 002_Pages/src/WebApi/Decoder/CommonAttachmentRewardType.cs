/*
 * Reads one reward from a decoded map: a required amount and catalog identifier, plus an optional
 * number that is null when the map lacks that key.
 */
namespace WebApi.Decoder
{
    public sealed class CommonAttachmentRewardType : JsonSchemaBakedClassGenerator.BakedBase
    {
        public CommonAttachmentRewardType(object yaml) : base(yaml)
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
                // Example: a map holding only amount and catalog_id gives Number == null.
                return AsMapAny.ContainsKey("number") ? (long?)asMapInteger("number") : null;
            }
        }
    }
}
