/*
 * Opens a name or comment entry window, choosing the prefab by mode. create uses the shared window
 * root and can be cancelled. The tutorial path takes a parent from the caller and turns off the
 * cancel action, the cancel flag and the close button. Decide reads the text first and then passes
 * it to onDecide through close's callback.
 */
using System;
using Sub.UI.SimpleWindow;
using UI;
using UnityEngine;

namespace Pages.Frame.HomeTop.CfgMenu.TextEntry
{
	/// <summary>
	/// 名前・コメントの入力ウィンドウ。決定で入力した文字を onDecide に渡して閉じる。
	/// チュートリアルでは閉じるボタンも背景も効かず、決定でしか閉じない.
	/// </summary>
	public sealed class Body : SimpleWindow.BodyBase
	{
		public enum Mode
		{
			Name,
			Comment,
		}

		[SerializeField] private UIButtonEx decideBtn_ = null;
		[SerializeField] private UIButtonEx closeBtn_ = null;
		[SerializeField] private InputBox input_ = null;

		public static void create(Mode mode, string text, Action<string> onDecide)
		{
			createBase(FramePageController.WindowRoot, mode, text, onDecide, true);
		}

		public static void createForTutorial(RectTransform parent, Mode mode, string text, Action<string> onDecide)
		{
			createBase(parent, mode, text, onDecide, false);
		}

		private static void createBase(RectTransform parent, Mode mode, string text, Action<string> onDecide, bool isCancelable)
		{
			SimpleWindow.create(
				parent,
				mode == Mode.Name ? "TextEntryNameWindow" : "TextEntryCommentWindow",
				null,
				FadingObject.FadeInAnim.ZoomOut1,
				FadingObject.FadeOutAnim.ZoomOut1,
				isCancelable ? (Action<SimpleWindow>)(sw => sw.close()) : null,
				isCancelable,
				true,
				body => ((Body)body).setup(text, onDecide, isCancelable));
		}

		private void setup(string text, Action<string> onDecide, bool isCancelable)
		{
			// Null text starts the box empty.
			input_.setText(text ?? string.Empty);
			decideBtn_.onClick.AddListener(() =>
			{
				// Read before closing, so the value passed on is what was in the box when decide
				// was tapped.
				var decided = input_.Text;
				close(() => onDecide?.Invoke(decided));
			});
			// closeBtn_ is optional; when present it is hidden in the tutorial and still wired.
			if (null != closeBtn_)
			{
				closeBtn_.gameObject.SetActive(isCancelable);
				closeBtn_.onClick.AddListener(() => close());
			}
		}
	}
}
