/*
 * Reads a support reward map in which headcount is required and amount and energy are optional.
 * Each optional getter checks ContainsKey first and returns null when the key is absent, so
 * {"headcount": 2} gives Amount and Energy null.
 */
namespace WebApi.Decoder
{
    public sealed class CommonSupportRewardType
        : JsonSchemaBakedClassGenerator.BakedBase
    {
        public CommonSupportRewardType(object yaml)
            : base(yaml)
        {
        }

        // amount
        public long? Amount
        {
            get
            {
                return AsMapAny.ContainsKey("amount") ? (long?) asMapInteger("amount") : default(long?);
            }
        }

        // energy
        public long? Energy
        {
            get
            {
                return AsMapAny.ContainsKey("energy") ? (long?) asMapInteger("energy") : default(long?);
            }
        }

        // headcount
        public long Headcount
        {
            get
            {
                return asMapInteger("headcount");
            }
        }
    }
}
