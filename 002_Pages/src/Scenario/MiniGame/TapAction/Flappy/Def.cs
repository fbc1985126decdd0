namespace Scenario.MiniGame.TapAction.Flappy
{
	/// <summary>
	/// 定義
	/// </summary>
	public static class Def
	{
		/// <summary>The mode the script sets: 0 shows the April title, 1 the race with rank and graph.</summary>
		public enum GameMode
		{
			Normal = 0,
			Race = 1,
			RaceEvent = 2,
		}
	}
}
