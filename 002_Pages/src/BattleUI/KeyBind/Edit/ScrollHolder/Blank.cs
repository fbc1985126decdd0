using UnityEngine;

namespace BattleUI.KeyBind.Edit.ScrollHolder
{
	/// <summary>
	/// 末尾調整用の空セル
	/// </summary>
	public class Blank : DetailCompenent
	{
		/// <summary>
		/// 再設定
		/// </summary>
		/// <param name="elem">属するセル</param>
		/// <param name="elemInfo">情報</param>
		public override void reset(Elem elem, ElemInfo elemInfo)
		{
			// no operations
		}

		/// <summary>
		/// セルサイズを取得
		/// </summary>
		/// <returns></returns>
		public override Vector2 elemSize()
		{
			// A blank row keeps the size set in its prefab, because reset never changes it.
			return this.rectTransform.sizeDelta;
		}
	}
}
