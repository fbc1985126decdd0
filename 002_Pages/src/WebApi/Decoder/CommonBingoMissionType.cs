/*
 * Reads one mission entry from a decoded map as four required integers. Status, position, rate and
 * value are independent reads, and nothing here checks that rate and value agree. None has a key
 * presence check, so none of them returns null.
 */
namespace WebApi.Decoder
{
    public sealed class CommonBingoMissionType : JsonSchemaBakedClassGenerator.BakedBase
    {
        public CommonBingoMissionType(object yaml) : base(yaml)
        {
        }

        public long MissionStatus
        {
            get
            {
                return asMapInteger("mission_status");
            }
        }
        public long Position
        {
            get
            {
                return asMapInteger("position");
            }
        }
        public long ProgressionRate
        {
            get
            {
                return asMapInteger("progression_rate");
            }
        }
        public long ProgressionValue
        {
            get
            {
                return asMapInteger("progression_value");
            }
        }
    }
}
