/*
 * Lists an actress's titles from the point reward table. Rows are ordered by point type and then
 * by target value, and a row is dimmed when the actress's points fall short of its target.
 */
using System.Linq;
using UnityEngine;
using Sub.UI.SimpleWindow;
using UI;

namespace Pages.Frame.HomeTop.ActressTitleWin
{
	/// <summary>
	/// アクトレスの称号一覧：ポイント報酬表のそのアクトレスの行を目標値の順に並べ、届いていないものは薄く出す.
	/// ポイント種別 0 はファン（AP）、それ以外は信頼（LP）.
	/// </summary>
	[AddComponentMenu("Pages/Frame/HomeTop/ActressTitleWin/Body")]
	public sealed class Body : SimpleWindow.BodyBase
	{
		[SerializeField] private UITextEx rowPrefab_ = null;
		[SerializeField] private RectTransform rowRoot_ = null;
		[SerializeField] private UIButtonEx closeBtn_ = null;
		[SerializeField] private Color notReachedColor_ = new Color(1f, 1f, 1f, 0.4f);

		public static void create(TexClusterForImage.ManagerRoot texMngr, uint actressId)
		{
			SimpleWindow.create(FramePageController.WindowRoot, "ActressTitleWindow", null,
				FadingObject.FadeInAnim.ZoomOut1, FadingObject.FadeOutAnim.ZoomOut1,
				a => a.close(false), false, false,
				body => ((Body)body).setup(actressId));
		}

		private void setup(uint actressId)
		{
			UserData.Actress actress;
			UserStatus.Instance.actressList.TryGetValue(actressId, out actress);
			var aprt = Actress_Point_RewardTableAccessor.Instance;
			var name = Configs.getMessageStr(ActressTableAccessor.Instance.getName(actressId));
			// Only rows for this actress are kept. Fan rows come before trust rows, because point
			// type 0 sorts first.
			var rows = aprt.Keys.Where(k => aprt.getActressId(k) == actressId)
				.OrderBy(k => aprt.getPointType(k)).ThenBy(k => aprt.getTargetValue(k));
			foreach (var k in rows)
			{
				var isFan = aprt.getPointType(k) == 0;
				var row = Instantiate(rowPrefab_, rowRoot_, false);
				// The format takes the name, the fan or trust label, and the target value as
				// arguments 0, 1 and 2.
				row.text = string.Format(Configs.getMessageStr("SYSTEM_MSG_TST_GET_ACTRESS_TITLE"), name,
					Configs.getMessageStr(isFan ? "SYSTEM_MSG_TST_GET_ACTRESS_TITLE_FAN" : "SYSTEM_MSG_TST_GET_ACTRESS_TITLE_TRUST"),
					aprt.getTargetValue(k));
				// An actress missing from the user's list counts as 0 points. Every row with a
				// positive target is then dimmed.
				var point = actress == null ? 0 : isFan ? actress.AP : actress.LP;
				if (point < aprt.getTargetValue(k)) row.color = notReachedColor_;
			}
			closeBtn_.onClick.AddListener(() => close());
		}
	}
}
