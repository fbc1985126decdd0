/*
 * Reads a summary record from a decoded map as three required integers: an achieved mission count,
 * an identifier and an end_at value. Each is read through the base class on every access, with no
 * presence check.
 */
namespace WebApi.Decoder
{
    public sealed class CommonBingoInfoType : JsonSchemaBakedClassGenerator.BakedBase
    {
        public CommonBingoInfoType(object yaml) : base(yaml)
        {
        }

        public long AchievedMissionCount
        {
            get
            {
                return asMapInteger("achieved_mission_count");
            }
        }
        public long BingoId
        {
            get
            {
                return asMapInteger("bingo_id");
            }
        }
        public long EndAt
        {
            get
            {
                return asMapInteger("end_at");
            }
        }
    }
}
