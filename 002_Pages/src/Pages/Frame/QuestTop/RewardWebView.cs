namespace Pages.Frame.QuestTop
{
	/// <summary>
	/// 話数の報酬一覧: the web server's page for one section, shown in the in-game web window.
	/// </summary>
	public static class RewardWebView
	{
		public static void open(string secKey, int questType, int difficulty)
		{
			WebView.Manager.create(
				string.Format("web/quest/reward?section_id={0}&quest_type={1}&difficulty={2}", secKey, questType, difficulty),
				null);
		}
	}
}
