using UnityEngine;
using System;
using System.Collections.Generic;
using BattleUI;

namespace UnitCtrl.Skill
{
	/// <summary>
	/// A skill on a button (special, arm or leg part): charged by skill points or by its cool time,
	/// executed for its effect time while its passive skills are active, then cooled down again.
	/// </summary>
	public sealed class ActiveSkill
	{
		/// <summary>Order as the skill button lists them.</summary>
		public enum State { Wait, Execute, Cool, Disable }

		/// <summary>The button slot; same numbers as UISkillButton.SkillType.</summary>
		public enum Type { Special = 0, First = 1, Second = 2 }

		/// <summary>Tens of the table's effect category (10 shield, 20 offence, 30 support), as BattleUICtrl reads it.</summary>
		public enum Category { Attack = 2, AttackSupport = 3 }

		[Flags]
		public enum SettingFlagType : uint { NoObservedEventMove = 1u }

		/// <summary>Effect and cool time gains that skill details put on this skill.</summary>
		public sealed class DetailBuff
		{
			public float effectTimePct;
			public float effectTimeAdd;
			public float coolTimePct;
			public float coolTimeAdd;

			public void reset()
			{
				effectTimePct = effectTimeAdd = coolTimePct = coolTimeAdd = 0.0f;
			}

			public void clampRangeValue()
			{
				effectTimePct = SkillValueRange.DetailCategoryActiveSkillEffectTimePct.clamp(effectTimePct);
				effectTimeAdd = SkillValueRange.DetailCategoryActiveSkillEffectTimeAdd.clamp(effectTimeAdd);
				coolTimePct = SkillValueRange.DetailCategoryActiveSkillCoolTimePct.clamp(coolTimePct);
				coolTimeAdd = SkillValueRange.DetailCategoryActiveSkillCoolTimeAdd.clamp(coolTimeAdd);
			}
		}

		private UnitBase ownerUnit_ = null;
		private State state_ = State.Wait;
		private State prevState_ = State.Wait;
		private float skillPoint_ = 0.0f;
		private float maxSkillPoint_ = 0.0f;
		private float coolElapsed_ = 0.0f;
		private float effectRestTime_ = 0.0f;
		private float freezeRestTime_ = 0.0f;
		private uint execSeed_ = 0;
		private Action executeEndFunc_ = null;
		private SkillNodeEffect[] nodeEffects_ = null;
		private List<PassiveSkill> passiveSkills_ = new List<PassiveSkill>();
		private int activateLimitBase_ = -1;
		private bool shieldOn_ = false;
		private static System.Random seedRandom_g = new System.Random();

		public string SheetId { get; private set; }
		public Type ButtonType { get; private set; }
		public ShotDefine.CommandType Command { get; private set; }
		public int category { get; private set; }
		public Category CategoryType { get { return (Category)(category / 10); } }
		public string DetailCategoryName { get; private set; }
		public byte Attribute1st { get; private set; }
		public byte Attribute2nd { get; private set; }
		public sbyte AttackParamType { get; private set; }
		public UnitSpSkillCtrl.SpType SpSkillType { get; private set; }
		public bool IsSpecialSkill { get { return Type.Special == ButtonType; } }
		public SettingFlagType SettingFlags { get; private set; }
		public bool IsExclusive { get; private set; }
		public bool IsCancellationPermitted { get { return !IsExclusive; } }
		public float FreezeTime { get; private set; }
		public float InvincibleTime { get; private set; }
		public DetailBuff DetailBuffData { get; private set; }
		public List<PassiveSkill> PassiveSkills { get { return passiveSkills_; } }
		public Action onFinishMove;

		public float NeedSkillPoint { get; private set; }
		public float SkillPoint { get { return skillPoint_; } }
		public float BaseEffectTime { get; private set; }
		public float BaseCoolTime { get; private set; }
		public float EffectTime { get { return Mathf.Max(0.0f, SkillDetail.calcTotalPercentAdding(BaseEffectTime, DetailBuffData.effectTimePct, DetailBuffData.effectTimeAdd)); } }
		public float CoolTime { get { return Mathf.Max(0.0f, SkillDetail.calcTotalPercentAdding(BaseCoolTime, DetailBuffData.coolTimePct, DetailBuffData.coolTimeAdd)); } }
		/// <summary>Seconds of effect left; -1 while an effect without a time limit runs.</summary>
		public float EffectRestTime { get { return !IsExecuteState ? 0.0f : (0.0f < EffectTime ? effectRestTime_ : -1.0f); } }
		/// <summary>Share of the effect time left: 1 at the start (and while requested), 0 at the end.</summary>
		public float EffectTimeNormalizedRatio {
			get {
				if (IsExecuteRequest) { return 1.0f; }
				return (IsExecuteState && 0.0f < EffectTime) ? Mathf.Clamp01(effectRestTime_ / EffectTime) : 0.0f;
			}
		}
		/// <summary>Charge as a share of one use; above 1 while a second use is stocked.</summary>
		public float ChargeNormalizedRatio {
			get {
				if (0.0f < NeedSkillPoint) { return skillPoint_ / NeedSkillPoint; }
				if (State.Cool == state_ && 0.0f < CoolTime) { return Mathf.Clamp01(coolElapsed_ / CoolTime); }
				return State.Disable == state_ ? 0.0f : 1.0f;
			}
		}

		public int ActivateCount { get; private set; }
		/// <summary>Uses allowed; below 0 means no limit.</summary>
		public int ActivateLimit { get; private set; }
		public int ReminingActivateCount { get { return Mathf.Max(0, ActivateLimit - ActivateCount); } }

		public bool IsExecuteState { get { return State.Execute == state_; } }
		public bool IsExecuteRequest { get; private set; }
		public bool IsChangeState { get { return prevState_ != state_; } }
		public bool IsFreezing { get { return 0.0f < freezeRestTime_; } }

		public static ActiveSkill create(UnitBase unit, string id, UISkillButton.SkillType skillType, uint partsId,
			ShotDefine.CommandType command, byte attribute2, UIStatusIconCtrl iconCtrl,
			Chara_Gradeup_BonusTableAccessor.BonusInfo bonus = null)
		{
			var skill = new ActiveSkill();
			skill.setup(unit, id, skillType, command, attribute2, iconCtrl, bonus);
			return skill;
		}

		private void setup(UnitBase unit, string id, UISkillButton.SkillType skillType, ShotDefine.CommandType command,
			byte attribute2, UIStatusIconCtrl iconCtrl, Chara_Gradeup_BonusTableAccessor.BonusInfo bonus)
		{
			var tbl = Singleton<SkillactiveTableAccessor>.Instance;
			ownerUnit_ = unit;
			SheetId = id;
			ButtonType = (Type)skillType;
			Command = command;
			DetailBuffData = new DetailBuff();
			category = tbl.getEffectCategory(id);
			DetailCategoryName = tbl.getDetailCategoryName(id);
			Attribute1st = tbl.getAttribute1st(id);
			Attribute2nd = (0 == attribute2) ? tbl.getAttribute2nd(id) : attribute2;
			AttackParamType = tbl.getAttackType(id);
			SettingFlags = (SettingFlagType)tbl.getSettingFlags(id);
			IsExclusive = 0 != tbl.getExclusiveInvocation(id);
			FreezeTime = tbl.getFreezeTime(id);
			InvincibleTime = tbl.getInvincibleTime(id);
			BaseEffectTime = tbl.getEffectTime(id);
			BaseCoolTime = tbl.getCoolTime(id);
			NeedSkillPoint = tbl.getNeedPoint(id);
			activateLimitBase_ = (int)tbl.getActivateLimit(id);
			if (0 == activateLimitBase_) { activateLimitBase_ = -1; }
			// Grade bonuses scale the points one use needs and the uses that can be stocked.
			float stock = 1.0f;
			if (null != bonus) {
				NeedSkillPoint = NeedSkillPoint * bonus.spPointMaxPer * 0.01f;
				stock = Mathf.Max(1.0f, bonus.spStockPer * 0.01f);
			}
			maxSkillPoint_ = NeedSkillPoint * stock;
			SpSkillType = IsSpecialSkill ? spTypeOf(tbl, id) : UnitSpSkillCtrl.SpType.None;

			PassiveSkill.AttachPlaceType place = IsSpecialSkill ? PassiveSkill.AttachPlaceType.Special : PassiveSkill.AttachPlaceType.Active;
			var psvIds = tbl.getPassiveList(id);
			if (null != psvIds) {
				foreach (string psvId in psvIds) {
					if (string.IsNullOrEmpty(psvId) || "none" == psvId) { continue; }
					PassiveSkill psv = PassiveSkill.create(psvId, unit, SkillDetail.TargetFlags.Self, place, BaseEffectTime, iconCtrl);
					if (null != psv) { passiveSkills_.Add(psv); }
				}
			}
			setupNodeEffects(tbl, id);
			// The skill's shot: its events under the skill's command (a special's, the first special's, which its shot event fires).
			string shotId = tbl.getShotId(id);
			if (isSet(shotId) && null != unit.ActionCtrl) { unit.ActionCtrl.getShotCtrl().setupSkillEvent(unit, shotId, (int)command); }
			initUsage();
		}

		private static UnitSpSkillCtrl.SpType spTypeOf(SkillactiveTableAccessor tbl, string id)
		{
			bool combo = isSet(tbl.getComboId(id));
			bool shot = isSet(tbl.getShotId(id));
			if (combo && shot) { return UnitSpSkillCtrl.SpType.AltShot; }
			if (combo) { return UnitSpSkillCtrl.SpType.Combo; }
			if (isSet(tbl.getAttackId(id))) { return UnitSpSkillCtrl.SpType.Short; }
			if (shot) { return UnitSpSkillCtrl.SpType.Long; }
			return UnitSpSkillCtrl.SpType.Buff;
		}

		private static bool isSet(string id)
		{
			return !string.IsNullOrEmpty(id) && "none" != id;
		}

		private void setupNodeEffects(SkillactiveTableAccessor tbl, string id)
		{
			var nodes = tbl.getEffNodes(id);
			if (null == nodes || 0 == nodes.Count) { return; }
			var rots = tbl.getNodeBaseRotations(id);
			var scales = tbl.getNodeEffectScales(id);
			var ins = tbl.getNodeEffectIn(id);
			var loops = tbl.getNodeEffectLoop(id);
			var outs = tbl.getNodeEffectOut(id);
			nodeEffects_ = new SkillNodeEffect[nodes.Count];
			for (int i = 0; i < nodes.Count; ++i) {
				nodeEffects_[i] = createNodeEffect(ownerUnit_, nodes[i], at(rots, i, false), at(scales, i, 1.0f),
					at(ins, i, null), at(loops, i, null), at(outs, i, null), 8);
			}
		}

		/// <summary>A node effect from a table row's per-node columns.</summary>
		internal static SkillNodeEffect createNodeEffect(UnitBase unit, string node, bool isNodeBase, float scale,
			string inEff, string loopEff, string outEff, int pool)
		{
			var eff = new SkillNodeEffect();
			eff.setup(unit, node, isNodeBase, scale, inEff, loopEff, outEff, true, pool);
			return eff;
		}

		/// <summary>Item i of a table column, or def where the column is shorter.</summary>
		internal static T at<T>(ParameterTable.IArray<T> column, int i, T def)
		{
			return (null != column && i < column.Count) ? column[i] : def;
		}

		public UnitBase getOwnerUnit() { return ownerUnit_; }

		public State getState() { return state_; }

		public bool isCategory(Category cat) { return CategoryType == cat; }

		public void setIconCtrl(UIStatusIconCtrl iconCtrl)
		{
			for (int i = 0; i < passiveSkills_.Count; ++i) { passiveSkills_[i].setIconCtrl(iconCtrl); }
		}

		/// <summary>The button let go of the skill: a request it made and did not run is dropped.</summary>
		public void reset()
		{
			IsExecuteRequest = false;
		}

		/// <summary>Back to the start of a battle: no charge, no uses.</summary>
		private void initUsage()
		{
			if (IsExecuteState) { endExecute(true); }
			skillPoint_ = 0.0f;
			coolElapsed_ = 0.0f;
			freezeRestTime_ = 0.0f;
			ActivateCount = 0;
			IsExecuteRequest = false;
			onFinishMove = null;
			refreshActivateLimit();
			state_ = prevState_ = (0.0f < NeedSkillPoint) ? State.Cool : State.Wait;
			refreshCoolTimePoint();
		}

		/// <summary>A continue refills the charge; uses made stay counted.</summary>
		public void onContinueReset()
		{
			if (IsExecuteState) { endExecute(true); }
			skillPoint_ = maxSkillPoint_;
			coolElapsed_ = CoolTime;
			refreshCoolTimePoint();
		}

		public void onRetryReset()
		{
			initUsage();
		}

		public void onDestroy()
		{
			if (IsExecuteState) { endExecute(true); }
			for (int i = 0; i < passiveSkills_.Count; ++i) { passiveSkills_[i].onDestroy(); }
			passiveSkills_.Clear();
			if (null != nodeEffects_) {
				for (int i = 0; i < nodeEffects_.Length; ++i) { nodeEffects_[i].onDestroy(); }
				nodeEffects_ = null;
			}
			executeEndFunc_ = null;
			onFinishMove = null;
			ownerUnit_ = null;
		}

		/// <summary>Restores uses made in an earlier stage of the same quest.</summary>
		public void setUsageConditions(int activateCount, float skillPointRatio)
		{
			ActivateCount = Mathf.Max(0, activateCount);
			skillPoint_ = Mathf.Clamp(NeedSkillPoint * skillPointRatio, 0.0f, maxSkillPoint_);
			refreshCoolTimePoint();
		}

		public void refreshActivateLimit()
		{
			ActivateLimit = activateLimitBase_;
		}

		/// <summary>Puts the state in line with the charge and the uses left.</summary>
		public void refreshCoolTimePoint()
		{
			if (IsExecuteState) { return; }
			if (0 <= ActivateLimit && ActivateLimit <= ActivateCount) { state_ = State.Disable; return; }
			bool charged = (0.0f < NeedSkillPoint) ? NeedSkillPoint <= skillPoint_ : CoolTime <= coolElapsed_;
			state_ = charged ? State.Wait : State.Cool;
		}

		public void addSkillPoint(float point)
		{
			if (0.0f >= NeedSkillPoint) { return; }
			skillPoint_ = Mathf.Clamp(skillPoint_ + point, 0.0f, maxSkillPoint_);
			refreshCoolTimePoint();
		}

		public bool checkEnableActivate()
		{
			if (null == ownerUnit_ || !ownerUnit_.isAlive) { return false; }
			return State.Wait == state_;
		}

		/// <summary>Asks for the skill from its button; the unit's main control runs it with executeUnitMain.</summary>
		public bool execute()
		{
			if (!checkEnableActivate()) { return false; }
			IsExecuteRequest = true;
			ownerUnit_.MainCtrl.ExecSkillIndex = (sbyte)ButtonType;
			return true;
		}

		public uint createRandomSeed()
		{
			return (uint)seedRandom_g.Next(1, int.MaxValue);
		}

		public void setExecRuntimeRandomSeed(uint seed)
		{
			execSeed_ = seed;
		}

		/// <summary>Starts the skill. A special started by id (isSp) needs no charge of its own.</summary>
		public bool executeUnitMain(bool isSp = false)
		{
			IsExecuteRequest = false;
			if (!isSp && !checkEnableActivate()) { return false; }
			if (IsExecuteState) { return false; }

			if (!isSp) {
				ActivateCount++;
				if (0.0f < NeedSkillPoint) {
					skillPoint_ = Mathf.Max(0.0f, skillPoint_ - NeedSkillPoint);
				}
				coolElapsed_ = 0.0f;
			}
			state_ = State.Execute;
			effectRestTime_ = EffectTime;
			freezeRestTime_ = FreezeTime;
			if (0.0f < InvincibleTime && null != ownerUnit_.MainCtrl) { ownerUnit_.MainCtrl.setDisableBodyCollider(InvincibleTime); }

			var skillCtrl = ownerUnit_.SkillCtrl;
			if (IsSpecialSkill) {
				skillCtrl.setupSpSkill(ownerUnit_, SheetId, SpSkillType);
				skillCtrl.activeSpSkill(SheetId);
			} else if (null != ownerUnit_.ActionCtrl && ownerUnit_.ActionCtrl.getShotCtrl().hasCommand(ownerUnit_, (int)Command)) {
				ownerUnit_.ActionCtrl.shot(Command, true);
			}
			skillCtrl.activeSkillTriggerCallback(this, true, false);

			for (int i = 0; i < passiveSkills_.Count; ++i) {
				passiveSkills_[i].setActiveSkillTime(EffectTime);
				passiveSkills_[i].checkActivate(PassiveSkill.CheckTiming.Battle, ownerUnit_);
			}
			playNodeEffect(true);
			return true;
		}

		public void addExecuteEndFunc(Action func)
		{
			executeEndFunc_ += func;
		}

		public void update()
		{
			prevState_ = state_;
			float dt = Common.AppTime.DeltaTime;
			if (0.0f < freezeRestTime_) { freezeRestTime_ = Mathf.Max(0.0f, freezeRestTime_ - dt); }

			switch (state_) {
			case State.Execute:
				for (int i = 0; i < passiveSkills_.Count; ++i) {
					passiveSkills_[i].update(ownerUnit_, PassiveSkill.CheckTiming.Always);
				}
				// An effect time of 0 lasts until the skill's action breaks it.
				if (0.0f < EffectTime) {
					effectRestTime_ -= dt;
					if (0.0f >= effectRestTime_) { endExecute(false); }
				}
				break;
			case State.Cool:
				if (0.0f >= NeedSkillPoint) {
					coolElapsed_ += dt;
					refreshCoolTimePoint();
				}
				break;
			}
		}

		/// <summary>Ends the effect early (the action was cut off or broken).</summary>
		public void breakEffect()
		{
			if (!IsExecuteState) { return; }
			endExecute(true);
		}

		/// <summary>A step cancels what the skill shows at its nodes; the effect itself runs on.</summary>
		public void breakAtStep()
		{
			if (!IsExecuteState) { return; }
			playNodeEffect(false);
		}

		/// <summary>Ends at once, without the end effects.</summary>
		public void immediateTermination()
		{
			if (!IsExecuteState) { return; }
			if (null != nodeEffects_) {
				for (int i = 0; i < nodeEffects_.Length; ++i) { nodeEffects_[i].stop(); }
			}
			endExecute(true);
		}

		private void endExecute(bool isAbort)
		{
			effectRestTime_ = 0.0f;
			state_ = State.Cool;
			for (int i = 0; i < passiveSkills_.Count; ++i) { passiveSkills_[i].breakEffect(); }
			playNodeEffect(false);
			if (IsSpecialSkill && isAbort) { ownerUnit_.SkillCtrl.abortSpSkill(); }
			ownerUnit_.SkillCtrl.activeSkillTriggerCallback(this, false, isAbort);
			refreshCoolTimePoint();
			Action func = executeEndFunc_;
			executeEndFunc_ = null;
			if (null != func) { func(); }
		}

		private void playNodeEffect(bool isPlay)
		{
			if (null == nodeEffects_) { return; }
			for (int i = 0; i < nodeEffects_.Length; ++i) {
				if (isPlay) { nodeEffects_[i].play(); } else { nodeEffects_[i].stopWithPlayOutEffect(); }
			}
		}

		public void updateNodeEffectVisible()
		{
			if (null == nodeEffects_ || !IsExecuteState) { return; }
			for (int i = 0; i < nodeEffects_.Length; ++i) { nodeEffects_[i].update(); }
		}

		/// <summary>Shield skills keep their owner free of damage while they run.</summary>
		public void updateShield()
		{
			if (1 != category / 10 || shieldOn_ == IsExecuteState || null == ownerUnit_.MainCtrl) { return; }
			shieldOn_ = IsExecuteState;
			ownerUnit_.MainCtrl.setEnableInvincibleCount(shieldOn_);
		}

		public void registardActiveDitaileEx(Dictionary<int, SkillDetail> details1, List<SkillDetail> details2)
		{
			if (!IsExecuteState) { return; }
			for (int i = 0; i < passiveSkills_.Count; ++i) { passiveSkills_[i].registardActiveDitaileEx(details1, details2); }
		}

		/// <summary>The special's animation reached the point where its passives take effect.</summary>
		public void callPassiveAnimationEventKey()
		{
			if (!IsExecuteState) { return; }
			for (int i = 0; i < passiveSkills_.Count; ++i) {
				passiveSkills_[i].checkActivate(PassiveSkill.CheckTiming.NonCheck, ownerUnit_);
			}
		}
	}
}
