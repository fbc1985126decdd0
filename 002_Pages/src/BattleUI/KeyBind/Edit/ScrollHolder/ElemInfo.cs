/*
 * Describes one row of the key-binding list: which detail component shows it, the command it
 * edits, its texts, and either a current assignment or a button action. Each of the three
 * constructors fills a different subset and leaves the rest null or default.
 */
using System;
using Manager = BattleUI.KeyBind.Manager;

namespace BattleUI.KeyBind.Edit.ScrollHolder
{
	/// <summary>
	/// 要素の情報
	/// </summary>
	public class ElemInfo : Common.PageLayout.BaseHolders.ElemInfo
	{
		public enum ElemType
		{
			CommonSetting,
			PadAndKeySetting,
			MoveSetting,
			Blank,
		};

		public readonly ElemType elemType;                      //!< 要素種別
		public readonly BattleInput.ButtonType buttonType;      //!< ボタン種別
		public readonly string label;                           //!< ラベル表示文字列
		public readonly string detail;                          //!< 詳細表示文字列
		public readonly string btnLbl;							//!< ボタン内文字列
		public readonly Action onAction;						//!< 押下時処理

		public InputParam param;																	//!< 割り当て情報

		public override uint CatId
		{
			get
			{
				// Every row reports category 0.
				return 0;
			}
		}


		/// <summary>
		/// コンストラクタ
		/// 空エレメント用
		/// </summary>
		public ElemInfo()
		{
			// Only elemType is set. The strings, param and onAction stay null.
			this.elemType = ElemType.Blank;
		}

		/// <summary>
		/// コンストラクタ
		/// 割り当て編集用
		/// </summary>
		/// <param name="type">ボタン種別</param>
		/// <param name="label">ラベル文字列</param>
		/// <param name="detail">詳細文字列</param>
		public ElemInfo(ElemType elemType, BattleInput.ButtonType type, string label, string detail = null)
		{
			Manager mng = Manager.Instance;

			this.elemType = elemType;
			this.buttonType = type;
			this.label = label;
			this.detail = detail;
			// Looks up the current assignment for this ButtonType, passing None for the pad code
			// and both keys. The row therefore holds the binding as Manager stands at
			// construction, and rows are rebuilt after a load or reset to pick up changes.
			this.param = mng.getAssignedParam((int)type, InputSystem.GameInput.PeripheralCode.None, UnityEngine.KeyCode.None, UnityEngine.KeyCode.None);
			this.btnLbl = null;
			this.onAction = null;
		}

		/// <summary>
		/// コンストラクタ
		/// その他設定用
		/// </summary>
		/// <param name="label">ラベル文字列</param>
		/// <param name="detail">詳細文字列</param>
		public ElemInfo(ElemType elemType, string label, string btnLbl, Action onAction, string detail = null)
		{
			this.elemType = elemType;
			this.buttonType = BattleInput.ButtonType.None;
			this.label = label;
			this.detail = detail;
			// No assignment is looked up for these rows: param stays null and buttonType is None,
			// so code reading a row must branch on elemType.
			this.param = null;
			this.btnLbl = btnLbl;
			this.onAction = onAction;
		}
	}
}
