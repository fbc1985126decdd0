using UI;
using UnityEngine;

namespace Common.DetailWin
{
	/// メモカのパッシブスキル (一行): the info's uid is the passive skill id.
	public sealed class CustomInfoMini : DetailCompenent
	{
		[SerializeField] private UITextEx skillName_ = null;

		public override void reset(ScrollHolder.ElemInfo elemInfo)
		{
			base.reset(elemInfo);
			skillName_.text = Configs.getMessageStr(Singleton<SkillpassiveTableAccessor>.Instance.getName(elemInfo.uid));
		}
	}
}
