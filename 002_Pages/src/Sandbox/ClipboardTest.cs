/*
 * Immediate-mode GUI that edits a message in a text field. A column of 48-pixel-high buttons to
 * its left clears the message, copies it to AppInfo.Clipboard, or replaces it with the clipboard's
 * contents.
 */
namespace Sandbox
{
	public class ClipboardTest : UnityEngine.MonoBehaviour
	{
		private string msg_ = string.Empty;

		private void OnGUI()
		{
			Diagnostics.DefaultGUI.noticeUpdateVariableScreenByOnGUI();

			var pre = 48.0f;

			msg_ = UnityEngine.GUI.TextField(new UnityEngine.Rect(140, 4, 512, 400), msg_);

			UnityEngine.GUILayout.BeginArea(new UnityEngine.Rect(4, 4, 128, 400));
			if(UnityEngine.GUILayout.Button("消去", UnityEngine.GUILayout.MinHeight(pre)))
			{
				msg_ = string.Empty;
			}
			if(UnityEngine.GUILayout.Button("コピー", UnityEngine.GUILayout.MinHeight(pre)))
			{
				AppInfo.Clipboard = msg_;
			}
			if(UnityEngine.GUILayout.Button("ペースト", UnityEngine.GUILayout.MinHeight(pre)))
			{
				msg_ = AppInfo.Clipboard;
			}
			UnityEngine.GUILayout.EndArea();
		}
	}
}
