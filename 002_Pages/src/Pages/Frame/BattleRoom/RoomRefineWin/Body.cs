/*
 * A window that lets the user pick a rank tag and a round tag and returns them as a Setting.
 * Submit returns the picked values through onSubmit; closing in any other way calls onCancel. Both
 * values start at 0, which means any.
 */
namespace Pages.Frame.BattleRoom.RoomRefineWin
{
	using System;
	using Sub.UI.SimpleWindow;
	using UI;
	using UnityEngine;

	/// <summary>
	/// ルーム絞り込み: the room list's search filter by the rooms' tags (rank, round; 0 is any); submit hands it on.
	/// </summary>
	[AddComponentMenu("Pages/Frame/BattleRoom/RoomRefineWin/Body")]
	public sealed class Body : SimpleWindow.BodyBase
	{
		public sealed class Setting
		{
			public int tagRank;
			public int tagRound;
		}

		[SerializeField] private UIButtonEx[] rankBtns_ = null;
		[SerializeField] private UIButtonEx[] roundBtns_ = null;
		[SerializeField] private UIButtonEx submitBtn_ = null;

		private Action onCancel_;

		public static void create(Action<Setting> onSubmit, Action onCancel, RectTransform parent = null)
		{
			SimpleWindow.create(
				parent ?? FramePageController.WindowRoot,
				"RoomRefineWin",
				null,
				FadingObject.FadeInAnim.ZoomOut1,
				FadingObject.FadeOutAnim.ZoomOut1,
				sw => sw.close(),
				true,
				true,
				body => ((Body)body).setup(onSubmit, onCancel));
		}

		private void setup(Action<Setting> onSubmit, Action onCancel)
		{
			var setting = new Setting();
			// Stored in a field so that onBeginClosing can call it on any close that is not a
			// submit.
			onCancel_ = onCancel;
			// Each row starts from the Setting's default of 0, and its callback writes the picked
			// index straight into the shared setting object.
			RoomConfigWin.Body.bindRow(rankBtns_, setting.tagRank, i => setting.tagRank = i);
			RoomConfigWin.Body.bindRow(roundBtns_, setting.tagRound, i => setting.tagRound = i);
			submitBtn_.onClick.AddListener(() =>
			{
				// Cleared before close so that onBeginClosing does not also report a cancel; a
				// submit then calls only onSubmit, with the final setting.
				onCancel_ = null;
				close(() => onSubmit?.Invoke(setting));
			});
		}

		/// <summary>
		/// Runs on every close, including the back action set in create. onCancel_ is cleared after
		/// the call, so it fires at most once.
		/// </summary>
		protected override void onBeginClosing()
		{
			onCancel_?.Invoke();
			onCancel_ = null;
		}
	}
}
