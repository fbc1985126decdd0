using UI;
using UnityEngine;

namespace Common.DetailWin
{
	/// 未開放のパッシブスキル: shows the level at which it opens.
	public sealed class LockPassiveSkill : DetailCompenent
	{
		[SerializeField] private UITextEx openLv_ = null;

		public override void reset(ScrollHolder.ElemInfo elemInfo)
		{
			base.reset(elemInfo);
			openLv_.text = elemInfo.skillOpenLv.ToString();
		}
	}
}
