/*
 * Builds the full-screen key configuration page. show opens it through showCore, and its setup
 * callback wires the scroll holder and the close and reset buttons, loads the saved assignments
 * and fills the list. Every rebuild goes through createItems, which clears the holder and pushes
 * one row per bindable command in a fixed order. Closing saves the Manager state, shows a
 * confirmation toast, runs the base close and then the caller's onClose.
 */
using Common;
using TexClusterForImage;
using static BattleUI.BattleInput;
using BattleUI.KeyBind.Edit.ScrollHolder;
using UI;
using FullscreenWindow = Common.FullscreenWindow;

namespace BattleUI.KeyBind.Edit
{
	/// <summary>
	/// キーコンフィグページ
	/// </summary>
	public sealed class BindListWindow : FullscreenWindow.BodyBaseT<BindListWindow, object>
	{
		[UnityEngine.SerializeField]
		private ScrollHolder.ScrollHolder holder_;		//!< @brief ホルダー
		[UnityEngine.SerializeField]
		private UI.UIButtonEx closeBtn_;				//!< @brief 閉じるボタン
		[UnityEngine.SerializeField]
		private UI.UIButtonEx resetBtn_;				//!< @brief リセットボタン

		/// <summary>
		/// 表示
		/// </summary>
		/// <param name="texMngr"></param>
		/// <param name="onClose"></param>
		/// <returns></returns>
		public static FullscreenWindow.RootFrame show(ManagerRoot texMngr, System.Action onClose = null)
		{
			// The setup lambda runs once the body exists and passes texMngr through. The close
			// lambda calls onCloseBtn first, so settings are saved before the caller's onClose
			// runs.
			return FullscreenWindow.BodyBaseT<BindListWindow, object>.showCore(
				"KeyBindEditListWindow",
				BindListWindow.getMsg("OPTION_MSG_KEYBIND_TITLE"),
				null,
				(body, prm) => { body.setup(texMngr); },
				(body) =>
				{
					(body as BindListWindow)?.onCloseBtn();
					onClose?.Invoke();
				},
				false
			);
		}

		/// <summary>
		/// 閉じるボタン
		/// </summary>
		public override void onCloseBtn()
		{
			// 設定を保存
			Manager.Instance.save();

			// The toast follows the save, and base.onCloseBtn runs last, after both.
			Common.Toast.Root.show(Common.Toast.Mode.Normal, BindListWindow.getMsg("TOAST_MSG_KEYBIND_SUBMIT"));
			base.onCloseBtn();
		}

		/// <summary>
		/// メッセージを取得する
		/// </summary>
		/// <param name="key"></param>
		/// <returns></returns>
		private static string getMsg(string key)
		{
			return Configs.getMessageStr(key);
		}

		/// <summary>
		/// 初期化
		/// </summary>
		/// <param name="texMngr">テクスチャ管理</param>
		private void setup(ManagerRoot texMngr)
		{
			// mng is captured by the reset dialog's OK callback below and is used when that button
			// is pressed later.
			Manager mng = Manager.Instance;
			// The holder is placed relative to the frame's parent RectTransform. Its callback
			// rebuilds the list at holder_.ViewPos, so a rebuild keeps the current scroll position
			// instead of jumping back to the top.
			holder_.setup(texMngr, parent_.rectTransform.parent as UnityEngine.RectTransform, () =>
			{
				this.createItems(holder_.ViewPos);
			});

			closeBtn_.onClick.AddListener(() =>
			{
				this.Parent.close();
			});

			resetBtn_.onClick.AddListener(() =>
			{
				// The confirmation dialog is attached to the same parent RectTransform used for
				// the holder.
				var rt = parent_.rectTransform.parent as UnityEngine.RectTransform;
				Sub.UI.SimpleWindow.SimpleDialog.createOkCancel(
					rt,
					string.Empty,
					Configs.getMessageStr("OPTION_MSG_KEYBIND_RESET_WIN_LBL"),
					(dialog) =>
					{
						// Only the OK path resets. Assignments go back to Manager's reset state,
						// and the list is rebuilt at the current scroll position so each row
						// re-reads its binding. The other two callbacks return true and change
						// nothing.
						mng.reset();
						createItems(holder_.ViewPos);
						return true;
					},
					(dialog) =>
					{
						// no operations
						return true;
					},
					(dialog) =>
					{
						// no operations
						return true;
					});
			});

			// キーアサイン読み込み
			mng.load();
			// load must run before createItems, because each edit row's ElemInfo constructor reads
			// its current assignment from Manager. The first build starts at view position 0.
			createItems();
		}

		/// <summary>
		/// 内容生成
		/// </summary>
		/// <param name="viewPos">表示位置</param>
		private void createItems(float viewPos = 0.0f)
		{
			// Old rows are removed first, so a repeated call replaces the list rather than
			// appending to it.
			holder_.removeAll();
			holder_.push(new ElemInfo(ElemInfo.ElemType.MoveSetting, ButtonType.None, getMsg("OPTION_MSG_BCMD_MOVE"), getMsg("OPTION_MSG_BCMD_MOVE_DETAIL")));
			holder_.push(new ElemInfo(ElemInfo.ElemType.PadAndKeySetting, ButtonType.Lock_L, getMsg("OPTION_MSG_BCMD_LOCK_L")));
			holder_.push(new ElemInfo(ElemInfo.ElemType.PadAndKeySetting, ButtonType.Lock_R, getMsg("OPTION_MSG_BCMD_LOCK_R")));
			holder_.push(new ElemInfo(ElemInfo.ElemType.PadAndKeySetting, ButtonType.SkillTop, getMsg("OPTION_MSG_BCMD_SKILL_TOPS")));
			holder_.push(new ElemInfo(ElemInfo.ElemType.PadAndKeySetting, ButtonType.SkillButtom, getMsg("OPTION_MSG_BCMD_SKILL_BTMS")));
			holder_.push(new ElemInfo(ElemInfo.ElemType.PadAndKeySetting, ButtonType.SkillSp, getMsg("OPTION_MSG_BCMD_SKILL_SP")));
			holder_.push(new ElemInfo(ElemInfo.ElemType.PadAndKeySetting, ButtonType.Change, getMsg("OPTION_MSG_BCMD_CHANGE")));
			holder_.push(new ElemInfo(ElemInfo.ElemType.PadAndKeySetting, ButtonType.Change2, getMsg("OPTION_MSG_BCMD_CHANGE_2")));
			holder_.push(new ElemInfo(ElemInfo.ElemType.PadAndKeySetting, ButtonType.Change1, getMsg("OPTION_MSG_BCMD_CHANGE_1")));
			holder_.push(new ElemInfo(ElemInfo.ElemType.PadAndKeySetting, ButtonType.Supporter, getMsg("OPTION_MSG_BCMD_SUPPORTER")));
			holder_.push(new ElemInfo(ElemInfo.ElemType.PadAndKeySetting, ButtonType.Combat, getMsg("OPTION_MSG_BCMD_COMBAT")));
			holder_.push(new ElemInfo(ElemInfo.ElemType.PadAndKeySetting, ButtonType.Tap, getMsg("OPTION_MSG_BCMD_TAP")));
			// A Blank row separates the command bindings from the movement-type setting below.
			holder_.push(new ElemInfo());
			// The movement-type button shows the FAST text when reverseAssistButton_g is false and
			// the SLOW text when it is true. Its action only flips the flag, and the Assist row
			// below reads the same flag, so both change only when the list is rebuilt.
			holder_.push(new ElemInfo(ElemInfo.ElemType.CommonSetting, getMsg("OPTION_MSG_BCMD_MOVETYPE"), !BattleInput.reverseAssistButton_g ? getMsg("OPTION_MSG_BCMD_MOVETYPE_MODE_FAST") : getMsg("OPTION_MSG_BCMD_MOVETYPE_MODE_SLOW"), () => { BattleInput.reverseAssistButton_g = !BattleInput.reverseAssistButton_g; }));
			// When the flag is true the Assist row uses the ASSIST_FAST texts, otherwise the
			// ASSIST_SLOW texts. Exactly one Assist row is pushed either way.
			if (BattleInput.reverseAssistButton_g)
			{
				holder_.push(new ElemInfo(ElemInfo.ElemType.PadAndKeySetting, ButtonType.Assist, getMsg("OPTION_MSG_BCMD_ASSIST_FAST"), getMsg("OPTION_MSG_BCMD_ASSIST_FAST_DETAIL")));
			}
			else
			{
				holder_.push(new ElemInfo(ElemInfo.ElemType.PadAndKeySetting, ButtonType.Assist, getMsg("OPTION_MSG_BCMD_ASSIST_SLOW"), getMsg("OPTION_MSG_BCMD_ASSIST_SLOW_DETAIL")));
			}
			// The scroll position is restored after all rows exist. viewPos defaults to 0 for the
			// initial build.
			holder_.resetViewPos(viewPos);
		}
	}
}
