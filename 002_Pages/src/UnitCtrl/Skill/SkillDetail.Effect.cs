using UnityEngine;
using BattleUI;

namespace UnitCtrl.Skill
{
	public sealed partial class SkillDetail
	{
		/// <summary>What a detail changes: the table's type, value and text value.</summary>
		public sealed class ParamEffect
		{
			/// <summary>
			/// The table's type numbers: a category times 100 plus 1 for a percentage and 2 for an addition,
			/// as SkillValueRange keys them; 501..506 are the recoveries BattleScoreV2 counts, in its case order.
			/// The bad status numbers are not known here (callers' names, in their order).
			/// </summary>
			public enum Type
			{
				None = 0,
				WreakBadStatusAdd,
				WreakBadStatusDamageRatioAdd,
				LongAttackPct = 201,
				LongAttackAdd = 202,
				ShortAttackPct = 301,
				ShortAttackAdd = 302,
				DefencePct = 401,
				DefenceAdd = 402,
				WrapAddingMaxHPPct = 501,
				WrapAddingCurrentHPPct = 502,
				WrapAddingHPAdd = 503,
				RecoveryTimeIntervalMaxHPPct = 504,
				RecoveryTimeIntervalCurrentHPPct = 505,
				RecoveryTimeIntervalHPAdd = 506,
				MoveSpeedPct = 801,
				MoveSpeedAdd = 802,
				FinallyGivenDamagePct = 901,
				FinallyGivenDamageAdd = 902,
				FinallyAttributeGivenDamagePct = 911,
				FinallyReceiveDamagePct = 1001,
				FinallyReceiveDamageAdd = 1002,
				FinallyAttributeReceiveDamagePct = 1011,
				AttackAttributeAggressivityPct = 1301,
				AttackAttributeAggressivityAdd = 1302,
				DetailCategoryActiveSkillEffectTimePct = 1502,
				DetailCategoryActiveSkillEffectTimeAdd = 1503,
				DetailCategoryActiveSkillCoolTimePct = 1504,
				DetailCategoryActiveSkillCoolTimeAdd = 1505,
			}

			public Type type;
			public float value;
			public string valueStr;

			/// <summary>Hit point gains run once a activation; every other effect lasts while the skill is on.</summary>
			public static bool isOneTimeExecuteType(Type type)
			{
				return Type.WrapAddingMaxHPPct == type || Type.WrapAddingCurrentHPPct == type || Type.WrapAddingHPAdd == type;
			}

			public static bool isIntervalType(Type type)
			{
				return Type.RecoveryTimeIntervalMaxHPPct <= type && Type.RecoveryTimeIntervalHPAdd >= type;
			}
		}

		/// <summary>Details of one tag number overwrite each other; the larger priority stays.</summary>
		public sealed class TagData
		{
			public int TagNumber { get; private set; }
			public int Priority { get; private set; }

			public TagData(int tagNumber, int priority)
			{
				TagNumber = tagNumber;
				Priority = priority;
			}

			public bool isLargerPriorityThan(TagData other)
			{
				return Priority > other.Priority;
			}
		}

		/// <summary>Seconds between two recoveries of an interval detail (BattleScoreV2 counts one a second).</summary>
		private const float RecoveryIntervalSec = 1.0f;

		private PassiveSkill parent_;
		private TargetFlags effectTarget_;
		private string hudIconId_;
		private UIStatusIconCtrl iconCtrl_;
		private UIStatusIconCtrl.Handle iconHandle_;
		/// <summary>Shown unless its skill or the battle hides it (setHudIcon).</summary>
		private bool isIconWanted_;
		private bool isUpdateRegistered_;

		public ParamEffect Effect { get; private set; }
		public TagData Tag { get; private set; }
		/// <summary>Whom the table row reaches.</summary>
		public TargetFlags TargetFlag { get; private set; }
		/// <summary>Reaches other players' units, so its skill is sent to them.</summary>
		public bool IsSyncTarget { get { return isSyncRangeTarget(TargetFlag); } }
		public bool IsOneTimeExecute { get { return ParamEffect.isOneTimeExecuteType(Effect.type); } }
		/// <summary>Applied since the skill last started (resetExecuteParam clears it).</summary>
		public bool IsExecuted { get; private set; }

		private SkillDetail() { }

		/// <summary>
		/// The detail of the table's row detailId, for a skill whose effect lands on effectTarget
		/// (Self for the owner, Reserve or Supporter for a skill received from another player).
		/// </summary>
		public static SkillDetail create(PassiveSkill parent, uint detailId, TargetFlags effectTarget, bool isTriggerSync)
		{
			var tbl = Singleton<SkilldetailTableAccessor>.Instance;
			var ret = new SkillDetail();
			ret.parent_ = parent;
			ret.effectTarget_ = effectTarget;
			ret.hudIconId_ = tbl.getHudIconId(detailId);
			ret.Tag = new TagData(tbl.getTag(detailId), tbl.getTagPriority(detailId));
			ret.Effect = new ParamEffect() {
				type = (ParamEffect.Type)tbl.getType(detailId),
				value = tbl.getValue(detailId),
				valueStr = tbl.getValueStr(detailId),
			};
			int[] targets = tbl.getTarget(detailId)?.toArray();
			// A row that names no target reaches its owner.
			ret.TargetFlag = (null == targets || 0 == targets.Length) ? TargetFlags.Self : (TargetFlags)convToRangeTargetValue(ref targets);
			return ret;
		}

		/// <summary>
		/// The table's target list as flags: each entry is a target numbered from 1 in TargetFlags' order
		/// (1 self, 2 reserve, 3 supporter, 4 enemy); other numbers are dropped.
		/// </summary>
		public static byte convToRangeTargetValue(ref int[] targets)
		{
			byte flags = 0;
			if (null == targets) { return flags; }
			for (int i = 0; i < targets.Length; ++i) {
				if (1 <= targets[i] && 4 >= targets[i]) { flags |= (byte)(1 << (targets[i] - 1)); }
			}
			return flags;
		}

		/// <summary>Adds the effect to the unit's buff totals (rebuilt from zero each time), once for a one-time effect.</summary>
		public void apply(UnitBase unit)
		{
			if (null == unit || 0 == (TargetFlag & effectTarget_)) { return; }
			if (IsOneTimeExecute && IsExecuted) { return; }
			if (ParamEffect.isIntervalType(Effect.type)) {
				if (!IsExecuted && null != parent_) {
					parent_.registerIntervalExecutor(new SkillRegularIntervalExecutor(this, RecoveryIntervalSec));
				}
			} else {
				addTo(unit, 1.0f);
			}
			IsExecuted = true;
			// A tagged detail may later lose its tag to another one: its icon then follows (update).
			if (0 != Tag.TagNumber && !isUpdateRegistered_ && null != parent_) {
				isUpdateRegistered_ = true;
				parent_.addUpdateFunc(this);
			}
		}

		/// <summary>Takes a lasting effect that is applied now back off the unit's buff totals at once.</summary>
		public void undo(UnitBase unit)
		{
			if (null == unit || null == unit.SkillCtrl || !unit.SkillCtrl.isActivateDetail(this)) { return; }
			if (IsOneTimeExecute || ParamEffect.isIntervalType(Effect.type)) { return; }
			addTo(unit, -1.0f);
		}

		public void resetExecuteParam()
		{
			IsExecuted = false;
			isUpdateRegistered_ = false;
		}

		/// <summary>One recovery of an interval detail.</summary>
		public void executeInterval(UnitBase unit)
		{
			int hp = Mathf.RoundToInt(calcHitPoint(unit));
			if (0 >= hp) { return; }
			unit.recoverHitPoint(hp);
			unit.refreshHitPointBar();
		}

		/// <summary>The icon of a tagged detail follows whether it is applied (a detail of the same tag may win over it).</summary>
		public void update(UnitBase unit)
		{
			if (null == unit || null == unit.SkillCtrl) { return; }
			showIcon(isIconWanted_ && unit.SkillCtrl.isActivateDetail(this));
		}

		public void setHudIcon(UIStatusIconCtrl iconCtrl, bool isVisible)
		{
			isIconWanted_ = isVisible;
			if (null != iconCtrl) { iconCtrl_ = iconCtrl; }
			showIcon(isVisible);
		}

		private void showIcon(bool isVisible)
		{
			if (!isVisible) {
				iconHandle_?.Dispose();
				iconHandle_ = null;
				return;
			}
			// An effect that does not land on this unit shows no icon.
			if (null != iconHandle_ || null == iconCtrl_ || string.IsNullOrEmpty(hudIconId_) || 0 == (TargetFlag & effectTarget_)) { return; }
			iconHandle_ = iconCtrl_.add(hudIconId_);
		}

		public void setParentPassiveIconFlag()
		{
			if (null != parent_) { parent_.IsIconVisible = true; }
		}

		public void onDestroy()
		{
			setHudIcon(null, false);
			iconCtrl_ = null;
			parent_ = null;
		}

		private float calcHitPoint(UnitBase unit)
		{
			switch (Effect.type) {
			case ParamEffect.Type.WrapAddingMaxHPPct:
			case ParamEffect.Type.RecoveryTimeIntervalMaxHPPct:
				return unit.getMaxHitPoint() * percentRatio(Effect.value);
			case ParamEffect.Type.WrapAddingCurrentHPPct:
			case ParamEffect.Type.RecoveryTimeIntervalCurrentHPPct:
				return unit.getHitPoint() * percentRatio(Effect.value);
			}
			return Effect.value;
		}

		private void addTo(UnitBase unit, float sign)
		{
			SkillBuffParams buff = unit.getBattleParam().buffParams;
			float pct = sign * percentRatio(Effect.value);
			float add = sign * Effect.value;
			switch (Effect.type) {
			case ParamEffect.Type.WreakBadStatusAdd:				addTo(buff.badStatusWreakList, Effect.valueStr, add); break;
			case ParamEffect.Type.WreakBadStatusDamageRatioAdd:	addTo(buff.badStatusDamageRatioWreakList, Effect.valueStr, add); break;
			case ParamEffect.Type.LongAttackPct:		buff.longAttackPct += pct; break;
			case ParamEffect.Type.LongAttackAdd:		buff.longAttackAdd += add; break;
			case ParamEffect.Type.ShortAttackPct:		buff.shortAttackPct += pct; break;
			case ParamEffect.Type.ShortAttackAdd:		buff.shortAttackAdd += add; break;
			case ParamEffect.Type.DefencePct:			buff.defencePct += pct; break;
			case ParamEffect.Type.DefenceAdd:			buff.defenceAdd += add; break;
			case ParamEffect.Type.WrapAddingMaxHPPct:
			case ParamEffect.Type.WrapAddingCurrentHPPct:
			case ParamEffect.Type.WrapAddingHPAdd:
				buff.wrapAddingHitPoint += Mathf.RoundToInt(sign * calcHitPoint(unit));
				break;
			case ParamEffect.Type.MoveSpeedPct:		buff.moveSpeedPct += pct; break;
			case ParamEffect.Type.MoveSpeedAdd:		buff.moveSpeedAdd += add; break;
			case ParamEffect.Type.FinallyGivenDamagePct:	buff.finallyGivenDamagePct += pct; break;
			case ParamEffect.Type.FinallyGivenDamageAdd:	buff.finallyGivenDamageAdd += add; break;
			case ParamEffect.Type.FinallyAttributeGivenDamagePct:	addAt(buff.finallyAttributeGivenDamagePct, pct); break;
			case ParamEffect.Type.FinallyReceiveDamagePct:	buff.finallyReceiveDamagePct += pct; break;
			case ParamEffect.Type.FinallyReceiveDamageAdd:	buff.finallyReceiveDamageAdd += add; break;
			case ParamEffect.Type.FinallyAttributeReceiveDamagePct: {
				int index = attributeIndex();
				if (null != buff.finallyAttributeReceiveDamagePct && 0 <= index && index < buff.finallyAttributeReceiveDamagePct.Count) {
					buff.finallyAttributeReceiveDamagePct[index] += pct;
				}
				break;
			}
			case ParamEffect.Type.AttackAttributeAggressivityPct:	addAt(buff.attackAttributeAggressivityPct, pct); break;
			case ParamEffect.Type.AttackAttributeAggressivityAdd:	addAt(buff.attackAttributeAggressivityAdd, add); break;
			case ParamEffect.Type.DetailCategoryActiveSkillEffectTimePct:
			case ParamEffect.Type.DetailCategoryActiveSkillEffectTimeAdd:
			case ParamEffect.Type.DetailCategoryActiveSkillCoolTimePct:
			case ParamEffect.Type.DetailCategoryActiveSkillCoolTimeAdd:
				addToActiveSkills(unit, pct, add);
				break;
			}
		}

		/// <summary>The active skills whose detail category the text value names.</summary>
		private void addToActiveSkills(UnitBase unit, float pct, float add)
		{
			var skills = null != unit.SkillCtrl ? unit.SkillCtrl.ActiveSkills : null;
			if (null == skills) { return; }
			for (int i = 0; i < skills.Count; ++i) {
				if (skills[i].DetailCategoryName != Effect.valueStr) { continue; }
				ActiveSkill.DetailBuff data = skills[i].DetailBuffData;
				switch (Effect.type) {
				case ParamEffect.Type.DetailCategoryActiveSkillEffectTimePct:	data.effectTimePct += pct; break;
				case ParamEffect.Type.DetailCategoryActiveSkillEffectTimeAdd:	data.effectTimeAdd += add; break;
				case ParamEffect.Type.DetailCategoryActiveSkillCoolTimePct:		data.coolTimePct += pct; break;
				case ParamEffect.Type.DetailCategoryActiveSkillCoolTimeAdd:		data.coolTimeAdd += add; break;
				}
			}
		}

		/// <summary>The attack attribute the text value names (its index in the attribute table).</summary>
		private int attributeIndex()
		{
			var tbl = Singleton<Attack_AttributeTableAccessor>.Instance;
			return tbl.containsKey(Effect.valueStr) ? tbl.getArrayIndex(Effect.valueStr) : -1;
		}

		private void addAt(float[] values, float v)
		{
			int index = attributeIndex();
			if (null != values && 0 <= index && index < values.Length) { values[index] += v; }
		}

		private static void addTo(System.Collections.Generic.Dictionary<string, float> list, string key, float v)
		{
			if (string.IsNullOrEmpty(key)) { return; }
			float current;
			list.TryGetValue(key, out current);
			list[key] = current + v;
		}
	}
}
