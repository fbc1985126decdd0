namespace Pages.Frame.QuestTop
{
	/// <summary>
	/// matching/rejoin_lobby の state: join_lobby と同じ読み方（0 で元の部屋に戻れる）.
	/// </summary>
	public static class ReJoinStatus
	{
		public static bool isSucress(long state)
		{
			return JoinStatus.isSucress(state);
		}

		public static void openErrorWin(long state)
		{
			JoinStatus.openErrorWin(state);
		}
	}
}
