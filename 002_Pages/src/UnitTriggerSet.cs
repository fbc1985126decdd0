using System.Collections.Generic;

/// <summary>
/// 魔導兵のトリガーセット: id ごとに, アクショントリガーセット表の条件を全部満たすかを見る.
/// </summary>
public sealed class UnitTriggerSet
{
	private readonly Dictionary<string, UnitCtrl.Skill.SkillTrigger> triggers_ = new Dictionary<string, UnitCtrl.Skill.SkillTrigger>();

	/// <summary>
	/// Loads the conditions of triggerSetId once; a set with no conditions never holds.
	/// </summary>
	public void setup(UnitBase unit, string triggerSetId)
	{
		if (triggers_.ContainsKey(triggerSetId)) {
			return;
		}
		var trigger = new UnitCtrl.Skill.SkillTrigger(null, false);
		var ids = Singleton<ActiontriggersetTableAccessor>.Instance.getTriggerIds(triggerSetId);
		if (ids != null) {
			for (int i = 0; i < ids.Count; ++i) {
				trigger.addCondition(ids[i], unit);
			}
		}
		triggers_.Add(triggerSetId, trigger);
	}

	/// <summary>
	/// False for an id that was not set up (an empty id included).
	/// </summary>
	public bool check(UnitBase unit, string triggerSetId)
	{
		UnitCtrl.Skill.SkillTrigger trigger;
		if (string.IsNullOrEmpty(triggerSetId) || !triggers_.TryGetValue(triggerSetId, out trigger)) {
			return false;
		}
		return trigger.check(unit);
	}
}
