using UI;
using UnityEngine;

namespace Common.DetailWin
{
	/// 装備スペック: cost of the equipment in the info's data.
	public sealed class EquipSpec : DetailCompenent
	{
		[SerializeField] private UITextEx cost_ = null;

		public override void reset(ScrollHolder.ElemInfo elemInfo)
		{
			base.reset(elemInfo);
			cost_.text = elemInfo.data.LvData.Cost.ToString();
		}
	}
}
