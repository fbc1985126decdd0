/*
 * Shows an unlocked passive skill: its name and description keys are looked up in the passive
 * skill table by the info's uid and resolved to messages.
 */
using UI;
using UnityEngine;

namespace Common.DetailWin
{
	/// 開放済のパッシブスキル: the info's uid is the passive skill id.
	public sealed class PassiveSkill : DetailCompenent
	{
		[SerializeField] private UITextEx skillName_ = null;
		[SerializeField] private UITextEx skillDesc_ = null;

		public override void reset(ScrollHolder.ElemInfo elemInfo)
		{
			base.reset(elemInfo);
			var tbl = Singleton<SkillpassiveTableAccessor>.Instance;
			skillName_.text = Configs.getMessageStr(tbl.getName(elemInfo.uid));
			skillDesc_.text = Configs.getMessageStr(tbl.getDesc(elemInfo.uid));
		}
	}
}
