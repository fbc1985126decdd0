/*
 * Builds one achievement row from the server's mission and the achievement tables. The text and
 * reward are fixed at construction, while the reward status stays settable.
 */
namespace Common.MissionWin.AchvHolder
{
	/// <summary>
	/// One achievement row: the server's progress and reward status over the Achievement_Mission table
	/// (goal in value1, the first reward) and the category's message.
	/// </summary>
	public sealed class ElemInfo : PageLayout.BaseHolders.ElemInfo
	{
		public ElemInfo(WebApi.Decoder.CommonAchievementMissionType mission, bool isNew = false)
		{
			var tbl = Singleton<Achievement_MissionTableAccessor>.Instance;
			missionId = mission.MissionId;
			goal = tbl.getValue1(missionId);
			// Uses ProgressionValue when the server sends one, otherwise ProgressionRate.
			progressValue = mission.ProgressionValue ?? mission.ProgressionRate;
			// The cast through int maps the server status onto MissionRewardStatus by numeric
			// value.
			RewardStatus = (MissionTab.MissionRewardStatus)(int)mission.RewardStatus;
			// Only the first reward is shown; its catalog id string is hashed with PMath.CRC32 to
			// get the numeric CatId.
			cId = PMath.CRC32.compute(tbl.getRewardCatalogIds(missionId)[0], uint.MaxValue);
			amount = tbl.getRewardAmounts(missionId)[0];
			var msgId = Singleton<Achievement_Category2MessageTableAccessor>.Instance.getMessageId(tbl.getCategory(missionId).ToString());
			// The category message is a format string whose {0} is filled with the goal.
			desc = string.Format(MessageTableAccessor.InstanceOrNull.getMessage(msgId), goal);
			this.isNew = isNew;
		}

		public override uint CatId { get { return cId; } }

		/// <summary>
		/// Settable, unlike the readonly fields, so the status can change without rebuilding the
		/// row.
		/// </summary>
		public MissionTab.MissionRewardStatus RewardStatus { get; set; }

		public readonly string missionId;
		public readonly uint cId;
		public readonly string desc;
		public readonly long progressValue;
		public readonly int goal;
		public readonly uint amount;
		public readonly bool isNew;
	}
}
