/*
 * Wires one handler both to a button's click and, when a BattleInput instance exists, to its key
 * input. A null button or a null handler registers nothing.
 */
using UI;
using UnityEngine.Events;

namespace BattleUI
{
	/// <summary>
	/// バトルのボタン設定：タップとキー入力（BattleInput）の両方に同じ処理を割り当てる
	/// </summary>
	public static class BattleButtonSetupUtility
	{
		public static void setupButton( UIButtonEx button, UnityAction func, BattleInput.ButtonType type )
		{
			if ( null == button || null == func ) {
				return;
			}
			button.onClick.AddListener( func );
			BattleInput.Instance?.setupButton( button, func, type );
		}
	}
}
