/*
 * Shows a buff's fixed elements as a vertical text list in a 640 by 540 simple window. If no
 * parent is given, the window goes under the frame's window root. create opens the window, and
 * setup, run from its creation callback, fills the list and wires the close button.
 */
using UnityEngine;

using Sub.UI.SimpleWindow;
using Common.CatalogIcon;
using UI;

using Pages.Frame.QuestTop.SubPages.FrontierMap.Windows.BuffDetailWin.Holder;

namespace Pages.Frame.QuestTop.SubPages.FrontierMap.Windows.BuffDetailWin
{
	public sealed class Body : SimpleWindow.BodyBase
	{
		#region serialize field

		[SerializeField]
		ScrollHolder holder_;

		[SerializeField]
		UIButtonEx closeBtn_;

		#endregion

		public static void create(
			TexClusterForImage.ManagerRoot texMngr,
			BuffData buff,
			RectTransform parent = null)
		{
			SimpleWindow.create(
				parent ?? FramePageController.WindowRoot,
				"BuffDetailWindow",
				new Vector2(640, 540),
				FadingObject.FadeInAnim.ZoomOut1,
				FadingObject.FadeOutAnim.ZoomOut1,
				(SimpleWindow win) => {
					win.close(false, null, true);
				},
				false,
				false,
				ret => {
					(ret as Body).setup(
						texMngr,
						buff,
						parent);
				},
				-1);
		}

		void setup(
			TexClusterForImage.ManagerRoot texManager,
			BuffData buff,
			RectTransform parent)
		{
			holder_.setup(
				texManager,
				null);

			foreach(var elem in buff.fixElems) {
				holder_.push(new ElemInfo(elem));
			}

			// Resets the view position to 0 only after every entry has been pushed.
			holder_.resetViewPos(0.0f);

			closeBtn_.onClick.AddListener(() => {
				close(null, false);
			});
		}
	}
}
