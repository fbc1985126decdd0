/*
 * Reads one card record from a decoded map: four required scalar fields and a nested missions
 * array. Each element of that array is wrapped in CommonBingoMissionType when the Missions
 * property is read.
 */
using System.Linq;
using System.Collections.Generic;

namespace WebApi.Decoder
{
    public sealed class CommonBingoCardType : JsonSchemaBakedClassGenerator.BakedBase
    {
        public CommonBingoCardType(object yaml) : base(yaml)
        {
        }

        public long CardCount
        {
            get
            {
                return asMapInteger("card_count");
            }
        }
        public string CardId
        {
            get
            {
                return asMapString("card_id");
            }
        }
        public long CardOrder
        {
            get
            {
                return asMapInteger("card_order");
            }
        }
        public long EndAt
        {
            get
            {
                return asMapInteger("end_at");
            }
        }
        public IList<CommonBingoMissionType> Missions
        {
            get
            {
                // The wrapper list is rebuilt on each read, so two reads compared by reference
                // give two different lists.
                return asMapArrayAny("missions").Select(i => i == null ? null : new CommonBingoMissionType(i)).ToList();
            }
        }
    }
}
