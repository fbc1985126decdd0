/*
 * Asks for a birth year and month, checks them locally, sends them with api_user_set_birthday and,
 * on a zero status, stores them on the user's data with day 1 before closing. The onClose_
 * callback is reported at most once: the success path takes it out and passes true after the
 * close, while any other close passes false from onBeginClosing.
 */
using System;
using System.Collections.Generic;
using Sub.UI.SimpleWindow;
using UI;
using UniRx;
using UnityEngine;

namespace Common.BirthdayInputWin {
	/// <summary>
	/// 生年月の入力 (年齢で使える機能を決めるため): decide sends it to the server and keeps it on the user;
	/// onClose gets true only when it was stored.
	/// </summary>
	public sealed class Body : SimpleWindow.BodyBase {
		[SerializeField] private UIButtonEx decideBtn_;
		[SerializeField] private UIButtonEx closeBtn_;
		[SerializeField] private InputBox yearInput_;
		[SerializeField] private InputBox monthInput_;

		private Action<bool> onClose_;

		public static void create(Action<bool> onClose, RectTransform parent) {
			// A null parent falls back to the page controller's window root.
			SimpleWindow.create(
				parent ?? Pages.FramePageController.WindowRoot,
				"BirthdayInputWin",
				null,
				FadingObject.FadeInAnim.ZoomOut1,
				FadingObject.FadeOutAnim.ZoomOut1,
				sw => sw.close(),
				true,
				true,
				body => ((Body)body).setup(onClose));
		}

		private void setup(Action<bool> onClose) {
			onClose_ = onClose;
			decideBtn_.onClick.AddListener(() => {
				int year, month;
				// Nothing is sent if either field fails to parse, the month is outside 1..12, or
				// the year is before 1900 or after the server clock's current local year; e.g.
				// year 1899 or month 13 only shows the format toast.
				if (!int.TryParse(yearInput_.Text, out year) || !int.TryParse(monthInput_.Text, out month)
					|| month < 1 || 12 < month || year < 1900 || Timer.ServerClock.CurrentLocal.Year < year) {
					Toast.Root.show(Toast.Mode.Normal, Configs.getMessageStr("P_CFG_MSG_MENU_BIRTH_INPUT_WIN_ERROR_FORMAT"));
					return;
				}
				var hdl = LoadingEffect.play(LoadingEffect.Type.Connecting);
				WebApi.Caller.api_user_set_birthday(new Dictionary<string, object> { { "year", year }, { "month", month } })
					.Subscribe(r => {
						hdl.Dispose();
						// A non-zero status leaves the window open and the callback untouched, so
						// the player can try again.
						if (r.Result.Status != 0) {
							return;
						}
						UserStatus.Instance.userData.setBirthday(year, month, 1);
						// Clearing the field before close keeps onBeginClosing from also reporting
						// false.
						var onStored = onClose_;
						onClose_ = null;
						close(() => onStored?.Invoke(true));
					}).AddTo(gameObject);
			});
			closeBtn_.onClick.AddListener(() => close());
		}

		protected override void onBeginClosing() {
			onClose_?.Invoke(false);
			onClose_ = null;
		}
	}
}
