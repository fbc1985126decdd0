namespace Common.MissionWin
{
	public class MissionTab
	{
		/// <summary>
		/// A mission's reward status as the server sends it: under way, achieved with the reward
		/// still to take, reward taken.
		/// </summary>
		public enum MissionRewardStatus
		{
			Re_ward,
			Achive,
			Recieved,
		}
	}
}
