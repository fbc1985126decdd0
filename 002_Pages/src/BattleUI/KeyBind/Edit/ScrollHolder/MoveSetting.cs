/*
 * The movement row. Its pad button only displays the left-stick text and does nothing on click.
 * Its key button toggles between WASD and cursor keys, then rebuilds the list so the row shows the
 * new choice. During network play the key button is made non-interactable, and a press then shows
 * the NOEDIT toast message.
 */
using UI;
using UnityEngine;
using Manager = BattleUI.KeyBind.Manager;

namespace BattleUI.KeyBind.Edit.ScrollHolder
{
	/// <summary>
	/// 移動設定のクラス
	/// </summary>
	public class MoveSetting : Label
	{
		[SerializeField]
		private UIButtonEx padBtn_;             //!< パッド入力切替ボタン
		[SerializeField]
		private UIButtonEx keyBtn_;             //!< キー入力切替ボタン
		[SerializeField]
		private UITextEx keyBtnDetail_;         //!< キー入力切替ボタン説明テキスト

		private ScrollHolder parent_;			//!< 親

		/// <summary>
		/// 再設定
		/// </summary>
		/// <param name="elem">属するセル</param>
		/// <param name="elemInfo">情報</param>
		public override void reset(Elem elem, ElemInfo elemInfo)
		{
			base.reset(elem, elemInfo);

			this.parent_ = elem.Parent as ScrollHolder;

			this.padBtn_.onClick.RemoveAllListeners();
			this.padBtn_.onClick.AddListener(() =>
			{
				// do nothing
			});
			// The pad button's disabled-click listeners are cleared and none are added, so a
			// disabled press does nothing.
			this.padBtn_.OnClickDisabled.RemoveAllListeners();
			this.padBtn_.setLabel(Manager.dispLStick_g);

			this.keyBtn_.onClick.RemoveAllListeners();
			this.keyBtn_.onClick.AddListener(() =>
			{
				// enableWASD_g is a global flag, so the choice applies beyond this window.
				// resetList rebuilds the rows so the label matches it.
				InputParam.enableWASD_g = !InputParam.enableWASD_g;
				this.parent_.resetList();
			});
			this.keyBtn_.OnClickDisabled.RemoveAllListeners();
			this.keyBtn_.OnClickDisabled.AddListener(() =>
			{
				Common.Toast.Root.show(Common.Toast.Mode.Normal, Configs.getMessageStr("OPTION_MSG_KEYBIND_NOEDIT_TOAST"));
			});
			this.keyBtn_.setLabel(InputParam.enableWASD_g ? Manager.dispWASD_g : Manager.dispCursorKey_g);
			this.keyBtnDetail_.text = Configs.getMessageStr("OPTION_MSG_BCMD_MOVE_KEYBTN_DETAIL");

			// ネットワークプレイ中は固定
			if (Game.executeMode_g == Game.ExecuteMode.Network)
			{
				// In network play the key button is disabled, which routes presses to the
				// OnClickDisabled toast above.
				this.keyBtn_.interactable = false;
			}
		}
	}
}
