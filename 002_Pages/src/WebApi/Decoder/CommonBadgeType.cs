/*
 * Reads one badge entry from a decoded map as two required integers, a category and a value. Both
 * are read on every access.
 */
namespace WebApi.Decoder
{
    public sealed class CommonBadgeType : JsonSchemaBakedClassGenerator.BakedBase
    {
        public CommonBadgeType(object yaml) : base(yaml)
        {
        }

        public long Category
        {
            get
            {
                return asMapInteger("category");
            }
        }
        public long Value
        {
            get
            {
                return asMapInteger("value");
            }
        }
    }
}
