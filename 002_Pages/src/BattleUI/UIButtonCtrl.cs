/*
 * Collects the battle action buttons so one query can tell whether any of them is held.
 * Registration ignores null and duplicates, and onRemove forgets them all.
 */
using System.Collections.Generic;
using UI;

namespace BattleUI
{
	/// <summary>
	/// バトル操作ボタンの管理（押しっぱなし判定用）
	/// </summary>
	public class UIButtonCtrl
	{
		private readonly List<UIButtonEx> actionButtons_ = new List<UIButtonEx>();

		/// <summary>
		/// 操作ボタンの登録（同じボタンは一度だけ）
		/// </summary>
		public void addActionButton( UIButtonEx button )
		{
			if ( null == button || actionButtons_.Contains( button ) ) {
				return;
			}
			actionButtons_.Add( button );
		}

		/// <summary>
		/// 登録ボタンのどれかが押されているか
		/// </summary>
		public bool isHoldedAnyButton()
		{
			for ( int ii = 0; ii < actionButtons_.Count; ii++ ) {
				var button = actionButtons_[ii];
				// Null entries are skipped, and the loop returns at the first held button.
				if ( null != button && button.IsHolded ) {
					return true;
				}
			}
			return false;
		}

		public void onRemove()
		{
			actionButtons_.Clear();
		}
	}
}
