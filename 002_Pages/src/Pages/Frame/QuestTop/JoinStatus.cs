/*
 * Interprets the join_lobby state: zero means the room was entered, and any other value logs a
 * warning and opens an OK dialog.
 */
namespace Pages.Frame.QuestTop
{
	using UnityEngine;

	/// <summary>
	/// matching/join_lobby の state. 0 で入室できた、それ以外は部屋に入れない（もうない、満員）.
	/// </summary>
	public static class JoinStatus
	{
		public static bool isSucress(long state)
		{
			return state == 0;
		}

		public static void openErrorWin(long state, RectTransform parent = null)
		{
			Diagnostics.Error.warn("join_lobby state:" + state);
			// Without a parent, the dialog goes under the frame's window root; its OK callback
			// only returns true.
			Sub.UI.SimpleWindow.SimpleDialog.createOk(parent ?? FramePageController.WindowRoot, "", Configs.getMessageStr("P_QUESTTOP_MSG_MULTI_ROOM_BROKEN"), _ => true);
		}
	}
}
