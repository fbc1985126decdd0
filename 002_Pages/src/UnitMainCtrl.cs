/*
 * Drives one battle unit from the UnitBase on the same GameObject. Start hooks damage, death,
 * resurrection and resistance callbacks into that unit and reads tuning values from the battle
 * defines. Each frame, update runs the death and resurrection triggers, the character-change
 * timers and the super armor, collider, stamina and freeze timers, then sends touch input to the
 * move, action, charge and lock controllers, or runs the AI logic pair when input is off. Death
 * and resurrection callbacks only raise OnDeadTrigger or OnResurrectTrigger, and the reset work
 * happens on the next update. The role fields (receiver, supporter, reserve, escort client) choose
 * which of these paths run and what enableCtrl, disableCtrl, setFront, setReserve and the reset
 * methods switch on or off.
 */
using UnityEngine;
using UniRx;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using BattleColorPallet = BattleUtil.ColorPallet;

/// <summary>
/// Most members dereference parentUnit_ without checking it, so they assume Start has already found
/// the sibling UnitBase.
/// </summary>
public sealed class UnitMainCtrl : MonoBehaviour
{
	/// <summary>
	/// Assigned once in Start from the same GameObject and cleared in OnDestroy; nearly every
	/// method reaches the other unit controllers through it.
	/// </summary>
	private UnitBase parentUnit_ = null;

	/// <summary>
	/// A receiver never reads local input in update, and enableCtrl turns off its bullet damage; if
	/// its room slot disappears during battle, update marks it dead.
	/// </summary>
	[SerializeField]
	private bool receiver_ = false;
	/// <summary>
	/// Set only through setSupporter; startupSetting then builds the support controller and AI
	/// logic, and enableCtrl disables both bullet damage and death for it.
	/// </summary>
	[SerializeField]
	private bool supporter_ = false;
	/// <summary>
	/// Bench flag set by setReserve and cleared by setFront; reserve units are skipped when
	/// enableCtrl and setEnableInput restore player input.
	/// </summary>
	[SerializeField]
	private bool reserve_ = false;
	private bool enemyactress_ = false;
	private bool escortclient_ = false;

	/// <summary>
	/// Passed unchanged to UnitSupportCtrl.setup in startupSetting together with aiPos_.
	/// </summary>
	private float aiTime_ = 0;
	private uint actressId_ = 0;

	/// <summary>
	/// Gates the AI path in update: actionCtrl_ and logicCtrl_ are stepped only while this is true
	/// and isInput is false.
	/// </summary>
	[SerializeField]
	private bool isEnableAIRegulation_ = false;
	/// <summary>
	/// setAssistMode writes this flag, AssistTargetLock and AssistDashEnd together; AssistMidAttack
	/// is left as serialized.
	/// </summary>
	[SerializeField]
	private bool assistMode_ = false;
	[SerializeField]
	private bool assistTargetLock_ = false;
	[SerializeField]
	private bool assistDashEnd_ = false;
	[SerializeField]
	private bool assistMidAttack_ = false;
	[SerializeField]
	private bool disableForceCombatMode_ = false;
	[SerializeField]
	private bool disableFlickFirstCombo_ = false;
	[SerializeField]
	private bool disableTapTargetChange_ = false;

	/// <summary>
	/// Both are created together by setLogic once a LogicPerson is supplied; until then update
	/// skips the AI step.
	/// </summary>
	private AliceActionCtrl actionCtrl_ = null;
	private LogicCtrl logicCtrl_ = null;

	/// <summary>
	/// A value of -1 means no pending skill; input runs the indexed skill once, resets this to -1
	/// and skips the rest of that frame's input.
	/// </summary>
	public sbyte ExecSkillIndex { get; set; } = -1;
	/// <summary>
	/// Empty means no pending special skill; it is checked only when ExecSkillIndex is -1, so an
	/// index queued in the same frame runs first.
	/// </summary>
	public string ExecSpSkillId { get; set; } = string.Empty;
	/// <summary>
	/// Written at the start of update, before any controller moves the unit this frame.
	/// </summary>
	public Vector3 PrevPosition { get; private set; } = Vector3.zero;

	/// <summary>
	/// While false, updateStamina neither counts down the wait nor refills stamina.
	/// </summary>
	private bool isStaminaRecover_ = true;
	private float staminaMax_ = 100.0f;
	/// <summary>
	/// Stamina runs from 0 to staminaMax_; useStamina clamps at 0 and updateStamina clamps at the
	/// max.
	/// </summary>
	private float stamina_ = 100.0f;
	/// <summary>
	/// Seconds for a full refill from empty: with max 100 and 0.5 s, updateStamina adds 200 points
	/// per second.
	/// </summary>
	private float staminaRecoverSec_ = 0.5f;
	/// <summary>
	/// Delay after spending stamina before refill starts; useStamina copies it, plus any extra,
	/// into staminaRecvWait_.
	/// </summary>
	private float staminaRecoverWait_ = 0.25f;

	/// <summary>
	/// Unbuffed values from setupDivisionSetting; updateBuffParams always recomputes the live
	/// values from these, so buffs do not stack on earlier results.
	/// </summary>
	private float staminaBaseRecoverSec_ = 0.5f;
	private float staminaBaseRecoverWait_ = 0.25f;

	/// <summary>
	/// Live countdown of the refill delay; OverHeat is cleared only when it has run out.
	/// </summary>
	private float staminaRecvWait_ = 0.0f;
	/// <summary>
	/// When stamina hits zero, useStamina uses this as the wait in place of the normal delay.
	/// </summary>
	private float overheatRecoverSec_ = 5.0f;
	private float overheatSpeedRatio_ = 0.25f;
	private bool overheatAttackLimit_ = false;

	/// <summary>
	/// Seconds an online dead unit takes to refill HP; executeDead sets it to default + penalty ×
	/// earlier deaths.
	/// </summary>
	private float resurrectTimeMax_ = 15.0f;
	private float resurrectTimeDefault_ = 15.0f;
	private float resurrectPenalty_ = 8.0f;
	/// <summary>
	/// Counts up in updateResurrection; HP follows resurrectTimer_ / resurrectTimeMax_.
	/// </summary>
	private float resurrectTimer_ = 0.0f;

	/// <summary>
	/// Number of deaths since resetResurrectParams; each one adds resurrectPenalty_ to the next
	/// resurrection time.
	/// </summary>
	private int deadCount_ = 0;

	private float charaChangeWaitSec_ = 0; /// 交代待ち時間(プレイヤー時経過)
	/// <summary>
	/// setFront loads the wait timer with this; when the timer reaches zero, completeSetFront gives
	/// control back.
	/// </summary>
	private float charaChangeWaitSecMax_ = 2.0f;
	private float charaChangeAuthSec_ = 0; /// 交代後の権限が発生するまでの時間
	/// <summary>
	/// setFront loads the authority timer with this; charaChangeAuthRation reports progress against
	/// it.
	/// </summary>
	private float charaChangeAuthSecMax_ = 5.0f;
	/// <summary>
	/// resetAreaChange heals living units by the first ratio and then raises HP to the floor ratio
	/// if it is still at or below it.
	/// </summary>
	private float areaChangeRecoverHpRatio_ = 0.1f;
	private float areaChangeRecoverHpRatioFloor_ = 0.2f;

	/// <summary>
	/// Swipe distance band and force band passed to getSwipeRatioLowerCut in inputMove; Start
	/// replaces them from the battle defines.
	/// </summary>
	private float moveSwipeMin_ = 0.2f;
	private float moveSwipeMax_ = 0.375f;
	private float moveForceLower_ = 0.5f;
	private float moveForceHigher_ = 1.0f;

	private Common.Attribute.Second goodAttribute_ = Common.Attribute.Second.Nothing;

	/// <summary>
	/// Derived from superArmorCount_, so nested enable/disable pairs keep armor on until the last
	/// disable.
	/// </summary>
	private bool superArmor_ = false;
	private int superArmorCount_ = 0;
	private Color spShineColor_ = Color.white;
	private Color spComboColor_ = Color.white;
	/// <summary>
	/// Disposing a stop handle cancels the shine observable bound to its CancellationToken; reset
	/// re-arms it before the next play.
	/// </summary>
	private UnitShiningCtrl.StopDisposable unitShiningStopHandle_ = new UnitShiningCtrl.StopDisposable(false);
	/// <summary>
	/// Holds the current shine subscription; assigning a new Disposable disposes the previous one.
	/// </summary>
	private SerialDisposable unitShiningCtrlDisposable_ = new SerialDisposable();
	/// <summary>
	/// One handle shared by the SP combo, SP shine and TransAm clone effects, so starting any of
	/// them stops the others.
	/// </summary>
	private UnitTransAmCtrl.StopDisposable unitSpComboStopHandle_ = new UnitTransAmCtrl.StopDisposable(false);
	private SerialDisposable unitSpComboCtrlDisposable_ = new SerialDisposable();
	/// <summary>
	/// Observed at end of frame in Start to start or stop the wind trail; a ReactiveProperty only
	/// notifies on change, which is why some code sets it false then true to force a replay.
	/// </summary>
	private ReactiveProperty<bool> isSuperArmorEffect_ = new ReactiveProperty<bool>(false);

	/// <summary>
	/// Last invincibility shine state, so the shine is not restarted when nothing changed.
	/// </summary>
	private bool isInvincibleShining_ = false;
	/// <summary>
	/// Count of active invincibility requests, clamped at 0; while it is above zero the body
	/// collider stays off.
	/// </summary>
	private int invincibleCount_ = 0;
	/// <summary>
	/// Countdown in seconds; while above zero the body collider stays off even with no
	/// invincibility count.
	/// </summary>
	private float disableBodyColliderTime_ = 0;
	private float resurrectInvTime_ = 0;
	private float charaChangeInvTime_ = 0;

	/// 脚タイプ
	private int legTypeId_ = 0;

	/// <summary>
	/// Lifesteal window: while both time and ratio are positive, onAddDamage heals by damage ×
	/// ratio.
	/// </summary>
	[SerializeField]
	private float addDamageAbsorbTime_ = 0.0f;
	[SerializeField]
	private float addDamageAbsorbRatio_ = 0.0f;

	/// <summary>
	/// Spawn interval and lifetime passed to the TransAm clone discharger;
	/// setEnableAvatarSpTransAmEffect restores both defaults after each call.
	/// </summary>
	[SerializeField]
	private float transAmInterval_ = TransAmIntervalDefault;

	[SerializeField]
	private float transAmKeep_ = TransAmKeepDefault;

	/// <summary>
	/// Degrees of camera turn per unit of horizontal swipe while dead online; a swipe x of 0.5
	/// turns the target point 8 degrees.
	/// </summary>
	private float deadCameraAngleRatio_ = 16.0f;

	/// <summary>
	/// Seconds of continuous non-step movement before the look-at turns toward the move direction.
	/// </summary>
	[SerializeField]
	private float freeLookAtStartTime_ = 0.275f;
	private float freeLookAtWait_ = 0.0f;

	/// <summary>
	/// Delay before the attack that follows a tap target change; delayedInputAttack loads
	/// delayedAttackSec_ with it.
	/// </summary>
	[SerializeField]
	private float delayedAttackSecMax_ = 0.15f;
	private float delayedAttackSec_ = 0;

	private UnitSupportCtrl supportCtrl_ = null;
	public const float TransAmIntervalDefault = 0.3f;
	public const float TransAmKeepDefault = 0.25f;

	//	プレイヤー操作無効
	[SerializeField]
	private bool isInput = true;

	//	AI判定情報
	private string aiType_ = string.Empty;
	/// 出撃座標
	private Vector3 aiPos_ = Vector3.zero;

	/// <summary>
	/// Lerp factor between the current and the swiped direction; at 1.0 the swiped direction is
	/// used as is.
	/// </summary>
	private float moveDirBlendRatio_ = 1.0f;
	/// <summary>
	/// Last swipe seen while moving; it chooses the dash shot direction in inputAttack and the
	/// result of getActionCommandType.
	/// </summary>
	private Vector3 lastSwipeVector_ = Vector3.zero;

	private bool isBattleChargeShotPressedBeginSupport_ = false;

	/// <summary>
	/// Both freezes count down in updateFreeze; requestFreeze keeps the longer value, and the Ow
	/// variants overwrite.
	/// </summary>
	private float freezeWait_ = 0.0f;
	private float actionFreezeWait_ = 0.0f;
	/// <summary>
	/// Created on first subscription; overwriteMasterFlick publishes to it only if someone
	/// subscribed.
	/// </summary>
	private Subject<AIInterrupt> interrupt_ = null;
	/// <summary>
	/// While set, the freeze also blocks flicks; updateFreeze clears it once freezeWait_ has run
	/// out.
	/// </summary>
	private bool disableSkipFreeze_ = false;
	private bool skipInputAction_ = false;

	public static bool customSwipeRange = false;

	/// <summary>
	/// For non-supporters update copies Battle.IsAutoMove into this each frame; enableCtrl and
	/// disableCtrl then switch AI regulation with it.
	/// </summary>
	public bool debugAutomatic = false;

	private bool debugLogicCreated_ = false;

	public string debugLogic = "lgc_npc_00";

	public Color SpComboColor { get { return spComboColor_; } }

	/// <summary>
	/// An active SP combo takes priority over an active SP alt shot; with neither active, or
	/// without an avatar, the palette's super armor color is used.
	/// </summary>
	public Color SuperArmorColor
	{
		get
		{
			if (parentUnit_ != null && parentUnit_.AvatarCtrl != null)
			{
				if (parentUnit_.AvatarCtrl.IsActiveSpCombo.Value || parentUnit_.AvatarCtrl.IsActiveSpAltShot.Value)
				{
					if (parentUnit_.AvatarCtrl.IsActiveSpCombo.Value)
					{
						return SpComboColor;
					}
					else if (parentUnit_.AvatarCtrl.IsActiveSpAltShot.Value)
					{
						return SpShineColor;
					}
				}
			}
			return BattleColorPallet.superArmorColor_g;
		}
	}

	/// <summary>
	/// Same priority as SuperArmorColor, falling back to the palette's invincibility color.
	/// </summary>
	public Color InvincibleColor
	{
		get
		{
			if (parentUnit_ != null && parentUnit_.AvatarCtrl != null)
			{
				if (parentUnit_.AvatarCtrl.IsActiveSpCombo.Value || parentUnit_.AvatarCtrl.IsActiveSpAltShot.Value)
				{
					if (parentUnit_.AvatarCtrl.IsActiveSpCombo.Value)
					{
						return SpComboColor;
					}
					else if (parentUnit_.AvatarCtrl.IsActiveSpAltShot.Value)
					{
						return SpShineColor;
					}
				}
			}
			return BattleColorPallet.invincibleColor_g;
		}
	}

	public Color SpShineColor { get { return spShineColor_; } }

	public void setSpShineColor(Color color)
	{
		spShineColor_ = color;
	}

	public bool Receiver { get { return receiver_; } set { receiver_ = value; } }
	public bool Supporter { get { return supporter_; } }
	public bool Reserve { get { return reserve_; } set { reserve_ = value; } }
	public bool EnemyActress { get { return enemyactress_; } set { enemyactress_ = value; } }
	public bool EscortClient { get { return escortclient_; } set { escortclient_ = value; } }
	public bool IsInput
	{
		get { return isInput; }
		set { }
	}

	public bool AssistMode { get { return assistMode_; } private set { assistMode_ = value; } }
	/// <summary>
	/// Assist mode, target lock and dash end always move together through this method.
	/// </summary>
	public void setAssistMode(bool isAssist)
	{
		AssistMode = isAssist;
		AssistTargetLock = isAssist;
		AssistDashEnd = isAssist;
	}
	public bool AssistTargetLock { get { return assistTargetLock_; } private set { assistTargetLock_ = value; } }
	public bool AssistDashEnd { get { return assistDashEnd_; } private set { assistDashEnd_ = value; } }
	public bool AssistMidAttack { get { return assistMidAttack_; } private set { assistMidAttack_ = value; } }
	/// <summary>
	/// Stored inverted in the global option parameters, so the option controls the setting, not a
	/// field of this component.
	/// </summary>
	public bool DisableForceCombatMode { get { return !Singleton<Config.OptionParameters>.Instance.IsAutoProximityCombat.Value; } private set { Singleton<Config.OptionParameters>.Instance.IsAutoProximityCombat.Value = !value; } }
	public bool DisableFlickFirstCombo { get { return disableFlickFirstCombo_; } private set { disableFlickFirstCombo_ = value; } }
	public bool DisableTapTargetChange { get { return !Singleton<Config.OptionParameters>.Instance.IsTapTargetChange.Value; } private set { Singleton<Config.OptionParameters>.Instance.IsTapTargetChange.Value = !value; } }

	public AliceActionCtrl ActionCtrl { get { return actionCtrl_; } }
	public LogicCtrl LogicCtrl { get { return logicCtrl_; } }
	public UnitCtrl.BarrierEffectCtrl Barrier { get; set; } = null;
	public UnitCtrl.CircleHitEffectCtrl CircleEff { get; set; } = null;

	/// <summary>
	/// Setting the id also picks the SP combo color in setupFromActressId.
	/// </summary>
	public uint ActressId { get { return actressId_; } set { setupFromActressId(value); } }
	public uint ExActressId { get; set; }
	public int LegMobilityType { get { return legTypeId_; } }
	public Common.Attribute.Second GoodAttribute { get { return goodAttribute_; } }

	public bool OverHeat { get; private set; } = false;

	/// <summary>
	/// Turning recovery off reloads the refill delay, so after it is turned back on, stamina waits
	/// a full delay before refilling.
	/// </summary>
	public bool StaminaRecover
	{
		get
		{
			return isStaminaRecover_;
		}
		set
		{
			isStaminaRecover_ = value;
			if (value == false)
			{
				staminaRecvWait_ = staminaRecoverWait_;
			}
		}
	}

	public float StaminaRecoverWait { get { return staminaRecvWait_; } }
	public bool IsBuffParamDirty { get; set; } = false;
	public float OverheatSpeedRatio { get { return overheatSpeedRatio_; } }
	public bool OverheatAtatckLimit { get { return overheatAttackLimit_; } }
	/// <summary>
	/// True while the post-swap wait is running; input ignores the player during that time.
	/// </summary>
	public bool isExecuteCharaChange { get { return 0.0f < charaChangeWaitSec_; } }
	public bool enableCharaChange { get { return charaChangeAuthSec_ <= 0.0f; } }
	/// <summary>
	/// Progress toward swap authority from 0 to 1: with 5 s max and 2.5 s left it gives 0.5, and at
	/// 0 s it gives 1.
	/// </summary>
	public float charaChangeAuthRation { get { return (1.0f - Mathf.Max(0.0f, charaChangeAuthSec_ / charaChangeAuthSecMax_)); } }
	/// <summary>
	/// Remaining seconds of the online resurrection refill.
	/// </summary>
	public float ResurrectTime { get { return resurrectTimeMax_ - resurrectTimer_; } }
	public bool IsExecResurrect { get; private set; } = false;
	public UnitSupportCtrl getSupportCtrl() { return supportCtrl_; }
	public bool OnDeadTrigger { get; set; } = false;
	public bool OnResurrectTrigger { get; set; } = false;

    /// <summary>
    /// Clears both pending alive triggers without running them.
    /// </summary>
    public void resetAliveTrigger() { OnDeadTrigger = false; OnResurrectTrigger = false; }

	/// <summary>
	/// Reads defines, sets the collision attribute, installs the unit callbacks and subscribes to
	/// the avatar's SP flags; the subscriptions end with the GameObject.
	/// </summary>
	void Start()
	{
		parentUnit_ = GetComponent<UnitBase>();

		// When defines are present, they override every default set in the field initializers.
		BattleDefines defines = Battle.Instance.Defines;
		if (defines != null)
		{
			moveSwipeMin_ = defines.getValue("moveSwipeMin");
			moveSwipeMax_ = defines.getValue("moveSwipeMax");
			moveForceLower_ = defines.getValue("moveForceLower");
			moveForceHigher_ = defines.getValue("moveForceHigher");
			charaChangeWaitSecMax_ = defines.getValue("charaChangeWaitSecMax");
			charaChangeAuthSecMax_= defines.getValue("charaChangeAuthSecMax");
			areaChangeRecoverHpRatio_ = defines.getValue("areaChangeRecoverHpRatio");
			areaChangeRecoverHpRatioFloor_ = defines.getValue("areaChangeRecoverHpRatioFloor");
			overheatRecoverSec_ = defines.getValue("staminaZeroRecoverSec");
			overheatSpeedRatio_ = defines.getValue("staminaZeroSpdCoef");
			// Any non-zero define value turns on the attack limit during overheat.
			overheatAttackLimit_ = (defines.getValue("staminaZeroAttackLimited") == 0.0f) ? false : true;
			charaChangeInvTime_ = defines.getValue("charaChangeInvTime");
			resurrectInvTime_ = defines.getValue("resurrectInvTime");
			resurrectTimeDefault_ = defines.getValue("resurrectTime");
			resurrectPenalty_ = defines.getValue("resurrectPenalty");
		}

		CollisionAttribute cA = GetComponent<CollisionAttribute>();
		// Marks this unit's collider as belonging to the player side for collision filtering.
		if (null != cA) cA.attribute = CollisionAttribute.Attribute.Player;
       
        if (null != parentUnit_)
		{
			// Damage is the battle-param result scaled by the bullet's decay ratio; a null bullet
			// gives 0.
			parentUnit_.calcDamage = delegate (BulletBase bullet, CollisionManager.AdditionalInfo additionalInfo)
			{
				float decayRatio = 1.0f;
				if (null != bullet) decayRatio = bullet.calcDecayBulletDamageRatio();
				float damage = 0.0f;
				if (null != parentUnit_ && null != bullet)
				{
					damage = parentUnit_.getBattleParam().calcDamage(
						bullet.getBulletAttackParams(), 
						decayRatio,
						additionalInfo);
					// A skill buff may replace the computed damage; a null result keeps the value
					// from calcDamage.
					float? skillModifiedDamage = parentUnit_.getBattleParam()?.buffParams.damageOnDamage_(damage, parentUnit_);
					damage = (skillModifiedDamage == null) ? damage : skillModifiedDamage.Value;
				}
				return damage;
			};
			parentUnit_.onDamageCallback = new UnitBase.OnDamageCallback(onDamage);
			parentUnit_.onDeadCallback = new UnitBase.OnDeadCallback(onDead);
			parentUnit_.onResurrectionCallback = new UnitBase.OnResurrectionCallback(onResurrect);
			parentUnit_.calcAvailability = calcAvailability;
		}

		// Called after parentUnit_ is set because setInput reads isAlive and updates the skill
		// buttons.
		setInput(isInput);

		parentUnit_.AvatarCtrl.IsActiveSpCombo.Subscribe(r =>
		{
			setEnableAvatarSpComboEffect(r);
		}).AddTo(gameObject);

		parentUnit_.AvatarCtrl.IsActiveSpAltShot.Subscribe(r =>
		{
			setEnableAvatarSpShineEffect(r);
		}).AddTo(gameObject);

		// DelayFrame with EndOfFrame applies the wind trail change after the frame's other updates
		// instead of inside updateSuperArmor.
		isSuperArmorEffect_.DelayFrame(0, FrameCountType.EndOfFrame).Subscribe(r =>
		{
			setSuperArmorEffect(r);
		}).AddTo(gameObject);
	}

	/// <summary>
	/// Sets both the live and the base stamina values, so later buff recalculation starts from the
	/// division's figures.
	/// </summary>
	public void setupDivisionSetting(BattleDivisionSetting setting)
	{
		staminaRecoverSec_ = staminaBaseRecoverSec_ = setting.staminaRecoverSec;
		staminaRecoverWait_ = staminaBaseRecoverWait_ = setting.staminaRecoverWait;
		legTypeId_ = setting.legTypeId;
	}

	public void setGoodAttribute(byte gdSecondAttr)
	{
		goodAttribute_ = (Common.Attribute.Second)gdSecondAttr;
	}

	/// <summary>
	/// Returns the resurrection time to its default and forgets earlier deaths.
	/// </summary>
	public void resetResurrectParams()
	{
		resurrectTimer_ = 0.0f;
		resurrectTimeMax_ = resurrectTimeDefault_;
		deadCount_ = 0;
	}

	public void setSupporter(string aiType, float aiTime, Vector3 aiPos)
	{
		supporter_ = true;
		aiType_ = aiType;
		aiTime_ = aiTime;
		aiPos_ = aiPos;
	}


	/// <summary>
	/// Builds the action controller and logic controller that update steps while AI regulation is
	/// on and input is off.
	/// </summary>
	private void setLogic(LogicPerson logicPerson)
	{
		actionCtrl_ = new AliceActionCtrl(this, null);
		logicCtrl_ = new LogicCtrl(gameObject, logicPerson);
	}

	/// <summary>
	/// Moves the swap timers to their last moment: authority left at 0 becomes 0.1 s, and a running
	/// wait drops to 0.01 s so completeSetFront fires on a following frame.
	/// </summary>
	public void instantlyChangePlayer()
	{
		if (charaChangeAuthSec_ == 0)
		{
			charaChangeAuthSec_ = 0.1f;
		}

		if (0 < charaChangeWaitSec_)
		{
			charaChangeWaitSec_ = 0.01f;
		}
	}

	/// <summary>
	/// Drops references and disposes the barrier and circle hit effects, which this component owns
	/// once they are assigned.
	/// </summary>
	void OnDestroy()
	{
		parentUnit_ = null;

		actionCtrl_ = null;

		if (logicCtrl_ != null)
		{
			logicCtrl_ = null;
		}

		if (Barrier != null)
		{
			Barrier.Dispose();
			Barrier = null;
		}

		if (CircleEff != null)
		{
			CircleEff.Dispose();
			CircleEff = null;
		}

		supportCtrl_ = null;
	}

	/// <summary>
	/// Room members are numbered from 1, so slot 0 is checked as member 1.
	/// </summary>
	private bool isExistRoom()
	{
		int slot = parentUnit_.objId.PlayerSlot + 1;

		return Synchronizer2.Instance.isExistRoomMember(slot);
	}


	/// <summary>
	/// While a swipe is held, rotates the lock controller's last target point about the unit's up
	/// axis by swipe x × deadCameraAngleRatio_, keeping the radius.
	/// </summary>
	private void updateMultiDeadCamera()
	{
		MouseCtrl mouseCtrl = parentUnit_.getActiveMouseCtrl();
		UnitLockCtrl lockCtrl = parentUnit_.LockCtrl;

		if (null == mouseCtrl || null == lockCtrl || mouseCtrl.Swipe != MouseCtrl.State.Keep) return;

		Vector3 swipeDir = getSwipeVectorNonScale();
		float lastTargetRadius = lockCtrl.getLastTargetRadius();
		Vector3 lastTargetPosition = lockCtrl.getLastTargetPosition();

		Vector3 dir = lastTargetPosition - transform.position;
		Quaternion look = Quaternion.AngleAxis(swipeDir.x * deadCameraAngleRatio_, transform.up);
		Vector3 newPosition = (look * dir) + transform.position;

		lockCtrl.setLastTarget(newPosition, lastTargetRadius);
	}


	/// <summary>
	/// When the debug flag is set, the frame step is left to whoever calls update directly.
	/// </summary>
	void Update()
	{
		if (UnitBase.debugUpdateComponentManual_g)
		{
			return;
		}

		update();
	}

	/// <summary>
	/// Frame step in fixed order: alive triggers, swap timers and resurrection, then support, then
	/// (only while alive) armor, collider, absorb and stamina timers, then input or AI, then
	/// look-at, barrier, freeze and buffs.
	/// </summary>
	public void update()
	{
		if (!enabled) return;

		if (parentUnit_.Pause) return;

		// Captured before input or AI moves the unit, so it holds last frame's position.
		PrevPosition = transform.position;

		if (!Supporter && debugAutomatic != Battle.Instance.IsAutoMove)
		{
			debugAutomatic = Battle.Instance.IsAutoMove;
		}

		// Pending death or resurrection runs before the timers so they see the new state in the
		// same frame.
		updateCheckAliveTrigger();
		updateCharaChange();
		updateResurrection();

		if (supporter_ && supportCtrl_ != null) supportCtrl_.update();

		// A dead unit in battle skips stamina, input, freeze and buff updates; online it may still
		// turn the death camera.
		if (Battle.Instance.IsinBattle == true && parentUnit_.isAlive == false)
		{
			if (Battle.Instance.IsOnlineMode)
			{
				updateMultiDeadCamera();
			}
			return;
		}

		updateSuperArmor();
		updateBodyCollider();
		updateAddDamageAbsorb();

		updateStamina();

		// Local input drives the unit only when isInput is true and it is not a receiver;
		// otherwise the receiver check and the AI path run.
		if (isInput)
		{
			if (!receiver_) input();
		}
		else
		{
			// A receiver whose room member has left is marked dead and raises the trigger, so
			// executeDead runs at the start of the next update.
			if (receiver_ 
				&& !isExistRoom()
				&& Battle.Instance.IsinBattle 
				&& parentUnit_.isAlive)
			{
				parentUnit_.isAlive = false;
				OnDeadTrigger = true;
			}

			// The logic controller always runs after the action controller has updated.
			if (isEnableAIRegulation_)
			{
				if (null != actionCtrl_)
				{
					actionCtrl_.Update();

					if (null != logicCtrl_)
					{
						logicCtrl_.Update(actionCtrl_);
					}
				}
			}
		}

		updateLookAtTarget();
		updateBarrier();
		updateFreeze();
		updateBuffParams();

		if (UnitVoiceManager.Instance != null)
		{
			UnitVoiceManager.Instance.HPLessPercent(parentUnit_);
		}

	}

	/// 弾と属性情報から敵の耐性情報を取得
	private void calcAvailability(BulletBase bullet, out BattleUI.Resist.Type type, out byte attr, out float ratio)
	{
		if(bullet == null || parentUnit_ == null)
		{
			ratio = 0f;
			type = BattleUI.Resist.Type.Normal;
			attr = 255;
			return;
		}

		UnitBattleParam unitBattleParam = parentUnit_.getBattleParam();

		if(unitBattleParam == null)
		{
			ratio = 0f;
			type = BattleUI.Resist.Type.Normal;
			attr = 255;
			return;
		}

		ratio = UnitBattleParam.calcAttackAvailability(bullet.getBulletAttackParams(), unitBattleParam.attrResistList, unitBattleParam.ShortWepResist, unitBattleParam.LongWepResist);
		type = BattleUI.Resist.getType(ratio);
		attr = bullet.Attribute2nd;
	}

	/// <summary>
	/// Runs each pending trigger once; executeDead and executeResurrect clear their own flag.
	/// </summary>
	private void updateCheckAliveTrigger()
	{
		if (OnDeadTrigger)
		{
			executeDead();
		}
		if (OnResurrectTrigger)
		{
			executeResurrect();
		}
	}

	/// <summary>
	/// With a lock target the unit faces it; while accelerating it faces its move direction once
	/// free look has started, otherwise straight ahead; when idle it faces forward and the
	/// free-look timer restarts.
	/// </summary>
	private void updateLookAtTarget()
	{
		UnitMoveCtrl moveCtrl = parentUnit_.MoveCtrl;
		UnitLockCtrl lockCtrl = parentUnit_.LockCtrl;
		UnitLookAtCtrl lookAtCtrl = parentUnit_.LookAtCtrl;
		if (null != lockCtrl && null != lookAtCtrl && null != moveCtrl)
		{
			TargetBase target = lockCtrl.getLockTarget();
			if (null != target) // ロックオン追尾移動
			{
				lookAtCtrl.setLookAt(lockCtrl.getLastTargetPosition());
			}
			else if (moveCtrl.isAccel) // フリールックオン移動
			{
				Vector3 dir = moveCtrl.getMoveDirection();
				// Free look starts only after freeLookAtWait_ reaches freeLookAtStartTime_, for
				// example 0.275 s of movement, and only with a non-zero move direction.
				if (isUpdateFreeLookAt() && 0 < dir.sqrMagnitude)
				{
					Vector3 look = transform.position + dir;

					Vector3 pos = transform.position;
					// The look point is kept at the unit's height so the look-at only turns
					// horizontally.
					look.y = pos.y;

					lookAtCtrl.setLookAt(look);
				}
				else
				{
					Vector3 look = transform.position + transform.forward;

					Vector3 pos = transform.position;
					look.y = pos.y;

					lookAtCtrl.setLookAt(look);
					// Steps do not count toward the free-look delay.
					if (!moveCtrl.isStep) { freeLookAtWait_ += Common.AppTime.DeltaTime; }
				}
			}
			else // フリールックオン移動しない
			{
				// Stopping resets the free-look delay, so the next move waits the full start time
				// again.
				freeLookAtWait_ = 0;
				Vector3 look = transform.position + transform.forward;
				look.y = transform.position.y;

				lookAtCtrl.setLookAt(look);
			}
		}
	}

	public bool isUpdateFreeLookAt()
	{
		return freeLookAtStartTime_ <= freeLookAtWait_;
	}

	/// <summary>
	/// Counts down the refill delay, then clears overheat and refills; with max 100, 0.5 s per fill
	/// and 0.016 s per frame, stamina rises 3.2 per frame, clamped to max.
	/// </summary>
	private void updateStamina()
	{
		if (isStaminaRecover_)
		{
			if (0 < staminaRecvWait_) { staminaRecvWait_ -= Common.AppTime.DeltaTime; }
			else
			{
				if (OverHeat) { OverHeat = false; }
				if (stamina_ < staminaMax_)
				{
					stamina_ += (1.0f / staminaRecoverSec_) * Common.AppTime.DeltaTime * staminaMax_;
					if (staminaMax_ < stamina_) { stamina_ = staminaMax_; }
				}
			}
		}

		// Only the current player's stamina drives the stamina bar.
		if (UnitManager.Instance.isCurrentPlayer(parentUnit_) && null != BattleUI.BattleUICtrl.Instance)
		{
			BattleUI.UIStaminaBar stBar = BattleUI.BattleUICtrl.Instance.StBar;
			float ratio = getStaminaRatio();
			UnitMoveCtrl moveCtrl = parentUnit_.MoveCtrl;
			stBar.setRation(ratio, (null != moveCtrl) && moveCtrl.isEnableStepMove(), OverHeat);
		}
	}

	/// <summary>
	/// Frozen once the battle is cleared; otherwise both swap timers count down to 0.
	/// </summary>
	private void updateCharaChange()
	{
		if (Battle.Instance.WaveMan.IsClearedBattle) { return; }

		if (0.0f < charaChangeAuthSec_)
		{
			charaChangeAuthSec_ = Mathf.Max(0.0f, charaChangeAuthSec_ - Common.AppTime.DeltaTime);
		}

		if (0.0f < charaChangeWaitSec_)
		{
			charaChangeWaitSec_ = Mathf.Max(0.0f, charaChangeWaitSec_ - Common.AppTime.DeltaTime);
			// The wait timer only runs while above zero, so completeSetFront is called once per
			// wait.
			if (charaChangeWaitSec_ <= 0)
			{
				completeSetFront();
			}
		}
	}

	/// <summary>
	/// Online only: a dead non-receiver refills HP linearly; at 7.5 s of a 15 s time it holds half
	/// its max HP, and at full HP it is resurrected.
	/// </summary>
	private void updateResurrection()
	{
		if (Battle.Instance.IsinBattle == true
			&& parentUnit_.isAlive == false)
		{
			if (Battle.Instance.IsOnlineMode)
			{
				if (receiver_ == false)
				{
					resurrectTimer_ += Common.AppTime.DeltaTime;

					parentUnit_.setHitPoint(Mathf.Lerp(0.0f, parentUnit_.getMaxHitPoint(), resurrectTimer_ / resurrectTimeMax_));
					if (UnitManager.Instance.isCurrentPlayer(parentUnit_))
					{
						BattleUI.BattleUICtrl.Instance.HpBar.set(parentUnit_.getHitPoint(), parentUnit_.getHitPointRatio());
					}

					if (1.0f <= parentUnit_.getHitPointRatio())
					{
						parentUnit_.resurrection();
					}
				}
			}
		}
	}

	public bool isSuperArmor()
	{
		return superArmor_;
	}

	/// <summary>
	/// Any change first refreshes the avatar shine without touching the invincibility shine, then
	/// starts or stops the wind trail in the super armor color.
	/// </summary>
	private void setSuperArmorEffect(bool flag)
	{
		if (null != parentUnit_ && null != parentUnit_.AvatarCtrl)
		{
			refreshAvatarShining(false);

			if (flag)
			{
				parentUnit_.MoveCtrl.playWindTrail(SuperArmorColor, float.MaxValue);
			}
			else
			{
				parentUnit_.MoveCtrl.stopWindTrail();
			}
		}
	}

	/// <summary>
	/// During a special skill the wind trail is stopped and the armor effect is not pushed.
	/// </summary>
	private void updateSuperArmor()
	{
		if(parentUnit_.SkillCtrl.IsExecSpSkill)
        {
			parentUnit_?.MoveCtrl?.stopWindTrail();
			return;
		}


		isSuperArmorEffect_.Value = superArmor_;

		// CXフィーバー時のリフレッシュ
		if (superArmor_ && !parentUnit_.MoveCtrl.IsDashWindTrailActive) {
			isSuperArmorEffect_.Value = !superArmor_; // falseで強制リフレッシュ
			isSuperArmorEffect_.Value = superArmor_; // trueに戻す
		}
	}

	/// <summary>
	/// Reference counted: two enables and one disable leave armor on; extra disables cannot push
	/// the count below 0.
	/// </summary>
	public void enableSuperArmor(bool enable)
	{
		if (enable)
		{
			superArmorCount_++;
		}
		else
		{
			superArmorCount_ = Mathf.Max(superArmorCount_ - 1, 0);
		}
		superArmor_ = (0 == superArmorCount_) ? false : true;

		isSuperArmorEffect_.Value = superArmor_;
	}

	/// <summary>
	/// During a special skill the countdown pauses; when it crosses zero the collider and shine are
	/// refreshed once.
	/// </summary>
	private void updateBodyCollider()
	{
		if (parentUnit_.SkillCtrl.IsExecSpSkill) return;

		SphereCollider bodyCollider = parentUnit_.BodyCollider;
		if (null != bodyCollider && 0 < disableBodyColliderTime_)
		{
			disableBodyColliderTime_ -= Common.AppTime.DeltaTime;
			if (0 >= disableBodyColliderTime_)
			{
				disableBodyColliderTime_ = 0;

				refreshBodyCollider();
			}
		}
	}

	/// <summary>
	/// Only extends the disabled time: with 1.0 s left, a request for 0.5 s is ignored.
	/// </summary>
	public void setDisableBodyCollider(float time)
	{
		if (disableBodyColliderTime_ < time)
		{
			disableBodyColliderTime_ = time;

			refreshBodyCollider();
		}
	}

	/// <summary>
	/// Each enable adds one and each disable removes one, floored at 0; the collider and, by
	/// default, the shine are refreshed at once.
	/// </summary>
	public void setEnableInvincibleCount(bool isEnable, bool shining = true)
	{
		if (isEnable)
		{
			invincibleCount_++;
		}
		else
		{
			invincibleCount_--;
		}
		invincibleCount_ = Mathf.Max(invincibleCount_, 0);

		refreshBodyCollider(shining);
	}

	public bool isDisableBodyCollider()
	{
		if (0 < disableBodyColliderTime_ || 0 < invincibleCount_)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Epsilon is just above zero, so updateBodyCollider sees a running timer, ends it this frame
	/// and refreshes the collider; the refresh needs a body collider and no active special skill.
	/// </summary>
	protected void resetTimerBodyCollider()
	{
		disableBodyColliderTime_ = float.Epsilon;
		updateBodyCollider();
	}

	/// <summary>
	/// The collider is enabled only when neither the timer nor the invincibility count is active.
	/// </summary>
	protected void refreshBodyCollider(bool shining = true)
	{
		parentUnit_.setEnableBodyCollider((isDisableBodyCollider()) ? false : true);

		if (shining)
		{
			refreshAvatarShining(true);
		}
	}

	protected void setEnableAvatarShiningBodyCollider(bool isEnable)
	{
		// Skips restarting the shine when the state is unchanged.
		if (isInvincibleShining_ == isEnable) { return; }
		isInvincibleShining_ = isEnable;

		setEnableAvatarShining(isEnable, InvincibleColor);
	}

	/// <summary>
	/// The invincibility shine is handled first; the super armor shine is shown only while the body
	/// collider is enabled.
	/// </summary>
	protected void refreshAvatarShining(bool callBodyCollider)
	{
		bool isDisableBodyCollider = this.isDisableBodyCollider();
		if (callBodyCollider)
		{
			setEnableAvatarShiningBodyCollider(isDisableBodyCollider);
		}
		if (!isDisableBodyCollider)
		{
			setEnableAvatarShining(superArmor_, SuperArmorColor);
		}
	}

	/// <summary>
	/// Called when a shine observable completes, to restore whichever shine and wind trail the
	/// current state calls for.
	/// </summary>
	protected void refreshSuperArmorEffect()
	{
		refreshAvatarShining(true);

		if (superArmor_) {
			isSuperArmorEffect_.Value = !superArmor_; // falseで強制リフレッシュ
			isSuperArmorEffect_.Value = superArmor_; // trueに戻す
		}
	}

	/// <summary>
	/// Any call stops the running shine first; when enabling, the handle is re-armed and the old
	/// subscription disposed before the new one starts.
	/// </summary>
	protected void setEnableAvatarShining(bool isEnable, Color color)
	{
		unitShiningStopHandle_.Dispose();

		if (isEnable)
		{
			unitShiningStopHandle_.reset();
			unitShiningCtrlDisposable_.Disposable = null;
			// On completion the super armor and invincibility visuals are rebuilt, so a finished
			// shine hands back to the right effect.
			unitShiningCtrlDisposable_.Disposable = parentUnit_.AvatarCtrl.playShining(color, new CancellationToken(unitShiningStopHandle_))
				.Subscribe(_ => { }, error => { }, () =>
				{
					refreshSuperArmorEffect();
				}).AddTo(gameObject);
		}
	}

	/// <summary>
	/// SP combo uses the combo color with additive clones; the avatar shine and the clone stream
	/// share one composite, so both stop together.
	/// </summary>
	protected void setEnableAvatarSpComboEffect(bool isEnable)
	{
		unitSpComboStopHandle_.Dispose();

		if (isEnable)
		{
			Color col = SpComboColor;
			TransAmClone.EffectType effectType = TransAmClone.EffectType.Add;

			unitSpComboStopHandle_.reset();
			unitSpComboCtrlDisposable_.Disposable = null;
			unitSpComboCtrlDisposable_.Disposable = new CompositeDisposable{
				parentUnit_.AvatarCtrl.playShiningSpCombo(col, new CancellationToken(unitSpComboStopHandle_)).Subscribe(_ => { }, error => { }, () =>
				{
					refreshSuperArmorEffect();
				}).AddTo(gameObject),
				playSpComboEffectTransAmClone(effectType, col).Subscribe().AddTo(gameObject)
			};
		}
	}

	/// <summary>
	/// Same as the SP combo path but with the shine color and noise clones; it shares the SP combo
	/// stop handle and subscription.
	/// </summary>
	protected void setEnableAvatarSpShineEffect(bool isEnable)
	{
		unitSpComboStopHandle_.Dispose();

		if (isEnable)
		{
			Color col = SpShineColor;
			TransAmClone.EffectType effectType = TransAmClone.EffectType.Noize;

			unitSpComboStopHandle_.reset();
			unitSpComboCtrlDisposable_.Disposable = null;
			unitSpComboCtrlDisposable_.Disposable = new CompositeDisposable{
				parentUnit_.AvatarCtrl.playShiningSpCombo(col, new CancellationToken(unitSpComboStopHandle_)).Subscribe(_ => { }, error => { }, () =>
				{
					refreshSuperArmorEffect();
				}).AddTo(gameObject),
				playSpComboEffectTransAmClone(effectType, col).Subscribe().AddTo(gameObject)
			};
		}
	}

	/// <summary>
	/// In low effect mode this returns one Unit at once, so no clones are spawned.
	/// </summary>
	private UniRx.IObservable<Unit> playSpComboEffectTransAmClone(TransAmClone.EffectType effType, Color col)
	{
		if (Battle.Instance.IsHiEffectMode == false)
		{
			return Observable.ReturnUnit();
		}

		return Battle.Instance?.TransAmCloneDischarger.play(
			parentUnit_.AvatarCtrl.getProvider(),
			effType,
			col,
			transAmInterval_,
			transAmKeep_,
			new CancellationToken(unitSpComboStopHandle_)
		);
	}

	public void setTransAmInterval(float intervalSec)
	{
		transAmInterval_ = intervalSec;
	}

	public void setTransAmKeep(float keepSec)
	{
		transAmKeep_ = keepSec;
	}

	/// <summary>
	/// Defaults to black and the additive clone effect.
	/// </summary>
	public void setEnableAvatarSpTransAmEffect(bool isEnable)
	{
		setEnableAvatarSpTransAmEffect(isEnable, Color.black);
	}

	public void setEnableAvatarSpTransAmEffect(bool isEnable, Color color)
	{
		setEnableAvatarSpTransAmEffect(isEnable, color, TransAmClone.EffectType.Add);
	}

	/// <summary>
	/// Plays only the clone stream with the given color, then restores the interval and keep
	/// defaults, so values set by setTransAmInterval or setTransAmKeep apply to one call.
	/// </summary>
	public void setEnableAvatarSpTransAmEffect(bool isEnable, Color color, TransAmClone.EffectType effectType)
	{
		unitSpComboStopHandle_.Dispose();

		if (isEnable)
		{
			unitSpComboStopHandle_.reset();
			unitSpComboCtrlDisposable_.Disposable = null;
			unitSpComboCtrlDisposable_.Disposable = new CompositeDisposable{
				playSpComboEffectTransAmClone(effectType, color).Subscribe().AddTo(gameObject),
			};
		}

		transAmInterval_ = TransAmIntervalDefault;
		transAmKeep_ = TransAmKeepDefault;
	}


	private bool isAddDamageAbsorb()
	{
		return 0f < addDamageAbsorbTime_ && 0f < addDamageAbsorbRatio_;
	}

	/// <summary>
	/// Counts down and may end slightly below zero; isAddDamageAbsorb treats anything at or below
	/// zero as expired.
	/// </summary>
	private void updateAddDamageAbsorb()
	{
		if (0f < addDamageAbsorbTime_)
		{
			addDamageAbsorbTime_ -= Common.AppTime.DeltaTime;
		}
	}

	public void setAddDamageAbsorb(float time, float ratio)
	{
		addDamageAbsorbTime_ = time;
		addDamageAbsorbRatio_ = ratio;
	}

	public void resetAddDamageAbsorb()
	{
		addDamageAbsorbTime_ = 0.0f;
		addDamageAbsorbRatio_ = 0.0f;
	}


	/// <summary>
	/// The circle effect is updated even when no barrier is assigned.
	/// </summary>
	private void updateBarrier()
	{
		if (CircleEff != null)
		{
			CircleEff.update();
		}

		if (Barrier == null) { return; }

		Barrier.update();
	}

	/// <summary>
	/// onDamage passes the unit's HP ratio as scaleRatio, while death and reserve pass 0.
	/// </summary>
	protected void onBarrier(float scaleRatio, Vector3? hitPos = null)
	{
		if (CircleEff != null)
		{
			CircleEff.playEffect(hitPos);
		}

		if (Barrier == null) { return; }
		Barrier.onBarrier(scaleRatio);
	}

	/// <summary>
	/// Writes the live refill time directly; it stays until the next buff recalculation replaces it
	/// from the base value.
	/// </summary>
	public void setStaminaRecoverRatio(float recoverRatio)
	{
		staminaRecoverSec_ = recoverRatio;
	}

	public float getStamina()
	{
		return stamina_;
	}

	public float getStaminaMax()
	{
		return staminaMax_;
	}

	/// <summary>
	/// Stamina as a fraction of the max, as shown on the stamina bar.
	/// </summary>
	public float getStaminaRatio()
	{
		return stamina_ / staminaMax_;
	}

	/// <summary>
	/// Spending a positive amount reloads the refill delay plus addWaitSec; hitting zero sets
	/// overheat, uses the longer overheat wait and stops movement.
	/// </summary>
	public void useStamina(float value, float addWaitSec = 0.0f)
	{
		stamina_ -= value;
		if (stamina_ < 0.0f)
		{
			stamina_ = 0.0f;
		}

		if (0.0f < value)
		{
			staminaRecvWait_ = staminaRecoverWait_ + addWaitSec;
			if (stamina_ <= 0.0f)
			{
				OverHeat = true;
				BattleScore.Instance.onZeroStamina(parentUnit_);
				staminaRecvWait_ = overheatRecoverSec_;
				if (null != parentUnit_.MoveCtrl)
				{
					parentUnit_.MoveCtrl.finishMove();
				}
			}
		}
		else if(0.0f < addWaitSec)
		{
			staminaRecvWait_ = staminaRecoverWait_ + addWaitSec;
		}
	}

	/// <summary>
	/// Cost is max × ratio, scaled by the buff percentage and floored at 0: with max 100, ratio 0.2
	/// and -0.25 it costs 15.
	/// </summary>
	public void useStaminaRatio(float ratio, float addWaitSec = 0.0f)
	{
		float value = staminaMax_ * ratio;
		UnitBattleParam unitBattleParam = parentUnit_.getBattleParam();
		if (unitBattleParam != null)
		{
			value = Mathf.Max(0, value + (value * unitBattleParam.buffParams.staminaConsumptionPct));
		}

		useStamina(value, addWaitSec);
	}

	/// <summary>
	/// Ratios above 1 are clamped to max; 0.5 gives 50 of 100. The delay and overheat are cleared
	/// too.
	/// </summary>
	public void resetStamina(float ratio = 1.0f)
	{
		stamina_ = Mathf.Min(staminaMax_, (staminaMax_ * ratio));
		staminaRecvWait_ = 0.0f;
		OverHeat = false;
	}

	/// <summary>
	/// Skill points come from the bullet's base value, its per-target ratio, the enemy's skill
	/// point ratio (1 for non-enemies) and the buff percentage.
	/// </summary>
	protected void addSkillPoint(BulletBase bullet, UnitBase target)
	{
		if (null == parentUnit_.SkillCtrl) { return; }

		UnitBattleParam.BulletAttackParams bulletParam = bullet.getBulletAttackParams();
		if (null == bulletParam) { return; }

		float spToAdd = bulletParam.skillPoint;
		float spRatio = bullet.getSkillPointRatio(target);

		float enemyRatio = 1.0f;
		float buffRatio = 0.0f;

		// ターゲットが敵だったらスキルポイント増減倍率を利用
		EnemyBase enemyBase = target.EnemyBase;
		if (null != enemyBase) { enemyRatio = enemyBase.enemyParams.skillPointRatio; }
		// バフ：スキルポイント増減
		UnitBattleParam unitBattleParam = parentUnit_.getBattleParam();
		if (unitBattleParam != null) { buffRatio = unitBattleParam.buffParams.skillPointPct; }

		parentUnit_.SkillCtrl.onDamageAddSkillPoint(spToAdd, spRatio, enemyRatio, buffRatio, 1.0f);
	}

	/// <summary>
	/// A charge state at or past CanTransition wins; while dashing, the stronger axis of the last
	/// swipe and its sign choose among four codes, for example (0.3, -0.8) gives 7; otherwise 1.
	/// </summary>
	public int getActionCommandType()
	{
		if (UnitChargeCtrl.ChargeState.CanTransition <= parentUnit_.ChargeCtrl.getChargeState())
		{
			return 8;
		}
		else if (parentUnit_.MoveCtrl.isDash)
		{
			if (Mathf.Abs(lastSwipeVector_.y) < Mathf.Abs(lastSwipeVector_.x))
			{
				if (0.0f < lastSwipeVector_.x)
				{
					return 5;
				}
				return 4;
			}
			else
			{
				if (0.0f < lastSwipeVector_.y)
				{
					return 6;
				}
				return 7;
			}
		}

		return 1;
	}

	/// <summary>
	/// Handles this unit hitting another: adds skill points, applies contact hit stop and camera,
	/// then heals from the two absorb sources.
	/// </summary>
	public void onAddDamage(BulletBase bullet, UnitBase target, float damage, Vector3 hitPosition)
	{
		addSkillPoint(bullet, target);

		if (bullet.isContactAttack()) // 弾属性が HitType.Contact の場合
		{
			List<float> hitStop = bullet.getHitStop();
			// Hit stop needs both a time and a count entry, and it is skipped while an action
			// restriction is active.
			if (2 <= hitStop.Count &&
			    null != parentUnit_.BadStatusCtrl &&
			    false == parentUnit_.BadStatusCtrl.isActiveActionRestrict())
			{
				float stopTime = hitStop[0];
				float stopCount = hitStop[1];
				if (0f < stopTime) parentUnit_.AvatarCtrl.requestHitStop(stopTime, stopCount);
			}

			UnitSkillCtrl skillCtrl = parentUnit_.SkillCtrl; 
			if (!skillCtrl.IsExecSpSkill && null != parentUnit_.ActionCtrl)
			{
				BattleCameraCtrl.Instance.activateAttackCamera(parentUnit_, target);
			}
		}

		// Timed lifesteal rounds to whole HP: 250 damage × 0.1 heals 25.
		if (isAddDamageAbsorb())
		{
			int hitPoint = Mathf.RoundToInt(damage * addDamageAbsorbRatio_);
			parentUnit_.recoverHitPoint(hitPoint);
			parentUnit_.showRecoveryValue(hitPoint, FunnelCtrl.getFunnelOwner(bullet, bullet?.getOwnerUnit()));
			parentUnit_.refreshHitPointBar();
		}

		// The bullet's own absorb buff is applied separately, so both heals can happen on one hit.
		if (bullet.BuffBulletParams != null && bullet.BuffBulletParams.absorbGivenDamagePct != 0f)
		{
			int hitPoint = Mathf.RoundToInt(damage * bullet.BuffBulletParams.absorbGivenDamagePct);
			parentUnit_.recoverHitPoint(hitPoint);
			parentUnit_.showRecoveryValue(hitPoint, FunnelCtrl.getFunnelOwner(bullet, bullet?.getOwnerUnit()));
			parentUnit_.refreshHitPointBar();
		}
	}

	/// <summary>
	/// Action and move controllers always see the hit; the rest runs only for positive damage or
	/// when the bullet forces its bad-status effect.
	/// </summary>
	public void onDamage(BulletBase bullet, CollisionManager.AdditionalInfo additionalInfo, Vector3 hitPosition, float damage)
	{
		parentUnit_.ActionCtrl?.onDamage(bullet);
		parentUnit_.MoveCtrl?.onDamage(bullet);

		bool hitForceBadStatusWreak = bullet != null && bullet.getBulletParams().hitForceBadStatusWreak;
		if (0f >= damage && !hitForceBadStatusWreak) { return; }

		if (parentUnit_.isAlive == true)
		{
			if (null != parentUnit_.BadStatusCtrl)
			{
				parentUnit_.BadStatusCtrl.onDamage(bullet, additionalInfo);
			}
		}

		// バレットに設定がある場合、バリアエフェクト再生を行わない
		bool hitSilent = bullet != null && bullet.getBulletParams().hitSilent;
		if (!hitSilent)
		{
		onBarrier(parentUnit_.getHitPointRatio(), hitPosition);
		UnitVoiceManager.Instance.receiveDamage(damage, parentUnit_);
		BattleScore.Instance.onReceiveDamage(parentUnit_);

		if (null != logicCtrl_)
		{
			parentUnit_.addHitBullet(bullet);
		}
	}
	}

	/// <summary>
	/// Only the current player or an escort client raises the death trigger here; the player path
	/// also records score and the death count.
	/// </summary>
	public void onDead(BulletBase bullet, Vector3 hitPosition)
	{
		if (UnitManager.Instance.isCurrentPlayer(parentUnit_))
		{
			if (!OnDeadTrigger) OnDeadTrigger = true;

			BattleScore.Instance.onDeadPlayerUnit(parentUnit_);
			BattleScoreV2.Instance.onDeadPlayerUnit(parentUnit_);

			//死亡数カウント
			Battle.Instance.LogMan.PlayerLog.addDeathCount(
				parentUnit_.objId.PlayerSlot ,Supporter);

		}
		else if (EscortClient)
		{
			if (!OnDeadTrigger) OnDeadTrigger = true;
		}
	}

	/// <summary>
	/// Runs on the update after a death is flagged: input off, lock cleared and disabled,
	/// controllers reset, death animation, effects stopped and the next resurrection time worked
	/// out.
	/// </summary>
	private void executeDead()
	{
		isInput = false;

		parentUnit_.playSE("se_ply_die_01", true);

		UnitLockCtrl lockCtrl = parentUnit_.LockCtrl;
		if (null != lockCtrl)
		{
			lockCtrl.reset();
			lockCtrl.EnableLock = false;
		}
		UnitSkillCtrl skillCtrl = parentUnit_.SkillCtrl;
		if (null != skillCtrl)
		{
			skillCtrl.onDeadPlayer();
		}
		UnitBadStatusCtrl badStatusCtrl = parentUnit_.BadStatusCtrl;
		if (null != badStatusCtrl) { badStatusCtrl.reset(); }
		PlayerActionCtrl actionCtrl = parentUnit_.ActionCtrl;
		if (null != actionCtrl)
		{
			actionCtrl.reset(false);//強制死亡
		}
		UnitMoveCtrl moveCtrl = parentUnit_.MoveCtrl;
		if (null != moveCtrl)
		{
			moveCtrl.finishMove();
			moveCtrl.resetEventMove();
		}
		UnitChargeCtrl chargeCtrl = parentUnit_.ChargeCtrl;
		if (null != chargeCtrl)
		{
			chargeCtrl.setChargeState(UnitChargeCtrl.ChargeState.Reset);
		}
		// Online, the current player sees the failure effect and loses the skill buttons, and the
		// refill starts from zero.
		if (UnitManager.Instance.isCurrentPlayer(parentUnit_) && Battle.Instance.IsOnlineMode)
		{
			BattleUI.Fx.BattleFxCtrl.Instance.InActiveAllFx();
			BattleUI.Fx.BattleFxCtrl.Instance.startFx(BattleUI.Fx.BattleFxCtrl.FxType.Failed, null, null);
			BattleUI.BattleUICtrl.Instance.disableSkillButtons();
			resurrectTimer_ = 0f;
		}

		UnitAvatarCtrl avatar = parentUnit_.AvatarCtrl;
		if (null != avatar)
		{
			if (Battle.Instance.IsOnlineMode == false)
			{
				if (supporter_ == false)
				{
					avatar.requestAnim("b36");
				}
				else
				{
					avatar.requestAnim("b22");
				}
			}
			else
			{
				avatar.requestAnimDirect("b22");
			}
			avatar.VisualCtrl.abort();
		}

		resetAddDamageAbsorb();

        if (unitShiningStopHandle_ != null) unitShiningStopHandle_.Dispose();
        if (unitSpComboStopHandle_ != null) unitSpComboStopHandle_.Dispose();
        onBarrier(0.0f);

		// Uses the count before it is raised: with 15 s default and 8 s penalty the first death
		// gives 15 s, the second 23 s, the third 31 s.
		resurrectTimeMax_ = resurrectTimeDefault_ + (resurrectPenalty_ * deadCount_);
		++deadCount_;

		OnDeadTrigger = false;
	}

	/// <summary>
	/// Only the current player raises the resurrection trigger here.
	/// </summary>
	public void onResurrect()
	{
		if (UnitManager.Instance.isCurrentPlayer(parentUnit_))
		{
			if(!OnResurrectTrigger) OnResurrectTrigger = true;
		}
	}

	/// <summary>
	/// The current player runs the full resurrection; any other unit only regains lock.
	/// </summary>
	private void executeResurrect()
	{
		if (UnitManager.Instance.isCurrentPlayer(parentUnit_))
		{
			executeResurrectOwner();
		}
		else
		{
			executeResurrectReceiver();
		}

		OnResurrectTrigger = false;
	}

	/// <summary>
	/// Freezes avatar updates and grants resurrection invincibility in battle, then leaves the rest
	/// to waitResurrectAnim.
	/// </summary>
	private void executeResurrectOwner()
	{
		UnitVoiceManager.Instance.gameContinue();

		UnitAvatarCtrl avatar = parentUnit_.AvatarCtrl;
		if (null != avatar)
		{
			if (supporter_ == false && Battle.Instance.IsOnlineMode == false)
			{
				avatar.requestAnim("b17");
			}

			avatar.EnableUpdate = false;
		}

		if (Battle.Instance.IsinBattle)
		{
			setDisableBodyCollider(resurrectInvTime_);
		}

		StartCoroutine(waitResurrectAnim());
	}

	private void executeResurrectReceiver()
	{
		UnitLockCtrl lockCtrl = parentUnit_.LockCtrl;
		if (null != lockCtrl)
		{
			lockCtrl.EnableLock = true;
		}
	}

	/// <summary>
	/// Waits one frame so the requested animation has started, then polls until it ends before
	/// giving control back; IsExecResurrect is true for the whole wait.
	/// </summary>
	private IEnumerator waitResurrectAnim()
	{
		IsExecResurrect = true;

		yield return null;

		UnitAvatarCtrl avatarCtrl = parentUnit_.AvatarCtrl;
		if (null != avatarCtrl)
		{
			while (!avatarCtrl.isAnimEnd())
			{
				yield return null;
			}

			avatarCtrl.EnableUpdate = true;
		}

		// Receivers never get local input back.
		if (!receiver_)
		{
			isInput = true;
		}

		UnitLockCtrl lockCtrl = parentUnit_.LockCtrl;
		if (null != lockCtrl)
		{
			lockCtrl.EnableLock = true;
		}

		if (Battle.Instance.IsOnlineMode && !Battle.Instance.IsExitOrRequest)
		{
			BattleUI.Fx.BattleFxCtrl.Instance.InActiveAllFx();
			BattleUI.BattleUICtrl.Instance.enableSkillButtons();
		}

		IsExecResurrect = false;
	}


	/// <summary>
	/// Skill buttons follow the input flag only while the unit is alive, and the resurrection timer
	/// is reset then as well.
	/// </summary>
	public void setInput(bool flag)
	{
		isInput = flag;

		if (parentUnit_.isAlive)//死んでると戻さない
		{
			BattleUI.BattleUICtrl battleUICtrl = BattleUI.BattleUICtrl.Instance;
			if (battleUICtrl != null)
			{
				if (isInput)
				{
					battleUICtrl.enableSkillButtons();
				}
				else
				{
					battleUICtrl.disableSkillButtons();
				}
			}

			resurrectTimer_ = 0.0f;
		}
	}
	 

	/// <summary>
	/// Each guard or stage that returns stops the rest of this frame's input; the order is queued
	/// skills, reserved shots, forced freeze, flick, normal freeze, move, then action.
	/// </summary>
	private void input()
	{
		if (!isInput)
		{
			return;
		}

		if (parentUnit_.isActionRestrict())
		{
			return;
		}

		if (isExecuteCharaChange)
		{
			return;
		}

		UnitAvatarCtrl avatarCtrl = parentUnit_.AvatarCtrl;
		if (null != avatarCtrl)
		{
			if (avatarCtrl.IsExecFinishSpCombo || avatarCtrl.IsExecFinishSpMode)
			{
				return;
			}
		}

		if (null == parentUnit_.MoveCtrl
			|| null == parentUnit_.ActionCtrl
			|| null == parentUnit_.ChargeCtrl
			|| null == parentUnit_.LockCtrl)
		{
			return;
		}

		// A queued skill index is used up and ends input for this frame.
		if (ExecSkillIndex != -1)
		{
			parentUnit_.SkillCtrl.executeUnitMain(ExecSkillIndex);
			ExecSkillIndex = -1;
			return;
		}
		else if (string.Empty != ExecSpSkillId)
		{
			parentUnit_.SkillCtrl.executeSpUnitMain(ExecSpSkillId);
			ExecSpSkillId = string.Empty;
			return;
		}

		// A normal freeze is checked after the flick, so a flick can break it; a forced freeze
		// blocks flicks as well.
		if (checkShotReserve()) return;
		if (checkForceFreeze()) return;
		if (inputFlick()) return;
		if (checkFreeze()) return;

		inputMove();

		if (!checkActionFreeze()) { inputAction(); }
	}
     
	/// <summary>
	/// Keeps the longer freeze: 0.3 then 0.2 leaves 0.3. isForce lets the freeze block flicks until
	/// it ends.
	/// </summary>
	public void requestFreeze(float wait, bool isForce = false)
    {
        freezeWait_ = ((freezeWait_ < wait) ? wait : freezeWait_);
        if(isForce) { disableSkipFreeze_ = true; }
    }
    /// <summary>
    /// Overwrites the freeze even if shorter.
    /// </summary>
    public void requestFreezeOw(float wait, bool isForce = false)
    {
        freezeWait_ = wait;
        if(isForce) { disableSkipFreeze_ = true; }
    }
    public void requestActionFreeze(float wait)
    {
        actionFreezeWait_ = ((actionFreezeWait_ < wait) ? wait : actionFreezeWait_);
    }

    public void requestActionFreezeOw(float wait)
    {
        actionFreezeWait_ = wait;
    }

    public bool checkForceFreeze()
    {
        return (0 < freezeWait_ && disableSkipFreeze_) ? true : false;
    }

    public bool checkFreeze()
    {
        return (0 < freezeWait_) ? true : false;
    }

    public bool checkActionFreeze()
    {
        return (0 < actionFreezeWait_) ? true : false;
    }


    /// <summary>
    /// Both timers can end slightly below zero; the force flag is cleared once the freeze is over.
    /// </summary>
    private void updateFreeze()
    {
        if(0 < freezeWait_) { freezeWait_ -= Common.AppTime.DeltaTime; }
        if(0 < actionFreezeWait_) { actionFreezeWait_ -= Common.AppTime.DeltaTime; }
        if (freezeWait_ <= 0 && disableSkipFreeze_) { disableSkipFreeze_ = false; }
    }

    public void resetFreeze()
    {
        freezeWait_ = 0;
        actionFreezeWait_ = 0;
        disableSkipFreeze_ = false;
    }

	public float getFreezeWait()
    {
        return freezeWait_;
    }

    public float getActionFreezeWait()
    {
        return actionFreezeWait_;
    }

    public bool isDisableSkipFreeze()
    {
        return disableSkipFreeze_;
    }

	private bool checkShotReserve()
    {
        return parentUnit_.ActionCtrl.interruptCheckCommandReserve();
    }

    /// <summary>
    /// The same subject is returned on every call after the first.
    /// </summary>
    public UniRx.IObservable<AIInterrupt> onInterruptAsObservable()
    {
        return interrupt_ ?? (interrupt_ = new Subject<AIInterrupt>());
    }

    /// <summary>
    /// Start and end screen positions of a master flick passed to the AI through
    /// onInterruptAsObservable.
    /// </summary>
    public struct AIInterrupt
    {
        public Vector2 srcVec;
        public Vector2 dstVec;

        public AIInterrupt(Vector2 srcVec, Vector2 dstVec)
        {
            this.srcVec = srcVec;
            this.dstVec = dstVec;
        }
    }

	/// <summary>
	/// When this unit's mouse is emulated and the master flick just ended, the master's positions
	/// are copied over, any charge is released and AI subscribers are told.
	/// </summary>
	private void overwriteMasterFlick()
    {
        MouseCtrl masterMouseCtrl = Battle.Instance.getMouseCtrl();
        MouseCtrl childMouseCtrl = parentUnit_.getMouseCtrl();

        if (null != childMouseCtrl && childMouseCtrl.EmulateMode && null != masterMouseCtrl && masterMouseCtrl.Flick == MouseCtrl.State.End)
        {
            childMouseCtrl.overwritePosition(masterMouseCtrl);
            parentUnit_.ChargeCtrl?.chargeRelease();
            if(null != interrupt_)
            {
                interrupt_.OnNext(new AIInterrupt(masterMouseCtrl.getStartPositionV2(), masterMouseCtrl.getCurrentPositionV2()));
            }
        }
    }

    /// <summary>
    /// True when either the unit's own mouse or the master mouse has a flick ending this frame.
    /// </summary>
    private bool isFlickEnd()
	{
		MouseCtrl masterMouseCtrl = Battle.Instance.getMouseCtrl();
		MouseCtrl childMouseCtrl = parentUnit_.getMouseCtrl();

		if (null != childMouseCtrl && null != masterMouseCtrl)
		{
			if (childMouseCtrl.Flick == MouseCtrl.State.End || masterMouseCtrl.Flick == MouseCtrl.State.End)
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// On a flick end, rules out special skills, shots that cannot be cancelled and steps that
	/// cannot be cancelled, then either steps along the combo pattern or attacks; returns true once
	/// the flick is used.
	/// </summary>
	private bool inputFlick()
	{
		overwriteMasterFlick();

		MouseCtrl mouseCtrl = parentUnit_.getActiveMouseCtrl();
		if (isFlickEnd())
		{
			UnitLockCtrl lockCtrl = parentUnit_.LockCtrl;
			UnitMoveCtrl moveCtrl = parentUnit_.MoveCtrl;
			PlayerActionCtrl actionCtrl = parentUnit_.ActionCtrl;
			PlayerActionCtrl.AttackState state = actionCtrl.getAttackState();
			UnitSkillCtrl skillCtrl = parentUnit_.SkillCtrl;

			if (skillCtrl.IsExecSpSkill) { return false; }

			if (state == PlayerActionCtrl.AttackState.Shot && !actionCtrl.getShotCtrl().isEnableCancel())
			{
				return false;
			}

			bool isRainbowState = false;
			// A cancellable step is cancelled here, and its rainbow state carries into the attack.
			if (moveCtrl.isStep)
			{
				if (!moveCtrl.isEnableCancelStep()) { return false; }
				isRainbowState = moveCtrl.isRainbowStep;
				moveCtrl.cancelStep();
			}

			Vector3 swipeVectorNS = getSwipeVectorNonScale();
			AttackDefine.InputDir inputDir = AttackDefine.getInputDir(swipeVectorNS);

            AttackBase currentAttack = actionCtrl.getAttackCtrl().getCurrentAttackBase();

            if(inputDir == AttackDefine.InputDir.Up && null != parentUnit_ && 
               actionCtrl.getCombatCtrlType() == default(PlayerActionCtrl.CombatCtrlType) &&
               currentAttack.checkAutoAttackRange() && DisableFlickFirstCombo == false)
            {
                //自動前ステップコンボから勝手に初撃が発動しないように
                inputDir = AttackDefine.InputDir.None;
                swipeVectorNS = Vector3.zero;
            }

            // Clears all freezes, so a used flick cuts short any pending freeze.
            resetFreeze();
            ComboPatterns.ComboPattern comboPattern = currentAttack.getNextComboPattern(inputDir);
            // A combo pattern marked as a step turns the flick into a step along the
            // camera-relative swipe direction instead of an attack.
            if (comboPattern != null && comboPattern.step)
            {
                Vector3 stepDir = BattleCameraCtrl.Instance.convertDirection(swipeVectorNS, parentUnit_.transform.up);
				// When the static switch is on, the action is reset only if the step request was
				// accepted.
				if (stepBugFix_g)
				{
					if (moveCtrl.requestStepMove(stepDir, comboPattern.extraValues))
					{
						actionCtrl.reset(false);
					}
				}
				else
				{
					moveCtrl.requestStepMove(stepDir, comboPattern.extraValues);
					actionCtrl.reset(false);
				}
			}
            else
            {
                actionCtrl.attack(swipeVectorNS, isRainbowState);
            }

			return true;
		}
		return false;
	}

	/// <summary>
	/// Static switch read by inputFlick to choose whether the action reset depends on
	/// requestStepMove succeeding.
	/// </summary>
	public static bool stepBugFix_g = true;

	/// <summary>
	/// Turns the swipe state into movement; frames with a flick ending are left to inputFlick.
	/// </summary>
	private void inputMove()
	{
		MouseCtrl mouseCtrl = parentUnit_.getActiveMouseCtrl();
		UnitMoveCtrl moveCtrl = parentUnit_.MoveCtrl;
		PlayerActionCtrl actionCtrl = parentUnit_.ActionCtrl;
		UnitChargeCtrl chargeCtrl = parentUnit_.ChargeCtrl;
		UnitLockCtrl lockCtrl = parentUnit_.LockCtrl;

		if (isFlickEnd())
		{
			return;
		}

		if (mouseCtrl.Swipe == MouseCtrl.State.Start)
		{
		}
		else if (mouseCtrl.Swipe == MouseCtrl.State.Keep)
        {
            // Swiping moves the unit only while it is not attacking, or during gatling fire.
            if((int)actionCtrl.getAttackState() == (int)PlayerActionCtrl.AttackState.None || actionCtrl.isExecuteGatling())
            {
                Vector3 dir = calcMoveDirection(mouseCtrl.getSwipeVector());

                float pow = 0;

                if (!mouseCtrl.isInputHidSwipe())
                {
                    // Higher sensitivity shrinks the swipe needed for full force: 0.5 gives scale
                    // 1 and 0.375, 0.9 gives scale 0.2 and 0.075, and 1.0 is floored at scale 0.1.
                    float swSense = Singleton<Config.OptionParameters>.Instance.SwipeSensitivity.Value;
                    float scale = Mathf.Max(((1.0f - swSense) * 2.0f), 0.1f);

                    float swMax = moveSwipeMax_ * (scale);

                    pow = mouseCtrl.getSwipeRatioLowerCut(moveSwipeMin_, swMax, moveForceLower_, moveForceHigher_);
                }
                else
                {
                    /// HIDスワイプ入力の場合は上限を固定する。
                    if (BattleUI.BattleInput.reverseAssistButton_g)
                    {
                        pow = mouseCtrl.getSwipeRatioLowerCut(moveSwipeMin_, 0.9f, moveForceLower_,
                            BattleUI.BattleInput.Instance.getKey(BattleUI.BattleInput.ButtonType.Assist) ? moveForceHigher_ : 0.95f);
                    }
                    else
                    {
                        pow = mouseCtrl.getSwipeRatioLowerCut(moveSwipeMin_, 0.9f, moveForceLower_,
                            !BattleUI.BattleInput.Instance.getKey(BattleUI.BattleInput.ButtonType.Assist) ? moveForceHigher_ : 0.95f);
                    }
                }

                // A force of zero means the swipe is below the minimum, so movement stops instead
                // of crawling.
                if (0.0f < pow)
                {
                    moveCtrl.requestMove(dir, pow);
                }
                else
                {
                    moveCtrl.finishMove();
                }

                lastSwipeVector_ = mouseCtrl.getSwipeVector();
            }
        }
		else if (mouseCtrl.Swipe == MouseCtrl.State.End)
		{
			// A dash keeps going after the swipe ends; plain movement stops.
			if (!moveCtrl.isDash)
			{
				moveCtrl.finishMove();
			}
		}
		else if (mouseCtrl.Swipe == MouseCtrl.State.None)
		{
			// With no swipe, a dash keeps following the last swipe until its force runs out.
			if (moveCtrl.isDash)
			{
				if (0.0f < moveCtrl.getMoveForce())
				{
					Vector3 dir = calcMoveDirectionLast(lastSwipeVector_);
					moveCtrl.requestMoveDirection(dir);
				}
				else
				{
					moveCtrl.finishMove();
				}
			}
			else
			{
				moveCtrl.finishMove();
			}
		}
	}

	/// <summary>
	/// A stopped unit blends from zero, so with the default ratio of 1 the result is the
	/// camera-relative swipe direction.
	/// </summary>
	private Vector3 calcMoveDirection(Vector3 swipeVector)
	{
		UnitMoveCtrl moveCtrl = parentUnit_.MoveCtrl;
		Vector3 currDir = moveCtrl.getMoveDirection();
		if (moveCtrl.getMoveForce() <= 0.0f) { currDir = Vector3.zero; }

		Vector3 dir = Vector3.Lerp(
			currDir,
			BattleCameraCtrl.Instance.convertDirection(swipeVector, parentUnit_.transform.up),
			moveDirBlendRatio_);

		return dir;
	}

	/// <summary>
	/// Unlike calcMoveDirection, the current direction is kept even at zero force.
	/// </summary>
	private Vector3 calcMoveDirectionLast(Vector3 lastVector)
	{
		UnitMoveCtrl moveCtrl = parentUnit_.MoveCtrl;
		Vector3 currDir = moveCtrl.getMoveDirection();

		Vector3 dir = Vector3.Lerp(
			currDir,
			BattleCameraCtrl.Instance.convertDirection(lastVector, parentUnit_.transform.up),
			moveDirBlendRatio_);

		return dir;
	}

	private void requestMoveDash(Vector3 swipeVector)
	{
		UnitMoveCtrl moveCtrl = parentUnit_.MoveCtrl;
		Vector3 dir = calcMoveDirection(swipeVector);

		float pow = 1.0f;

		moveCtrl.requestMove(dir, pow);

		lastSwipeVector_ = swipeVector;
	}

	/// <summary>
	/// Tap handling: counts down a pending delayed attack, handles taps without a target, runs the
	/// charge states, then filters plain taps before attacking.
	/// </summary>
	private void inputAction()
	{
		MouseCtrl mouseCtrl = parentUnit_.getActiveMouseCtrl();
		UnitMoveCtrl moveCtrl = parentUnit_.MoveCtrl;
		PlayerActionCtrl actionCtrl = parentUnit_.ActionCtrl;
		UnitChargeCtrl chargeCtrl = parentUnit_.ChargeCtrl;
		UnitLockCtrl lockCtrl = parentUnit_.LockCtrl;

		// This countdown is what releases delayedInputAttack, so the delayed attack waits whenever
		// this method is not reached.
		if (0.0f < delayedAttackSec_)
		{
			delayedAttackSec_ -= Common.AppTime.DeltaTime;
			return;
		}

		// Without a target a released tap only clears any charge and, in assist mode, tries to
		// lock a side target.
		if (null == lockCtrl.getLockTarget())
		{
			if (mouseCtrl.Tap == MouseCtrl.State.End)
			{
				chargeCtrl.chargeRelease();
				if (AssistTargetLock)
				{
					assistTargetLock();
				}
			}

			return;
		}
		//チャージショット
		if (mouseCtrl.Tap == MouseCtrl.State.Start)
		{
		}
		else if (mouseCtrl.Tap == MouseCtrl.State.Keep)
		{
			///リミット解除による種別変更後にもチャージショットが発動するので、ここでタイプチェックする
			if (null != chargeCtrl && actionCtrl.isShootMode())
			{
				chargeCtrl.chargeStart(mouseCtrl.getTapTime());
			}
		}
		else if (mouseCtrl.Tap == MouseCtrl.State.End)
		{
			// A completed charge moves into keep on release; releasing in keep fires, as a combat
			// attack or a charge shot, unless a UI button or UI touch holds it.
			UnitChargeCtrl.ChargeState state = chargeCtrl.getChargeState();
			if (state == UnitChargeCtrl.ChargeState.Complete)
			{
				chargeCtrl.requestChargeKeep();
				return;
			}
			else if (state == UnitChargeCtrl.ChargeState.Keep)
			{
				if (null != BattleUI.BattleUICtrl.Instance
					&& !BattleUI.BattleUICtrl.Instance.ButtonCtrl.isHoldedAnyButton()
					&& !mouseCtrl.isTouchUI())
				{
					chargeCtrl.requestChargeRelease();
					if (actionCtrl.isCombatMode())
					{
						actionCtrl.attack(false);
					}
					else
					{
						actionCtrl.shot(
							ShotDefine.CommandType.Charge,
							false,
							chargeCtrl.isChargeJust());
					}
				}

				return;
			}

			//チャージ外タップ
			chargeCtrl.requestChargeReset();

			if (mouseCtrl.Swipe == MouseCtrl.State.End)
			{
				// A release that ends a swipe long enough to move counts as movement, not a tap.
				if (0.0f < mouseCtrl.getSwipeRatio(moveSwipeMin_, moveSwipeMax_)) { return; }
			}

			if (mouseCtrl.isTouchUI()) { return; }

			// During a step a tap attacks only with non-manual combat control, a cancellable step
			// and a target in attack range.
			if (moveCtrl.isStep)
			{
				if (actionCtrl.getCombatCtrlType() == PlayerActionCtrl.CombatCtrlType.Manual)
				{
					return;
				}

				if (!moveCtrl.isEnableCancelStep()) { return; }

				if (!actionCtrl.getAttackCtrl().getCurrentAttackBase().isAttackRange()) { return; }
			}

            inputAttack();
		}
	}

    /// <summary>
    /// Combat mode attacks; shoot mode fires only when no charge is active, choosing the dash shot
    /// from the stronger axis of the last swipe, or a standing shot.
    /// </summary>
    private void inputAttack()
    {
        UnitMoveCtrl moveCtrl = parentUnit_.MoveCtrl;
        PlayerActionCtrl actionCtrl = parentUnit_.ActionCtrl;

		if (actionCtrl.isCombatMode())
		{
			actionCtrl.attack(false);
		}
		else if(UnitChargeCtrl.ChargeState.None == parentUnit_.ChargeCtrl.getChargeState())
		{
			if (moveCtrl.isDash)
			{
				Vector3 dir = lastSwipeVector_;
                if (Mathf.Abs(dir.y) < Mathf.Abs(dir.x))
				{
					if(0.0f < dir.x)
					{
						actionCtrl.shot(ShotDefine.CommandType.Right, false, false);
					}
					else
					{
						actionCtrl.shot(ShotDefine.CommandType.Left, false, false);
					}
				}
				else
				{
					if(0.0f < dir.y)
					{
						actionCtrl.shot(ShotDefine.CommandType.Forward, false, false);
					}
					else
					{
						actionCtrl.shot(ShotDefine.CommandType.Backward, false, false);
					}
				}
			}
			else
			{
				actionCtrl.shot(ShotDefine.CommandType.Stand1, false, false);
			}
		}
	}

	/// <summary>
	/// The touch half of the screen picks the search order: left tries Left, Back, Right; right
	/// tries Right, Back, Left; the first side that finds a target stops the search.
	/// </summary>
	private void assistTargetLock()
	{
		BattleUI.BattleUICtrl battleUiCtrl = BattleUI.BattleUICtrl.Instance;

		if (parentUnit_.getActiveMouseCtrl().getCurrentPositionFromCenterRatio().x < 0.0f) // 左スワイプ
		{
			BattleUI.UITargetArrows.Zone[] arrows = new BattleUI.UITargetArrows.Zone[]
			{
				BattleUI.UITargetArrows.Zone.Left,
				BattleUI.UITargetArrows.Zone.Back,
				BattleUI.UITargetArrows.Zone.Right,
			};
			foreach (BattleUI.UITargetArrows.Zone arrow in arrows)
			{
				if (battleUiCtrl.lookSideTarget(arrow)) { return; }
			}
		}
		else // 右スワイプ
		{
			BattleUI.UITargetArrows.Zone[] arrows = new BattleUI.UITargetArrows.Zone[]
			{
				BattleUI.UITargetArrows.Zone.Right,
				BattleUI.UITargetArrows.Zone.Back,
				BattleUI.UITargetArrows.Zone.Left,
			};
			foreach (BattleUI.UITargetArrows.Zone arrow in arrows)
			{
				if (battleUiCtrl.lookSideTarget(arrow)) { return; }
			}
		}
	}

	/// <summary>
	/// Only a living unit with a new target changes lock, then starts the short delayed attack.
	/// </summary>
	public void changeTarget(TargetBase target, bool checkOption = false)
	{
		UnitLockCtrl lockCtrl = parentUnit_.LockCtrl;
		if (parentUnit_.isAlive && lockCtrl.getLockTarget() != target)
		{
			lockCtrl.setLockTarget(target, false);

			StartCoroutine(delayedInputAttack(delayedAttackSecMax_));
		}
	}

	/// <summary>
	/// delayedAttackSec_ is counted down by inputAction, not here; once it runs out the attack
	/// fires only if a lock target still exists.
	/// </summary>
	private IEnumerator delayedInputAttack(float delay)
	{
		delayedAttackSec_ = delay;
		while (0 < delayedAttackSec_)
		{
			yield return null;
		}

		UnitLockCtrl lockCtrl = parentUnit_.LockCtrl;
		if (null != lockCtrl.getLockTarget())
		{
			inputAttack();
		}
	}

	private Vector3 getSwipeVector()
	{
		return parentUnit_.getActiveMouseCtrl().getSwipeVector();
	}

	private Vector3 getSwipeVectorNonScale()
	{
		return parentUnit_.getActiveMouseCtrl().getSwipeVectorNonScale();
	}

	public void setLastSwipeVector(Vector3 dir)
	{
		lastSwipeVector_ = dir;
	}

	/// <summary>
	/// Enabling gives back input only to plain players, and lock search to anyone not benched or
	/// supporting; disabling turns off input, search and lock for all and clears the target.
	/// </summary>
	public void setEnableInput(bool enable)
	{
		if (enable)
		{
			if (!reserve_ && !supporter_ && !receiver_)
			{
				isInput = true;
			}

			if (!reserve_ && !supporter_)
			{
				UnitLockCtrl lockCtrl = parentUnit_.LockCtrl;
				if (null != lockCtrl)
				{
					lockCtrl.EnableSearch = true;
					lockCtrl.EnableLock = true;
					lockCtrl.reset();
				}
			}
		}
		else
		{
			isInput = false;

			UnitLockCtrl lockCtrl = parentUnit_.LockCtrl;
			if (null != lockCtrl)
			{
				lockCtrl.EnableSearch = false;
				lockCtrl.EnableLock = false;
				lockCtrl.reset();
			}
		}
	}

	/// <summary>
	/// Input returns only for plain players; the role chooses damage and death (receivers skip
	/// damage, supporters skip both), then every sub-controller is re-enabled.
	/// </summary>
	public void enableCtrl(bool isPause = false, bool charaChange = false)
	{
		if (!reserve_ && !supporter_ && !receiver_)
		{
			isInput = true;
		}

		if (null != parentUnit_)
		{
			if (receiver_)
			{
				parentUnit_.EnableBulletDamage = false;
				parentUnit_.EnableDead = true;
				parentUnit_.EnableLock = true;
			}
			else if (escortclient_)
			{
				parentUnit_.EnableBulletDamage = true;
				parentUnit_.EnableDead = true;
				parentUnit_.EnableLock = true;
			}
			else if (supporter_)
			{
				parentUnit_.EnableBulletDamage = false;

				parentUnit_.EnableDead = false;
				parentUnit_.EnableLock = true;
			}
			else
			{
				parentUnit_.EnableBulletDamage = true;
				parentUnit_.EnableDead = true;
				parentUnit_.EnableLock = true;
			}

			if (null != parentUnit_.LockCtrl)
			{
				parentUnit_.LockCtrl.EnableLock = true;
				parentUnit_.LockCtrl.EnableSearch = true;

				// On a character swap the lock controller moves its target to the new player.
				if (charaChange)
				{
					parentUnit_.LockCtrl.changePlayerTarget();
				}
			}

			if (null != parentUnit_.LookAtCtrl)
			{
				parentUnit_.LookAtCtrl.EnableLookAt = true;
			}

			if (null != parentUnit_.ActionCtrl)
			{
				parentUnit_.ActionCtrl.EnableFire = true;
			}

			if (null != parentUnit_.MoveCtrl)
			{
				parentUnit_.MoveCtrl.EnableMove = true;
				parentUnit_.MoveCtrl.CheckMoveLimit = true;
			}

			if (null != parentUnit_.ChargeCtrl)
			{
				parentUnit_.ChargeCtrl.EnableCharge = true;
			}

			if (null != parentUnit_.SkillCtrl)
			{
				parentUnit_.SkillCtrl.EnableUpdate = true;
			}

			if (null != parentUnit_.AvatarCtrl)
			{
				parentUnit_.AvatarCtrl.EnableUpdate = true;
			}

			if (null != parentUnit_.BadStatusCtrl)
			{
				parentUnit_.BadStatusCtrl.EnableUpdate = true;
			}

			// Supporters and debug-automatic units hand control to the AI logic.
			if (supporter_)
			{
				isEnableAIRegulation_ = true;
			}

			if (debugAutomatic)
			{
				isEnableAIRegulation_ = true;
			}
		}
	}

	/// <summary>
	/// Turns off damage, death, lock and input; a pause keeps action and move state, and a swap
	/// keeps the lock target, skill updates and bad-status updates.
	/// </summary>
	public void disableCtrl(bool isCharaChange = false, bool isPause = false)
	{
		isInput = false;

		if (null != parentUnit_)
		{
			parentUnit_.EnableBulletDamage = false;
			parentUnit_.EnableDead = false;
			parentUnit_.EnableLock = false;

			if (null != parentUnit_.LockCtrl)
			{
				parentUnit_.LockCtrl.EnableLock = false;
				parentUnit_.LockCtrl.EnableSearch = false;
				if (!isCharaChange && !isPause)
				{
					parentUnit_.LockCtrl.reset();
				}
			}

			if (null != parentUnit_.LookAtCtrl)
			{
				parentUnit_.LookAtCtrl.EnableLookAt = false;
			}

			if (null != parentUnit_.ActionCtrl)
			{
				if (!isPause)
				{
					parentUnit_.ActionCtrl.reset(false);
					parentUnit_.ActionCtrl.EnableFire = false;
				}
			}

			if (null != parentUnit_.MoveCtrl)
			{
				if (!isPause)
				{
					parentUnit_.MoveCtrl.finishMove();
					parentUnit_.MoveCtrl.resetEventMove();
				}
				parentUnit_.MoveCtrl.CheckMoveLimit = false;
				parentUnit_.MoveCtrl.resetEffect();
			}

			if (null != parentUnit_.ChargeCtrl)
			{
				parentUnit_.ChargeCtrl.EnableCharge = false;
			}

			if (null != parentUnit_.SkillCtrl)
			{
				if(!isCharaChange) parentUnit_.SkillCtrl.EnableUpdate = false;
			}

			if (null != parentUnit_.AvatarCtrl)
			{
				parentUnit_.AvatarCtrl.EnableUpdate = false;
			}

			if (null != parentUnit_.BadStatusCtrl)
			{
				if(!isCharaChange) parentUnit_.BadStatusCtrl.EnableUpdate = false;
			}

			if (supporter_)
			{
				isEnableAIRegulation_ = false;
			}

			if (debugAutomatic)
			{
				isEnableAIRegulation_ = false;
			}
		}
	}

	/// <summary>
	/// Called when an area is cleared: stops skill effects unless the slow effect runs, ends area
	/// visuals, bad statuses, support and move effects.
	/// </summary>
	public void onClearArea()
	{
		if (null == parentUnit_) // レシーバーでIDが無い場合が存在する。
		{
			return;
		}

		if (null != parentUnit_.SkillCtrl && false == Battle.Instance.AreaMan.IsExecSlowEffect)
		{
			parentUnit_.SkillCtrl.breakEffect();
			parentUnit_.SkillCtrl.VisualEffector.IsEnableUpdate = false;
		}

		if(parentUnit_.AvatarCtrl.VisualCtrl != null)
		{
			parentUnit_.AvatarCtrl.VisualCtrl.abortTry(UnitCtrl.UnitVisualEffectBase.CancelTiming.AreaTrans);
		}

		if (null != parentUnit_.BadStatusCtrl)
		{
			parentUnit_.BadStatusCtrl.reset();
		}
		parentUnit_.MainCtrl?.getSupportCtrl()?.abort(true);
		parentUnit_.MoveCtrl?.resetEffect();
	}


	/// <summary>
	/// Drops every invincibility request: the count is zeroed, then a disable call refreshes
	/// collider and shine, and the collider timer is ended.
	/// </summary>
	public void onFinishAreaEnd()
	{
		if (null == parentUnit_)
		{
			return;
		}

		if (null != parentUnit_.SkillCtrl)
		{
			parentUnit_.SkillCtrl.breakEffect();
			parentUnit_.SkillCtrl.VisualEffector.IsEnableUpdate = false;
		}

		if(parentUnit_.AvatarCtrl.VisualCtrl != null)
		{
			parentUnit_.AvatarCtrl.VisualCtrl.abortTry(UnitCtrl.UnitVisualEffectBase.CancelTiming.AreaTrans);
		}

		invincibleCount_ = 0;
		setEnableInvincibleCount(false);

		resetTimerBodyCollider();
    }

    /// <summary>
    /// Resets shot extensions, skills and the avatar's option parts for a continue without touching
    /// HP or stamina.
    /// </summary>
    public void resetGameContinue()
	{
		parentUnit_.ActionCtrl.getShotCtrl().setupShotExtensionParam(parentUnit_, false);
		parentUnit_.SkillCtrl?.onContinueReset();
		if (null != parentUnit_.AvatarCtrl)
		{
			parentUnit_.AvatarCtrl.IsResetOptionPartsNextUpdate = true;
		}
         
    }

	/// <summary>
	/// Full retry reset: stamina, bad statuses, skills, shots and visuals, then HP is restored or
	/// the unit resurrected, timers and support cleared, and the collider and armor effects updated
	/// at once.
	/// </summary>
	public void resetGameRetry()
	{
		if (null != parentUnit_)
		{
			resetStamina();

			if (null != parentUnit_.BadStatusCtrl)
			{
				parentUnit_.BadStatusCtrl.reset();
				parentUnit_.BadStatusCtrl.resetActivateThreshold();
			}

			parentUnit_.SkillCtrl?.onRetryReset();

			parentUnit_.ActionCtrl.getShotCtrl().setupShotExtensionParam(parentUnit_, false);

			if (null != parentUnit_.AvatarCtrl)
			{
				parentUnit_.AvatarCtrl.IsResetOptionPartsNextUpdate = true;

				parentUnit_.AvatarCtrl.VisualCtrl.abort();
				parentUnit_.AvatarCtrl.VisualCtrl?.activateTry(UnitCtrl.UnitVisualEffectBase.CheckTiming.Battle);
			}

			if (parentUnit_.isAlive)
			{
				parentUnit_.recoverHitPoint();
			}
			else
			{
				parentUnit_.resurrection();
			}

			resetAddDamageAbsorb();

			charaChangeAuthSec_ = 0f;
			charaChangeWaitSec_ = 0f;

			if (supporter_ && supportCtrl_ != null) supportCtrl_.forceAbort();

			IsExecResurrect = false;

			parentUnit_.MoveCtrl?.resetEffect();

			// Ends the collider timer before the two updates so collider and armor visuals match
			// the reset state in this frame.
			resetTimerBodyCollider();

			updateSuperArmor();
			updateBodyCollider();

			parentUnit_.resetBattleCount();
		}
	}

	/// <summary>
	/// Area change heals by ratio with a floor, refills stamina, clears statuses and skill effects,
	/// and online revives dead receivers and plain players; supporters and reserves stay dead.
	/// </summary>
	public void resetAreaChange()
	{
		if (null != parentUnit_)
		{
			recoverHpAreaChange(areaChangeRecoverHpRatio_, areaChangeRecoverHpRatioFloor_);
			resetStamina();

			if (null != parentUnit_.BadStatusCtrl)
			{
				parentUnit_.BadStatusCtrl.reset();
			}

			if (null != parentUnit_.SkillCtrl)
			{
				parentUnit_.SkillCtrl.breakEffect();
				parentUnit_.SkillCtrl.VisualEffector.IsEnableUpdate = true;
			}

			if(parentUnit_.AvatarCtrl.VisualCtrl != null)
			{
				parentUnit_.AvatarCtrl.VisualCtrl.abortTry(UnitCtrl.UnitVisualEffectBase.CancelTiming.AreaTrans);
			}

			if (Battle.Instance.IsOnlineMode && parentUnit_.isAlive == false)
			{
				if (receiver_)
				{
					parentUnit_.resurrection();
				}

				if (!reserve_ && !supporter_ && !receiver_)
				{
					parentUnit_.resurrection();
				}
			}

			parentUnit_.refreshHitPointBar();

			charaChangeAuthSec_ = 0f;
			charaChangeWaitSec_ = 0f;

			IsExecResurrect = false;

			parentUnit_.MoveCtrl?.resetEffect();
		}
	}

	/// <summary>
	/// Only living units heal; if HP is still at or below the floor, for example 0.15 with a 0.2
	/// floor, it is raised to the floor.
	/// </summary>
	private void recoverHpAreaChange(float ratio, float lowerRatio)
	{
		if (null != parentUnit_)
		{
			if (parentUnit_.isAlive)
			{
				parentUnit_.recoverHitPoint(ratio);
				if (parentUnit_.getHitPointRatio() <= lowerRatio)
				{
					parentUnit_.resetHitPoint(lowerRatio);
				}
				parentUnit_.refreshHitPointBar();
			}
		}
	}

	/// <summary>
	/// Sets up by role: receivers do nothing, supporters get a support controller and AI logic with
	/// input off, reserves go to the bench, and a plain player becomes the current player and
	/// camera owner.
	/// </summary>
	public void startupSetting()
	{
		if (receiver_)
		{
		}
		else if (supporter_)
		{
			UnitManager manager = UnitManager.Instance;
			BattleDefines defines = Battle.Instance.Defines;
			if (null != manager && defines != null)
			{
				supportCtrl_ = new UnitSupportCtrl();
				// Defines are truncated to whole numbers, so 2.5 becomes 2.
				supportCtrl_.setup(parentUnit_, aiTime_,
				(int) defines.getValue("supportCoolSec"),
				(int) defines.getValue("supportCoolAddRatio"),
				(int) defines.getValue("supportLimitCount"),
				aiPos_);
			}

			debugLogic = aiType_;

			// The logic pair is built when the callback runs; until then update has no AI to step.
			UnitManager.Instance.getLogicPerson(aiType_, delegate(LogicPerson person)
			{
				setLogic(person);

			}, null);

			isInput = false;
		}
		else if (reserve_)
		{
			setReserve(true);
		}
		else
		{
			UnitManager.Instance.setCurrentPlayer(parentUnit_);

			BattleCameraCtrl.Instance.setOwner(transform);
			BattleCameraSwitcher.Instance.setLiveCameraOwner(parentUnit_);
		}
	}

	/// <summary>
	/// Brings a benched unit in: stamina refilled and components enabled, and with a previous unit
	/// it takes over its pose, target and look-at, then starts both swap timers with control off.
	/// </summary>
	public void setFront(UnitBase prevUnit, bool isImmediate = false)
	{
		reserve_ = false;

		resetStamina();

		setEnableUnitComponents(true);

		if (null != prevUnit)
		{
			parentUnit_.MoveCtrl.finishMove();
			parentUnit_.MoveCtrl.resetMove();
			parentUnit_.MoveCtrl.resetEventMove();

			parentUnit_.AvatarCtrl.setActiveAvatarObj(true);
			parentUnit_.AvatarCtrl.requestAnimDirect("b17");

			parentUnit_.LockCtrl.copyTarget(prevUnit.LockCtrl);
			parentUnit_.LookAtCtrl.setLookAt(prevUnit.LookAtCtrl.getLookAt());
			parentUnit_.SkillCtrl.onReservePlayerEnter();

			parentUnit_.BadStatusCtrl.onReserveUnitEnter();

			transform.position = prevUnit.transform.position;
			transform.rotation = prevUnit.transform.rotation;
			transform.forward = prevUnit.transform.forward;

			// Unless the swap is immediate, the appear effect plays and the unit is briefly
			// untouchable.
			if(isImmediate == false)
            {
				playAppearEffect();
				setDisableBodyCollider(charaChangeInvTime_);
            }
		}

        charaChangeAuthSec_ = charaChangeAuthSecMax_;
        charaChangeWaitSec_ = charaChangeWaitSecMax_;

		// Disabled as a swap so the copied lock target survives; completeSetFront re-enables
		// control when the wait ends.
		disableCtrl(true, false);
	}

	public void playExitEffect()
	{
		EffectManager.Instance.playOneShot("eff1_1022_01", null, parentUnit_.getCenter(), Quaternion.identity, Vector3.one * 2f);
	}

	public void playAppearEffect()
	{
		StartCoroutine(execPlayAppearEffect());
	}

	/// <summary>
	/// Plays one frame later at the unit's center at that time.
	/// </summary>
	private IEnumerator execPlayAppearEffect()
	{
		yield return null;

		EffectManager.Instance.playOneShot("eff1_1022_01", null, parentUnit_.getCenter(), Quaternion.identity, Vector3.one * 2f);
	}

	/// <summary>
	/// Control returns only if the battle is still running when the swap wait ends.
	/// </summary>
	private void completeSetFront()
	{
		if (Battle.Instance.IsinBattle)
		{
			enableCtrl(false, true);
		}
	}

	/// <summary>
	/// Benches the unit: disables this component and its sub-controllers, hides the avatar, clears
	/// the barrier and ends the collider timer; the exit effect plays unless immediate.
	/// </summary>
	public void setReserve(bool isImmediate = false)
	{
		reserve_ = true;
		parentUnit_.BadStatusCtrl.onCurrentUnitReserve();

		parentUnit_.MainCtrl.enabled = false;

		parentUnit_.LockCtrl.enabled = false;
		parentUnit_.LookAtCtrl.enabled = false;
		parentUnit_.ActionCtrl.enabled = false;
		parentUnit_.ChargeCtrl.enabled = false;
        parentUnit_.MoveCtrl.enabled = false;
        parentUnit_.AvatarCtrl.enabled = false;

		if (isImmediate == false)
		{
			playExitEffect();
		}

		if (null != parentUnit_.AvatarCtrl)
		{
			parentUnit_.AvatarCtrl.setActiveAvatarObj(false);
		}

		onBarrier(0.0f);

		resetTimerBodyCollider();
	}

	/// <summary>
	/// A 999 s wait keeps input blocked while the leaving unit exits; setFront or a reset later
	/// overwrites the timer.
	/// </summary>
	public void readySetReserve()
	{
		if (debugAutomatic && !Supporter)
		{
			debugAutomatic = false;
		}
		charaChangeWaitSec_ = 999f;

		parentUnit_.SkillCtrl.onCurrentPlayerExit();
        parentUnit_.AvatarCtrl.requestAnim("b36");
		parentUnit_.MoveCtrl.resetMove();
        disableCtrl(true, false);
	}

	/// <summary>
	/// Enables or disables this component and all sibling controllers together.
	/// </summary>
	private void setEnableUnitComponents(bool enable)
	{
		parentUnit_.MainCtrl.enabled = enable;

		parentUnit_.LockCtrl.enabled = enable;
		parentUnit_.LookAtCtrl.enabled = enable;
		parentUnit_.ActionCtrl.enabled = enable;
		parentUnit_.ChargeCtrl.enabled = enable;
		parentUnit_.MoveCtrl.enabled = enable;
		parentUnit_.SkillCtrl.enabled = enable;
		parentUnit_.AvatarCtrl.enabled = enable;
		parentUnit_.BadStatusCtrl.enabled = enable;
	}

	public void enableAIRegulation(bool enable)
	{
		isEnableAIRegulation_ = enable;
	}

	public bool IsEnableAIRegulation
	{
		get { return isEnableAIRegulation_; }
	}

	/// <summary>
	/// Runs only after IsBuffParamDirty is set; recomputes stamina timing from base values and
	/// floors refill time at 0.0001 so updateStamina never divides by zero.
	/// </summary>
	protected void updateBuffParams()
	{
		if (IsBuffParamDirty)
		{
			IsBuffParamDirty = false;

			UnitCtrl.Skill.SkillBuffParams buff = parentUnit_.getBattleParam().buffParams;
			staminaRecoverSec_ = UnitCtrl.Skill.SkillDetail.calcTotalPercentAdding(staminaBaseRecoverSec_, buff.weightParams?.weightDivisionStaminaRecoverSecPct ?? 0f, 0f);
			staminaRecoverSec_ = (0f < staminaRecoverSec_) ? staminaRecoverSec_ : 0.0001f;

			staminaRecoverWait_ = UnitCtrl.Skill.SkillDetail.calcTotalPercentAdding(staminaBaseRecoverWait_, buff.weightParams?.weightDivisionStaminaRecoverWaitPct ?? 0f, 0f);
		}
	}

	public void onEffectLoadedSetup()
	{
		if (CircleEff == null) { return; }

		CircleEff.effectLoadedSetup(parentUnit_);
	}

	/// <summary>
	/// Maps a few known ids to palette colors for the SP combo; every other id gets gray.
	/// </summary>
	private void setupFromActressId(uint actressId)
	{
		actressId_ = actressId;

		if (actressId == 3904512397u) // 御坂美琴
		{
			spComboColor_ = BattleColorPallet.spComboColor3_g;
		}
		else if (actressId == 1495703880u) // 白井黒子
		{
			spComboColor_ = BattleColorPallet.spComboColor1_g;
		}
		else if (actressId == 2937740125u) // 婚后光子
		{
			spComboColor_ = BattleColorPallet.spComboColor2_g;
		}
		else if (actressId == 3587835965u) // 食蜂操祈
		{
			spComboColor_ = BattleColorPallet.spComboColor4_g;
		}
		else if (actressId == 2445684280u) // 布束砥信
		{
			spComboColor_ = BattleColorPallet.spComboColor5_g;
		}
		else if (actressId == 2775744646u) // ランダム
		{
			spComboColor_ = Color.gray;
		}
		else
		{
			spComboColor_ = Color.gray;
		}
	}

	/// <summary>
	/// Calls are compiled in only when DEBUG_BUILD is defined; auto mode hands control to AI, and
	/// leaving it gives input back and drops a debug-created logic pair.
	/// </summary>
	[Conditional("DEBUG_BUILD")]
	private void debugUpdateLogic()
	{
		if (debugAutomatic)
		{
			isEnableAIRegulation_ = true;
			isInput = false;
			if (logicCtrl_ == null)
			{
				debugLogicCreated_ = true;
			}
		}
		else
		{
			if (debugLogicCreated_)
			{
				isEnableAIRegulation_ = false;
				isInput = true;
				if (logicCtrl_ != null)
				{
					logicCtrl_ = null;
					actionCtrl_ = null;
					debugLogicCreated_ = false;
				}
			}
		}
	}

	/// <summary>
	/// Loads the named logic and builds the AI pair when the callback runs; calls exist only with
	/// DEBUG_BUILD defined.
	/// </summary>
	[Conditional("DEBUG_BUILD")]
	public void debugSetLogic(string logicName)
	{
		debugLogic = logicName;
		UnitManager.Instance.getLogicPerson(debugLogic, delegate(LogicPerson person)
		{
			setLogic(person);
		}, null);
	}

	[Conditional("UNITY_EDITOR")]
	private void debugLogicReloadIfNeeded()
	{

	}
}
