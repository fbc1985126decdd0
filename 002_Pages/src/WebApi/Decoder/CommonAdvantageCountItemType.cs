/*
 * Reads one count item from a decoded map: a catalog identifier string and an integer count. Both
 * are fetched from the base class on every access, with no presence check.
 */
namespace WebApi.Decoder
{
    public sealed class CommonAdvantageCountItemType : JsonSchemaBakedClassGenerator.BakedBase
    {
        public CommonAdvantageCountItemType(object yaml) : base(yaml)
        {
        }

        public string CatalogId
        {
            get
            {
                return asMapString("catalog_id");
            }
        }
        public long Count
        {
            get
            {
                return asMapInteger("count");
            }
        }
    }
}
