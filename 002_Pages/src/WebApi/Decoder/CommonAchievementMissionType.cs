/*
 * Wraps one achievement mission map. Mission id, progression rate and reward status are read as
 * required fields, while progression value and received_at are read as nullable ones.
 */
#pragma warning disable 1591
using System;

namespace WebApi.Decoder
{
    public sealed class CommonAchievementMissionType : JsonSchemaBakedClassGenerator.BakedBase
	{
        public CommonAchievementMissionType(Object yaml) : base(yaml) {}

        public string MissionId { get { return asMapString("mission_id"); } }
        public long ProgressionRate { get { return asMapInteger("progression_rate"); } }
        /// <summary>
        /// ProgressionValue and ReceivedAt give null for an absent key, so callers can tell a
        /// missing value from zero.
        /// </summary>
        public long? ProgressionValue { get { return AsMapAny.ContainsKey("progression_value") ? asMapInteger("progression_value") : (long?)null; } }
        public long? ReceivedAt { get { return AsMapAny.ContainsKey("received_at") ? asMapInteger("received_at") : (long?)null; } }
        public long RewardStatus { get { return asMapInteger("reward_status"); } }
    }
}
