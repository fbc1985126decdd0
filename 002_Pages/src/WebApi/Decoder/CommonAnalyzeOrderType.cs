/*
 * Reads one order record from a decoded map. Four integer fields are read unconditionally, while
 * lot status is optional and returns null when its key is missing.
 */
namespace WebApi.Decoder
{
    public sealed class CommonAnalyzeOrderType : JsonSchemaBakedClassGenerator.BakedBase
    {
        public CommonAnalyzeOrderType(object yaml) : base(yaml)
        {
        }

        public long? LotStatus
        {
            get
            {
                // For example, a map with no "lot_status" key yields null, while one holding 0
                // yields 0, so callers can tell the two apart.
                return AsMapAny.ContainsKey("lot_status") ? (long?)asMapInteger("lot_status") : null;
            }
        }
        public long OrderIndex
        {
            get
            {
                return asMapInteger("order_index");
            }
        }
        public long ReadyAt
        {
            get
            {
                return asMapInteger("ready_at");
            }
        }
        public long RemainCount
        {
            get
            {
                return asMapInteger("remain_count");
            }
        }
        public long Status
        {
            get
            {
                return asMapInteger("status");
            }
        }
    }
}
