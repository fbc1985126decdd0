/*
 * Wraps one decoded map and exposes four of its entries as typed read-only properties. Each getter
 * calls a base-class accessor on every read, and this class stores no values of its own.
 */
namespace WebApi.Decoder
{
    public sealed class CommonActressType : JsonSchemaBakedClassGenerator.BakedBase
    {
        public CommonActressType(object yaml) : base(yaml)
        {
        }

        public string ActressId
        {
            get
            {
                return asMapString("actress_id");
            }
        }
        public long ActressPoint
        {
            get
            {
                return asMapInteger("actress_point");
            }
        }
        public long FavoriteTime
        {
            get
            {
                return asMapInteger("favorite_time");
            }
        }
        public long? LovePoint
        {
            get
            {
                // Only the presence of the key decides the result: a missing "love_point" gives
                // null, and a present one is read by asMapInteger like the required fields.
                return AsMapAny.ContainsKey("love_point") ? (long?)asMapInteger("love_point") : null;
            }
        }
    }
}
