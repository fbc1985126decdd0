namespace Pages.Frame.QuestTop
{
	using UnityEngine;

	/// <summary>
	/// A stage that its table marks unplayable: a dialog whose close runs the given action.
	/// </summary>
	public static class PlayableCheck
	{
		public static void openErrorWin(System.Action onClose, RectTransform parent = null)
		{
			Sub.UI.SimpleWindow.SimpleDialog.createOk(parent ?? FramePageController.WindowRoot, null, Configs.getMessageStr("P_QUESTTOP_MSG_NOT_PLAYABLE"),
				a => { onClose?.Invoke(); return true; },
				a => { onClose?.Invoke(); return true; }, -1);
		}
	}
}
