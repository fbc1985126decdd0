using System;
using Sub.UI.SimpleWindow;
using UI;
using UnityEngine;

namespace Common.FollowWin
{
	/// <summary>
	/// Tells the player that the follow of userName went through; onClosed runs when the window has closed.
	/// </summary>
	public sealed class FollowResultWindow : SimpleWindow.BodyBase
	{
		[SerializeField] UITextEx messageLbl_ = null;
		[SerializeField] UIButtonEx okBtn_ = null;

		public static void create(RectTransform parent, string userName, Action<SimpleWindow> onClosed)
		{
			SimpleWindow.create(parent, "FollowResultWindow", null, FadingObject.FadeInAnim.ZoomOut1, FadingObject.FadeOutAnim.ZoomOut1,
				sw => sw.close(false, onClosed), true, true,
				body => ((FollowResultWindow)body).setup(userName, onClosed));
		}

		void setup(string userName, Action<SimpleWindow> onClosed)
		{
			messageLbl_.text = string.Format(Configs.getMessageStr("FOLLOW_WINDOW_MSG_FOLLOW_RESULT"), userName);
			okBtn_.onClick.AddListener(() => Parent.close(false, onClosed));
		}
	}
}
