/*
 * Opens the home settings menu as a fullscreen window. setup gives each of six alert marks its
 * starting count, and each button opens a sub-window. When that window closes, its callback writes
 * a new count and reports the sum of all six through onAlertChanged. The option button instead
 * closes this menu and moves to the config page, and help opens a web view. Update ticks every
 * alert mark each frame.
 */
using System;
using Common.MiniAlertMark;
using TexClusterForImage;
using UI;
using UnityEngine;

namespace Pages.Frame.HomeTop.CfgMenu
{
	/// <summary>
	/// ホームの設定メニュー: the player header and the item, inbox, friend, mission, option and
	/// help entries with their alert counts.
	/// </summary>
	[AddComponentMenu("Pages/Frame/HomeTop/CfgMenu/Body")]
	public sealed class Body : Common.FullscreenWindow.BodyBaseT<Body, object>
	{
		[SerializeField] private Header header_ = null;
		[SerializeField] private UIButtonEx itemBtn_ = null;
		[SerializeField] private Handler itemAlert_ = null;
		[SerializeField] private UIButtonEx inboxBtn_ = null;
		[SerializeField] private Handler inboxAlert_ = null;
		[SerializeField] private UIButtonEx friendBtn_ = null;
		[SerializeField] private Handler friendAlert_ = null;
		[SerializeField] private UIButtonEx missionBtn_ = null;
		[SerializeField] private Handler missionAlert_ = null;
		[SerializeField] private UIButtonEx optionBtn_ = null;
		[SerializeField] private Handler optionAlert_ = null;
		[SerializeField] private UIButtonEx helpBtn_ = null;
		[SerializeField] private Handler helpAlert_ = null;

		/// <summary>
		/// Opens the menu. onClose gets the inbox and friend counts as they are when it closes;
		/// onAlertChanged gets the menu's total alert count whenever one changes.
		/// </summary>
		public static Common.FullscreenWindow.RootFrame create(MainPage parent, ManagerRoot texMngr, Action<int[]> onClose, Action<int> onAlertChanged,
			int aNumItem, int aNumInbox, int aNumFriend, int aNumMission, int aNumConfig, int aNumHelp)
		{
			// Both lambdas capture this, so the close callback can read the final inbox and friend
			// counts; it stays null if setup never ran, and onClose then gets null.
			Body body = null;
			return showCore("CfgMenuWindow", getMsg("P_CFG_MSG_MENU_TITLE"), null,
				(b, prm) =>
				{
					body = b;
					b.setup(parent, texMngr, onAlertChanged, aNumItem, aNumInbox, aNumFriend, aNumMission, aNumConfig, aNumHelp);
				},
				_ =>
				{
					if (onClose != null) { onClose(body == null ? null : new[] { body.inboxAlert_.Body.amount, body.friendAlert_.Body.amount }); }
				});
		}

		private void setup(MainPage parent, ManagerRoot texMngr, Action<int> onAlertChanged,
			int aNumItem, int aNumInbox, int aNumFriend, int aNumMission, int aNumConfig, int aNumHelp)
		{
			header_.setup(parent, texMngr);

			// alerts and nums use the same order, so index i pairs a mark with its starting count.
			var alerts = new[] { itemAlert_, inboxAlert_, friendAlert_, missionAlert_, optionAlert_, helpAlert_ };
			var nums = new[] { aNumItem, aNumInbox, aNumFriend, aNumMission, aNumConfig, aNumHelp };
			for (var i = 0; i < alerts.Length; ++i)
			{
				alerts[i].setup(Common.MiniAlertMark.Body.Mode.AlertMark);
				alerts[i].Body.amount = nums[i];
			}
			// Sets one mark and then sums all six marks from scratch, so the total is right
			// whatever order the windows close in.
			Action<Handler, int> setAlert = (h, n) =>
			{
				h.Body.amount = n;
				if (onAlertChanged != null)
				{
					var total = 0;
					foreach (var a in alerts) { total += a.Body.amount; }
					onAlertChanged(total);
				}
			};

			// Closing the item window clears its count to zero. The inbox and mission windows
			// report their TotalAmount, and the friend window gets the current count and returns a
			// new one.
			itemBtn_.onClick.AddListener(() => Common.ItemWin.ItemWindow.create(texMngr, _ => setAlert(itemAlert_, 0)));
			inboxBtn_.onClick.AddListener(() => Common.InboxWin.Body.show(texMngr, b => setAlert(inboxAlert_, b.TotalAmount)));
			friendBtn_.onClick.AddListener(() => Common.FollowWin.Body.show(texMngr, friendAlert_.Body.amount, n => setAlert(friendAlert_, n)));
			missionBtn_.onClick.AddListener(() => Common.MissionWin.Body.show(texMngr, mw => setAlert(missionAlert_, mw.TotalAmount)));
			optionBtn_.onClick.AddListener(() =>
			{
				// Closes this menu's frame before changing pages.
				parent_.close();
				FramePageController.transConfigPage();
			});
			helpBtn_.onClick.AddListener(() => WebView.Manager.create("help", getMsg("P_CFG_MSG_MENU_HELP")));
		}

		protected override void Update()
		{
			base.Update();
			itemAlert_.update(Time.deltaTime);
			inboxAlert_.update(Time.deltaTime);
			friendAlert_.update(Time.deltaTime);
			missionAlert_.update(Time.deltaTime);
			optionAlert_.update(Time.deltaTime);
			helpAlert_.update(Time.deltaTime);
		}
	}
}
