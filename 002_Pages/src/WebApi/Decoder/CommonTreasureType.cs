/*
 * Decodes one treasure map: catalog_id, amount and treasure_type are read unconditionally, while
 * advantage_unit_id, level and number are optional. Each optional getter checks ContainsKey first,
 * so a map lacking "level" gives Level null, which a caller can tell apart from a level of 0.
 */
namespace WebApi.Decoder
{
    public sealed class CommonTreasureType
        : JsonSchemaBakedClassGenerator.BakedBase
    {
        public CommonTreasureType(object yaml)
            : base(yaml)
        {
        }

        // advantage_unit_id
        public string AdvantageUnitId
        {
            get
            {
                // String keys follow the same rule: a missing advantage_unit_id yields null, while
                // a present one is read as a string.
                return AsMapAny.ContainsKey("advantage_unit_id") ? asMapString("advantage_unit_id") : (string) default(string);
            }
        }

        // amount
        public long Amount
        {
            get
            {
                return asMapInteger("amount");
            }
        }

        // catalog_id
        public string CatalogId
        {
            get
            {
                return asMapString("catalog_id");
            }
        }

        // level
        public long? Level
        {
            get
            {
                return AsMapAny.ContainsKey("level") ? (long?) asMapInteger("level") : default(long?);
            }
        }

        // number
        public long? Number
        {
            get
            {
                return AsMapAny.ContainsKey("number") ? (long?) asMapInteger("number") : default(long?);
            }
        }

        // treasure_type
        public long TreasureType
        {
            get
            {
                return asMapInteger("treasure_type");
            }
        }
    }
}
