namespace Pages.Frame.QuestTop.SubPages.StoryBriefing
{
	/// <summary>
	/// 出撃前説明の開き方: the stage and how it is shown; a quest section or a frontier hex fills it.
	/// </summary>
	public abstract class OpenParam
	{
		/// <summary>Same numbering as the server's status (New is 0).</summary>
		public enum PlayStatus
		{
			New,
			Played,
			Clear,
			Complete,
			PriorNotice,
		}

		public QuestType questType;
		public string stageId;
		public string chapTitle;
		public string secTitle;
		public BattleStartSetting.Mission[] stageMission;
		public long expireAt;
		public PlayStatus playStatus;
		public string beforeScript;
	}
}
