/*
 * Shows a window with month and day input boxes, prefilled with the given defaults and using a
 * number-pad keyboard. The decide button validates the text and, if valid, closes the window and
 * reports (true, month, day) to the callback; otherwise an error dialog opens and the window stays
 * up. The close button and the back button both close and report (false, 0, 0).
 */
using System;
using UniRx;
using Sub.UI.SimpleWindow;
using UnityEngine;
using UI;
using Common.UI;

namespace Pages.Frame.HomeTop.CfgMenu.BirthdayInputWin.CaptainBirthdayInputWindow {
	public sealed class Body : Sub.UI.SimpleWindow.SimpleWindow.BodyBase {
        #region variables

		[SerializeField] private UIButtonEx decideBtn_;
		[SerializeField] private UIButtonEx closeBtn_;
		[SerializeField] private InputBox monthInput_;
		[SerializeField] private InputBox dayInput_;

		private Action<bool, int, int> closeAction_;
		private SerialDisposable apiDisp_ = new SerialDisposable();
		private int day_;
		private int month_;

		#endregion

		public static void create(int defMonth, int defDay, Action<bool, int, int> onClose = null, RectTransform parent = null) {
			createBase(defMonth, defDay, onClose, parent);
		}

		private static void createBase(int defMonth, int defDay, Action<bool, int, int> onClose, RectTransform parent) {
			// A null parent falls back to FramePageController.WindowRoot.
			SimpleWindow.create(
				parent ?? FramePageController.WindowRoot,
				"CaptainBirthdayInputWindow",
				size: new Vector2(678f, 694.4f),
				fadeInAnim: Sub.UI.SimpleWindow.FadingObject.FadeInAnim.ZoomOut1,
				fadeOutAnim: Sub.UI.SimpleWindow.FadingObject.FadeOutAnim.ZoomOut1,
				backButtonCallback: a => {
					a.close(false, closedCallback: win => {
						if (onClose != null) {
							onClose(false, 0, 0);
						}
					});
				},
				onLoaded: ret => {
					((Body)ret).setup(defMonth, defDay, onClose);
				});
		}

		private void setup(int defMonth, int defDay, Action<bool, int, int> closeAction) {
			closeAction_ = closeAction;
			decideBtn_.onClick.AddListener(() =>
			{
				if (correctValue()) {
					// month_ and day_ were filled by correctValue, so the callback receives the
					// parsed values.
					close(() => 
					{
						if (closeAction_ == null) {
							return;
						}
						closeAction_(true, month_, day_);
					});
				}
				else {
					openErrorInputWindow();
				}
			});
			closeBtn_.onClick.AddListener(() =>
			{
				close(() => 
				{
					if (closeAction_ == null) {
						return;
					}
					closeAction_(false, 0, 0);
				});
			});
			monthInput_.setText(defMonth.ToString());
			dayInput_.setText(defDay.ToString());
			monthInput_.setkeyboardType(TouchScreenKeyboardType.NumberPad);
			dayInput_.setkeyboardType(TouchScreenKeyboardType.NumberPad);
		}

		private void openErrorInputWindow()
		{
			// The error dialog is attached to the parent of Parent's RectTransform.
			SimpleDialog.createOk((RectTransform)Parent.rectTransform.parent.transform, 
				null, 
				Configs.getMessageStr("P_CFG_MSG_MENU_BIRTH_INPUT_WIN_ERROR_FORMAT"),
				a => true
				);
		}

		private bool correctValue()
		{
			// Parses straight into month_ and day_, so a failed check still leaves the fields
			// overwritten.
			if (int.TryParse(monthInput_.Text, out month_) == false) {
				return false;
			}
			if (int.TryParse(dayInput_.Text, out day_) == false) {
				return false;
			}
			if (day_ <= 0) {
				return false;
			}
			if (month_ <= 0 || 12 < month_){
				return false;
			}

			// No year is entered, so February 29 is always accepted while day 30 or more in
			// February is rejected.
			if (29 < day_ && month_ == 2) {
				return false;
			}

			// Together these checks reject any day above 31 in every month; for example 4/31 fails
			// here because 31 > 30 in a 30-day month.
			if (30 < day_) {
				if (month_ == 4 || month_ == 6 || month_ == 9 || month_ == 11) {
					return false;
				}
			}

			if (31 < day_) {
				if (month_ == 1 || month_ == 3 || month_ == 5 || month_ == 7 ||
					month_ == 8 || month_ == 10 || month_ == 12) {
					return false;
				}
			}

			return true;

		}
	}
}
