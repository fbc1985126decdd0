/*
 * Shows the gear-over window, whose lab button closes it and then goes to the laboratory page. The
 * onClose given at creation runs once, as closing begins.
 */
namespace Pages.Frame.QuestTop.SubPages.GearOverWin
{
	using System;
	using Sub.UI.SimpleWindow;
	using UI;
	using UnityEngine;

	/// <summary>
	/// 装備の所持数オーバー: the battle cannot start; the window offers the laboratory to sell gear.
	/// </summary>
	[AddComponentMenu("Pages/Frame/QuestTop/SubPages/GearOverWin/Body")]
	public sealed class Body : SimpleWindow.BodyBase
	{
		[SerializeField] private UIButtonEx labBtn_ = null;

		private Action onClose_;

		public static void create(RectTransform parent, Action onClose = null)
		{
			SimpleWindow.create(
				parent,
				"QuestGearOverWin",
				null,
				FadingObject.FadeInAnim.ZoomOut1,
				FadingObject.FadeOutAnim.ZoomOut1,
				sw => sw.close(),
				true,
				true,
				body => ((Body)body).onClose_ = onClose);
		}

		protected override void setupCore()
		{
			labBtn_.onClick.AddListener(() => close(() => FramePageController.transLabPage()));
		}

		protected override void onBeginClosing()
		{
			onClose_?.Invoke();
			// Cleared after the call so that a second closing does not run it again.
			onClose_ = null;
		}
	}
}
