/*
 * Reads the state of a recommended (random) join the same way as a lobby join, by forwarding both
 * calls to JoinStatus.
 */
namespace Pages.Frame.QuestTop
{
	using UnityEngine;

	/// <summary>
	/// おすすめ（ランダム）入室の state: join_lobby と同じ読み方.
	/// </summary>
	public static class RandomJoinStatus
	{
		public static bool isSucress(long state)
		{
			return JoinStatus.isSucress(state);
		}

		public static void openErrorWin(long state, RectTransform parent = null)
		{
			JoinStatus.openErrorWin(state, parent);
		}
	}
}
