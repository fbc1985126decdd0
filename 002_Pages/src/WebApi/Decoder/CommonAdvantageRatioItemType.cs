/*
 * Reads one ratio item from a decoded map, pairing a catalog identifier string with an integer
 * ratio. It has the same shape as the count item but reads the "ratio" key.
 */
namespace WebApi.Decoder
{
    public sealed class CommonAdvantageRatioItemType : JsonSchemaBakedClassGenerator.BakedBase
    {
        public CommonAdvantageRatioItemType(object yaml) : base(yaml)
        {
        }

        public string CatalogId
        {
            get
            {
                return asMapString("catalog_id");
            }
        }
        public long Ratio
        {
            get
            {
                return asMapInteger("ratio");
            }
        }
    }
}
