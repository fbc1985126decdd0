/*
 * Opens a birthday confirmation window whose yes button the player enables through a toggle; the
 * back button closes it with no callback, and setup wires the three buttons once the window has
 * loaded.
 */
using System;
using UnityEngine;
using UI;

namespace Pages.Frame.HomeTop.CfgMenu.BirthdayInputWin.CaptainBirthdayConfirmWindow {
	public sealed class Body : Sub.UI.SimpleWindow.SimpleWindow.BodyBase {
        #region variables

		[SerializeField] private UIButtonEx yesBtn_;
		[SerializeField] private UIButtonEx noBtn_;
		[SerializeField] private UIButtonEx toggle_;
		[SerializeField] private GameObject toggleCheckMark_;

		#endregion

		public static void create(RectTransform parent, Action onSubmit = null) {
			Sub.UI.SimpleWindow.SimpleWindow.create(
				parent,
				"CaptainBirthdayConfirmWindow",
				new Vector2(678f, 554f),
				Sub.UI.SimpleWindow.FadingObject.FadeInAnim.ZoomOut1,
				Sub.UI.SimpleWindow.FadingObject.FadeOutAnim.ZoomOut1,
				a => {
					a.close(false, closedCallback: null);
				},
				false,
				false,
				ret => {
					((Body)ret).setup(onSubmit);
				}
			);
		}

		private void setup(Action onSubmit) {
			toggle_.onClick.AddListener(() => 
			{
				// Flips the yes button's interactable state and shows the check mark exactly when
				// yes can be clicked.
				yesBtn_.interactable = !yesBtn_.interactable;
				toggleCheckMark_.gameObject.SetActive(yesBtn_.interactable);
			});
			yesBtn_.onClick.AddListener(() => 
			{
				// The window is closed before onSubmit runs, and onSubmit may be null.
				this.close(null, false);
				if (onSubmit != null) {
					onSubmit();
				}
			});
			noBtn_.onClick.AddListener(() =>
			{
				this.close(null, false);
			});
		}
	}
}
