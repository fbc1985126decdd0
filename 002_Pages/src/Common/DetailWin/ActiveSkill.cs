/*
 * Shows an equipment's active skill: the skill ID comes from the equipment base table by the
 * data's ID, and the name and description keys from the active skill table are turned into
 * messages.
 */
using UI;
using UnityEngine;

namespace Common.DetailWin
{
	/// 装備のアクティブスキル: the info's data is the equipment.
	public sealed class ActiveSkill : DetailCompenent
	{
		[SerializeField] private UITextEx skillName_ = null;
		[SerializeField] private UITextEx skillDesc_ = null;

		public override void reset(ScrollHolder.ElemInfo elemInfo)
		{
			base.reset(elemInfo);
			var sklId = Singleton<Equipment_BaseTableAccessor>.Instance.getActiveSkill(elemInfo.data.Id);
			var skl = Singleton<SkillactiveTableAccessor>.Instance;
			skillName_.text = Configs.getMessageStr(skl.getName(sklId));
			skillDesc_.text = Configs.getMessageStr(skl.getDesc(sklId));
		}
	}
}
