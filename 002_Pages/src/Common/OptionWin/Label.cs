/*
 * A row that shows only its label text, shifted right by the indent given at setup.
 */
using UnityEngine;

namespace Common.OptionWin
{
	/// <summary>
	/// 項目名の行. The choice rows derive from it.
	/// </summary>
	public class Label : DetailCompenent
	{
		[SerializeField]
		private global::UI.UITextEx label_;

		public override void reset(ScrollHolder.Elem elem, ScrollHolder.ElemInfo elemInfo)
		{
			// Without a label reference, the row is left untouched.
			if (label_ == null)
			{
				return;
			}
			label_.text = elemInfo.label;
			// Only x changes; y keeps the prefab's anchored position.
			label_.rectTransform.anchoredPosition = new Vector2(indent_, label_.rectTransform.anchoredPosition.y);
		}
	}
}
