/*
 * Runs one unit's attack commands as a per-frame state machine. A command id is requested first,
 * then Update moves it to the current command and steps the state through Dash, Attack and Finish
 * using transitTime; from Finish it chains to the next queued command or returns to None. Combo
 * patterns and attack events, loaded in setup, give each command its motion, its timing windows
 * (just attack, just step, counter, extra skill) and the events that fire as the animation time
 * passes their timing. Subclasses fill in dashing, ending an attack and accepting requests through
 * the virtual hooks. setup must run before Update, because nearly every method dereferences
 * parentUnit_, comboPatterns or attackEvents.
 */
using Common;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using UnitCtrl.Skill;

public class AttackBase
{
	/// <summary>
	/// Bit flags packed into a ushort. check is true when any bit of attackFlag is set in flagBits;
	/// for example 0x3 checked against JustAttack (0x2) gives 0x2, so it is true.
	/// </summary>
	public sealed class AttackFlag
	{
		public static ushort CancelAttack = 0x1;
		public static ushort JustAttack = 0x2;
		public static ushort CounterAttack = 0x4;

		public static bool check(ushort flagBits, ushort attackFlag)
		{
			return 0 != (flagBits & attackFlag);
		}
	}

	/// <summary>
	/// Holds the 3-second timer that clears isRequestFinishAttackCommond_. Assigning a new
	/// disposable or null disposes the previous timer, so at most one timer is pending at a time.
	/// </summary>
	protected SerialDisposable finishAttackCommondTimer_ = new SerialDisposable();

	protected UnitBase parentUnit_;
	/// <summary>
	/// None means idle, and isAttack tests exactly that. Update dispatches on this value once per
	/// frame.
	/// </summary>
	public State state = State.None;
	protected State prevFrameState_;
	/// <summary>
	/// transitTime counts seconds in the current state. changeState resets it to zero and Update
	/// clamps it to transitMax_. Dash, Attack and Finish each end once transitTime reaches their
	/// limit. With transitLimitFinish_ at its default of zero, Finish resolves on its first Update.
	/// </summary>
	private float transitMax_ = 100.0f;
	private float transitLimitDash_ = 100.0f;
	private float transitLimitAttack_ = 100.0f;
	private float transitLimitFinish_;
	public float transitTime;

	/// <summary>
	/// Zero means no command on both ids. currentCommandId is the combo pattern index that every
	/// pattern lookup in this class uses.
	/// </summary>
	public int currentCommandId = 0;
	protected int prevCommandId_;
	public int requestCommandId = 0;
	/// <summary>
	/// Pending flags that come with a requested command. applyRequestCommandId copies them into the
	/// active flags when the request is promoted.
	/// </summary>
	protected bool requestCancelAttack_ = false;
	protected bool isCancelAttack_ = false;
	protected int cancelAttackCount_;
	protected bool justAttackRequest_ = false;
	protected bool justAttack_ = false;
	/// <summary>
	/// useJustAttackFirst_ is set when the current pattern lists three or more justAttack values.
	/// In that mode, the first checkJustAttack call stores its result in justAttackFirst_, and
	/// isCheckJustAttackFirst_ records that the first check has run.
	/// </summary>
	protected bool useJustAttackFirst_ = false;
	protected bool isCheckJustAttackFirst_ = false;
	protected bool justAttackFirst_ = false;
	protected bool isRequestFinishAttackCommond_ = false;
	/// <summary>
	/// Caches node transforms by name. attackEventLoadEffect fills it, and the effect and bullet
	/// events use it to find spawn points.
	/// </summary>
	protected Util.NodeCache nodeCache_ = new Util.NodeCache("root");
	public AttackDefine.AttackType attackType = AttackDefine.AttackType.None;
	public AttackEvents attackEvents;
	public ComboPatterns comboPatterns;

	/// <summary>
	/// Refreshed from the lock controller on every idle frame. calcTargetDist measures to this
	/// point and subtracts targetRadius_.
	/// </summary>
	protected Vector3 targetPosition_ = Vector3.zero;
	protected Vector3 dashStartPosition_ = Vector3.zero;

	protected float targetRadius_ = 0.0f;
	protected float movedDistance_ = 0.0f;
	protected Vector3 moveDirection_ = Vector3.zero;

	/// <summary>
	/// A motion queued by changeMotion. It is played at the end of Update and then cleared; when
	/// requestMotionDash_ is true it plays at speed zero.
	/// </summary>
	protected string requestMotionId_ = string.Empty;
	protected bool requestMotionDash_ = false;
	/// <summary>
	/// The system skill that is active during the current pattern's skill window. skillUid_ is the
	/// handle used to remove it, and zero means none is held.
	/// </summary>
	protected string skillId_ = string.Empty;
	protected uint skillUid_ = 0;
	/// <summary>
	/// useKnockBackAbortDash_ comes from the battle defines. isKnockBack_ is set when a knockback
	/// force is seen during dash or attack, and it is cleared on entering Dash.
	/// </summary>
	protected bool useKnockBackAbortDash_ = false;
	protected bool isKnockBack_ = false;

	/// <summary>
	/// フレーム毎バッファを持たないエフェクトを再生したかのマーク
	/// </summary>
	protected Dictionary<uint, byte> syncPersonalDic_ = new Dictionary<uint, byte>();

	/// <summary>
	/// Set by a Move event. updateWrapMove then pushes the unit along wrapMoveVector_, rotated by
	/// the unit, at wrapMoveForce_ per second until wrapMoveTime_ reaches wrapMoveTimeMax_.
	/// </summary>
	private bool isWrapMove_ = false;
	private float wrapMoveTimeMax_ = 0.0f;
	private float wrapMoveTime_ = 0.0f;
	private float wrapMoveForce_ = 0.0f;
	private Vector3 wrapMoveVector_ = Vector3.zero;

	public delegate void AttackEventCallback( int commandId, float timing, int count );

	/// <summary>
	/// Called once for each bullet event with the command, the event timing and execEventCount_.
	/// The count is zeroed each time the state enters Attack.
	/// </summary>
	private AttackEventCallback attackEventCallback = null;
	private int execEventCount_ = 0;

	/// <summary>
	/// Events fire for the animation span between prevAnimTime_ and currentCommandAnimTime_.
	/// prevAnimTime_ is set to zero when a new motion is requested, so that motion's events are
	/// read from its start.
	/// </summary>
	private float currentCommandAnimTime_ = 0.0f;
	private float prevAnimTime_ = 0.0f;

	// コンボログ
	private List<int> comboLog_ = new List<int>(16);

	/// <summary>
	/// Holds the command ids of the current chain in order. It is cleared when the state returns to
	/// None and when a new chain starts, and getCommandCount counts entries in it.
	/// </summary>
	public List<int> ComboLog
	{
		get { return comboLog_; }
	}

	// カウンター攻撃用変数
	private bool onCounter_ = false;

	// スキルブロック用変数
	private bool[] blockSkillsMark_ = new bool[(int)AttackDefine.SkillIndex.Max]
	{
		false,
		false,
		false,
	};

	/// <summary>
	/// Each array is indexed by SkillIndex. blockSkills_ marks slots blocked as Active and
	/// blockSkillsMark_ marks slots blocked as Mark; resetBlockSkill frees the UI for each flagged
	/// slot and clears the flag.
	/// </summary>
	private bool[] blockSkills_ = new bool[(int)AttackDefine.SkillIndex.Max]
	{
		false,
		false,
		false,
	};

	/// <summary>
	/// Chosen by an event's value in calcBulletDirection to decide where a bullet is aimed.
	/// </summary>
	private enum BulletDirType : int
	{
		UnitForward = 0,
		NodeForward,
		TargetOrNodeForward,
		NodeForwardLimitAngle,
	};

	public bool UseJustAttackFirst
	{
		get { return useJustAttackFirst_; }
	}
	public bool IsCheckJustAttackFirst
	{
		get { return isCheckJustAttackFirst_; }
	}
	public bool JustAttackFirst
	{
		get { return justAttackFirst_; }
	}

	public bool IsRequestFinishAttackCommond
	{
		get { return isRequestFinishAttackCommond_; }
	}

	public bool isAttack()
	{
		return (State.None != state);
	}

	public bool isRequest()
	{
		return 0 != requestCommandId;
	}

	public int getCurrentCommandId()
	{
		return currentCommandId;
	}

	public int getNextCommandId()
	{
		return requestCommandId;
	}

	/// <summary>
	/// While a finish request is pending, new ids and their flags are ignored, so the queued
	/// command is kept. A finish request stores its own id first, then locks, and arms a 3-second
	/// timer that lifts the lock; a second finish request restarts that timer. For example,
	/// request(5, finish) followed by request(7) within 3 seconds keeps 5 queued.
	/// </summary>
	public void requestNextCommandId(int nextCommandId, bool isCancelAttack = false, bool isJustAttackRequest = false, bool isFinishAttackCommond = false)
	{
		if( !isRequestFinishAttackCommond_ )
		{
			requestCommandId = nextCommandId;
			requestCancelAttack_ = isCancelAttack;
			justAttackRequest_ = isJustAttackRequest;
		}

		if( isFinishAttackCommond == true )
		{
			isRequestFinishAttackCommond_ = isFinishAttackCommond;

			// AddTo ties the subscription to parentUnit_, so the timer is also disposed when that
			// unit is.
			finishAttackCommondTimer_.Disposable = Observable.Timer(System.TimeSpan.FromSeconds(3))
			.Select((long _) =>
			{
				return Unit.Default;
			})
			// ここまでが前処理
			.Subscribe(
				(Unit obs) =>
				{
					isRequestFinishAttackCommond_ = false;
				}
			).AddTo(parentUnit_);
		}
	}

	/// <summary>
	/// Clears both ids, the finish lock and its timer. When isStepCancel is true, the cancel-attack
	/// flag and count are kept, so a step reset does not break the chain of cancel attacks.
	/// </summary>
	protected void resetRequestCommandId( bool isStepCancel = false )
	{
		currentCommandId = 0;
		requestCommandId = 0;
		isRequestFinishAttackCommond_ = false;
		finishAttackCommondTimer_.Disposable = null;
		requestCancelAttack_ = false;

		// 回避のReset時はリセットしない
		if( isStepCancel == false )
		{
			isCancelAttack_ = false;
			cancelAttackCount_ = 0;
		}

		resetJustAttackFirst();
	}

	/// <summary>
	/// Promotes the queued command to current. cancelAttackCount_ grows for each cancel request in
	/// a row and drops to zero otherwise: three cancel requests give 1, 2 and 3, and a normal
	/// request then gives 0. The just-attack first-check state and the skill blocks are rebuilt for
	/// the new pattern.
	/// </summary>
	protected void applyRequestCommandId()
	{
		isRequestFinishAttackCommond_ = false;
		finishAttackCommondTimer_.Disposable = null;
		prevCommandId_ = currentCommandId;
		currentCommandId = requestCommandId;
		requestCommandId = 0;
		if( true == requestCancelAttack_ ) {
			cancelAttackCount_++;
		} else {
			cancelAttackCount_ = 0;
		}
		isCancelAttack_ = requestCancelAttack_;
		requestCancelAttack_ = false;
		justAttack_ = justAttackRequest_;

		// ジャストアタック成立をユーザーにわかりやすくエフェクトを出す。
		if( justAttack_ ) {
			// A successful just attack shows a one-shot effect at the unit's centre, scaled by
			// two.
			EffectManager.Instance.playOneShot(
				"eff1_1313_01",
				null,
				parentUnit_.getCenter(),
				Quaternion.identity,
				Vector3.one * 2.0f );
		}

		resetJustAttackFirst();

		// When the new command has no pattern, useJustAttackFirst_ stays false because
		// resetJustAttackFirst just cleared it.
		ComboPatterns.ComboPattern comboPattern = getCurrentComboPattern();
		if( null != comboPattern ) {
			if( comboPattern.justAttack.Count >= 3 ) {
				useJustAttackFirst_ = true;
			} else {
				useJustAttackFirst_ = false;
			}
		}

		resetBlockSkill();
		setBlockSkill( comboPattern );
	}

	public bool isCancelAttack()
	{
		return isCancelAttack_;
	}

	public int getCancelAttackCount()
	{
		return cancelAttackCount_;
	}

	public bool isJustAttack()
	{
		return justAttack_;
	}

	/// <summary>
	/// A read-only version of checkJustAttack. It is true when the animation time lies in
	/// [justAttack[0], justAttack[1]). It honours a failed first check but never records one.
	/// Example: window [0.4, 0.6) at time 0.5 is true, unless first-check mode is on, the first
	/// check has run and it failed.
	/// </summary>
	public bool checkIsJustAttack()
	{
		bool isAttack = false;
		UnitAvatarCtrl avatarCtrl = (null != parentUnit_) ? parentUnit_.AvatarCtrl : null;
		if( null == avatarCtrl )
		{
			return false;
		}

		ComboPatterns.ComboPattern comboPattern = getCurrentComboPattern();
		// Reads the animation time directly from the avatar instead of the value cached by Update.
		float currentCommandAnimTime = avatarCtrl.getAnimTime( getCurrentCommandMotion() );
		if( null != comboPattern && true == comboPattern.hasJustAttack() )
		{
			List<float> justAttack = comboPattern.justAttack;
			if(	justAttack[ 0 ] <= currentCommandAnimTime
			&&	currentCommandAnimTime < justAttack[ 1 ] )
			{
				isAttack = true;
			}
		}

		if( true == useJustAttackFirst_ && true == isCheckJustAttackFirst_ && false == justAttackFirst_ )
		{
			if( true == isAttack )
			{
				isAttack = false;
			}
		}

		return isAttack;
	}

	// カウンターチェック
	public bool checkIsCounter()
	{
		// counterParams holds [0] the largest hit angle, used by checkActivateCounter, and
		// [1]..[2] the time window. Only lists of exactly three entries count, and this method
		// checks the time window alone.
		ComboPatterns.ComboPattern comboPattern = getCurrentComboPattern();
		UnitAvatarCtrl avatarCtrl = (null != parentUnit_) ? parentUnit_.AvatarCtrl : null;
		if (null == avatarCtrl)
		{
			return false;
		}
		float currentCommandAnimTime = avatarCtrl.getAnimTime(getCurrentCommandMotion());

		if( comboPattern != null )
		{
			List<float> counterParamList = comboPattern.counterParams;
			if( counterParamList.Count == 3 && counterParamList[1] <= currentCommandAnimTime && currentCommandAnimTime < counterParamList[2] )
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Same window test as checkIsJustAttack, but it also records the first check. In first-check
	/// mode the first call after a command change stores its result. If that result was false,
	/// every later call returns false until the next command. Example: window [0.4, 0.6), a first
	/// call at 0.3 fails and locks, so a call at 0.5 also fails.
	/// </summary>
	public bool checkJustAttack()
	{
		bool isAttack = false;
		ComboPatterns.ComboPattern comboPattern = getCurrentComboPattern();
		UnitAvatarCtrl avatarCtrl = (null != parentUnit_) ? parentUnit_.AvatarCtrl : null;
		if( null == avatarCtrl )
		{
			return false;
		}

		float currentCommandAnimTime = avatarCtrl.getAnimTime( getCurrentCommandMotion() );
		if( null != comboPattern && true == comboPattern.hasJustAttack() )
		{
			List<float> justAttack = comboPattern.justAttack;
			if (justAttack[0] <= currentCommandAnimTime
			&&  currentCommandAnimTime < justAttack[1])
			{
				isAttack = true;
			}
		}

		if( true == useJustAttackFirst_ )
		{
			if( false == isCheckJustAttackFirst_ )
			{
				isCheckJustAttackFirst_ = true;
				justAttackFirst_ = isAttack;
			} else if( false == justAttackFirst_ ) {
				if( true == isAttack )
				{
					isAttack = false;
				}
			}
		}

		return isAttack;
	}

	private void resetJustAttackFirst()
	{
		useJustAttackFirst_ = false;
		justAttackFirst_ = false;
		isCheckJustAttackFirst_ = false;
	}

	/// <summary>
	/// Uses the animation time cached by the last Update. A pattern counts only when it has exactly
	/// two justStep values.
	/// </summary>
	public bool checkJustStep()
	{
		ComboPatterns.ComboPattern comboPattern = getCurrentComboPattern();
		if ((comboPattern != null) &&
			(comboPattern.justStep.Count == 2))
		{
			List<float> justStep = comboPattern.justStep;
			if ((justStep[0] <= currentCommandAnimTime_) &&
				(currentCommandAnimTime_ < justStep[1]))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Returns the pattern's own list, or null when the current command has no pattern.
	/// </summary>
	public List<float> getJustAttackRange()
	{
		ComboPatterns.ComboPattern comboPattern = getCurrentComboPattern();
		if (comboPattern != null)
		{
			return comboPattern.justAttack;
		}
		return null;
	}

	public List<float> getJustStepRange()
	{
		ComboPatterns.ComboPattern comboPattern = getCurrentComboPattern();
		if (comboPattern != null)
		{
			return comboPattern.justStep;
		}
		return null;
	}

	/// <summary>
	/// Scans the events registered for that command's motion and variation id. The pattern for
	/// commandId is dereferenced without a null check.
	/// </summary>
	public bool comboContainsEvent( int commandId, AttackDefine.EventType eventType )
	{
		ComboPatterns.ComboPattern comboPattern = getComboPattern( commandId );

		bool isEvent = false;
		IList<AttackEvents.AttackEvent> eventList = attackEvents.getEvents(
			comboPattern.motionId,
			comboPattern.varId );
		for( int j = 0; j != eventList.Count; j++ )
		{
			if( eventList.ElementAt( j ).eventType == eventType )
			{
				isEvent = true;
				break;
			}
		}

		return isEvent;
	}

	/// <summary>
	/// True only when knockback dash aborts are enabled in the defines and a knockback was seen
	/// since the last entry into Dash.
	/// </summary>
	protected bool isKnockBackAbortDash()
	{
		return true == useKnockBackAbortDash_ && true == isKnockBack_;
	}

	/// <summary>
	/// Order matters: parentUnit_ is stored before the table lookups, the trigger setup and the
	/// effect preload, all of which read it.
	/// </summary>
	public void setup(AttackDefine.AttackType type, UnitBase parentUnit, string attackId, string comboId)
	{
		attackType = type;
		parentUnit_ = parentUnit;
		{
			AttackeventTableAccessor r = Singleton<AttackeventTableAccessor>.Instance;
			attackEvents = r.getAttackEvents(type, attackId, AttackDefine.getShortCommandIdAttribute(parentUnit_, attackType));
		}

		{
			CombopatternTableAccessor r = Singleton<CombopatternTableAccessor>.Instance;
			comboPatterns = r.getComboPatterns(comboId);
		}

		//
		// トリガーセットのセットアップ
		//
		UnitTriggerSet triggerSet = parentUnit_.ActionCtrl.getTriggerSet();
		// The loop runs up to pattern 0's commandMax and stops at the first missing pattern. Only
		// patterns with a non-empty triggerSetId set up a trigger set.
		for ( int i = 0; i < comboPatterns.getComboPattern( 0 ).commandMax; i++ )
		{
			ComboPatterns.ComboPattern pattern = comboPatterns.getComboPattern(i);
			if (pattern == null)
			{
				break;
			}
			if (string.Empty != pattern.triggerSetId) {
				triggerSet.setup(parentUnit_, pattern.triggerSetId);
			}
		}

		BattleDefines bd = Battle.Instance.Defines;
		// Any non-zero define value enables knockback dash aborts.
		useKnockBackAbortDash_ = ( 0 == bd.getValue( "attackDashAbortKnockBack" )) ? false : true;

		attackEventLoadEffect(parentUnit, attackEvents, attackType);
	}

	/// <summary>
	/// 　recource loadと衝突事故が起きるのでcallMergedをブロックするためにできるだけ早く実施する
	/// </summary>
	public void attackEventLoadEffect(
		UnitBase unit,
		AttackEvents aEvt,
		AttackDefine.AttackType type)
	{
		// Walks every event list. Each event's node is registered in nodeCache_, and the assets
		// for its type are loaded ahead of time: effect prefabs, bullet pools of the event's
		// poolSize, and passive skill effects together with their triggers.
		foreach( KeyValuePair<string, List<AttackEvents.AttackEvent>> pv in aEvt.eventList ) {
			foreach( AttackEvents.AttackEvent p in pv.Value ) {
				nodeCache_.addNode( unit, unit.transform, p.node );
				switch( p.eventType ) {
				case AttackDefine.EventType.Effect:
				case AttackDefine.EventType.Effect2:
					EffectManager.Instance.requestCreateEffectPrefab(
						p.effectId,
						8,
						null );
					break;

				case AttackDefine.EventType.Bullet:
				case AttackDefine.EventType.Bullet2:
				case AttackDefine.EventType.BulletShotGun:
					BulletManager.Instance.requestCreatePool( unit, p.effectId, p.motionId, p.poolSize, AttackDefine.getShortCommandIdAttribute( unit, type ) );
					break;

				case AttackDefine.EventType.Skill:
					// パッシブを予め読み込む。
					UnitCtrl.Skill.PassiveSkill.loadEffect( p.effectId );
					// パッシブに必要な初期化.
					SkillpassiveTableAccessor rs = Singleton<SkillpassiveTableAccessor>.Instance;
					// The passive trigger is initialised with the table hash of the event's effect
					// id.
					uint hash = rs.getHashFromKey( p.effectId );
					UnitCtrl.Skill.PassiveSkill.initTrigger( hash, unit );
					break;
				}
			}
		}
	}

	public ComboPatterns.ComboPattern getComboPattern(int commandId)
	{
		return comboPatterns.getComboPattern(commandId);
	}

	public ComboPatterns.ComboPattern getFirstComboPattern()
	{
		return comboPatterns.getComboPattern(0);
	}

	public ComboPatterns.ComboPattern getCurrentComboPattern()
	{
		return getComboPattern(currentCommandId);
	}

	/// <summary>
	/// The input direction is used as an index into enableInput. An index past the end gives 0,
	/// meaning no command. The current pattern must exist.
	/// </summary>
	public int getCurrentDirCommand(AttackDefine.InputDir dir)
	{
		ComboPatterns.ComboPattern comboPattern = getCurrentComboPattern();
		int iDirMax = comboPattern.enableInput.Count;
		int iDir = (int)dir;
		if (iDir < iDirMax)
		{
			return comboPattern.enableInput[iDir];
		}
		else
		{
			return 0;
		}
	}

	/// <summary>
	/// Resolves an input direction to a command id. For a cancel attack, None input is redirected
	/// to the Cancel slot when that slot has a command. For a just request, input goes to the
	/// matching just slot and isJustCommand is set. Indexes outside enableInput give 0.
	/// </summary>
	public int getCurrentDirCommand( AttackDefine.InputDir dir, bool isCancelAttack, bool justAttackRequest, out bool isJustCommand )
	{
		isJustCommand = false;
		ComboPatterns.ComboPattern comboPattern = getCurrentComboPattern();
		int iDirMax = comboPattern.enableInput.Count;
		int iDir = (int)dir;
		if( isCancelAttack ) {
			// 回避時は↑には何の設定をしていても通常に上書き
			if( dir == AttackDefine.InputDir.None ) {
				// The Cancel slot is used only when it holds a non-zero command; otherwise the
				// None index is read as usual.
				int cancelIdx = (int)AttackDefine.InputDir.Cancel;
				if( cancelIdx < iDirMax && 0 != comboPattern.enableInput[ cancelIdx ])
				{
					iDir = cancelIdx;
				}
			}
		} else if( justAttackRequest ) {
			// ジャストアタック時は上書き
			int justAttackIdx = (int)AttackDefine.inputDirToJustInputDir( dir );
			// The just slot comes from inputDirToJustInputDir. When that slot is missing or zero,
			// the normal direction is used and isJustCommand stays false.
			if( justAttackIdx < iDirMax && 0 != comboPattern.enableInput[ justAttackIdx ])
			{
				iDir = justAttackIdx;
				isJustCommand = true;
			}
		}

		if( iDir < iDirMax )
		{
			return comboPattern.enableInput[ iDir ];
		} else {
			return 0;
		}
	}

	/// <summary>
	/// The command stored in the Counter slot, or 0 when there is none. Update queues it when a
	/// counter has been triggered.
	/// </summary>
	public int getCounterCommandId()
	{
		int iDir = (int)AttackDefine.InputDir.Counter;
		ComboPatterns.ComboPattern comboPattern = getCurrentComboPattern();
		if (iDir < comboPattern.enableInput.Count)
		{
			return comboPattern.enableInput[iDir];
		}
		return 0;
	}

	public ComboPatterns.ComboPattern getNextComboPattern(AttackDefine.InputDir dir)
	{
		int commandId = getCurrentDirCommand(dir);
		if (commandId != -1)
		{
			return getComboPattern(commandId);
		}
		return null;
	}

	/// <summary>
	/// Returns the whole attack to idle. It clears the request, the pending motion and the counter
	/// flag, and it removes any system skill held from a skill window.
	/// </summary>
	public void reset(bool isStepCancel = false)
	{
		resetRequestCommandId( isStepCancel );
		changeState(State.None);
		requestMotionId_ = string.Empty;
		requestMotionDash_ = false;
		onCounter_ = false;
		UnitSkillCtrl unitSkillCtrl = parentUnit_.SkillCtrl;
		if (null != unitSkillCtrl)
		{
			if (string.Empty != skillId_ && 0 != skillUid_)
			{
				unitSkillCtrl.takeSystemSkill(skillUid_);
				skillId_ = string.Empty;
				skillUid_ = 0;
			}
		}
	}

	/// <summary>
	/// The new state is stored first, then onChangeState runs. transitTime is reset only after the
	/// hook, so the hook still sees the time spent in the previous state. Leaving None puts the
	/// action controller into Attack and flags the tutorial mission. Entering None clears the combo
	/// log and restores the action controller. Entering Dash clears the knockback mark and spends
	/// stamina for the current pattern. Entering Attack restarts the bullet event count.
	/// </summary>
	public void changeState(State next)
	{
		State prev = state;
		state = next;
		onChangeState(next, prev);
		transitTime = 0.0f;
		PlayerActionCtrl actionCtrl = parentUnit_.ActionCtrl;
		if (prev == State.None)
		{
			actionCtrl.changeState(PlayerActionCtrl.AttackState.Attack);

			if (null != parentUnit_.TutorialCtrl)
			{
				parentUnit_.TutorialCtrl.activateFlag(UnitTutorialCtrl.MissionType.Attack);
			}
		}
		if(next == State.None)
		{
			comboLog_.Clear();
			actionCtrl.changeState(PlayerActionCtrl.AttackState.None);
		}
		if (State.Dash == next)
		{
			isKnockBack_ = false;
		}
		if (State.Dash == next)
		{
			ComboPatterns.ComboPattern pattern = comboPatterns.getComboPattern(currentCommandId);

			if ( null != parentUnit_.MainCtrl )
			{
				parentUnit_.MainCtrl.useStaminaRatio( pattern.stamina, 0.0f );
			}
		}
		if( state == State.Attack )
		{
			execEventCount_ = 0;
		}
	}

	public void setAttackEventCallback( AttackEventCallback callback )
	{
		attackEventCallback = callback;
	}

	/// <summary>
	/// The step order is: advance transitTime, sample the animation time, handle a pending counter,
	/// update the skill window, drop an attack whose motion has changed, run the state branch, play
	/// a queued motion, apply the wrap move, then store this frame's state. Nothing runs while the
	/// unit has no lock controller.
	/// </summary>
	public void Update()
	{
		UnitLockCtrl lockCtrl = parentUnit_.LockCtrl;
		UnitAvatarCtrl avatarCtrl = parentUnit_.AvatarCtrl;
		if (null != lockCtrl)
		{
			TargetBase lockTarget = lockCtrl.getLockTarget();
			if (transitTime < transitMax_)
			{
				// Example: with a cap of 100, a time of 99.99 plus 0.02 is clamped to 100.
				transitTime += AppTime.DeltaTime;
				if (transitMax_ < transitTime)
				{
					transitTime = transitMax_;
				}
			}
			// Sp attacks read the time of the avatar's current animation state instead of the
			// command's motion.
			if (attackType == AttackDefine.AttackType.Sp)
			{
				currentCommandAnimTime_ = avatarCtrl.getAnimTimeCurrentState();
			}
			else
			{
				currentCommandAnimTime_ = avatarCtrl.getAnimTime(getCurrentCommandMotion());
			}
			// onCounter_ is set by onDamageRequest between frames. reset sets the state to None,
			// so the queued counter command starts in the None branch later in this same Update.
			// In online mode, only the local player's unit sends it.
			if (onCounter_ == true)
			{
				int cmd = getCounterCommandId();
				if (cmd != 0)
				{
					reset(false);
					requestCommandId = cmd;
					if (Battle.Instance.IsOnlineMode && UnitManager.Instance.isCurrentPlayer(parentUnit_)) {
						parentUnit_.ActionCtrl.requestCounterCommand(requestCommandId);
					}
				}
			}
			updateExtraSkill();
			// When the avatar plays a motion other than the current command's, the attack is
			// dropped. Sp attacks skip this check.
			if (state != State.None && attackType != AttackDefine.AttackType.Sp)
			{
				string currentCommandMotionId = getCurrentCommandMotion();
				string currentAttackMotionId = avatarCtrl.getCurrentMotionId();
				if( currentCommandMotionId != currentAttackMotionId )
				{
					resetRequestCommandId();
					changeState( State.None );
				}
			}
			if (state == State.None)
			{
				setTargetPosition(lockCtrl.getLastTargetPosition());

				// A step that begins straight after a frame spent in Attack still runs the
				// endAttackCommand hook.
				if( true == parentUnit_.MoveCtrl.isStep && prevFrameState_ == State.Attack )
				{
					endAttackCommand();
				}

				// 操作したコマンドが無い場合
				if (requestCommandId == 0)
				{
					resetBlockSkill();
				}
				else
				{
					// 攻撃回数を増やす。
					if( parentUnit_ != null ) {
						// The attack count goes up before the lock-target check, so it also counts
						// a request that is thrown away below.
						parentUnit_.addAttackCount( true );
					}

					// With a lock target, a new chain starts: Dash, a voice line, and a combo log
					// that holds only the opening command. An Sp attack may start without a
					// target, but with no voice and no log entry. Any other request is discarded
					// and movement is finished.
					if (null != lockTarget)
					{
						applyRequestCommandId();
						changeState(State.Dash);
						playAttackVoice();
						// 攻撃開始時に攻撃列のログ初期化
						comboLog_.Clear();
						//開幕コマンドを記録
						comboLog_.Add(currentCommandId);
					}
					else if(attackType == AttackDefine.AttackType.Sp)
					{
						applyRequestCommandId();
						changeState(State.Dash);
					}
					else
					{
						resetRequestCommandId();
						changeState(State.None);
						parentUnit_.MoveCtrl.finishMove();
					}
				}
			}
			else if (state == State.Dash)
			{
				// Dash gives way to Attack once transitTime reaches the dash limit, unless
				// updateDash has already changed the state.
				updateDash();
				if (transitLimitDash_ <= transitTime)
				{
					changeState(State.Attack);
				}
			}
			else if (state == State.Attack)
			{
				updateAttack();
				if (transitLimitAttack_ <= transitTime)
				{
					changeState(State.Finish);
				}
			}
			else if (state == State.Finish)
			{
				// Finish calls the end hook and restores the animation speed to 1. A queued
				// command continues the chain unless the last-wave fade is running, or the attack
				// controller is in SpCombo without running it. Continuing appends the command to
				// the log, re-enters Dash, tells the camera to skip its delay for the local
				// player, and plays a voice line. Otherwise the attack resets once the finish
				// limit is reached.
				endAttackCommand();
				if( null != parentUnit_
				&&  null != parentUnit_.AvatarCtrl ) {
					parentUnit_.AvatarCtrl.requestAnimSpeed( 1.0f );
				}

				// 次に進めるかどうか
				bool isNextAttack = false;

				// 予約コマンドが入力されている場合
				if( 0 != requestCommandId ) {
					// フィニッシュフェーズ終了処理中にフェードによる味方即死でコンボが落ちることがあるため、サーバに送信済みの場合は文句を言われるだけで止められないので、暫定処置として止める
					if( false == Battle.Instance.AreaMan.IsExecFinishLastWaveFade ) {
						isNextAttack = true;
					}
				}

				AttackCtrl attackCtrl = parentUnit_.ActionCtrl.getAttackCtrl();
				if (attackCtrl.getCurrentAttackType() == AttackDefine.AttackType.SpCombo && !attackCtrl.isExecSpCombo()) {
					isNextAttack = false;
				}

				if( isNextAttack ) {
					applyRequestCommandId();
					// 攻撃回数を増やす。
					if( parentUnit_ != null )
					{
						parentUnit_.addAttackCount( true );
					}

					comboLog_.Add(currentCommandId);
					changeState(State.Dash);

					// 攻撃時は遅延処理をスキップ
					if (UnitManager.Instance != null &&
						UnitManager.Instance.isCurrentPlayer(parentUnit_)) {

						BattleCameraCtrl battleCameraCtrl = BattleCameraCtrl.Instance;
						if (battleCameraCtrl != null) {

							battleCameraCtrl.skipDelayTarget();
						}
					}
					playAttackVoice();
				} else if( transitLimitFinish_ <= transitTime) {
					resetRequestCommandId();
					changeState(State.None);
				}
			}

			// prevAnimTime_ is stored after the events have run, so the next frame fires only
			// timings that have newly passed. A queued motion starts with a 0.2 blend and sets
			// prevAnimTime_ back to zero.
			prevAnimTime_ = currentCommandAnimTime_;
			if( string.Empty != requestMotionId_)
			{
				avatarCtrl.requestAnim(requestMotionId_, true, false, 0.2f, false);
				avatarCtrl.requestAnimSpeed(requestMotionDash_ == false ? 1.0f : 0.0f);
				requestMotionId_ = string.Empty;
				prevAnimTime_ = 0.0f;
			}

			updateWrapMove();
			prevFrameState_ = state;
			// Clearing the flag means a counter hit acts only on the Update right after it.
			onCounter_ = false;
		}
	}

	public virtual void onChangeState(State next, State prev)
	{
	}

	public virtual void updateDash()
	{
	}

	public virtual void endAttackCommand()
	{
	}

	/// <summary>
	/// Moves the unit along moveDirection_ by chaseSpeed times the frame ratio, but never further
	/// than the remaining distance. Example: chaseSpeed 0.5 at ratio 2 gives 1.0; with 0.6 left,
	/// the unit moves 0.6. The value moved is added to movedDistance_.
	/// </summary>
	public virtual bool executeDash()
	{
		if( 0.0f < parentUnit_.getKnockBackForce() )
		{
			isKnockBack_ = true;
		}

		float distance = calcTargetDist();
		ComboPatterns.ComboPattern pattern = comboPatterns.patternList[currentCommandId];
		float moveValue = pattern.chaseSpeed * AppTime.DeltaRatio;

		// ターゲット君の方が近いよ
		if (distance < moveValue)
		{
			moveValue = distance;
		}
		Vector3 diffPos = moveDirection_ * moveValue;

		parentUnit_.transform.position = parentUnit_.transform.position + diffPos;
		movedDistance_ += moveValue;
		return true;
	}

	/// <summary>
	/// Notes any knockback before firing this frame's events.
	/// </summary>
	public virtual void updateAttack()
	{
		if (0.0f < parentUnit_.getKnockBackForce())
		{
			isKnockBack_ = true;
		}

		execAttackEvent();
	}

	/// <summary>
	/// Only queues the motion; Update plays it at the end of the frame.
	/// </summary>
	protected void changeMotion(string motionId, bool flag)
	{
		requestMotionId_ = motionId;
		requestMotionDash_ = flag;
	}

	/// <summary>
	/// Does nothing when the current command has no motion.
	/// </summary>
	protected void changeMotion(bool flag)
	{
		string commandMotionId = getCurrentCommandMotion();
		if( string.Empty != commandMotionId )
		{
			changeMotion(getCurrentCommandMotion(), flag);
		}
	}

	public string getCurrentCommandMotion()
	{
		ComboPatterns.ComboPattern comboPattern = getComboPattern(currentCommandId);
		if (comboPattern != null)
		{
			return comboPattern.motionId;
		}
		return string.Empty;
	}

	protected void playAttackVoice()
	{
		ComboPatterns.ComboPattern comboPattern = getComboPattern(currentCommandId);
		if (comboPattern == null)
		{
			return;
		}
		UnitVoiceManager.Instance.shortAttack(parentUnit_, attackType, comboPattern.commandType, currentCommandId);
	}

	/// <summary>
	/// During Dash or Attack, the pattern's skillId is wanted while the animation time lies in
	/// [skillStart, skillEnd); otherwise no skill is wanted. When the wanted skill changes, the
	/// held skill is removed by its uid and the new one is added. Example: window [0.2, 0.5) adds
	/// the skill at 0.3 and removes it at 0.5.
	/// </summary>
	private void updateExtraSkill()
	{
		string nextSkillId = string.Empty;

		if( true == ( state == AttackBase.State.Dash
		||			  state == AttackBase.State.Attack ) )
		{
			UnitAvatarCtrl avatarCtrl = parentUnit_.AvatarCtrl;
			if( null != avatarCtrl )
			{
				ComboPatterns.ComboPattern comboPattern = getComboPattern( currentCommandId );
				if( comboPattern.skillStart <= currentCommandAnimTime_
				&&	currentCommandAnimTime_ < comboPattern.skillEnd )
				{
					nextSkillId = comboPattern.skillId;
				} else {
					nextSkillId = string.Empty;
				}
			}
		}

		if( nextSkillId != skillId_ )
		{
			UnitSkillCtrl unitSkillCtrl = parentUnit_.SkillCtrl;
			if( null != unitSkillCtrl )
			{
				// When SkillCtrl is null, skillId_ is left unchanged, so the change is tried again
				// on the next frame.
				if( string.Empty != skillId_
				&&	0 != skillUid_ )
				{
					unitSkillCtrl.takeSystemSkill( skillUid_ );
					skillUid_ = 0;
				}
				skillId_ = nextSkillId;
				if( string.Empty != skillId_ )
				{
					skillUid_ = unitSkillCtrl.addSystemSkill(
						skillId_, -1.0f, true );
				}
			}
		}
	}

	/// <summary>
	/// Events fire only while the animation time moves forward. A paused animation or one whose
	/// time has gone back fires nothing.
	/// </summary>
	private void execAttackEvent()
	{
		UnitAvatarCtrl avatarCtrl = parentUnit_.AvatarCtrl;
		if( null != avatarCtrl
		&&	prevAnimTime_ < currentCommandAnimTime_ )
		{
			ComboPatterns.ComboPattern comboPattern = comboPatterns.getComboPattern( currentCommandId );
			execAttackEvent(
				attackEvents.getEvents(
					comboPattern.motionId,
					currentCommandAnimTime_,
					prevAnimTime_,
					comboPattern.varId ),
				comboPattern );
		}
	}

	/// <summary>
	/// A value of 1 fires only on a just attack and 2 only on a non-just attack. A value of 0, or
	/// any other value, always fires.
	/// </summary>
	private bool checkJustFlag( AttackEvents.AttackEvent evt )
	{
		switch( evt.justAttack )
		{
			case 0: return true;
			case 1: return isJustAttack();
			case 2: return !isJustAttack();
		}
		return true;
	}

	/// <summary>
	/// The first pass applies every FixTmpNode event in the batch before any other event of the
	/// same frame, whatever order the list has.
	/// </summary>
	private void execAttackEvent( IList<AttackEvents.AttackEvent> eventList, ComboPatterns.ComboPattern combo )
	{
		foreach( AttackEvents.AttackEvent evt in eventList )
		{
			if( checkJustFlag( evt ) )
			{
				switch( evt.eventType )
				{
				case AttackDefine.EventType.FixTmpNode:
					// TmpNodeのみを動かすイベントは特殊なので、先に処理しておく
					execFixTmpNodeEvent(evt);
					break;
				}
			}
		}
			
		foreach( AttackEvents.AttackEvent evt in eventList )
		{
			if( checkJustFlag( evt ) )
			{
				switch (evt.eventType)
				{
				case AttackDefine.EventType.Bullet:
				case AttackDefine.EventType.Bullet2:
				case AttackDefine.EventType.BulletShotGun:
					execBulletEvent(evt, combo);
					// The count passed on is the bullet event's index since entering Attack: the
					// third bullet reports 2.
					if (attackEventCallback != null)
					{
						attackEventCallback(currentCommandId, evt.timing, execEventCount_);
					}
					++execEventCount_;
					break;
				case AttackDefine.EventType.Effect:
				case AttackDefine.EventType.Effect2:
					execEffectEvent(evt);
					break;
				case AttackDefine.EventType.MotionSpeed:
					if ( null != parentUnit_ && null != parentUnit_.AvatarCtrl )
					{
						// The event speed is adjusted by short-attack buffs, with
						// combo.commandType passed in as the command id.
						parentUnit_.AvatarCtrl.requestAnimSpeed( getSkillBuffMotionSpeed( evt.value, combo.commandType ));
					}
					break;
				case AttackDefine.EventType.Move:
					execMoveEvent(evt);
					break;
				case AttackDefine.EventType.Break:
					execBreakEvent(evt);
					break;
				case AttackDefine.EventType.KnockBack:
					execKnockBackEvent(evt);
					break;
				case AttackDefine.EventType.DisableSpComboWeapon:
					parentUnit_.AvatarCtrl.setActiveSpComboAll(false);
					break;
				case AttackDefine.EventType.Skill:
					if (string.Empty != evt.effectId
					&& null != parentUnit_.SkillCtrl
					)
					{
						// Each event hash gets one sync personal number, cached in
						// syncPersonalDic_, so repeated firings of that event reuse the same
						// number.
						byte easyPersonalNumber = 0;
						if(syncPersonalDic_.TryGetValue(evt.hashId, out easyPersonalNumber) == false ) {
							parentUnit_.SkillCtrl.settingSyncPersonalNumber(ref easyPersonalNumber);
							syncPersonalDic_.Add( evt.hashId, easyPersonalNumber );
						}
						parentUnit_.SkillCtrl.addUnitBuff(
							StrId.cnv(evt.effectId),
							easyPersonalNumber,
							-1.0f,
							false,
							UnitSkillCtrl.SkillInfoTypes.None );
					}
					break;
				case AttackDefine.EventType.BreakArmSkill:
					{
						ActiveSkill skill = parentUnit_.SkillCtrl.ArmActiveSkill;
						if (skill != null)
						{
							skill.breakEffect();
						}
					}
					break;
				case AttackDefine.EventType.BreakLegSkill:
					{
						ActiveSkill skill = parentUnit_.SkillCtrl.LegActiveSkill;
						if (skill != null)
						{
							skill.breakEffect();
						}
					}
					break;
				case AttackDefine.EventType.BreakArmReserve:
					// A reserve break acts only while that skill is executing. It calls
					// breakAtStep and then isExclusiveFinishBreck on the skill controller.
					if(null != parentUnit_.SkillCtrl.ArmActiveSkill && parentUnit_.SkillCtrl.ArmActiveSkill.IsExecuteState) {
						ActiveSkill skill = parentUnit_.SkillCtrl.ArmActiveSkill;
						if (skill != null)
						{
							skill.breakAtStep();
						}
						parentUnit_.SkillCtrl.isExclusiveFinishBreck( parentUnit_.SkillCtrl.ArmActiveSkill );
					}
					break;
				case AttackDefine.EventType.BreakLegReserve:
					if(null != parentUnit_.SkillCtrl.LegActiveSkill && parentUnit_.SkillCtrl.LegActiveSkill.IsExecuteState) {
						ActiveSkill skill = parentUnit_.SkillCtrl.LegActiveSkill;
						if (skill != null)
						{
							skill.breakAtStep();
						}
						parentUnit_.SkillCtrl.isExclusiveFinishBreck( parentUnit_.SkillCtrl.LegActiveSkill );
					}
					break;
				case AttackDefine.EventType.PlayVoice:
					execPlayVoiceEvent(evt);
					break;
				default:
					break;
				}
			}
		}
	}

	/// <summary>
	/// The event fields are reused here: the normalised offset is the local direction, rotation.x
	/// is the duration in seconds, and rotation.y is the speed. Example: offset (0,0,1) with x 0.3
	/// and y 5 moves the unit about 1.5 units forward.
	/// </summary>
	private void execMoveEvent(AttackEvents.AttackEvent evt)
	{
		isWrapMove_ = true;
		wrapMoveVector_ = Vector3.Normalize( evt.offset );
		wrapMoveTimeMax_ = evt.rotation.x;
		wrapMoveForce_ = evt.rotation.y;
		wrapMoveTime_ = 0;
	}

	/// <summary>
	/// The direction is rotated by the unit's rotation on every frame. The move stops when its time
	/// runs out or when the state leaves Dash and Attack.
	/// </summary>
	private void updateWrapMove()
	{
		if( isWrapMove_ )
		{
			if( state == AttackBase.State.Attack || state == AttackBase.State.Dash ) {
				if( wrapMoveTime_ < wrapMoveTimeMax_ ) {
						wrapMoveTime_ += AppTime.DeltaTime;
						parentUnit_.transform.position += parentUnit_.transform.rotation * wrapMoveVector_ * wrapMoveForce_ * AppTime.DeltaTime;
				} else {
					isWrapMove_ = false;
				}
			} else {
				isWrapMove_ = false;
			}
		}
	}

	/// <summary>
	/// Effect, and Effect2 with attach set, play on the node with a local offset. Effect2 without
	/// attach plays at a world pose worked out once from the node, so it does not follow the node.
	/// Sound ids are played in every case.
	/// </summary>
	private void execEffectEvent(AttackEvents.AttackEvent evt)
	{
		if (evt.eventType == AttackDefine.EventType.Effect)
		{
			EffectManager.Instance.playOneShot(
				evt.effectId,
				nodeCache_.getNode(parentUnit_, parentUnit_.transform, evt.node),
				evt.offset,
				Quaternion.Euler(evt.rotation),
				evt.scale);
		}
		else
		{
			if (evt.attach == true)
			{
				EffectManager.Instance.playOneShot(
					evt.effectId,
					nodeCache_.getNode(parentUnit_, parentUnit_.transform, evt.node),
					evt.offset,
					Quaternion.Euler(evt.rotation),
					evt.scale);
			}
			else
			{
				Transform node = nodeCache_.getNode(parentUnit_, parentUnit_.transform, evt.node);
				EffectManager.Instance.playOneShot(
					evt.effectId,
					null,
					node.position + node.rotation * evt.offset,
					node.rotation * Quaternion.Euler(evt.rotation),
					evt.scale);
			}
		}
		foreach (string seId in evt.seIds)
		{
			Sound.Player.playSE(seId);
		}
	}

	/// <summary>
	/// Nothing happens unless the bullet prefab exists for this attack attribute and a pooled
	/// object is allocated. The bullet then gets its owner, buff lists, cause, hit effects, pose,
	/// direction, attach mode, target and combat parameters before its sounds play.
	/// </summary>
	private void execBulletEvent(AttackEvents.AttackEvent evt, ComboPatterns.ComboPattern combo)
	{
		string bulletId = evt.effectId;
		int iEventCommandIdAttr = AttackDefine.getShortCommandIdAttribute(
			parentUnit_,
			attackType);
		if (true == BulletManager.Instance.isExistBulletPrefab(bulletId, iEventCommandIdAttr))
		{
			//弾を生成
			GameObject bullet = BulletManager.Instance.allocGameObject(bulletId, iEventCommandIdAttr);
			if (null != bullet)
			{
				activateSkill(parentUnit_);
				{
					UnitAvatarCtrl avatarCtrl = parentUnit_.AvatarCtrl;
					if (null != avatarCtrl)
					{
						UnitCtrl.UnitVisualCtrl visual = avatarCtrl.VisualCtrl;
						if (null != visual)
						{
							visual.activateTry(UnitCtrl.UnitVisualEffectBase.CheckTiming.Attack);
						}
					}
				}
				//整えて
				Transform node = nodeCache_.getNode(parentUnit_, parentUnit_.transform, evt.node);
				BulletBase b = bullet.GetComponent<BulletBase>();
				b.play(false);
				b.setOwnerUnit(parentUnit_);
				b.setOwnerLevel(parentUnit_);
				b.skillPointRatio = evt.skillPointRatio;
				b.BadstatusWreakListAdd = parentUnit_.getBattleParam()?.buffParams.badStatusWreakList;
				b.BadstatusWreakListDamageRatioAdd = parentUnit_.getBattleParam()?.buffParams.badStatusDamageRatioWreakList;
				b.ShotCause = comvAttackTpeToShotCauseType( attackType );
				// Contact bullets take the unit's short-range hit effects, and all others take the
				// long-range lists.
				if (b.isContactAttack())
				{
					b.addHitEffectIdList(parentUnit_.hitEffectShortAddList_.ToArray(), parentUnit_.hitEffectShortScaleAddList_.ToArray());
				}
				else
				{
					b.addHitEffectIdList(parentUnit_.hitEffectLongAddList_.ToArray(), parentUnit_.hitEffectLongScaleAddList_.ToArray());
				}
				b.ShotCauseAttribute = iEventCommandIdAttr;
				bullet.transform.rotation = node.rotation;
				// A shotgun bullet keeps an identity fixed rotation, and its direction is
				// randomised further down instead.
				if (evt.eventType == AttackDefine.EventType.BulletShotGun)
				{
					b.setFixedRotation(Quaternion.identity);
				}
				else
				{
					b.setFixedRotation(Quaternion.Euler(evt.rotation));
				}
				if (null != parentUnit_.MainCtrl)
				{
					b.addDamageCallback = parentUnit_.MainCtrl.onAddDamage;
				}
				b.setPosition(node.position + node.rotation * evt.offset);
				Vector3 dir = calcBulletDirection(evt, node);
				if (evt.eventType == AttackDefine.EventType.BulletShotGun)
				{
					AttackCtrl attackCtrl = parentUnit_.ActionCtrl.getAttackCtrl();
					b.setDirection(calcBulletAngleQuat(attackCtrl, evt.rotation, parentUnit_.transform) * dir);
				}
				else
				{
					b.setDirection(dir);
				}
				// A plain Bullet attaches to the node only when its trajectory is Fixed, or runs
				// satellite setup when it is Satellite. The other bullet kinds attach only when
				// the event's attach flag is set.
				if (evt.eventType == AttackDefine.EventType.Bullet)
				{
					if (b.getTrajectType() == BulletBase.Type.Fixed)
					{
						b.setAttachNode(node, evt.offset);
					}
					else if (b.getTrajectType() == BulletBase.Type.Satellite)
					{
						b.setupSatellite();
					}
				}
				else
				{
					if (evt.attach == true)
					{
						b.setAttachNode(node, evt.offset);
					}
				}
				if (null != parentUnit_.LockCtrl)
				{
					b.setTargetBase(parentUnit_.LockCtrl.getLockTarget());
				}

				UnitBattleParam battleParam = parentUnit_.getBattleParam();
				if( null != parentUnit_.MainCtrl )
				{
					// Sp and SpCombo bullets use no weapon parameters and scale damage by
					// spDamageRatio. Ex bullets use the arm weapon, and all other attacks use the
					// short weapon.
					if( attackType == AttackDefine.AttackType.Sp
					||  attackType == AttackDefine.AttackType.SpCombo ) {
						b.setupCombatAttackParams( battleParam.getAttackParams() , null, battleParam.buffParams, battleParam.spDamageRatio );
					} else if( attackType == AttackDefine.AttackType.Ex ) {
						b.setupCombatAttackParams( battleParam.getAttackParams() , battleParam.getWeaponParams( UnitBattleParam.WeaponAttackParamSet.Part.Arm ), battleParam.buffParams, 1.0f );
					} else {
						b.setupCombatAttackParams( battleParam.getAttackParams() , battleParam.getWeaponParams( UnitBattleParam.WeaponAttackParamSet.Part.Short ), battleParam.buffParams, 1.0f );
					}
				}
				foreach (string seId in evt.seIds)
				{
					Sound.Player.playSE(seId);
				}
				activateSkill(parentUnit_);
				{
					UnitAvatarCtrl avatarCtrl = parentUnit_.AvatarCtrl;
					if (null != avatarCtrl)
					{
						UnitCtrl.UnitVisualCtrl visual = avatarCtrl.VisualCtrl;
						if (null != visual)
						{
							visual.activateTry(UnitCtrl.UnitVisualEffectBase.CheckTiming.Attack);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Values outside BulletDirType fall back to the unit's forward. With NodeForwardLimitAngle, a
	/// target within 45 degrees is aimed at directly. Beyond that, node forward is lerped toward
	/// the target by 45 divided by the angle, so a target at 90 degrees gives t = 0.5.
	/// </summary>
	private Vector3 calcBulletDirection(AttackEvents.AttackEvent evt, Transform node)
	{
		switch ((BulletDirType)evt.value)
		{
			case BulletDirType.UnitForward:
				return parentUnit_.transform.forward;
			case BulletDirType.NodeForward:
				return node.forward;
			case BulletDirType.TargetOrNodeForward:
				if (null != parentUnit_.LockCtrl
				 && null != parentUnit_.LockCtrl.getLockTarget())
				{
					return (parentUnit_.LockCtrl.getLockTarget().transform.position - node.position).normalized;
				}
				else
				{
					return node.forward;
				}
			case BulletDirType.NodeForwardLimitAngle:
				if (null != parentUnit_.LockCtrl
				 && null != parentUnit_.LockCtrl.getLockTarget())
				{
					float limitAngle = 45.0f;
					Vector3 tagertDirection = parentUnit_.LockCtrl.getLockTarget().transform.position - node.position;
					Vector3 nodeDirection = node.forward;
					float toAngle = Vector3.Angle(nodeDirection, tagertDirection);
					if (toAngle <= limitAngle)
					{
						return tagertDirection.normalized;
					}
					else
					{
						float t = (limitAngle / toAngle);
						return Vector3.Lerp(nodeDirection, tagertDirection, t);
					}
				}
				else
				{
					return node.forward;
				}
		}
		return parentUnit_.transform.forward;
	}

	/// <summary>
	/// Draws a yaw in [-x, x] about the parent's up and a pitch in [-y, y] about its right, using
	/// attackCtrl.Xorshift. Example: rotation (10, 5) gives up to ±10 degrees of yaw and ±5 of
	/// pitch.
	/// </summary>
	static private Quaternion calcBulletAngleQuat(AttackCtrl attackCtrl, Vector3 rotate, Transform parentNode)
	{
		Vector3 up = parentNode.up;
		Vector3 right = parentNode.right;
		float rx = rotate.x;
		float ry = rotate.y;
		Quaternion qYaw = Quaternion.AngleAxis(attackCtrl.Xorshift.range(-rx, rx), up);
		Quaternion qPitch = Quaternion.AngleAxis(attackCtrl.Xorshift.range(-ry, ry), right);
		return qYaw * qPitch;
	}

	private void execBreakEvent(AttackEvents.AttackEvent evt)
	{
		ActiveSkill skill = parentUnit_.SkillCtrl.SpecialActiveSkill;
		if (skill != null)
		{
			skill.breakEffect();
		}
	}

	private void execKnockBackEvent(AttackEvents.AttackEvent evt)
	{
		if( null == parentUnit_ )
		{
			return;
		}

		// evt.value is the force, and the normalised offset turned into the unit's space gives the
		// direction.
		parentUnit_.setKnockBackParams( evt.value, parentUnit_.transform.rotation * Vector3.Normalize( evt.offset ), false );
	}

	private void execPlayVoiceEvent(AttackEvents.AttackEvent evt)
	{
		// Only the first sound id is used, as a forced voice line.
		if (0 < evt.seIds.Count)
		{
			string voiceId = evt.seIds.First<string>();
			UnitVoiceManager.Instance.playVoiceUnitForceEvent(parentUnit_, voiceId);
		}
	}

	/// <summary>
	/// The base pose is the unit's own pose. When value is non-zero, it is instead the last target
	/// position, facing along the line from the unit to that target. The event offset is applied in
	/// the base frame and the event rotation is added after it. Example: a unit at the origin
	/// facing +z with offset (0,1,2) puts the node at (0,1,2).
	/// </summary>
	private void execFixTmpNodeEvent(AttackEvents.AttackEvent evt)
	{
		Btl.TmpNodeManager tmpNodeManager = Btl.TmpNodeManager.Instance;
		Vector3 baseOffset = parentUnit_.transform.position;
		Quaternion baseQOffset = parentUnit_.transform.rotation;

		bool isFront = (0 != (int)evt.value);
		if (isFront)
		{
			baseOffset = parentUnit_.LockCtrl.getLastTargetPosition();
			baseQOffset = Quaternion.LookRotation(baseOffset - parentUnit_.transform.position, parentUnit_.transform.up);
		}

		Vector3 eventOffset = evt.offset;
		Quaternion eventQOffset = Quaternion.Euler( evt.rotation );

		baseOffset += baseQOffset * eventOffset;
		baseQOffset = baseQOffset * eventQOffset;
		// ノード位置の更新
		tmpNodeManager.setPositionAndRotation(
			parentUnit_,
			evt.node,
			baseOffset,
			baseQOffset
		);
	}

	/// <summary>
	/// The base implementations reject every request and report no flags.
	/// </summary>
	public virtual bool request( Vector3 dir, bool isCancelAttack )
	{
		return false;
	}

	public virtual bool receiveRequest(int commandId, ushort flag = 0)
	{
		return false;
	}

	public virtual ushort getAttackFlag()
	{
		return 0;
	}

	public float getCurrentAnimTime()
	{
		return currentCommandAnimTime_;
	}

	/// <summary>
	/// Uses the chase distance of pattern 1, not of the current command.
	/// </summary>
	public bool checkAutoAttackRange()
	{
		ComboPatterns.ComboPattern comboPattern = getComboPattern(1);
		if (calcTargetDist() <= comboPattern.chaseDist)
		{
			return true;
		}
		return false;
	}

	public float calcTargetDist()
	{
		// The distance is reduced by the target radius. A target 5 units away with radius 1.5
		// gives 3.5, and the result is negative inside the radius.
		return (targetPosition_ - parentUnit_.transform.position).magnitude - targetRadius_;
	}

	public float calcTargetDistStartPosition()
	{
		return (targetPosition_ - dashStartPosition_).magnitude - targetRadius_;
	}

	public bool isAttackRange()
	{
		// Measured against the attack range of pattern 0.
		ComboPatterns.ComboPattern comboPattern = comboPatterns.patternList[0];
		return calcTargetDist() <= comboPattern.attackRange;
	}

	protected bool checkNotApproachRange(float dist)
	{
		// These range helpers read the current command's pattern through the patternList indexer
		// directly.
		ComboPatterns.ComboPattern pattern = comboPatterns.patternList[currentCommandId];
		return dist <= pattern.notApproachRange;
	}

	protected bool checkStopRange(float dist)
	{
		ComboPatterns.ComboPattern pattern = comboPatterns.patternList[currentCommandId];
		return dist <= pattern.stopRange;
	}

	protected bool checkDashRange( float moveDist )
	{
		ComboPatterns.ComboPattern pattern = comboPatterns.patternList[currentCommandId];
		return pattern.chaseDist <= moveDist;
	}

	protected bool isSkipDashState()
	{
		ComboPatterns.ComboPattern pattern = comboPatterns.patternList[currentCommandId];
		return pattern.skipDashState;
	}

	protected bool checkStartChaseAnimRatio()
	{
		ComboPatterns.ComboPattern pattern = comboPatterns.patternList[currentCommandId];
		return pattern.startChaseAnimRatio <= currentCommandAnimTime_;
	}

	/// <summary>
	/// A command runs in the order None, Dash, Attack, Finish, and the Finish step either chains to
	/// Dash or returns to None.
	/// </summary>
	public enum State
	{
		None = 0,
		Request,
		Dash,
		Attack,
		Finish
	}

	protected static void activateSkill(UnitBase parent)
	{
		// Does nothing when the unit or its skill controller is missing.
		if (null == parent
		 || null == parent.SkillCtrl)
		{
			return;
		}
		parent.SkillCtrl.activatePassiveSkillAttackTiming();
	}

	// スキルタイプを攻撃タイプに変更
	protected BulletBase.ShotCauseType comvAttackTpeToShotCauseType( AttackDefine.AttackType attackType )
	{
		// Ex maps to ActiveSkill, Sp and SpCombo map to SpecialSkill, and every other type maps to
		// Normal.
		BulletBase.ShotCauseType ret = BulletBase.ShotCauseType.Normal;
		if( attackType == AttackDefine.AttackType.Ex ) {
			ret = BulletBase.ShotCauseType.ActiveSkill;
		} else if( attackType == AttackDefine.AttackType.Sp
		||		   attackType == AttackDefine.AttackType.SpCombo ) {
			ret = BulletBase.ShotCauseType.SpecialSkill;
		}
		return ret;
	}
	// コマンドに合わせスキルの発動を止める
	protected void setBlockSkill( ComboPatterns.ComboPattern comboPattern )
	{
		// 自分のキャラ以外の挙動では処理を行わない
		if( UnitManager.Instance.isCurrentPlayer( parentUnit_ ) == false )
		{
			return;
		}

		// Runs only for the local player. Each slot's byte is compared with BlockType: Active
		// blocks the button and sets blockSkills_, while Mark only marks it and sets
		// blockSkillsMark_. Slots past the array's length are left as they are.
		byte[] blockSkill = comboPattern.blockSkill;
		if( null == blockSkill || 0 >= comboPattern.blockSkill.Length )
		{
			return;
		}

		// 第1スキル
		if( 1 <= blockSkill.Length )
		{
			if( blockSkill[ (int)AttackDefine.SkillIndex.First ] == (int)AttackDefine.BlockType.Active )
			{
				BattleUI.BattleUICtrl.Instance.requestBlockActiveUI( BattleUI.UISkillButton.SkillType.First, false );
				blockSkills_ [(int)AttackDefine.SkillIndex.First] = true;
			}
			else if( blockSkill[ (int)AttackDefine.SkillIndex.First ] == (int)AttackDefine.BlockType.Mark )
			{
				BattleUI.BattleUICtrl.Instance.requestBlockActiveUI( BattleUI.UISkillButton.SkillType.First, true );
				blockSkillsMark_ [(int)AttackDefine.SkillIndex.First] = true;
			}
		}

		// 第2スキル
		if( 2 <= blockSkill.Length )
		{
			if( blockSkill[ (int)AttackDefine.SkillIndex.Second ] == (int)AttackDefine.BlockType.Active )
			{
				BattleUI.BattleUICtrl.Instance.requestBlockActiveUI( BattleUI.UISkillButton.SkillType.Second, false );
				blockSkills_ [(int)AttackDefine.SkillIndex.Second] = true;
			}
			else if( blockSkill[ (int)AttackDefine.SkillIndex.Second ] == (int)AttackDefine.BlockType.Mark )
			{
				BattleUI.BattleUICtrl.Instance.requestBlockActiveUI( BattleUI.UISkillButton.SkillType.Second, true );
				blockSkillsMark_ [(int)AttackDefine.SkillIndex.Second] = true;
			}
		}

		// アルティメットスキル
		if( 3 <= blockSkill.Length )
		{
			if( blockSkill[ (int)AttackDefine.SkillIndex.Special ] == (int)AttackDefine.BlockType.Active )
			{
				BattleUI.BattleUICtrl.Instance.requestBlockActiveUI( BattleUI.UISkillButton.SkillType.Special, false );
				blockSkills_ [(int)AttackDefine.SkillIndex.Special] = true;
			}
			else if( blockSkill[ (int)AttackDefine.SkillIndex.Special ] == (int)AttackDefine.BlockType.Mark )
			{
				BattleUI.BattleUICtrl.Instance.requestBlockActiveUI( BattleUI.UISkillButton.SkillType.Special, true );
				blockSkillsMark_ [(int)AttackDefine.SkillIndex.Special] = true;
			}
		}
	}
	// スキルの発動リセット
	protected void resetBlockSkill()
	{
		// 自分のキャラ以外の挙動では処理を行わない
		if( UnitManager.Instance.isCurrentPlayer( parentUnit_ ) == false )
		{
			return;
		}

		// 第1スキル
		if( blockSkills_ [ (int)AttackDefine.SkillIndex.First ] )
		{
			// Each slot frees its UI in the mode it was blocked with, and Active takes precedence
			// over Mark.
			BattleUI.BattleUICtrl.Instance.requestFreeActiveUI( BattleUI.UISkillButton.SkillType.First, false );
			blockSkills_ [(int)AttackDefine.SkillIndex.First] = false;
		}
		else if( blockSkillsMark_ [ (int)AttackDefine.SkillIndex.First ] )
		{
			BattleUI.BattleUICtrl.Instance.requestFreeActiveUI( BattleUI.UISkillButton.SkillType.First, true );
			blockSkillsMark_ [(int)AttackDefine.SkillIndex.First] = false;
		}

		// 第2スキル
		if( blockSkills_ [ (int)AttackDefine.SkillIndex.Second ] )
		{
			BattleUI.BattleUICtrl.Instance.requestFreeActiveUI( BattleUI.UISkillButton.SkillType.Second, false );
			blockSkills_ [(int)AttackDefine.SkillIndex.Second] = false;
		}
		else if( blockSkillsMark_ [ (int)AttackDefine.SkillIndex.Second ] )
		{
			BattleUI.BattleUICtrl.Instance.requestFreeActiveUI( BattleUI.UISkillButton.SkillType.Second, true );
			blockSkillsMark_ [(int)AttackDefine.SkillIndex.Second] = false;
		}

		// アルティメットスキル
		if( blockSkills_ [ (int)AttackDefine.SkillIndex.Special ] )
		{
			BattleUI.BattleUICtrl.Instance.requestFreeActiveUI( BattleUI.UISkillButton.SkillType.Special, false );
			blockSkills_ [(int)AttackDefine.SkillIndex.Special] = false;
		}
		else if( blockSkillsMark_ [ (int)AttackDefine.SkillIndex.Special ] )
		{
			BattleUI.BattleUICtrl.Instance.requestFreeActiveUI( BattleUI.UISkillButton.SkillType.Special, true );
			blockSkillsMark_ [(int)AttackDefine.SkillIndex.Special] = false;
		}
	}

	public void setTargetPosition( Vector3 position )
	{
		targetPosition_ = position;
	}

	/// <summary>
	/// Only Normal attacks are adjusted, and a base of zero is returned unchanged. Otherwise the
	/// unit's short-attack speed buff for this command, or 0 when the unit has no battle
	/// parameters, is added through calcTotalPercentAdding.
	/// </summary>
	public float getSkillBuffMotionSpeed( float baseValue, int commandId )
	{
		if( AttackDefine.AttackType.Normal != attackType ) {
			return baseValue;
		}

		if( 0.0f == baseValue ) {
			return baseValue;
		}

		float plusValue = parentUnit_.getBattleParam()?.buffParams.getShortAttackMotionSpeedPct( commandId, 3 ) ?? 0.0f;
		return SkillDetail.calcTotalPercentAdding( baseValue, plusValue, 0.0f );
	}

	/// <summary>
	/// Ignored for a null bullet or while a counter is already pending. In online mode only the
	/// local player's unit decides. A hit inside both the counter angle and the time window sets
	/// onCounter_, and the next Update acts on it.
	/// </summary>
	public void onDamageRequest( BulletBase bullet )
	{
		if( null == bullet
		|| onCounter_ )
		{
			return;
		}

		if( Battle.Instance.IsOnlineMode
		&&	!UnitManager.Instance.isCurrentPlayer( parentUnit_ )
		) {
			return;
		}

		if( checkActivateCounter( calcHitAngle( bullet )))
		{
			onCounter_ = true;
		}
	}

	private float calcHitAngle( BulletBase bullet )
	{
		// The angle runs from 0 for a hit from straight ahead to 180 for a hit from directly
		// behind.
		return Vector3.Angle( parentUnit_.transform.forward, bullet.getHitDirectionBase() - parentUnit_.transform.position );
	}

	private bool checkActivateCounter(float hitAngle)
	{
		ComboPatterns.ComboPattern comboPattern = getCurrentComboPattern();
		if (comboPattern != null)
		{
			List<float> counterParamList = comboPattern.counterParams;
			if(	counterParamList.Count == 3
			&&	hitAngle <= counterParamList[0]
			&&	counterParamList[1] <= currentCommandAnimTime_
			&&	currentCommandAnimTime_ < counterParamList[2])
			{
				return true;
			}
		}
		return false;
	}

	public List<float> getCounterParams()
	{
		ComboPatterns.ComboPattern pattern = getCurrentComboPattern();
		if( null != pattern )
		{
			return pattern.counterParams;
		}
		// Never returns null; when there is no pattern the list is empty.
		return new List<float>();
	}

	public bool isCounter()
	{
		return onCounter_;
	}

	public int getCommandCount( int commandId )
	{
		// Counts how often the id appears in the combo log: with a log of [3,5,3], id 3 gives 2.
		return comboLog_.Where( ( int a ) => { return a == commandId; } ).Count();
	}
}
