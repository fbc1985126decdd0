/*
 * Reads a timed bonus map holding an integer count and a next_at value; next_at is read as a
 * string, not as an integer like the created_at fields in other decoders.
 */
namespace WebApi.Decoder
{
    public sealed class CommonTimedBonusType
        : JsonSchemaBakedClassGenerator.BakedBase
    {
        public CommonTimedBonusType(object yaml)
            : base(yaml)
        {
        }

        // count
        public long Count
        {
            get
            {
                return asMapInteger("count");
            }
        }

        // next_at
        public string NextAt
        {
            get
            {
                return asMapString("next_at");
            }
        }
    }
}
