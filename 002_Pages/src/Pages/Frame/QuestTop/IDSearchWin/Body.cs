/*
 * Opens the room id search window. create stores onSubmit on the new body and hands the body to
 * onCreated. setupCore keeps submit disabled until the input has text, and a tap sends the current
 * text without closing the window.
 */
namespace Pages.Frame.QuestTop.IDSearchWin
{
	using System;
	using Sub.UI.SimpleWindow;
	using UI;
	using UnityEngine;

	/// <summary>
	/// ルームID検索: the player types a room id; submit hands it on and the caller closes the window.
	/// </summary>
	[AddComponentMenu("Pages/Frame/QuestTop/IDSearchWin/Body")]
	public sealed class Body : SimpleWindow.BodyBase
	{
		[SerializeField] private InputBox input_ = null;
		[SerializeField] private UIButtonEx submitBtn_ = null;

		private Action<string> onSubmit_;

		public static void create(Action<string> onSubmit, Action<Body> onCreated)
		{
			SimpleWindow.create(
				FramePageController.WindowRoot,
				"QuestIDSearchWin",
				null,
				FadingObject.FadeInAnim.ZoomOut1,
				FadingObject.FadeOutAnim.ZoomOut1,
				sw => sw.close(),
				true,
				true,
				body => {
					((Body)body).onSubmit_ = onSubmit;
					onCreated?.Invoke((Body)body);
				});
		}

		protected override void setupCore()
		{
			// Clearing the text disables submit again.
			input_.onChanged = t => submitBtn_.interactable = !string.IsNullOrEmpty(t);
			submitBtn_.interactable = false;
			submitBtn_.onClick.AddListener(() => onSubmit_?.Invoke(input_.Text));
		}
	}
}
