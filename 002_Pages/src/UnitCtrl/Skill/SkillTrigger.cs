using System;
using System.Collections.Generic;

namespace UnitCtrl.Skill
{
	/// <summary>
	/// The conditions (rows of the skill trigger table) under which a skill starts or ends. It holds
	/// when every condition holds; with no condition it answers the default it was made with.
	/// </summary>
	public sealed class SkillTrigger
	{
		/// <summary>The table's trigger type numbers are not known here; the callers' names in their order.</summary>
		public enum TriggerType
		{
			OffSkill,
			OnSkill,
			SystemNextCheckDeactivate,
		}

		/// <summary>Checks run only at unusual times (e.g. when an active skill starts).</summary>
		[Flags]
		public enum UnusualCheckType : byte
		{
			None = 0,
			ActiveSkillDerive = 1 << 0,
		}

		public class TriggerData
		{
			public TriggerType type;
			public float value;
			public string valueStr;
		}

		/// <summary>A weapon's kind, as triggers on the equipped weapons compare it.</summary>
		public sealed class WeaponCategory
		{
			public Weapon_BaseTableAccessor.Category Category { get; private set; }
			public byte Type { get; private set; }

			public WeaponCategory(Weapon_BaseTableAccessor.Category category, byte type)
			{
				Category = category;
				Type = type;
			}
		}

		/// <summary>
		/// The check of each trigger type. OnSkill and OffSkill hold while the named (active or passive) skill is
		/// on (off) for the unit; SystemNextCheckDeactivate ends a skill at the next check.
		/// </summary>
		public static readonly Dictionary<int, Func<SkillTrigger, TriggerData, UnitBase, bool>> presetTriggerFunctions_g =
			new Dictionary<int, Func<SkillTrigger, TriggerData, UnitBase, bool>>
		{
			{ (int)TriggerType.OnSkill, (trg, data, unit) => isSkillOn(unit, data.valueStr) },
			{ (int)TriggerType.OffSkill, (trg, data, unit) => !isSkillOn(unit, data.valueStr) },
			{ (int)TriggerType.SystemNextCheckDeactivate, (trg, data, unit) => true },
		};

		private static bool isSkillOn(UnitBase unit, string skillId)
		{
			if (null == unit || null == unit.SkillCtrl || string.IsNullOrEmpty(skillId)) { return false; }
			var actives = unit.SkillCtrl.ActiveSkills;
			if (null != actives) {
				for (int i = 0; i < actives.Count; ++i) {
					if (actives[i].SheetId == skillId) { return actives[i].IsExecuteState; }
				}
			}
			// Otherwise a passive skill of that sheet id that is on.
			return null != unit.SkillCtrl.OnSkillTrigger && unit.SkillCtrl.OnSkillTrigger.isActive(skillId);
		}

		private PassiveSkill owner_ = null;
		private bool emptyConditionDefault_ = true;
		private List<TriggerData> conditions_ = new List<TriggerData>();

		public int Count { get { return conditions_.Count; } }
		public UnusualCheckType UnusualCheckFlag { get; private set; }
		public PassiveSkill Owner { get { return owner_; } }

		public SkillTrigger(PassiveSkill owner, bool emptyConditionDefault = true)
		{
			owner_ = owner;
			emptyConditionDefault_ = emptyConditionDefault;
		}

		public static SkillTrigger create(PassiveSkill owner)
		{
			return new SkillTrigger(owner, true);
		}

		/// <summary>Adds the condition of the trigger table's row triggerId.</summary>
		public void addCondition(uint triggerId, UnitBase unit)
		{
			var tbl = Singleton<SkilltriggerTableAccessor>.Instance;
			addCondition((TriggerType)tbl.getType(triggerId), tbl.getValue(triggerId), tbl.getValueStr(triggerId), unit);
		}

		public void addCondition(TriggerType type, float value, string valueStr, UnitBase unit)
		{
			conditions_.Add(new TriggerData() { type = type, value = value, valueStr = valueStr });
			// A skill that waits on another skill is checked again when an active skill starts.
			if (TriggerType.OnSkill == type || TriggerType.OffSkill == type) {
				UnusualCheckFlag |= UnusualCheckType.ActiveSkillDerive;
			}
		}

		public bool check(UnitBase unit)
		{
			if (0 == conditions_.Count) { return emptyConditionDefault_; }
			for (int i = 0; i < conditions_.Count; ++i) {
				Func<SkillTrigger, TriggerData, UnitBase, bool> func;
				// A type without a check never holds.
				if (!presetTriggerFunctions_g.TryGetValue((int)conditions_[i].type, out func)) { return false; }
				if (!func(this, conditions_[i], unit)) { return false; }
			}
			return true;
		}

		public void clearTriggers()
		{
			conditions_.Clear();
			UnusualCheckFlag = UnusualCheckType.None;
		}

		public void onDestroy()
		{
			clearTriggers();
			owner_ = null;
		}
	}
}
