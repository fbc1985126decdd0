/*
 * Room settings window: create opens it, and setup binds five rows of choice buttons and a comment
 * box to a copy of the current setting, so edits leave the caller's object untouched. Submit hands
 * the edited copy on after the window closes; any other close, cancel included, runs onCancel once
 * from onBeginClosing.
 */
namespace Pages.Frame.BattleRoom.RoomConfigWin
{
	using System;
	using Sub.UI.SimpleWindow;
	using UI;
	using UnityEngine;

	/// <summary>
	/// ルーム設定: the host picks the room's tags (rank, round), the level ranges a member must meet and a comment;
	/// submit hands the setting on. Each choice row is a set of buttons, the chosen one not interactable.
	/// </summary>
	[AddComponentMenu("Pages/Frame/BattleRoom/RoomConfigWin/Body")]
	public sealed class Body : SimpleWindow.BodyBase
	{
		/// <summary>Indexes into each row; 0 is "any" (no tag, no limit).</summary>
		public sealed class Setting
		{
			public int tagRank;
			public int tagRound;
			public int playerLvRange;
			public int multiLvRange;
			public int entryLvRange;
			public string comment = string.Empty;

			/// <summary>
			/// A shallow copy suffices here, because the fields are ints and an immutable string.
			/// </summary>
			public Setting Clone()
			{
				return (Setting)MemberwiseClone();
			}
		}

		[SerializeField] private UIButtonEx[] rankBtns_ = null;
		[SerializeField] private UIButtonEx[] roundBtns_ = null;
		[SerializeField] private UIButtonEx[] playerLvBtns_ = null;
		[SerializeField] private UIButtonEx[] multiLvBtns_ = null;
		[SerializeField] private UIButtonEx[] entryLvBtns_ = null;
		[SerializeField] private InputBox comment_ = null;
		[SerializeField] private UIButtonEx submitBtn_ = null;
		[SerializeField] private UIButtonEx cancelBtn_ = null;

		private Setting setting_;
		private Action<Setting> onSubmit_;
		private Action onCancel_;

		public static void create(bool isNoCancel, Action<Setting> onSubmit, Action onCancel, Setting current, RectTransform parent = null)
		{
			// parent defaults to the frame's window root.
			SimpleWindow.create(
				parent ?? FramePageController.WindowRoot,
				"RoomConfigWin",
				null,
				FadingObject.FadeInAnim.ZoomOut1,
				FadingObject.FadeOutAnim.ZoomOut1,
				isNoCancel ? null : (Action<SimpleWindow>)(sw => sw.close()),
				!isNoCancel,
				true,
				body => ((Body)body).setup(isNoCancel, onSubmit, onCancel, current));
		}

		private void setup(bool isNoCancel, Action<Setting> onSubmit, Action onCancel, Setting current)
		{
			// Without a current setting every row starts at index 0 and the comment is empty.
			setting_ = null != current ? current.Clone() : new Setting();
			onSubmit_ = onSubmit;
			onCancel_ = onCancel;
			bindRow(rankBtns_, setting_.tagRank, i => setting_.tagRank = i);
			bindRow(roundBtns_, setting_.tagRound, i => setting_.tagRound = i);
			bindRow(playerLvBtns_, setting_.playerLvRange, i => setting_.playerLvRange = i);
			bindRow(multiLvBtns_, setting_.multiLvRange, i => setting_.multiLvRange = i);
			bindRow(entryLvBtns_, setting_.entryLvRange, i => setting_.entryLvRange = i);
			comment_.setText(setting_.comment ?? string.Empty);
			comment_.onChanged = t => setting_.comment = t;
			submitBtn_.onClick.AddListener(() =>
			{
				var decided = setting_;
				// Clearing onCancel_ first keeps onBeginClosing from also reporting a cancel when
				// submit closes the window.
				onCancel_ = null;
				close(() => onSubmit_?.Invoke(decided));
			});
			if (null != cancelBtn_)
			{
				// The cancel button may be absent from the prefab, and it is hidden when
				// cancelling is not allowed.
				cancelBtn_.gameObject.SetActive(!isNoCancel);
				cancelBtn_.onClick.AddListener(() => close());
			}
		}

		/// <summary>A row of choices: tapping one selects it; the selected button is shown not interactable.</summary>
		internal static void bindRow(UIButtonEx[] btns, int selected, Action<int> onSelect)
		{
			if (null == btns)
			{
				return;
			}
			Action<int> select = idx =>
			{
				for (int i = 0; i < btns.Length; i++)
				{
					btns[i].interactable = i != idx;
				}
			};
			for (int i = 0; i < btns.Length; i++)
			{
				// Copies the loop variable so each listener keeps its own index.
				int idx = i;
				btns[i].onClick.AddListener(() =>
				{
					select(idx);
					onSelect(idx);
				});
			}
			// Out-of-range starting values are clamped: with 3 buttons, 5 selects index 2 and -1
			// selects 0.
			select(Mathf.Clamp(selected, 0, btns.Length - 1));
		}

		protected override void onBeginClosing()
		{
			// Runs on every close except one after submit, then clears so it fires at most once.
			onCancel_?.Invoke();
			onCancel_ = null;
		}
	}
}
