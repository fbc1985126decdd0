/*
 * Reads one request entry from a decoded map as a catalog identifier string and an integer order
 * index. Neither read has a presence check.
 */
namespace WebApi.Decoder
{
    public sealed class CommonAnalyzeRequestType : JsonSchemaBakedClassGenerator.BakedBase
    {
        public CommonAnalyzeRequestType(object yaml) : base(yaml)
        {
        }

        public string CatalogId
        {
            get
            {
                return asMapString("catalog_id");
            }
        }
        public long OrderIndex
        {
            get
            {
                return asMapInteger("order_index");
            }
        }
    }
}
