using UI;
using UnityEngine;

namespace Common.DetailWin
{
	/// 見出しの行. The change button shows only when the row's info has a handler.
	public sealed class Label : DetailCompenent
	{
		[SerializeField] private UIButtonEx changeBtn_ = null;

		public override void reset(ScrollHolder.ElemInfo elemInfo)
		{
			base.reset(elemInfo);
			if (changeBtn_ == null)
				return;
			changeBtn_.gameObject.SetActive(elemInfo.OnChangeBtn != null);
			changeBtn_.onClick.RemoveAllListeners();
			if (elemInfo.OnChangeBtn != null)
				changeBtn_.onClick.AddListener(() => elemInfo.OnChangeBtn());
		}
	}
}
