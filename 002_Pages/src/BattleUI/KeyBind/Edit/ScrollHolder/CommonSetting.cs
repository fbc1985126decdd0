/*
 * A settings row whose button runs the row's ElemInfo.onAction and then asks the owning
 * ScrollHolder to rebuild its list, so the label and any dependent rows reflect the change. It
 * also cancels the button's pressed state once a hold completes or turns into a long drag.
 */
using UI;
using UnityEngine;
using UnityEngine.Events;

namespace BattleUI.KeyBind.Edit.ScrollHolder
{
	/// <summary>
	/// 基本設定のクラス
	/// </summary>
	public class CommonSetting : Label
	{
		[SerializeField]
		private UIButtonEx btn_;						//!< ボタン

		private ScrollHolder parent_;					//!< 親

		private bool isReset_;                          //!< 押下状態リセット済み

		/// <summary>
		/// 再設定
		/// </summary>
		/// <param name="elem">属するセル</param>
		/// <param name="elemInfo">情報</param>
		public override void reset(Elem elem, ElemInfo elemInfo)
		{
			base.reset(elem, elemInfo);

			this.parent_ = elem.Parent as ScrollHolder;

			// Listeners are cleared before adding, so a repeated reset leaves one click running
			// only the current row's action.
			this.btn_.onClick.RemoveAllListeners();
			this.btn_.onClick.AddListener(() =>
			{
				// コールバック
				elemInfo.onAction?.Invoke();
				this.parent_.resetList();
			});

			this.btn_.setLabel(elemInfo.btnLbl);
		}

		public override void onHoldingBegin()
		{
			base.onHoldingBegin();
			this.isReset_ = false;
		}

		public override void onHolding(InputSystem.FingerInput.DraggedParam param)
		{
			base.onHolding(param);
			// && binds tighter than ||. The press is reset either on the first completed hold or
			// once the drag from srcPos reaches ShortTapMaxDragLengthScreen, so scrolling the list
			// does not fire the button.
			if (!this.isReset_ && param.isCompHoldFirst || InputSystem.FingerInput.ShortTapMaxDragLengthScreen <= (param.dstPos - param.srcPos).sqrMagnitude)
			{
				this.isReset_ = true;
				this.btn_.pressReset();
			}
		}

		public override void onHoldingEnd()
		{
			base.onHoldingEnd();
			this.isReset_ = false;
		}
	}
}
