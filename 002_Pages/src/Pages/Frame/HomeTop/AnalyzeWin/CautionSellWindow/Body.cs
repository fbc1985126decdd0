/*
 * A confirmation window shown before selling cubes, with a submit button and a cancel button.
 */
using System;
using UnityEngine;
using Sub.UI.SimpleWindow;
using UI;

namespace Pages.Frame.HomeTop.AnalyzeWin.CautionSellWindow
{
	/// <summary>キューブを全部売る前の確認. 決定で閉じてから onSubmit を呼ぶ、キャンセルは閉じるだけ.</summary>
	[AddComponentMenu("Pages/Frame/HomeTop/AnalyzeWin/CautionSellWindow/Body")]
	public sealed class Body : SimpleWindow.BodyBase
	{
		[SerializeField] private UIButtonEx submitBtn_ = null;
		[SerializeField] private UIButtonEx cancelBtn_ = null;

		public static void create(RectTransform parent, Action onSubmit)
		{
			SimpleWindow.create(parent, "CautionSellWindow", null,
				FadingObject.FadeInAnim.ZoomOut1, FadingObject.FadeOutAnim.ZoomOut1,
				a => a.close(false), false, false,
				body => ((Body)body).setup(onSubmit));
		}

		private void setup(Action onSubmit)
		{
			// onSubmit runs in the callback passed to close, and only when it is not null.
			submitBtn_.onClick.AddListener(() => close(() => { if (onSubmit != null) onSubmit(); }));
			cancelBtn_.onClick.AddListener(() => close());
		}
	}
}
