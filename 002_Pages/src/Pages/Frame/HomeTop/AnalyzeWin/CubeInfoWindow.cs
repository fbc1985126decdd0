/*
 * Shows a cube's name, description and analysis time in minutes, all read from the analyze cube
 * table by catalog id.
 */
using UnityEngine;
using Sub.UI.SimpleWindow;
using UI;

namespace Pages.Frame.HomeTop.AnalyzeWin
{
	/// <summary>キューブの詳細：名前、説明、分析にかかる時間.</summary>
	[AddComponentMenu("Pages/Frame/HomeTop/AnalyzeWin/CubeInfoWindow")]
	public sealed class CubeInfoWindow : SimpleWindow.BodyBase
	{
		[SerializeField] private UITextEx titleLbl_ = null;
		[SerializeField] private UITextEx nameLbl_ = null;
		[SerializeField] private UITextEx descLbl_ = null;
		[SerializeField] private UI.NumericText.Root minuteLbl_ = null;
		[SerializeField] private UIButtonEx closeBtn_ = null;

		public static void create(RectTransform parent, uint catId, string titleMsgId, CatalogTableAccessor.Category category)
		{
			// A category other than Cube only logs a warning; the window still opens and reads the
			// cube table.
			if (category != CatalogTableAccessor.Category.Cube)
			{
				Diagnostics.Error.warn("not a cube:" + category);
			}
			SimpleWindow.create(parent, "CubeInfoWindow", null,
				FadingObject.FadeInAnim.ZoomOut1, FadingObject.FadeOutAnim.ZoomOut1,
				a => a.close(false), false, false,
				body => ((CubeInfoWindow)body).setup(catId, titleMsgId));
		}

		private void setup(uint catId, string titleMsgId)
		{
			var tbl = Analyze_CubeTableAccessor.Instance;
			titleLbl_.text = Configs.getMessageStr(titleMsgId);
			nameLbl_.text = Configs.getMessageStr(tbl.getName(catId));
			descLbl_.text = Configs.getMessageStr(tbl.getDesc(catId));
			// The number from getAnalyzeMinute is passed to the numeric text unchanged.
			minuteLbl_.setValue(tbl.getAnalyzeMinute(catId));
			closeBtn_.onClick.AddListener(() => close());
		}
	}
}
