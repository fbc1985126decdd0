/*
 * Builds the analysis result window: create opens a SimpleWindow from the "AnalyzeResultWindow"
 * resource and, once the body exists, setup adds one catalog icon per reward under iconRoot_ and
 * wires the close button. onClose is passed as the close callback on both paths, the window's own
 * cancel action and the close button, and a null onClose is skipped.
 */
using System;
using UnityEngine;
using Sub.UI.SimpleWindow;
using UI;
using WebApi.Decoder;

namespace Pages.Frame.HomeTop.AnalyzeWin.ResultWindow
{
	/// <summary>分析の結果：今回の報酬を並べる. 閉じると onClose.</summary>
	[AddComponentMenu("Pages/Frame/HomeTop/AnalyzeWin/ResultWindow/MultiBody")]
	public sealed class MultiBody : SimpleWindow.BodyBase
	{
		[SerializeField] private Common.CatalogIcon.AutoHandler iconPrefab_ = null;
		[SerializeField] private RectTransform iconRoot_ = null;
		[SerializeField] private UIButtonEx closeBtn_ = null;

		public static void create(TexClusterForImage.ManagerRoot texMngr, RectTransform parent, CommonRewardType[] rewards, Action onClose)
		{
			SimpleWindow.create(parent, "AnalyzeResultWindow", null,
				FadingObject.FadeInAnim.ZoomOut1, FadingObject.FadeOutAnim.ZoomOut1,
				a => a.close(false, _ => { if (onClose != null) onClose(); }), false, false,
				body => ((MultiBody)body).setup(texMngr, rewards, onClose));
		}

		private void setup(TexClusterForImage.ManagerRoot texMngr, CommonRewardType[] rewards, Action onClose)
		{
			foreach (var r in rewards)
			{
				var icon = Instantiate(iconPrefab_, iconRoot_, false);
				icon.setup(texMngr);
				// StrId.cnv turns the reward's CatalogId into the numeric id that the icon loads.
				icon.load(StrId.cnv(r.CatalogId), r.Amount);
			}
			closeBtn_.onClick.AddListener(() => close(() => { if (onClose != null) onClose(); }));
		}
	}
}
