using UI;
using UnityEngine;

namespace Common.DetailWin
{
	/// キャラスペック: level and cost of the character in the info's data.
	public sealed class CharaSpec : DetailCompenent
	{
		[SerializeField] private UITextEx lv_ = null;
		[SerializeField] private UITextEx cost_ = null;

		public override void reset(ScrollHolder.ElemInfo elemInfo)
		{
			base.reset(elemInfo);
			lv_.text = elemInfo.data.LvData.Lv.ToString();
			cost_.text = elemInfo.data.LvData.Cost.ToString();
		}
	}
}
