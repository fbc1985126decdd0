namespace Pages.Frame.QuestTop
{
	using UnityEngine;

	/// <summary>
	/// matching/create_lobby と modify_lobby_condition の status: 無いか 0 で設定できた、それ以外はロビーがもう使えない.
	/// </summary>
	public static class ConfigStatus
	{
		public static bool isSucress(long? status)
		{
			return !status.HasValue || status.Value == 0;
		}

		public static void openErrorWin(long? status, RectTransform parent = null)
		{
			JoinStatus.openErrorWin(status ?? 0, parent);
		}
	}
}
