/*
 * Fills the clear-condition slots in order. Slot i shows texts[i] and is made visible, slots
 * beyond the given array are hidden, and strings beyond the slot count are dropped.
 */
namespace BattleUI.Fx.Pause
{
	using UnityEngine;
	using UnityEngine.UI;

	public class ClearConditions : MonoBehaviourEx
	{
		/// <summary>
		/// クリア条件
		/// </summary>
		[SerializeField]
		private UI.UITextEx[]	texts_	= null;


		/// <summary>
		/// テキストを設定する.
		/// </summary>
		public void setTexts( string[] texts )
		{
			for( int index = 0; index < texts_.Length; index ++ )
			{
				UI.UITextEx ctrl	= texts_[ index ];
				if( index < texts.Length )
				{
					ctrl.text = texts[ index ];
					ctrl.gameObject.SetActive( true );
				}
				else
				{
					ctrl.gameObject.SetActive( false );
				}
			}
		}
	}
}
