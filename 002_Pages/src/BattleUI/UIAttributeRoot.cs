/*
 * Shows only the icon whose index equals the attribute value and hides the rest; a value with no
 * matching icon hides them all. Alpha goes through an optional CanvasGroup.
 */
using UnityEngine;

namespace BattleUI
{
	/// <summary>
	/// 属性アイコン：属性値（Common.Attribute の値）を添字に一つだけ表示する
	/// </summary>
	public class UIAttributeRoot : MonoBehaviourEx
	{
		[SerializeField]
		private GameObject[] icons_ = new GameObject[0];

		[SerializeField]
		private CanvasGroup cg_ = null;

		public void setAttr( byte attr )
		{
			for ( int ii = 0; ii < icons_.Length; ii++ ) {
				if ( icons_[ii] != null ) {
					icons_[ii].SetActive( ii == attr );
				}
			}
		}

		public void setAlpha( float alpha )
		{
			if ( cg_ != null ) {
				cg_.alpha = alpha;
			}
		}
	}
}
