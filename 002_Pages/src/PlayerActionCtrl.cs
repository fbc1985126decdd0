using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player unit's attack control: it holds the unit's shot and melee controllers, starts shots and attacks from
/// input, the AI orders and the network, and keeps which of them (none, attack, shot) the unit is in.
/// </summary>
public sealed class PlayerActionCtrl : MonoBehaviour
{
	public enum AttackState
	{
		None,
		Attack,
		Shot,
	}

	// The default is the automatic type (callers compare against default(CombatCtrlType)).
	public enum CombatCtrlType
	{
		Auto,
		Manual,
	}

	public enum UIRangeMode
	{
		NONE,
		SHOT,
		COMBAT,
	}

	/// <summary>
	/// Which weapon nodes the avatar shows.
	/// </summary>
	public sealed class WeaponVisibleCtrl
	{
		public bool VisibleWepNode { get; set; }
		public bool VisibleShortNode { get; set; }
		public bool VisibleLongNode { get; set; }
		public bool VisibleSpNode { get; set; }
	}

	private	UnitBase					parentUnit_;
	private	ShotCtrl					shotCtrl_			= new ShotCtrl();
	private	AttackCtrl					attackCtrl_			= new AttackCtrl();
	private	WeaponVisibleCtrl			weaponVisibleCtrl_	= new WeaponVisibleCtrl();
	private	AttackState					state_				= AttackState.None;
	private	CombatCtrlType				combatCtrlType_		= default(CombatCtrlType);
	private	PMath.Xorshift				random_				= new PMath.Xorshift();
	private	List<FunnelCtrl>			funnels_			= new List<FunnelCtrl>();
	private	List<FunnelCtrl.BackupParams>	backupFunnels_	= new List<FunnelCtrl.BackupParams>();
	private	bool						isActiveSpAltShot_;
	private	bool						isExArmShot_;
	private	bool						isGoodLongWeapon_;
	private	bool						isGoodShortWeapon_;
	private	UnitTriggerSet				triggerSet_			= new UnitTriggerSet();

	public bool EnableFire { get; set; }

	public int ShotComboCount { get; private set; }

	public ShotDefine.CommandType PrevShotCommand { get; set; }

	private UnitBase ParentUnit
	{
		get { return parentUnit_ ?? ( parentUnit_ = GetComponent<UnitBase>() ); }
	}

	public ShotCtrl getShotCtrl()					{ return shotCtrl_; }
	public AttackCtrl getAttackCtrl()				{ return attackCtrl_; }
	public WeaponVisibleCtrl getWeaponVisibleCtrl()	{ return weaponVisibleCtrl_; }
	public AttackState getAttackState()				{ return state_; }
	public bool checkAttackState( AttackState state ) { return state_ == state; }
	public CombatCtrlType getCombatCtrlType()		{ return combatCtrlType_; }
	public UnitTriggerSet getTriggerSet()			{ return triggerSet_; }

	public SynchronizedObject2 getSynchronizedObject2()
	{
		return GetComponent<SynchronizedObject2>();
	}

	public void changeState( AttackState state )
	{
		// Leaving the shot state ends a chain of shots.
		if( state_ == AttackState.Shot && state != AttackState.Shot ) {
			ShotComboCount	= 0;
		}
		state_	= state;
	}

	/// <summary>
	/// Loads the long weapon's shot commands and its gauge settings, then sets the shot ranges and charge events.
	/// </summary>
	public void setupShotEvents( string shotId )
	{
		shotCtrl_.loadShotWeaponExtension( shotId, false );
		shotCtrl_.setupCommandsetEvent( ParentUnit, shotId );
		shotCtrl_.resetShotWeaponSetting( ParentUnit );
	}

	public void setupExShotEvents( ShotDefine.ExShotPart part, string exShotId )
	{
		shotCtrl_.setupCommandsetEventEx( ParentUnit, exShotId, part );
		shotCtrl_.enableExShot( part, true );
		if( part == ShotDefine.ExShotPart.Arm ) {
			isExArmShot_	= true;
		}
	}

	public void setupAttackCtrl( UnitBase unit )
	{
		parentUnit_	= unit;
		attackCtrl_.setup( unit );
	}

	public void setEquipGoodWeaponFlag( bool isGoodLongWeapon, bool isGoodShortWeapon )
	{
		isGoodLongWeapon_	= isGoodLongWeapon;
		isGoodShortWeapon_	= isGoodShortWeapon;
	}

	/// <summary>
	/// The target is within the current melee attack's range.
	/// </summary>
	public bool isCombatRange()
	{
		AttackBase attack	= attackCtrl_.getCurrentAttackBase();
		return null != ParentUnit.LockCtrl.getLockTarget() && null != attack && attack.isAttackRange();
	}

	public bool isCombatMode()	{ return state_ == AttackState.Attack || isCombatRange(); }
	public bool isShootMode()	{ return !isCombatMode(); }
	public bool isAttackMode()	{ return state_ == AttackState.Attack || attackCtrl_.isExecSp(); }
	public bool isExArmMode()	{ return isExArmShot_ && state_ == AttackState.Shot; }

	public UIRangeMode getUIRangeMode()
	{
		if( !EnableFire ) {
			return UIRangeMode.NONE;
		}
		return isCombatMode() ? UIRangeMode.COMBAT : UIRangeMode.SHOT;
	}

	public bool isExecuteGatling()	{ return shotCtrl_.isActiveGatling(); }
	public bool isActiveSpCombo()	{ return attackCtrl_.isExecSpCombo(); }
	public bool isActiveSpAltShot()	{ return isActiveSpAltShot_; }
	public bool isExecSpAltShotEffect() { return isActiveSpAltShot_ && shotCtrl_.isExecuteEvent(); }

	/// <summary>
	/// Fires a shot command. force skips the fire permission and the attack state check.
	/// </summary>
	public void shot( ShotDefine.CommandType command, bool force = false, bool isJust = false )
	{
		if( !force && ( !EnableFire || state_ == AttackState.Attack ) ) {
			return;
		}
		ushort flag	= isJust ? ShotDefine.ShotFlag.JustShot : ShotDefine.ShotFlag.None;
		changeState( AttackState.Shot );
		ShotComboCount++;
		PrevShotCommand	= command;
		shotCtrl_.execEvents( ParentUnit, command, flag, shotComplete );

		// Online, the other members replay the local player's shot.
		SynchronizedObject2 so2	= getSynchronizedObject2();
		if( null != so2 && Battle.Instance.IsOnlineMode && UnitManager.Instance.isCurrentPlayer( ParentUnit ) ) {
			so2.requestActionCommand( shotCommandType_g, ShotDefine.commandTypeToInt( command ), Vector3.zero, random_.Seed, flag );
		}
	}

	public void spShot( int commandId, ShotCtrl.CompleteEventCallback callback )
	{
		changeState( AttackState.Shot );
		shotCtrl_.execSpEvents( ParentUnit, commandId, ( bool abort ) => {
			shotComplete( abort );
			if( null != callback ) {
				callback( abort );
			}
		});
	}

	public void shotComplete( bool abort )
	{
		if( state_ == AttackState.Shot ) {
			changeState( AttackState.None );
		}
	}

	public void attack( bool isRainbowState = false )
	{
		attack( Vector3.zero, isRainbowState );
	}

	/// <summary>
	/// Requests the next melee attack in the swipe direction (zero: no direction). A shot in progress is cancelled.
	/// </summary>
	public void attack( Vector3 dir, bool isRainbowState = false )
	{
		if( !EnableFire ) {
			return;
		}
		if( state_ == AttackState.Shot ) {
			shotCtrl_.abortShotEvent( ParentUnit );
			changeState( AttackState.None );
		}
		attackCtrl_.request( dir, isRainbowState );
	}

	public void spAttack( string skillId )
	{
		attackCtrl_.requestSp( skillId );
	}

	public void attackCancel( bool isStepCancel )
	{
		attackCtrl_.attackCancel( isStepCancel );
	}

	// Command types of the action packets: 0 is a shot command (as UnitEventMove sends it); the counter's number is a guess.
	private const int shotCommandType_g		= 0;
	private const int counterCommandType_g	= 1;

	/// <summary>
	/// Tells the other members that this unit's melee attack turned into its counter.
	/// </summary>
	public void requestCounterCommand( int commandId )
	{
		SynchronizedObject2 so2	= getSynchronizedObject2();
		if( null != so2 ) {
			so2.requestActionCommand( counterCommandType_g, commandId, Vector3.zero, 0, 0 );
		}
	}

	/// <summary>
	/// A command the member owning this unit executed.
	/// </summary>
	public void receiveActionCommand( Common.Network.ShotCommandPacket packet )
	{
		switch( packet.type ) {
			case shotCommandType_g:
				random_.Seed	= packet.seed;
				changeState( AttackState.Shot );
				shotCtrl_.execEvents( ParentUnit, packet.command, packet.flag, shotComplete );
				break;
			case counterCommandType_g:
				AttackBase attack	= attackCtrl_.getCurrentAttackBase();
				if( null != attack ) {
					attack.reset( false );
					attack.requestCommandId	= packet.command;
				}
				break;
			case (int)ActionType.DERIVED:
				ParentUnit.SkillCtrl.getSpSkillCtrl().receiveDerivedPacket( packet.command );
				break;
			case (int)ActionType.SP_SKILL_BRANCH:
				ParentUnit.SkillCtrl.getSpSkillCtrl().receiveBranchSpPacket( packet.command );
				break;
		}
	}

	public void requestSpAltShot()
	{
		isActiveSpAltShot_	= true;
		shotCtrl_.activateSpAltShot( ParentUnit, true );
	}

	public void finishSpAltShot()
	{
		isActiveSpAltShot_	= false;
		shotCtrl_.activateSpAltShot( ParentUnit, false );
	}

	public void resetShotCommandReserve()
	{
		shotCtrl_.resetCommandReserve();
	}

	/// <summary>
	/// True when a reserved shot command is waiting, which interrupts the AI.
	/// </summary>
	public bool interruptCheckCommandReserve()
	{
		ShotDefine.CommandReserve reserve	= shotCtrl_.getCommandReserve();
		return null != reserve && reserve.Enable;
	}

	public uint getRandomSeed( bool isNext )
	{
		return isNext ? random_.next() : random_.Seed;
	}

	public void setRandomSeed( uint seed )
	{
		random_.Seed	= seed;
	}

	public List<float> getAttackCameraParams()
	{
		AttackBase attack	= attackCtrl_.getCurrentAttackBase();
		ComboPatterns.ComboPattern pattern	= ( null != attack ) ? attack.getCurrentComboPattern() : null;
		return ( null != pattern && 5 <= pattern.attackCamera.Count ) ? pattern.attackCamera : null;
	}

	public void addFunnelCtrl( FunnelCtrl funnel )
	{
		if( !funnels_.Contains( funnel ) ) {
			funnels_.Add( funnel );
		}
	}

	public void removeFunnelCtrl( FunnelCtrl funnel )
	{
		funnels_.Remove( funnel );
	}

	public void backupFunnel( FunnelCtrl.BackupParams backupParams )
	{
		backupFunnels_.Add( backupParams );
	}

	/// <summary>
	/// Aborts the funnels launched by the given command (0: all of them).
	/// </summary>
	public void abortFunnel( int commandId, bool force )
	{
		for( int i = funnels_.Count - 1; i >= 0; i-- ) {
			if( 0 == commandId || funnels_[i].deriveCommandId == commandId ) {
				funnels_[i].abortRequest( force );
			}
		}
	}

	/// <summary>
	/// A hit during a melee attack may start its counter.
	/// </summary>
	public void onDamage( BulletBase bullet )
	{
		AttackBase attack	= attackCtrl_.getCurrentAttackBase();
		if( state_ == AttackState.Attack && null != attack ) {
			attack.onDamageRequest( bullet );
		}
	}

	/// <summary>
	/// Stops every shot and attack. all also drops the funnels and the kept funnel backups.
	/// </summary>
	public void reset( bool all = false )
	{
		shotCtrl_.abortShotEvent( ParentUnit, all );
		attackCtrl_.reset();
		changeState( AttackState.None );
		ShotComboCount	= 0;
		if( all ) {
			abortFunnel( 0, true );
			backupFunnels_.Clear();
		}
	}

	public void update()
	{
		shotCtrl_.update();
		attackCtrl_.update();
	}
}
