/*
 * Reads one mission progress map: an id string, a status number, and a list of rewards wrapped as
 * CommonRewardType on every access.
 */
namespace WebApi.Decoder
{
    using System.Linq;
    
    public sealed class CommonStageMissionProgressType : JsonSchemaBakedClassGenerator.BakedBase
    {
        public CommonStageMissionProgressType(object yaml) : base(yaml)
        {
        }

        public string MissionId
        {
            get
            {
                return asMapString("mission_id");
            }
        }

        public System.Collections.Generic.IList<CommonRewardType> Rewards
        {
            get
            {
                // There is no ContainsKey guard, and null reward entries stay as nulls at their
                // positions.
                return asMapArrayAny("rewards").Select(i => i == null ? null : new CommonRewardType(i)).ToList();
            }
        }

        public long Status
        {
            get
            {
                // A plain long read through asMapInteger, so there is no null case.
                return asMapInteger("status");
            }
        }
    }
}
