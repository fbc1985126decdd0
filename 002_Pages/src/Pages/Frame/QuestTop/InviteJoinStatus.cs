/*
 * Reads the state of a join made from an invite the same way as a lobby join, by forwarding both
 * calls to JoinStatus.
 */
namespace Pages.Frame.QuestTop
{
	using UnityEngine;

	/// <summary>
	/// 招待からの入室の state: join_lobby と同じ読み方.
	/// </summary>
	public static class InviteJoinStatus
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
