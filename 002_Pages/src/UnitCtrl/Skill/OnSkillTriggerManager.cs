using System.Collections.Generic;

namespace UnitCtrl.Skill
{
	/// <summary>
	/// The passive skills of a unit that are on, by sheet id, so that OnSkill/OffSkill triggers can ask
	/// for them.
	/// </summary>
	public sealed class OnSkillTriggerManager
	{
		private readonly List<PassiveSkill> activeSkills_ = new List<PassiveSkill>();

		public void onActive(PassiveSkill skill)
		{
			if (!activeSkills_.Contains(skill)) { activeSkills_.Add(skill); }
		}

		public void offActive(PassiveSkill skill)
		{
			activeSkills_.Remove(skill);
		}

		public bool isActive(string sheetId)
		{
			return activeSkills_.Exists(skill => skill.SheetId == sheetId);
		}

		public void clearSetting()
		{
			activeSkills_.Clear();
		}
	}
}
