/*
 * Loads and runs the shot-event tables of one unit. The setup methods read event lists per command
 * id from the unit manager's shot-event cache into the normal, skill and SP-alternative tables.
 * While doing so they request effect prefabs and bullet pools, register nodes, reload commands and
 * charge events, and follow chains of event bullets recursively. execEvents picks the list for a
 * command, filters it by the current variation and the permit list, sorts it by event-type order
 * and starts one Unity coroutine per event on the parent unit. Each coroutine waits its timing,
 * acts and calls completeEvent, which counts completions against eventCount_ and fires the
 * completion callback. abortShotEvent stops those coroutines and the loop effects and SE, resets
 * look-at and constraint state, and can chain straight into a next command.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Btla = Btl.UnitCtrl;

/// <summary>
/// 射撃コマンド管理クラス.
/// </summary>
public sealed class ShotCtrl
{
	//-------------------------------------------------------------------
	// member.
	//-------------------------------------------------------------------
	//--- public -------------------
	public delegate void CompleteEventCallback( bool abort );
	
	//--- private ------------------
	delegate void EventFunc( Btla.UnitArmsCtrl.ShotEventFuncData evtFuncData );

	/// <summary>
	/// Key of shotWeaponExtension_: loadShotWeaponExtension and setupShotExtensionParam pick
	/// Altanative when their isAltShot argument is true and Normal otherwise, so each table holds
	/// at most one extension per kind.
	/// </summary>
	enum ShotWeapon
	{
		Normal,		// 通常攻撃.
		Altanative,	// 代替攻撃.
	}

	// イベント情報.
	ShotEvents normalShotEvents_ = new ShotEvents();
	/// <summary>
	/// Filled only by setupSkillEvent; getShotEvents returns it for player units whose command
	/// falls in the Arm, Leg, Sp or their Ex categories.
	/// </summary>
	ShotEvents skillShotEvents_ = new ShotEvents();		// スキル射撃用.
	/// <summary>
	/// Filled by setupSpCommandsetEvent and consulted in place of the normal table for Shot and
	/// ShotEx commands only while isExecSpAltShot_ is true.
	/// </summary>
	ShotEvents spAltShotEvents_ = new ShotEvents();		// SP代替用.

	/// <summary>
	/// Multicast delegate built by addAbortAction when a BreakSkillReserve event fires;
	/// abortShotEvent invokes it once and then nulls it, and removeAbortAction strips an entry when
	/// the skill it came from ends on its own.
	/// </summary>
	System.Action breakFunc_;

	/// <summary>
	/// Set by setConstraintEvent and checked by resetConstraintEvent, so the re-enable pass runs
	/// only after a constraint was applied and runs at most once per application.
	/// </summary>
	bool isConstraintEvent = false;
	
	// Reloadコマンド.
	Btl.ShotReloader reloader_ = new Btl.ShotReloader();
	/// <summary>
	/// Key is a variation id, value the command ids below 9 whose list holds a Reload event;
	/// requestReloadCommand fires the last id of the list for the current variation.
	/// </summary>
	Dictionary<int, List<int>> normalShotReloadCommand_ = new Dictionary<int, List<int>>();
	/// <summary>
	/// Same layout as normalShotReloadCommand_, filled from the SP-alternative table and read while
	/// isExecSpAltShot_ is true.
	/// </summary>
	Dictionary<int, List<int>> spAltShotReloadCommand_ = new Dictionary<int, List<int>>();

	/// <summary>
	/// Together with evShotId this makes getEvShotId hand out ids 1 to 255 in a cycle; 0 is never
	/// issued, and removeEventCoroutine treats a bullet whose id is 0 as not tracked.
	/// </summary>
	const	int	EvShotIdMax = 255;
	int		evShotId = 0;					// 着弾後連携用のID.
	/// <summary>
	/// 弾の着弾後イベント.
	/// </summary>
	public class EvShotCtrl
	{
		/// <summary>
		/// Key is the shot event id; each entry is the handle of a coroutine started for one bullet
		/// impact, removed again by removeEvShotCoroutine when that event completes.
		/// </summary>
		public Dictionary<string, Coroutine>	coroutine = new Dictionary<string, Coroutine>();
	}

	/// <summary>
	/// 部位破壊/部位レストア時にセットされるイベント情報.
	/// </summary>
	public class ExEvents
	{
		/// <summary>
		/// Toggled by enableExShot; setupCommandsetEventEx creates entries with the default value.
		/// </summary>
		public bool enable;					// 有効フラグ.
		public ShotEvents events = new ShotEvents();
	}
	/// <summary>
	/// Key is the id from getEvShotId that execEvShotEvent writes into the bullet; lets impact
	/// events of one bullet be queried or stopped as a group.
	/// </summary>
	Dictionary<int, ShotCtrl.EvShotCtrl>	evShotCtrlList_ = new Dictionary<int, ShotCtrl.EvShotCtrl>();

	// ゲージがMAXの時、割り当てられたコマンドを実行したい
	// ための一時データ.
	float chargeTime_ = 0;
	/// <summary>
	/// updateAddBullet raises this by one each time chargeTime_ reaches addInterval_ while no
	/// trigger is given, capped at maxBulletCount_; a trigger resets it to zero.
	/// </summary>
	int addBulletCount_ = 0;
	int maxBulletCount_ = 0;
	float addInterval_ = 0.125f;
	
	/// <summary>
	/// completeGatling raises this and, once it equals activeGatlingId_.Count, clears both and
	/// releases the charge.
	/// </summary>
	public int completeGatlingCount_ = 0;
	public List<string> activeGatlingId_ = new List<string>();
	
	// 射撃終了後のコマンドリスト.
	List<int> finishCommandList_ = new List<int>();

	/// <summary>
	/// Written by CmdReserve events through setup and cleared by resetCommandReserve; callers read
	/// it with getCommandReserve.
	/// </summary>
	ShotDefine.CommandReserve	commandReserve_ = new ShotDefine.CommandReserve();

	/// <summary>
	/// Current variation per command category; a missing category reads as 0 in both
	/// getCommandVariation overloads.
	/// </summary>
	Dictionary<ShotDefine.CommandCategory, int> commandVariation_ = new Dictionary<ShotDefine.CommandCategory, int>();
	/// <summary>
	/// 実行許可コマンドリスト.
	/// </summary>
	List<int> permitCommandList_ = new List<int>();

	/// <summary>
	/// Holds the smallest scale among the entries of lookAtLerpScaleList_, or 1 when that list is
	/// empty.
	/// </summary>
	float lookAtLerpScale_ = 1f;

	// 通常射撃の射程.
	Btl.ShotRangeInfo standardShotRanges_ = new Btl.ShotRangeInfo();

	/// <summary>
	/// Index is the command type, so setShotRangeBuff accepts only 0 to 8; each slot holds the
	/// computed buffed range, and resetShotRangeBuff sets every slot back to 0.
	/// </summary>
	float[] shotRangeBuffs_ = new float[ 9 ]; // コマンドのバフ秒.

	/// <summary>
	/// Stops every looping effect that execEffectEvent or execEffectEventV2 kept for an event with
	/// a chargeTime, then forgets them all; abortShotEvent calls this after stopping the coroutines
	/// that would otherwise stop them later.
	/// </summary>
	void abortLoopEffect()
	{
		foreach( KeyValuePair<string, List<Common.EffectBody>> lst in executeLoopEffectList_ ) {
			foreach( Common.EffectBody body in lst.Value ) {
				body.stop();
			}
		}
		executeLoopEffectList_.Clear();
	}

	/// <summary>
	/// Same as abortLoopEffect for the looping SE handles collected by the effect events.
	/// </summary>
	void abortLoopSe()
	{
		foreach( KeyValuePair<string, List<int>> lst in executeLoopSeList_ ) {
			foreach( int handle in lst.Value ) {
				Sound.Player.stopSE( handle );
			}
		}
		executeLoopSeList_.Clear();
	}
	
	// 非同期に実行する処理のハンドラ.
	Dictionary<string, Coroutine> eventCoroutines = new Dictionary<string, Coroutine>();
	/// <summary>
	/// Count of tracked non-bullet coroutines per command id: addEventCoroutine adds one,
	/// removeEventCoroutine takes one away, abortEventCoroutine clears all; isExecuteCoroutine and
	/// normalExecuteCoriutine read it.
	/// </summary>
	Dictionary<int, int> eventCoroutineCounter_ = new Dictionary<int, int>();
	/// <summary>
	/// ゲージMAXショット時にチャージキャンセル可能とするか.
	/// </summary>
	public static bool AbortShotEventBugfix_g = true;
	
	// ループエフェクト/SEのハンドラ.
	Dictionary<string, List<Common.EffectBody>> executeLoopEffectList_ = new Dictionary<string, List<Common.EffectBody>>();
	/// <summary>
	/// Key is the shot event id; only the first list per id is kept, and the effect coroutine
	/// removes it after its chargeTime wait.
	/// </summary>
	Dictionary<string, List<int>> executeLoopSeList_ = new Dictionary<string, List<int>>();

	// ショットイベントのノードキャッシュ.
	Util.NodeCache nodeCache_ = new Util.NodeCache();

	// 非同期に実行されるショットイベント数.
	int eventCount_ = 0;
	/// <summary>
	/// Raised by completeEvent for non-bullet shot-category events; isExecuteEvent is true while it
	/// is below eventCount_, and abortEventCoroutine fires the callback with true when the two
	/// differ.
	/// </summary>
	int completeEventCount_ = 0;

	// イベントの最長のキャンセル許可時間.
	float enableCancelTime_ = 0;

	// ゲージ消費に対するイベントがあるかどうか.
	bool isExecSpAltShot_ = false;

	// 射撃の終了イベントを拾う必要があるか.
	bool asFinish_ = false;

	// SP代替用.
	int commandVariationAlt_ = 0;	//  CommandId は ShotDefine.CommandCategory.Shot 

	// 拡張射撃コマンドの数
	int extendShotCommandCount_ = 0;

	// SP代替射撃の射程.
	Btl.ShotRangeInfo altShotRanges_ = null;

	// 射撃後の完了コールバック.
	CompleteEventCallback completeEventCallback_;

	/// <summary>
	/// 射撃設定.
	/// </summary>
	ShotDefine.ShotParams	shotParams_ = new ShotDefine.ShotParams();

	// 射撃武器の拡張設定.
	Dictionary<ShotWeapon, ShotWeaponExtension> shotWeaponExtension_ = new Dictionary<ShotWeapon, ShotWeaponExtension>();

	/// <summary>
	/// 着弾後射撃を派生させるイベントシーケンス.
	/// </summary>
	Dictionary<string, ShotEvents> evShotEvents = new Dictionary<string, ShotEvents>();

	/// <summary>
	/// ロックオンカメラ情報.
	/// </summary>
	Dictionary<int/*MultiTarget*/, UnitLockCtrl.MultiTarget> targetList_ = new Dictionary<int, UnitLockCtrl.MultiTarget>();

	// 連携射撃のイベント.
	Dictionary<int/*exshot parts*/, ExEvents> exShotEventsList_ = new Dictionary<int, ExEvents>();

	/// <summary>
	/// ルートコマンド.
	/// </summary>
	Dictionary<ShotDefine.CommandCategory/*Shot,SP*/, int/*commandId*/> rootCommandList_ = new Dictionary<ShotDefine.CommandCategory, int>();

	// スキルイベントの同期番号.
	Dictionary<uint, byte> syncPersonalDic_ = new Dictionary<uint, byte>();

	/// <summary>
	/// ガトリング実行中か.
	/// </summary>
	public bool ExecuteGatling { get; set; }

	/// <summary>
	/// ガトリング実行失敗.
	/// </summary>
	public bool FailedExecGatling { get; set; }

	/// <summary>
	/// SP代替射撃中か.
	/// </summary>
	public bool IsExecSpAltShot { get { return isExecSpAltShot_; } }

	/// <summary>
	/// 射撃終了後のコマンド取得.
	/// </summary>
	public void addFinishCommand( int commandId )
	{
		// Once any finish command was added, isFinishCommand starts checking the list; the flag is
		// never cleared here.
		asFinish_ = true;
		if ( !finishCommandList_.Contains( commandId ) ) {
			finishCommandList_.Add( commandId );
		}
	}

	public bool isFinishCommand( int commandId )
	{
		// Returns false without a list lookup until addFinishCommand has run at least once.
		if ( !asFinish_ ) return false;
		return finishCommandList_.Contains( commandId );
	}

	/// <summary>
	/// 予約取得.
	/// </summary>
	public ShotDefine.CommandReserve getCommandReserve()
	{
		return commandReserve_;
	}

	/// <summary>
	/// 拡張射撃コマンド数取得.
	/// </summary>
	public int getExtendShotCommandCount()
	{
		return extendShotCommandCount_;
	}

	public float getLookAtLerpScale()
	{
		return lookAtLerpScale_;
	}
	// registCommandId, eventId の組み合わせ情報.
	Dictionary<int, int> registCommandIdEventIdHash_ = new Dictionary<int, int>();

	public Dictionary<int, int> getRegistCommandIdEventIdHash()
	{
		return registCommandIdEventIdHash_;
	}

	// LookAtイベントを含んでいるCommandId.
	Dictionary<int, int> containLookAtEvent_ = new Dictionary<int, int>();

	// コマンドIDに紐付いた回転速度.
	Dictionary<int, float> lookAtLerpScaleList_ = new Dictionary<int, float>(); 
	
	/// <summary>
	/// 更新.
	/// </summary>
	public void update()
	{
		// Counts down by the frame delta and may go below zero; execEvents sets it to the longest
		// cancelTime of the command, so a command whose longest cancelTime is 0.3 becomes
		// cancelable after about 0.3 seconds of update calls.
		if ( 0 < enableCancelTime_ ) {
			enableCancelTime_ -= Common.AppTime.DeltaTime;
		}

		// The reloader advances its own recovery timing from the same per-frame delta.
		reloader_.update( Common.AppTime.DeltaTime );
	}

	/// <summary>
	/// キャンセル可能かどうか.
	/// </summary>
	public bool isEnableCancel()
	{
		// Zero or negative counts as cancelable, so a command with no cancelTime on any event is
		// cancelable at once.
		return ( enableCancelTime_ <= 0 );
	}

	/// <summary>
	/// イベント数取得.
	/// </summary>
	public int getEventCount() { return eventCount_; }

	/// <summary>
	/// 完了したイベント数取得.
	/// </summary>
	public int getCompleteEventCount() { return completeEventCount_; }

	/// <summary>
	/// イベント実行中かどうか.
	/// </summary>
	public bool isExecuteEvent() {
		// False when no shot-category command is running, since eventCount_ stays 0 for other
		// categories.
		return ( completeEventCount_ < eventCount_ );
	}

	public void setShotParams( ShotDefine.ShotParams shotParams )
	{
		shotParams_ = shotParams;
	}

	public ShotDefine.ShotParams getShotParams()
	{
		return shotParams_;
	}

	/// <summary>
	/// 通常射撃イベント取得.
	/// </summary>
	public ShotEvents getShotEvents()
	{
		return normalShotEvents_;
	}

	/// <summary>
	/// スキル射撃イベント取得.
	/// </summary>
	public ShotEvents getSkillShotEvents()
	{
		return skillShotEvents_;
	}

	/// <summary>
	/// SP代替射撃イベント取得.
	/// </summary>
	public ShotEvents getAltShotEvents()
	{
		return spAltShotEvents_;
	}

	/// <summary>
	/// 着弾後イベント取得.
	/// </summary>
	public Dictionary<string, ShotEvents> getEvShotEvent()
	{
		return evShotEvents;
	}

	/// <summary>
	/// コマンドに対応するイベント情報取得.
	/// </summary>
	ShotEvents getShotEvents( UnitBase parent, int commandId )
	{
		// Non-player units always use the normal table, whatever the command category.
		if ( !parent.isPlayerUnit() ) return normalShotEvents_;

		// Shot and ShotEx go to the SP-alternative table only while it is active and otherwise
		// fall through to the normal table; skill categories go to the skill table; any other
		// category uses the normal table.
		switch( ShotDefine.commandIdToCategory( commandId ) ) {
		case ShotDefine.CommandCategory.Shot:
		case ShotDefine.CommandCategory.ShotEx:
			if ( IsExecSpAltShot ) {
				return spAltShotEvents_;
			}
			break;
		case ShotDefine.CommandCategory.Arm:
		case ShotDefine.CommandCategory.Leg:
		case ShotDefine.CommandCategory.Sp:
		case ShotDefine.CommandCategory.ArmEx:
		case ShotDefine.CommandCategory.LegEx:
		case ShotDefine.CommandCategory.SpEx:
			return skillShotEvents_;
		}
		return normalShotEvents_;
	}

	/// <summary>
	/// コマンドの射程取得.
	/// </summary>
	public float calcShotRange( UnitBase parent, int commandId )
	{
		// Uses the non-just-timing filter; a command that is missing or not on the permit list
		// yields null and a range of 0.
		List<ShotEvents.ShotEvent> list = commandToEvents( parent, commandId, false );
		if ( null == list ) return 0;

		return ShotEvents.getJustRange( list );
	}

	/// <summary>
	/// SP代替射撃の終了コマンドの射程取得.
	/// </summary>
	public float calcFinishSpRange( UnitBase parentUnit )
	{
		// Returns 0 when the SP-alternative shot is inactive, when the unit or its skill
		// controller is null, or when the skill controller reports -1 for the finish command.
		if ( IsExecSpAltShot ) {
			if ( null == parentUnit || null == parentUnit.SkillCtrl ) return 0;

			UnitSkillCtrl skillCtrl = parentUnit.SkillCtrl;
			int commandId = skillCtrl.getSpAltShotFinishCommand( ShotDefine.CommandType.Special );
			if ( -1 == commandId ) return 0;

			return calcShotRange( parentUnit, commandId );
		}
		return 0;
	}

	/// <summary>
	/// コマンドセットアップ.
	/// </summary>
	public void setupCommandsetEvent( UnitBase parent, string shotId )
	{
		// ShotEventDataを参照する形でいいかも.
		int shotNum = ShotDefine.commandTypeToInt( ShotDefine.CommandType.Max );
		// Reads three id ranges from the cache: every id from Stand1 up to Max is added even with
		// an empty list, then eight ids from ExtendCommand and 24 from ShotEx are added only when
		// non-empty; Dictionary.Add throws on a key already present, so this runs once per
		// instance.
		int index = ShotDefine.commandTypeToInt( ShotDefine.CommandType.Stand1 );
		
		for ( ; index<shotNum; index++ ) {
			List<ShotEvents.ShotEvent> list = UnitManager.Instance.shotEventCache.getShotEventList( shotId, index );
			normalShotEvents_.eventList.Add( index, list );
		}

		// 拡張射撃のイベント取得.
		index = ShotDefine.commandTypeToInt( ShotDefine.CommandType.ExtendCommand );
		// Eight extended slots are probed; extendShotCommandCount_ counts the ones that have
		// events, so three filled slots give a count of 3.
		int extShotEnd = index + 8;
		extendShotCommandCount_ = 0;
		for ( ; index<extShotEnd; index++ ) {
			List<ShotEvents.ShotEvent> list = UnitManager.Instance.shotEventCache.getShotEventList( shotId, index );
			if ( 0 < list.Count ) {
				normalShotEvents_.eventList.Add( index, list );
				extendShotCommandCount_++;
			}
		}

		// ルート攻撃の連携イベント設定.
		index = ShotDefine.commandTypeToInt( ShotDefine.CommandType.ShotEx );
		// Twenty-four ShotEx follow-up slots are probed; empty ones are left out of the table so
		// hasCommand reports them as absent.
		extShotEnd = index + 24;
		for ( ; index<extShotEnd; index++ ) {
			List<ShotEvents.ShotEvent> list = UnitManager.Instance.shotEventCache.getShotEventList( shotId, index );
			if ( 0 < list.Count ) {
				normalShotEvents_.eventList.Add( index, list );
			}
		}

		// Range entries are stored under Stand1 as the base command, with the actual command id
		// and variation as further keys.
		int commandIdStand1 = ShotDefine.commandTypeToInt( ShotDefine.CommandType.Stand1 );
		int commandIdCharge = ShotDefine.commandTypeToInt( ShotDefine.CommandType.Charge );

		// Event bullets found in this table are grouped by attribute and handed to
		// setupEvShotEvent at the end, which loads their events and the bullets those events fire
		// in turn.
		Dictionary<int, List<string>> shotTypeEventBullets = new Dictionary<int, List<string>>(); // キー： shotType..通常弾かチャージ弾か判定するもの.
		foreach( KeyValuePair<int, List<ShotEvents.ShotEvent>> list in normalShotEvents_.eventList ) {
			foreach( ShotEvents.ShotEvent evt in list.Value ) {
				// Registers the event's nodes on the unit's transform ahead of time so execution
				// finds them in the node cache.
				nodeCache_.addNodes( parent, parent.transform, evt.nodes );

				// The attribute is taken with the alternative flag false here;
				// setupSpCommandsetEvent passes true for the same lookup.
				int attri = ShotDefine.getLongCommandIdAttribute( parent, evt.commandId, ShotDefine.ExShotPart.None, false );
				switch( evt.eventType ) {
				case ShotDefine.EventType.None: break;
				case ShotDefine.EventType.Effect:
				case ShotDefine.EventType.EffectV2:
					EffectManager.Instance.requestCreateEffectPrefab( evt.effectId, 8 );
					// A charge-command Effect event for variation 0 counts as a gauge-full shot
					// only when its shot type is Gatling; EffectV2 events never do.
					if ( commandIdCharge == evt.commandId && evt.checkVarId( 0 ) && evt.shotType == ShotDefine.ShotType.Gatling && evt.eventType == ShotDefine.EventType.Effect ) {
						setupChargeEvent( parent, evt );
					}
					break;
				case ShotDefine.EventType.EffectSet:
					EffectManager.Instance.requestCreateEffectPrefab( getAttributeEffectId( evt.effectId, attri ), 8 );
					break;
				case ShotDefine.EventType.Bullet:
				case ShotDefine.EventType.BulletEffect:
					BulletManager.Instance.requestCreatePool( parent, evt.effectId, evt.commandId, evt.poolSize, attri );
					BulletParams bulletParam = BulletManager.Instance.getBulletParams( evt.effectId, attri );

					findCartridgeNodes( parent, bulletParam, evt );

					// Only command ids 0 to 8 record a max range, once per variation id listed on
					// the event, using the bullet's rangeMax.
					if ( 9 > evt.commandId ) {
						foreach( byte varId in evt.getVarIdList() ) {
							(standardShotRanges_ as Btl.ShotRangeInfo).setRequestMaxRange( commandIdStand1, evt.commandId, varId, bulletParam.rangeMax );
						}
					}

					// A bullet on the charge command for variation 0 registers its charge event
					// and passes the bullet's second attribute to the charge controller for its
					// SE.
					if ( commandIdCharge == evt.commandId && evt.checkVarId( 0 ) ) {
						setupChargeEvent( parent, evt );
						if ( null != parent.ChargeCtrl ) {
							parent.ChargeCtrl.setAttributeSe( bulletParam.attribute2nd );
						}
					}

					// A bullet with a non-empty event bullet id whose event type counts as an
					// event shot adds that id once under this event's attribute.
					if ( string.Empty != bulletParam.eventBulletId && BulletBase.isEventShot( bulletParam.eventType ) ) {
						List<string> list_ = null;
						if ( !shotTypeEventBullets.TryGetValue( attri, out list_ ) ) {
							list_ = new List<string>();
							shotTypeEventBullets.Add( attri, list_ );
						}
						if ( !list_.Contains( bulletParam.eventBulletId ) ) {
							list_.Add( bulletParam.eventBulletId );
						}
					}

					BulletManager.Instance.AxisExtension.setupAxisEx( evt );
					break;
				case ShotDefine.EventType.Skill:
					UnitCtrl.Skill.PassiveSkill.loadEffect( evt.effectId );
					SkillpassiveTableAccessor skillTable = Singleton<SkillpassiveTableAccessor>.Instance;
					System.UInt32 id = skillTable.getHashFromKey( evt.effectId );
					UnitCtrl.Skill.PassiveSkill.initTrigger( id, parent );
					if ( commandIdCharge == evt.commandId && evt.checkVarId( 0 ) && evt.shotType == ShotDefine.ShotType.Gatling ) {
						setupChargeEvent( parent, evt );
					}
					break;
				case ShotDefine.EventType.CmdReserve:
					if ( string.Empty != evt.effectId ) {
						EffectManager.Instance.requestCreateEffectPrefab( evt.effectId, 8 );
					}
					break;
				case ShotDefine.EventType.Reload:
					// Reload events here go into the normal reload map; the SP-alternative setup
					// passes true instead.
					addReloadCommandList( evt, false );
					break;
				case ShotDefine.EventType.Move:
					UnitMoveCtrl moveCtrl = parent.MoveCtrl;
					if ( null != moveCtrl ) {
						moveCtrl.requestEventMoveCache( evt.commandId, evt.extra.ToArray() );
					}
					break;
				case ShotDefine.EventType.Funnel:
					BulletManager.Instance.requestCreatePoolFunnel( parent, evt.effectId, evt.commandId, evt.poolSize );
					// The funnel parameter index comes from extra value 0, defaulting to 1 when
					// absent.
					setupFunnelEvents( parent, (int)evt.getExtraValue( 0, 1f ), evt.commandId );
					break;
				}
				// Marks the event as not bound to any ex-shot part; setupCommandsetEventEx marks
				// its own events with the given part instead.
				evt.part = ShotDefine.ExShotPart.None;
			}
		}
		// Starts the recursive load of event bullet chains found above; an empty map returns at
		// once.
		setupEvShotEvent( parent, shotTypeEventBullets );
	}
	void setupShotRange( UnitBase parent, Dictionary<int/*commandId*/, List<ShotEvents.ShotEvent>> targetEvents )
	{
	}
	
	/// <summary>
	/// Clears multi-lock state first, then looks only at charge-command events valid for the
	/// current variation; getCommandVariation reads isExecSpAltShot_, so the flag must already
	/// point at the intended table before this runs.
	/// </summary>
	void setupChargeEvent( UnitBase parent, Dictionary<int/*commandId*/, List<ShotEvents.ShotEvent>> targetEvents )
	{
		// ゲージ設定リセット.
		parent.LockCtrl.UseMultiLock = false;
		// Gauge settings are rebuilt from scratch, so leftover multi-lock targets from the
		// previous weapon are dropped.
		parent.LockCtrl.clearMultiTarget();
		
		int commandId = ShotDefine.commandTypeToInt( ShotDefine.CommandType.Charge );

		// Variation is read once; changing it afterwards needs another call, which
		// setCommandVariation makes for shot categories.
		int currentVarId = getCommandVariation( commandId );
		foreach( KeyValuePair<int, List<ShotEvents.ShotEvent>> evtList in targetEvents ) {
			
			foreach( ShotEvents.ShotEvent evt in evtList.Value ) {

				// Events not valid for the current variation are skipped before the command check.
				if ( !evt.checkVarId( (byte)currentVarId ) ) continue;
				if ( commandId != evt.commandId ) continue; // チャージコマンド以外はチェックしない.

				switch( evt.eventType ) {
				case ShotDefine.EventType.Bullet:
					// ゲージMAXで発射できる弾がいるならゲージ情報更新.
					int attri = ShotDefine.getLongCommandIdAttribute( parent, evt.commandId, ShotDefine.ExShotPart.None, false );
					BulletParams bulletParam = BulletManager.Instance.getBulletParams( evt.effectId, attri );
					// An unknown bullet is skipped without touching the charge controller; the
					// remaining events of the list still run.
					if ( null == bulletParam ) continue;
					
					setupChargeEvent( parent, evt );

					if ( null != parent.ChargeCtrl ) {
						parent.ChargeCtrl.setAttributeSe( bulletParam.attribute2nd );
					}
					break;
				case ShotDefine.EventType.Reload:
					if ( null != parent.ChargeCtrl ) {
						// A Reload event on the charge command sets the charge completion time
						// from its chargeTime.
						parent.ChargeCtrl.setChargeCompleteSecMax( evt.chargeTime );
					}
					break;
				case ShotDefine.EventType.Skill:
					if ( evt.shotType == ShotDefine.ShotType.Gatling ) {
						setupChargeEvent( parent, evt );
					}
					break;
				case ShotDefine.EventType.Effect:
					if ( evt.shotType == ShotDefine.ShotType.Gatling ) {
						setupChargeEvent( parent, evt );
					}
					break;
				default:
					break;
				}
			}
		}
	}

	/// <summary>
	/// 、通常ショットの設定をセットしなおす.
	/// </summary>
	/// <param name="parent">Parent.</param>
	public void resetShotWeaponSetting( UnitBase parent )
	{
		// Clears charge events before the rebuild so handlers from the SP-alternative weapon do
		// not stay registered next to the normal ones.
		if ( null != parent.ChargeCtrl ) {
			parent.ChargeCtrl.clearEvents();
		}

		setupShotRange( parent, normalShotEvents_.eventList );
		// Rebuilds charge events from the normal table, then the extension parameters, then the
		// charge effect node and player target, in that order.
		setupChargeEvent( parent, normalShotEvents_.eventList );
		
		setupShotExtensionParam( parent, false );

		if ( null != parent.ChargeCtrl ) {
			parent.ChargeCtrl.resetChargeEffectNode( false );
		}

		if ( null != parent.LockCtrl ) {
			parent.LockCtrl.resetPlayerTarget();
		}
	}
	
	/// <summary>
	/// 部位射撃のセット.
	/// </summary>
	public void setupSpCommandsetEvent( UnitBase parent, string shotId )
	{
		// ShotEventDataを参照する形でいいかも.
		int shotNum = ShotDefine.commandTypeToInt( ShotDefine.CommandType.Max );
		// Same layout as setupCommandsetEvent but without the eight extended command slots, with
		// ranges going to altShotRanges_, attributes looked up as alternative, reload commands
		// going to the SP map, and no charge events set up here.
		int index = ShotDefine.commandTypeToInt( ShotDefine.CommandType.Stand1 );
		
		for ( ; index<shotNum; index++ ) {
			List<ShotEvents.ShotEvent> list = UnitManager.Instance.shotEventCache.getShotEventList( shotId, index );
			spAltShotEvents_.eventList.Add( index, list );
		}
		
		// ルート攻撃の連携イベント設定.
		index = ShotDefine.commandTypeToInt( ShotDefine.CommandType.ShotEx );
		// Twenty-four ShotEx follow-up slots, added only when they have events.
		int extShotEnd = index + 24;
		for ( ; index<extShotEnd; index++ ) {
			List<ShotEvents.ShotEvent> list = UnitManager.Instance.shotEventCache.getShotEventList( shotId, index );
			if ( 0 < list.Count ) {
				spAltShotEvents_.eventList.Add( index, list );
			}
		}

		int commandIdStand1 = ShotDefine.commandTypeToInt( ShotDefine.CommandType.Stand1 );

		Dictionary<int, List<string>> shotTypeEventBullets = new Dictionary<int, List<string>>(); // キー： shotType..通常弾かチャージ弾か判定するもの.
		// Created on first use, so getStandardShotRange can tell from null that no SP-alternative
		// ranges were ever loaded.
		if ( null == altShotRanges_ ) {
			altShotRanges_ = new Btl.ShotRangeInfo();
		}
		foreach( KeyValuePair<int, List<ShotEvents.ShotEvent>> list in spAltShotEvents_.eventList ) {
			foreach( ShotEvents.ShotEvent evt in list.Value ) {
				nodeCache_.addNodes( parent, parent.transform, evt.nodes );

				// The alternative flag is true so attribute-dependent bullets and effect sets
				// resolve for the SP-alternative shot.
				int attri = ShotDefine.getLongCommandIdAttribute( parent, evt.commandId, ShotDefine.ExShotPart.None, true );
				switch( evt.eventType ) {
				case ShotDefine.EventType.None: break;
				case ShotDefine.EventType.Effect:
				case ShotDefine.EventType.EffectV2:
					EffectManager.Instance.requestCreateEffectPrefab( evt.effectId, 8 );
					break;
				case ShotDefine.EventType.EffectSet:
					EffectManager.Instance.requestCreateEffectPrefab( getAttributeEffectId( evt.effectId, attri ), 8 );
					break;
				case ShotDefine.EventType.Bullet:
				case ShotDefine.EventType.BulletEffect:
					BulletManager.Instance.requestCreatePool( parent, evt.effectId, evt.commandId, evt.poolSize, attri );
					BulletParams bulletParam = BulletManager.Instance.getBulletParams( evt.effectId, attri );

					if ( 9 > evt.commandId ) {
						foreach( byte varId in evt.getVarIdList() ) {
							altShotRanges_.setRequestMaxRange( commandIdStand1, evt.commandId, varId, bulletParam.rangeMax );
						}
					}

					if ( string.Empty != bulletParam.eventBulletId && BulletBase.isEventShot( bulletParam.eventType ) ) {
						if ( !shotTypeEventBullets.ContainsKey( attri ) ) {
							shotTypeEventBullets.Add( attri, new List<string>() );
						}
						if ( !shotTypeEventBullets[attri].Contains( bulletParam.eventBulletId ) ) {
							shotTypeEventBullets[attri].Add( bulletParam.eventBulletId );
						}
					}

					BulletManager.Instance.AxisExtension.setupAxisEx( evt );
					break;
				case ShotDefine.EventType.Skill:
					UnitCtrl.Skill.PassiveSkill.loadEffect( evt.effectId );
					SkillpassiveTableAccessor skillTable = Singleton<SkillpassiveTableAccessor>.Instance;
					System.UInt32 id = skillTable.getHashFromKey( evt.effectId );
					UnitCtrl.Skill.PassiveSkill.initTrigger( id, parent );
					break;
				case ShotDefine.EventType.Reload:
					// Reload events from this table feed spAltShotReloadCommand_, which
					// hasReloadCommand and requestReloadCommand use while the alternative shot is
					// active.
					addReloadCommandList( evt, true );
					break;
				case ShotDefine.EventType.Move:
					UnitMoveCtrl moveCtrl = parent.MoveCtrl;
					if ( null != moveCtrl ) {
						moveCtrl.requestEventMoveCache( evt.commandId, evt.extra.ToArray() );
					}
					break;
				case ShotDefine.EventType.Funnel:
					BulletManager.Instance.requestCreatePoolFunnel( parent, evt.effectId, evt.commandId, evt.poolSize );
					setupFunnelEvents( parent, (int)evt.getExtraValue( 0, 1f ), evt.commandId );
					break;
				}
				evt.part = ShotDefine.ExShotPart.None;
			}
		}
		setupEvShotEvent( parent, shotTypeEventBullets );
	}

	/// <summary>
	/// 着弾後連携用のID発行.
	/// </summary>
	public int getEvShotId()
	{
		// Example: with evShotId at 254 the call returns 255; on the next call 255 reaches
		// EvShotIdMax, the counter drops to 0 and the call returns 1.
		if ( EvShotIdMax <= evShotId ) {
			evShotId = 0;
		}
		return ++evShotId;
	}

	/// <summary>
	/// 着弾後イベントの実行.
	/// </summary>
	public void execEvShotEvent( UnitBase parent, string bulletId, BulletBase bullet )
	{
		// The bullet gets a new id before any lookup, so it carries an id even when no events are
		// found for it.
		bullet.evShotId = getEvShotId();

		string shotId;
		int commandId;
		// Splits the event bullet id at its last underscore into shot id and command id.
		convertEventBulletToShotCommand( bulletId, out shotId, out commandId );

		ShotEvents evts;
		// Returns quietly when the shot id or the command was never loaded by setupEvShotEvent.
		if ( !evShotEvents.TryGetValue( shotId, out evts ) ) return;

		List<ShotEvents.ShotEvent> list;
		if ( !evts.eventList.TryGetValue( commandId, out list ) ) return;

		// ShotEventsのタイプはOrderが決められている.
		List<ShotEvents.ShotEvent> orderedList = list.OrderBy( evt => ShotDefine.eventTypeOrder( evt.eventType ) ).ToList();
		// Creates the tracking entry before the empty check, so an empty list leaves an entry with
		// no coroutines, which isActiveEvShot removes on its next call.
		setEvShotCtrl( bullet.evShotId, orderedList.Count );
		if ( orderedList.Count <= 0 ) return;

		// Passing the bullet makes each coroutine register under the bullet's id and keeps these
		// events out of completeEventCount_.
		for ( int i=0; i<orderedList.Count; i++ ) {
			execEvent( parent, orderedList[i], bullet );
		}
	}

	void setEvShotCtrl( int evShotId, int count )
	{
		// Existing entries are kept, so a second call for the same id keeps the coroutines already
		// registered.
		if ( !evShotCtrlList_.ContainsKey( evShotId ) ) {
			evShotCtrlList_.Add( evShotId, new ShotCtrl.EvShotCtrl() );
		}
	}

	void addEvShotCoroutine( int evShotId, string shotEventId, Coroutine coroutine )
	{
		ShotCtrl.EvShotCtrl ctrl;
		if ( evShotCtrlList_.TryGetValue( evShotId, out ctrl ) ) {
			// Dictionary.Add throws when the same event id is already registered for this bullet
			// id; ids without an entry are ignored.
			ctrl.coroutine.Add( shotEventId, coroutine );
		}
	}

	void removeEvShotCoroutine( int evShotId, string shotEventId )
	{
		ShotCtrl.EvShotCtrl ctrl;
		// Called from removeEventCoroutine when a bullet-started event completes.
		if ( evShotCtrlList_.TryGetValue( evShotId, out ctrl ) && ctrl.coroutine.ContainsKey( shotEventId ) ) {
			ctrl.coroutine.Remove( shotEventId );
		}
	}

	/// <summary>
	/// 全ての着弾後イベントの中断.
	/// </summary>
	void abortEvShotCoroutine( UnitBase parent )
	{
		// With a null parent nothing is stopped, but all tracking is still dropped.
		if ( null != parent ) {
			foreach( KeyValuePair<int, ShotCtrl.EvShotCtrl> item in evShotCtrlList_ ) {
				foreach( KeyValuePair<string, Coroutine> co in item.Value.coroutine ) {
					parent.StopCoroutine( co.Value );
				}
			}
		}
		evShotCtrlList_.Clear();
	}

	/// <summary>
	/// 指定の着弾後イベントの中断.
	/// </summary>
	public void abortEvShotCoroutine( UnitBase parent, int evShotId )
	{
		ShotCtrl.EvShotCtrl ctrl;
		// Stops only the coroutines of one bullet id and forgets that id; unknown ids do nothing.
		if ( evShotCtrlList_.TryGetValue( evShotId, out ctrl ) ) {
			if ( null != parent ) {
				foreach( KeyValuePair<string, Coroutine> co in ctrl.coroutine ) {
					parent.StopCoroutine( co.Value );
				}
			}
			evShotCtrlList_.Remove( evShotId );
		}
	}

	/// <summary>
	/// 着弾後イベントが実行中か.
	/// </summary>
	public bool isActiveEvShot( int evShotId )
	{
		ShotCtrl.EvShotCtrl ctrl;
		if ( evShotCtrlList_.TryGetValue( evShotId, out ctrl ) ) {
			// Reading also cleans up: an entry whose coroutines have all completed is removed and
			// reported as inactive.
			if ( 0 < ctrl.coroutine.Count ) {
				return true;
			}
			evShotCtrlList_.Remove( evShotId );
		}
		return false;
	}

	public Dictionary<int, ShotCtrl.EvShotCtrl> getEvShotCtrlList()
	{
		return evShotCtrlList_;
	}

	/// <summary>
	/// SP代替射撃イベントプレハブ＆弾丸プレハブ実体化(アローラコートニー専用).
	/// SP代替イベントが複数登録されている場合、全て回収してしまうので注意.
	/// </summary>
	public void activateSpAltShot( UnitBase parent, bool active )
	{
		// Acts only on a change of state; enabling also requires that the SP-alternative table has
		// events.
		if ( active ) {
			if ( !isExecSpAltShot_ && 0 < spAltShotEvents_.eventList.Count ) {
				if ( null != parent.ChargeCtrl ) {
					parent.ChargeCtrl.clearEvents();
				}

				// The reloader is forced to recover on both switches so energy spent with one
				// weapon does not carry over to the other.
				reloader_.forceRecover();

				// The flag flips before the rebuild because setupChargeEvent and the range lookups
				// read it to choose the variation and table.
				isExecSpAltShot_ = true;

				setupShotRange( parent, spAltShotEvents_.eventList );
				setupChargeEvent( parent, spAltShotEvents_.eventList );

				setupShotExtensionParam( parent, true );
				if ( null != parent.ChargeCtrl ) {
					parent.ChargeCtrl.resetChargeEffectNode( true );
				}

				if ( null != parent.LockCtrl ) {
					parent.LockCtrl.resetPlayerTarget();
				}

				// Both directions end with the alternative variation back at 0.
				commandVariationAlt_ = 0;
			}
		} else {
			// Disabling mirrors enabling: charge events, reloader, flag, charge events from the
			// normal table, extension, charge node and player target.
			if ( isExecSpAltShot_ ) {
				if ( null != parent.ChargeCtrl ) {
					parent.ChargeCtrl.clearEvents();
				}

				reloader_.forceRecover();

				isExecSpAltShot_ = false;

				setupShotRange( parent, normalShotEvents_.eventList );
				setupChargeEvent( parent, normalShotEvents_.eventList );
		
				setupShotExtensionParam( parent, false );

				if ( null != parent.ChargeCtrl ) {
					parent.ChargeCtrl.resetChargeEffectNode( false );
				}

				if ( null != parent.LockCtrl ) {
					parent.LockCtrl.resetPlayerTarget();
				}

				commandVariationAlt_ = 0;
			}
		}
	}

	/// <summary>
	/// "shotId_command" から shotId とcommand番号に分解.
	/// </summary>
	public static void convertEventBulletToShotCommand( string bulletId, out string shotId, out int commandId )
	{
		// Example: "abc_d_7" gives shot id "abc_d" and command 7; an id without an underscore
		// makes LastIndexOf return -1 and Substring throw.
		int pos = bulletId.LastIndexOf( "_" );
		shotId = bulletId.Substring( 0, pos );
		// int.Parse throws FormatException when the text after the last underscore is not a
		// number.
		commandId = int.Parse( bulletId.Substring( pos+1 ) );
	}

	// for battle.
	public static string getAttributeEffectId( string effectId, int attribute )
	{
		// Resolves the attribute-specific effect id through the effect-set table; a key not in the
		// table gives hash 0, and the table's answer for that hash is returned as is.
		BulleteffectsetTableAccessor acc = Singleton<BulleteffectsetTableAccessor>.Instance;
		uint hash = getAttributeEffectHash( effectId, attribute, ref acc );
        return acc.getEffectId( hash );
	}

	static uint getAttributeEffectHash( string effectId, int attribute, ref BulleteffectsetTableAccessor acc )
	{
		// The effect id is used as a format string and the attribute is inserted as five digits,
		// so "fx_{0}" with attribute 12 becomes "fx_00012".
		string tableKey_= string.Format( effectId, attribute.ToString( "00000" ) );
		if ( acc.containsKey( tableKey_ ) ) {
            return acc.getHashFromKey( tableKey_ );
		}
		return 0;
	}

	/// <summary>
	/// 連携攻撃イベントのセットアップ.
	/// </summary>
	public void setupEvShotEvent( UnitBase parent, Dictionary<int/*attribute*/, List<string>> shotTypeEventBullets, HashSet<string> loadedEventBullets = null )
	{
		// An empty map ends the recursion; follow-up bullets already loaded in this chain for the
		// same attribute are not queued again.
		if ( shotTypeEventBullets.Count <= 0 ) return;
		// The key "attribute:bulletId" lets the same bullet load again under another attribute but
		// stops it from being queued twice under one attribute.
		if ( null == loadedEventBullets ) loadedEventBullets = new HashSet<string>();

		// 読み込む射撃チェック.
		List<string> checkedShot = new List<string>();
		// First pass marks every bullet of this level as loaded and builds a list of distinct ids
		// across all attributes for the table merge.
		foreach( KeyValuePair<int, List<string>> list in shotTypeEventBullets ) {
			foreach( string eventBullet in list.Value ) {
				loadedEventBullets.Add( list.Key + ":" + eventBullet );
				if ( !checkedShot.Contains( eventBullet ) ) {
					checkedShot.Add( eventBullet );
				}
			}
		}

		// ShotEventsにセット.
		string resultShotId = string.Empty;
		int	resultCommandId;
		foreach( string bullet in checkedShot ) {
			ShotEvents evts = null;

			// convert "henshin_shot_01_108" to "henshin_shot_01" and 108(cid_bullet_shot)
			convertEventBulletToShotCommand( bullet, out resultShotId, out resultCommandId );
			// A shot id already present gains only the commands it lacks; otherwise a new
			// ShotEvents is created with this one command.
			if ( evShotEvents.TryGetValue( resultShotId, out evts ) ) {
				if ( !evts.eventList.ContainsKey( resultCommandId ) ) {
					List<ShotEvents.ShotEvent> evtList = UnitManager.Instance.shotEventCache.getShotEventList( resultShotId, resultCommandId );
					evts.eventList.Add( resultCommandId, evtList );
				}
			} else {
				List<ShotEvents.ShotEvent> evtList = UnitManager.Instance.shotEventCache.getShotEventList( resultShotId, resultCommandId );
				evts = new ShotEvents();
				evts.eventList.Add( resultCommandId, evtList );
				evShotEvents.Add( resultShotId, evts );
			}
		}
		
		// エフェクト、弾プレハブの読み込み.
		Dictionary<int, List<string>> shotTypeEventBullets_ = new Dictionary<int, List<string>>(); // キー： shotType..通常弾かチャージ弾か判定するもの.
		// Second pass keeps the attribute, since effect sets, pools and bullet parameters differ
		// per attribute, and collects the next level of event bullets.
		foreach( KeyValuePair<int, List<string>> list in shotTypeEventBullets ) {
			int attribute = list.Key;
			foreach( string eventBullet in list.Value ) {
				convertEventBulletToShotCommand( eventBullet, out resultShotId, out resultCommandId );
				List<ShotEvents.ShotEvent> evtList = UnitManager.Instance.shotEventCache.getShotEventList( resultShotId, resultCommandId );
				foreach ( ShotEvents.ShotEvent evt in evtList ) {
					switch ( evt.eventType ) {
					case ShotDefine.EventType.Effect:
					case ShotDefine.EventType.EffectV2:
						EffectManager.Instance.requestCreateEffectPrefab( evt.effectId, 8 );
						break;
					case ShotDefine.EventType.EffectSet:
						EffectManager.Instance.requestCreateEffectPrefab( getAttributeEffectId( evt.effectId, attribute ), 8 );
						break;
					case ShotDefine.EventType.Bullet:
					case ShotDefine.EventType.BulletEffect:
						BulletManager.Instance.requestCreatePool( parent, evt.effectId, evt.commandId, evt.poolSize, attribute );
						BulletParams bulletParam = BulletManager.Instance.getBulletParams( evt.effectId, attribute );
						if ( null != bulletParam ) {
							findCartridgeNodes( parent, bulletParam, evt );

							// Only event bullets not yet loaded under this attribute go to the
							// next level, which is what makes the recursion stop on cyclic chains.
							if ( string.Empty != bulletParam.eventBulletId && BulletBase.isEventShot( bulletParam.eventType ) && !loadedEventBullets.Contains( attribute + ":" + bulletParam.eventBulletId ) ) {
								List<string> list_ = null;
								if ( !shotTypeEventBullets_.TryGetValue( attribute, out list_ ) ) {
									list_ = new List<string>();
									shotTypeEventBullets_.Add( attribute, list_ );
								}
								if ( !list_.Contains( bulletParam.eventBulletId ) ) {
									list_.Add( bulletParam.eventBulletId );
								}
							}
						}

						BulletManager.Instance.AxisExtension.setupAxisEx( evt );
						break;
					case ShotDefine.EventType.Skill:
						UnitCtrl.Skill.PassiveSkill.loadEffect( evt.effectId );
						SkillpassiveTableAccessor skillTable = Singleton<SkillpassiveTableAccessor>.Instance;
						System.UInt32 id = skillTable.getHashFromKey( evt.effectId );
						UnitCtrl.Skill.PassiveSkill.initTrigger( id, parent );
						break;
					case ShotDefine.EventType.Move:
						UnitMoveCtrl moveCtrl = parent.MoveCtrl;
						// A unit without a move controller skips to the next event in the list.
						if ( null == moveCtrl ) continue;
						moveCtrl.requestEventMoveCache( evt.commandId, evt.extra.ToArray() );
						break;
					}
				}
			}
		}
		// 連鎖する場合はインナー展開.
		setupEvShotEvent( parent, shotTypeEventBullets_, loadedEventBullets );
	}

	/// <summary>
	/// スキルコマンドのイベントをセットする.
	/// </summary>
	public void setupSkillEvent( UnitBase parent, string shotId, int commandId, int registCommandId = 0 )
	{
		// With a non-zero registCommandId the list is stored under that id, and each event's id
		// hash is mapped to it so look-at and completion bookkeeping resolve to the registered id;
		// otherwise the list is stored under commandId.
		List<ShotEvents.ShotEvent> list = UnitManager.Instance.shotEventCache.getShotEventList( shotId, commandId );
		List<int> registCommandIds = new List<int>();
		if ( 0 != registCommandId ) {
			skillShotEvents_.eventList.Add( registCommandId, list );
			registCommandIds.Add( registCommandId );
			foreach ( ShotEvents.ShotEvent evt in list ) {
				// Only the first mapping for a hash is kept; later skills whose events share an id
				// leave it unchanged.
				int hash = evt.id.GetHashCode();
				if ( !registCommandIdEventIdHash_.ContainsKey( hash ) ) {
					registCommandIdEventIdHash_.Add( hash, registCommandId );
				}
			}
		} else {
			skillShotEvents_.eventList.Add( commandId, list );
			registCommandIds.Add( commandId );
		}

		// 連携イベントの範囲.
		ShotDefine.CommandType commandType = (ShotDefine.CommandType)commandId;
		// Follow-up ranges: Max pulls 24 ids from ArmEx, Skill2 24 from LegEx, Special 24 from
		// SpEx only when registCommandId is 11; any other command has none.
		bool hasExtend = true;
		int index = 0;
		int extShotEnd = 0;
		if ( ShotDefine.CommandType.Max == commandType ) {
			index = ShotDefine.commandTypeToInt( ShotDefine.CommandType.ArmEx );
			extShotEnd = index + 24;
		} else if ( ShotDefine.CommandType.Skill2 == commandType ) {
			index = ShotDefine.commandTypeToInt( ShotDefine.CommandType.LegEx );
			extShotEnd = index + 24;
		} else if ( ShotDefine.CommandType.Special == commandType ) {
			if ( 11 == registCommandId ) {
				index = ShotDefine.commandTypeToInt( ShotDefine.CommandType.SpEx );
				extShotEnd = index + 24;
			} else {
				hasExtend = false;
			}
		} else {
			hasExtend = false;
		}

		// Non-empty follow-ups are added under their own ids and joined to the list processed
		// below.
		if ( hasExtend ) {
			for ( ; index<extShotEnd; index++ ) {
				List<ShotEvents.ShotEvent> exList = UnitManager.Instance.shotEventCache.getShotEventList( shotId, index );
				if ( 0 < exList.Count ) {
					skillShotEvents_.eventList.Add( index, exList );
					registCommandIds.Add( index );
				}
			}
		}

		Dictionary<int, List<string>> shotTypeEventBullets = new Dictionary<int, List<string>>(); // キー： shotType..通常弾かチャージ弾か判定するもの.
		foreach ( int registId in registCommandIds ) {
			// Ids are checked because only ids actually added to the skill table are processed.
			if ( !skillShotEvents_.eventList.ContainsKey( registId ) ) continue;

			foreach ( ShotEvents.ShotEvent evt in skillShotEvents_.eventList[ registId ] ) {
				nodeCache_.addNodes( parent, parent.transform, evt.nodes );

				int attri = ShotDefine.getLongCommandIdAttribute( parent, evt.commandId, ShotDefine.ExShotPart.None, false );
				switch ( evt.eventType ) {
				case ShotDefine.EventType.Effect:
				case ShotDefine.EventType.EffectV2:
					EffectManager.Instance.requestCreateEffectPrefab( evt.effectId, 8 );
					break;
				case ShotDefine.EventType.EffectSet:
					EffectManager.Instance.requestCreateEffectPrefab( getAttributeEffectId( evt.effectId, attri ), 8 );
					break;
				case ShotDefine.EventType.Bullet:
				case ShotDefine.EventType.BulletEffect:
					BulletManager.Instance.requestCreatePool( parent, evt.effectId, evt.commandId, evt.poolSize, attri );
					BulletParams bulletParam = BulletManager.Instance.getBulletParams( evt.effectId, attri );
					if ( null != bulletParam ) {
						findCartridgeNodes( parent, bulletParam, evt );

						if ( string.Empty != bulletParam.eventBulletId && BulletBase.isEventShot( bulletParam.eventType ) ) {
							List<string> list_ = null;
							if ( !shotTypeEventBullets.TryGetValue( attri, out list_ ) ) {
								list_ = new List<string>();
								shotTypeEventBullets.Add( attri, list_ );
							}
							if ( !list_.Contains( bulletParam.eventBulletId ) ) {
								list_.Add( bulletParam.eventBulletId );
							}
						}
					}
					BulletManager.Instance.AxisExtension.setupAxisEx( evt );
					break;
				case ShotDefine.EventType.Skill:
					UnitCtrl.Skill.PassiveSkill.loadEffect( evt.effectId );
					SkillpassiveTableAccessor skillTable = Singleton<SkillpassiveTableAccessor>.Instance;
					System.UInt32 id = skillTable.getHashFromKey( evt.effectId );
					UnitCtrl.Skill.PassiveSkill.initTrigger( id, parent );
					break;
				case ShotDefine.EventType.Move:
					UnitMoveCtrl moveCtrl = parent.MoveCtrl;
					if ( null != moveCtrl ) {
						moveCtrl.requestEventMoveCache( evt.commandId, evt.extra.ToArray() );
					}
					break;
				case ShotDefine.EventType.Funnel:
					BulletManager.Instance.requestCreatePoolFunnel( parent, evt.effectId, evt.commandId, evt.poolSize );
					setupFunnelEvents( parent, (int)evt.getExtraValue( 0, 1f ), evt.commandId );
					break;
				}
			}
		}

		setupEvShotEvent( parent, shotTypeEventBullets );
	}
	
	/// <summary>
    /// 、検証用.
	/// コマンドイベントをセットする.
	/// </summary>
	public void setupEvent( UnitBase parent, string shotId, int commandId, int attribute )
	{
		// Uses the given attribute for every event instead of looking one up per command, and
		// handles no Skill, Funnel or Reload events.
		List<ShotEvents.ShotEvent> list = UnitManager.Instance.shotEventCache.getShotEventList( shotId, commandId );
		// Dictionary.Add throws when the command id is already in the normal table.
		normalShotEvents_.eventList.Add( commandId, list );

		Dictionary<int, List<string>> shotTypeEventBullets = new Dictionary<int, List<string>>(); // キー： shotType..通常弾かチャージ弾か判定するもの.
		foreach ( ShotEvents.ShotEvent evt in list ) {
			nodeCache_.addNodes( parent, parent.transform, evt.nodes );

			switch ( evt.eventType ) {
			case ShotDefine.EventType.Effect:
			case ShotDefine.EventType.EffectV2:
				EffectManager.Instance.requestCreateEffectPrefab( evt.effectId, 8 );
				break;
			case ShotDefine.EventType.EffectSet:
				EffectManager.Instance.requestCreateEffectPrefab( getAttributeEffectId( evt.effectId, attribute ), 8 );
				break;
			case ShotDefine.EventType.Bullet:
			case ShotDefine.EventType.BulletEffect:
				BulletManager.Instance.requestCreatePool( parent, evt.effectId, evt.commandId, evt.poolSize, attribute );
				BulletParams bulletParam = BulletManager.Instance.getBulletParams( evt.effectId, attribute );
				if ( null != bulletParam ) {
					findCartridgeNodes( parent, bulletParam, evt );

					if ( string.Empty != bulletParam.eventBulletId && BulletBase.isEventShot( bulletParam.eventType ) ) {
						List<string> list_ = null;
						if ( !shotTypeEventBullets.TryGetValue( attribute, out list_ ) ) {
							list_ = new List<string>();
							shotTypeEventBullets.Add( attribute, list_ );
						}
						if ( !list_.Contains( bulletParam.eventBulletId ) ) {
							list_.Add( bulletParam.eventBulletId );
						}
					}
				}
				BulletManager.Instance.AxisExtension.setupAxisEx( evt );
				break;
			case ShotDefine.EventType.Move:
				UnitMoveCtrl moveCtrl = parent.MoveCtrl;
				if ( null == moveCtrl ) continue;
				moveCtrl.requestEventMoveCache( evt.commandId, evt.extra.ToArray() );
				break;
			}
		}

		setupEvShotEvent( parent, shotTypeEventBullets );
	}
	
	public void setupFunnelCtrlEventList( UnitBase parent, string shotId, int attribute )
	{
		Dictionary<int, List<string>> shotTypeEventBullets = new Dictionary<int, List<string>>(); // キー： shotType..通常弾かチャージ弾か判定するもの.

		// The normal table is replaced by the funnel's own command ids 0 to 3; only non-empty
		// lists are stored, but every event found is still prepared.
		normalShotEvents_.eventList.Clear();
		for ( int i=0; i<4; i++ ) {
			int funnelCommandId = i;
			List<ShotEvents.ShotEvent> list = UnitManager.Instance.shotEventCache.getShotEventList( shotId, funnelCommandId );
			if ( !normalShotEvents_.eventList.ContainsKey( i ) && 0 < list.Count ) {
				normalShotEvents_.eventList.Add( funnelCommandId, list );
			}
			foreach ( ShotEvents.ShotEvent evt in list ) {
				nodeCache_.addNodes( parent, parent.transform, evt.nodes );
				
				switch ( evt.eventType ) {
				case ShotDefine.EventType.Effect:
				case ShotDefine.EventType.EffectV2:
					EffectManager.Instance.requestCreateEffectPrefab( evt.effectId, 8 );
					break;
				case ShotDefine.EventType.EffectSet:
					EffectManager.Instance.requestCreateEffectPrefab( getAttributeEffectId( evt.effectId, attribute ), 8 );
					break;
				case ShotDefine.EventType.Bullet:
				case ShotDefine.EventType.BulletEffect:
					BulletManager.Instance.requestCreatePool( parent, evt.effectId, evt.commandId, evt.poolSize, attribute );
					BulletParams bulletParam = BulletManager.Instance.getBulletParams( evt.effectId, attribute );
					
					if ( null != bulletParam && string.Empty != bulletParam.eventBulletId && BulletBase.isEventShot( bulletParam.eventType ) ) {
						List<string> list_ = null;
						if ( !shotTypeEventBullets.TryGetValue( attribute, out list_ ) ) {
							list_ = new List<string>();
							shotTypeEventBullets.Add( attribute, list_ );
						}
						if ( !list_.Contains( bulletParam.eventBulletId ) ) {
							list_.Add( bulletParam.eventBulletId );
						}
					}
					BulletManager.Instance.AxisExtension.setupAxisEx( evt );
					break;
				case ShotDefine.EventType.Funnel:
				case ShotDefine.EventType.Skill:
				default:
					break;
				}
			}
		}
		
		setupEvShotEvent( parent, shotTypeEventBullets );
	}

	/// <summary>
	/// Funnel用エフェクト、弾のプレハブ生成
	/// </summary>
	private void setupFunnelEvents( UnitBase parent, int idx, int ownerFunnelCommandId )
	{
		// Prepares the shot of the funnel selected by idx: its four command lists are scanned for
		// effect prefabs and bullet pools, and the funnel's open and exit effects are requested;
		// an unknown index does nothing.
		FunnelCtrl.FunnelParams p = FunnelCtrl.FunnelParams.getFunnelParams( idx );
		if ( null == p ) return;

		ShoteventTableAccessor ac = Singleton<ShoteventTableAccessor>.Instance;
		for ( int i = 0; i < 4; i++ ) {
			int funnelCommandId = i;
			List<ShotEvents.ShotEvent> evList = ShotEventsExtension.getEvents( ac, p.shotId, funnelCommandId );
			foreach ( ShotEvents.ShotEvent ev in evList ) {
				switch ( ev.eventType ) {
				case ShotDefine.EventType.Effect:
				case ShotDefine.EventType.EffectV2:
					EffectManager.Instance.requestCreateEffectPrefab( ev.effectId, 8 );
					break;
				case ShotDefine.EventType.Bullet:
				case ShotDefine.EventType.BulletEffect:
					// Bullets are pooled under the funnel's own command id but take the attribute
					// of the owner command that launched the funnel.
					BulletManager.Instance.requestCreatePool( parent, ev.effectId, funnelCommandId, ev.poolSize, ShotDefine.getLongCommandIdAttribute( parent, ownerFunnelCommandId, ShotDefine.ExShotPart.None, false ) );
					BulletManager.Instance.AxisExtension.setupAxisEx( ev );
					break;
				case ShotDefine.EventType.Funnel:
				case ShotDefine.EventType.Skill:
				default:
					break;
				}
			}
			// エントリー及びイグジットエフェクト.
			EffectManager.Instance.requestCreateEffectPrefab( p.openEffectId, 8 );
			// The open and exit effects are requested on every pass of the loop.
			EffectManager.Instance.requestCreateEffectPrefab( p.exitEffectId, 8 );
		}
	}

	/// <summary>
	/// ショットイベント実行.
	/// </summary>
	public void execEvents( UnitBase parent, ShotDefine.CommandType commandType, ushort flag = 0, CompleteEventCallback callback = null )
	{
		// Counts one attack for the unit before delegating; a null parent skips the count but is
		// still passed on.
		if ( null != parent ) parent.addAttackCount( false );
		execEvents( parent, ShotDefine.commandTypeToInt( commandType ), flag, callback );
	}

	public void execSpEvents( UnitBase parent, int commandId, CompleteEventCallback callback = null )
	{
		// Like the CommandType overload but takes a raw command id and always a flag of 0.
		if ( null != parent ) parent.addAttackCount( false );
		execEvents( parent, commandId, 0/*flag*/, callback );
	}

	/// <summary>
	/// ショットのイベント完了コールバック解除.
	/// </summary>
	public void clearCompleteEventCallback() {
		completeEventCallback_ = null;
	}

	/// <summary>
	/// アクションコマンドが存在するか.
	/// </summary>
	public bool hasCommand( UnitBase parent, int commandId )
	{
		// Checks only that a non-empty list exists; unlike commandToEvents it ignores the
		// variation filter and the permit list.
		ShotEvents targetEvents = getShotEvents( parent, commandId );
		List<ShotEvents.ShotEvent> list;
		if ( !targetEvents.eventList.TryGetValue( commandId, out list ) ) return false;

		return ( 0 < list.Count );
	}

	/// <summary>
	/// 次に移動イベントがあるか確認.
	/// </summary>
	public int getReserveShot( UnitBase unit, int command )
	{
		// Returns the next command named by the first Move event whose move controller reports a
		// non-zero next id, or 0 when no event does.
		List<ShotEvents.ShotEvent> events = commandToEvents( unit, command );
		int nextCommand = 0;
		if ( null != events ) {
			for ( int i=0, len=events.Count; i<len; i++ ) {
				ShotEvents.ShotEvent evt = events[i];
				switch( evt.eventType ) {
				case ShotDefine.EventType.Move:
					nextCommand = unit.MoveCtrl.getMoveNextShotEventId( command, evt.extra );
					break;
				default:
					break;
				}
				if ( 0 != nextCommand ) return nextCommand;
			}
		}
		return 0;
	}

	/// <summary>
	/// 連鎖する全ての派生抽出.
	/// </summary>
	public List<int> getReserveAllShot( UnitBase unit, int command )
	{
		// Follows getReserveShot from command to command until it returns 0; the result is null,
		// not an empty list, when there is no follow-up.
		List<int> result = null;
		
		int c = command;
		while ( true ) {
			c = getReserveShot( unit, c );
			if ( 0 != c ) {
				if ( null == result ) result = new List<int>();
				result.Add( c );
			} else {
				break;
			}
		}

		return result;
	}

	/// <summary>
	/// コマンドからイベントリストを割り出し.
	/// </summary>
	public List<ShotEvents.ShotEvent> commandToEvents( UnitBase parent, int commandId, bool isJustTiming = false )
	{
		// 対象となるイベントリスト取得.
		List<ShotEvents.ShotEvent> resultList = null;
		// Null means the command is missing or not permitted; a non-null list may still be empty
		// when no event matches the variation or timing filter.
		ShotEvents targetEvents = getShotEvents( parent, commandId );
		List<ShotEvents.ShotEvent> list;
		if ( targetEvents.eventList.TryGetValue( commandId, out list ) && 
		     checkPermitCommandId( commandId ) ) {
			resultList = new List<ShotEvents.ShotEvent>();
			int currentVarId = getCommandVariation( commandId );

			// Keeps events valid for the current variation whose just-type matches the
			// isJustTiming flag.
			Container.ListHelper.findAll( list, resultList, (t) => {
				return t.checkVarId( (byte)currentVarId ) && t.isExecuteJustType( isJustTiming );
			} );
		}

		return resultList;
	}

	/// <summary>
	/// ショットイベント実行.
	/// </summary>
	public void execEvents( UnitBase parent, int commandId, ushort flag = 0, CompleteEventCallback callback = null )
	{
		// A new run replaces any earlier callback, so only the latest command's callback is fired
		// by completeEvent.
		completeEventCallback_ = callback;

		// Counters restart for this command; eventCount_ stays 0 unless the command is of a shot
		// category.
		eventCount_ = 0;
		completeEventCount_ = 0;
		enableCancelTime_ = 0; // キャンセル不許可.
		
		bool execComplete = true;
		
		// The JustShot bit of the flag selects just-timing events in the filter.
		bool isJust = ShotDefine.ShotFlag.check( flag, ShotDefine.ShotFlag.JustShot );
		List<ShotEvents.ShotEvent> list = commandToEvents( parent, commandId, isJust );
		if ( null != list ) {
			
			// ゲージ消費用.
			if ( null != parent.TutorialCtrl ) {
				parent.TutorialCtrl.activateShotFlag( commandId );
			}

			// Only Shot, Sp, ShotEx and SpEx commands are counted; completeEvent ignores
			// completions of other categories.
			if ( needShotCompleteCallback( commandId ) ) {
				eventCount_ = list.Count;
			}
			
			// LookAtが存在するかどうか.
			bool hasLookAtEvent = false;
			foreach ( ShotEvents.ShotEvent evt in list ) {
				if ( evt.eventType == ShotDefine.EventType.LookAt ) {
					hasLookAtEvent = true;
				}
			}
			if ( hasLookAtEvent ) {
				// The count is the whole filtered list, so the look-at scale of this command is
				// dropped only after every one of its events has completed.
				setupContainLookAtEvent( commandId, list.Count );
			}

			// ShotEventsのタイプはOrderが決められている.
			list = list.OrderBy(evt => ShotDefine.eventTypeOrder( evt.eventType ) ).ToList();
			// Events start in the order given by the event-type order; an event with no timing may
			// run to completeEvent inside this loop.
			for ( int i=0; i<list.Count; i++ ) {
				ShotEvents.ShotEvent evt = list[i];
				execEvent( parent, evt );
				
				// 長いものを採用.
				if ( enableCancelTime_ < evt.cancelTime ) {
					// Example: cancel times of 0.2 and 0.5 leave 0.5, so cancel waits for the
					// longest one.
					enableCancelTime_ = evt.cancelTime;
				}
			}
			
			// A null or empty list leaves execComplete true, and the callback is then fired with
			// false right away.
			if ( 0 < list.Count ) {
				execComplete = false;
			}
		}
		
		// 発動するイベントがなければ、実行終了.
		if ( execComplete ) {
			if ( null != completeEventCallback_ ) {
				completeEventCallback_( false );
			}
		}
	}

	bool needShotCompleteCallback( int commandId )
	{
		// Decides for both execEvents and completeEvent which commands take part in completion
		// counting.
		ShotDefine.CommandCategory cat = ShotDefine.commandIdToCategory( commandId );
		switch( cat ) {
		case ShotDefine.CommandCategory.Shot:
		case ShotDefine.CommandCategory.Sp:
		case ShotDefine.CommandCategory.ShotEx:
		case ShotDefine.CommandCategory.SpEx:
			return true;
		default:
			break;
		}
		return false;
	}

	/// <summary>
	/// ショットの個別イベント.
	/// </summary>
	void execEvent( UnitBase parent, ShotEvents.ShotEvent evt, BulletBase bullet = null )
	{
		// Dead units run nothing and spend no stamina; stamina is charged at dispatch, before any
		// timing wait.
		if ( parent.isAlive ) {
			// 消費スタミナ.
			if ( null != parent.MainCtrl && 0 < evt.stamina ) {
				// A non-positive stamina value skips the cost.
				parent.MainCtrl.useStaminaRatio( evt.stamina );
			}
			
			// An event type outside this switch starts no coroutine and never reaches
			// completeEvent.
			EventFunc eventFunc = null;
			switch( evt.eventType ) {
			case ShotDefine.EventType.None:
				eventFunc = requestNoneEvent;
				break;
			case ShotDefine.EventType.Effect:
				eventFunc = requestEffectEvent;
				break;
			case ShotDefine.EventType.EffectV2:
				eventFunc = requestEffectEventV2;
				break;
			case ShotDefine.EventType.EffectSet:
				eventFunc = requestEffectEvent;
				break;
			case ShotDefine.EventType.Bullet:
				eventFunc = requestBulletEvent;
				break;
			case ShotDefine.EventType.BulletEffect:
				eventFunc = requestBulletEvent;
				break;
			case ShotDefine.EventType.Funnel:
				eventFunc = requestFunnelEvent;
				break;
			case ShotDefine.EventType.Step:
				eventFunc = requestStepEvent;
				break;
			case ShotDefine.EventType.Motion:
				eventFunc = requestMotionEvent;
				break;
			case ShotDefine.EventType.KnockBack:
				eventFunc = requestKnockBackEvent;
				break;
			case ShotDefine.EventType.Constraint:
				eventFunc = requestConstraintEvent;
				break;
			case ShotDefine.EventType.LookAt:
				eventFunc = requestLookAtEvent;
				break;
			case ShotDefine.EventType.Skill:
				eventFunc = requestSKillEvent;
				break;
			case ShotDefine.EventType.Move:
				eventFunc = requestMoveEvent;
				break;
			case ShotDefine.EventType.Break:
				eventFunc = requestBreakEvent;
				break;
			case ShotDefine.EventType.BreakSkill:
				eventFunc = requestBreakSkillEvent;
				break;
			case ShotDefine.EventType.BreakSkillReserve:
				eventFunc = requestBreakSkillReserveEvent;
				break;
			case ShotDefine.EventType.FixTmpNode:
				eventFunc = requestFixTmpNode;
				break;
			case ShotDefine.EventType.CmdReserve:
				eventFunc = requestCommandReserveEvent;
				break;
			case ShotDefine.EventType.useStamina:
				eventFunc = requestUseStamina;
				break;
			case ShotDefine.EventType.Reload:
				eventFunc = requestReload;
				break;
			case ShotDefine.EventType.SE:
				eventFunc = requestSE;
				break;
			case ShotDefine.EventType.DirCommand:
				eventFunc = requestDirCommandEvent;
				break;
			case ShotDefine.EventType.MoveReset:
				eventFunc = requestMoveResetEvent;
				break;
			case ShotDefine.EventType.AbortFunnel:
				eventFunc = requestAbortFunnelEvent;
				break;
			case ShotDefine.EventType.PlayVoice:
				eventFunc = requestPlayVoiceEvent;
				break;
			case ShotDefine.EventType.BlockSkill:
				eventFunc = requestBlockSkillEvent;
				break;
			case ShotDefine.EventType.Freeze:
				eventFunc = requestFreezeEvent;
				break;
			case ShotDefine.EventType.Command:
				eventFunc = requestCommandEvent;
				break;
			}

			if ( null != eventFunc ) {
				// Bundles unit, event and optional bullet for the handler; the exec coroutines use
				// its shotTiming for every wait.
				Btla.UnitArmsCtrl.ShotEventFuncData data = new Btla.UnitArmsCtrl.ShotEventFuncData( parent, evt, bullet );
				eventFunc( data );
			}
		}
	}

	public static void eventFreeze( UnitBase parent, ShotEvents.ShotEvent evt )
	{
		// Applies the event's freeze and action freeze; completeEvent calls this for every event
		// type except Freeze.
		if ( null != parent.MainCtrl ) {
			parent.MainCtrl.requestFreeze( evt.freeze, evt.forceFreeze );
			parent.MainCtrl.requestActionFreeze( evt.actionFreeze );
		}
	}

	/// <summary>
	/// Each request method wraps its exec coroutine in execEventCoroutine, which starts it on the
	/// unit and tracks the handle.
	/// </summary>
	private void requestNoneEvent( Btla.UnitArmsCtrl.ShotEventFuncData evtFuncData ) { execEventCoroutine( evtFuncData, execNoneEvent( evtFuncData ) ); }
	/// <summary>
	/// 何もしない.
	/// </summary>
	System.Collections.IEnumerator execNoneEvent( Btla.UnitArmsCtrl.ShotEventFuncData evtFuncData )
	{
		UnitBase parent = evtFuncData.parent;
		ShotEvents.ShotEvent evt = evtFuncData.evt;
		BulletBase parentBullet = evtFuncData.bullet;

		if ( 0 < evt.timing ) {
			yield return evtFuncData.shotTiming.waitSec( evt.timing );
		}

		// Even an event that does nothing completes after its timing so the command's completion
		// count can reach eventCount_.
		completeEvent( parent, evt, parentBullet );
	}

// Effectイベント.
	private void requestEffectEvent( Btla.UnitArmsCtrl.ShotEventFuncData evtFuncData ) { execEventCoroutine( evtFuncData, execEffectEvent( evtFuncData ) ); }
	private void requestEffectEventV2( Btla.UnitArmsCtrl.ShotEventFuncData evtFuncData ) { execEventCoroutine( evtFuncData, execEffectEventV2( evtFuncData ) ); }

	/// <summary>
	/// 単一エフェクトのイベント.
	/// </summary>
	System.Collections.IEnumerator execEffectEvent( Btla.UnitArmsCtrl.ShotEventFuncData evtFuncData )
	{
		UnitBase parent = evtFuncData.parent;
		ShotEvents.ShotEvent evt = evtFuncData.evt;
		BulletBase parentBullet = evtFuncData.bullet;

		if ( 0 < evt.timing ) {
			yield return evtFuncData.shotTiming.waitSec( evt.timing );
		}

		string effectId = evt.effectId;
		List<uint> seIds = evt.seIds;
		// Effect_Setは属性を見る必要がある.
		if ( ShotDefine.EventType.EffectSet == evt.eventType ) {
            // EffectSet events replace the effect id with the attribute-specific one from the
            // effect-set table.
            int attribute = ShotDefine.getLongCommandIdAttribute( parent, evt.commandId, ShotDefine.ExShotPart.None, false );
            BulleteffectsetTableAccessor acc = Singleton<BulleteffectsetTableAccessor>.Instance;
            uint hash = getAttributeEffectHash( evt.effectId, attribute, ref acc );
            effectId = acc.getEffectId( hash );
            ParameterTable.IArray<uint> seIds_ = acc.getMuzzleSeIds( hash );
            // The event's own SE ids are kept when the table lists no muzzle SE for this
            // attribute.
            if ( 0 < seIds_.Count ) {
                seIds = new List<uint>(seIds_);
            }
		}

		// SE
		List<int> loopSeHandles = new List<int>();
		// Loop SE can only be detected through this sound player type; otherwise no handles are
		// kept and nothing is stopped later.
		Sound.CorePlayerAdx sender = Configs.SoundCorePlayer as Sound.CorePlayerAdx;
		foreach ( uint id in seIds ) {
			int handle = Sound.Player.playSE( id );
			if ( null != sender && sender.IsLoopSE( handle ) ) {
				loopSeHandles.Add( handle );
			}
		}

		// 作成されたエフェクトハンドル.
		List<Common.EffectBody> effects = new List<Common.EffectBody>();
		// One effect per node name; an empty effect id skips every node.
		foreach( string nodeName in evt.nodes ) {
			if ( string.IsNullOrEmpty( effectId ) ) continue;

			// ノードからエフェクトをインスタンスして実行.
			Vector3 nodeOffset = Vector3.zero;
			Quaternion rotate = Quaternion.identity;
			Transform node = null;
			// Without a bullet the effect follows the named node with the offset turned by the
			// node's rotation; with a bullet it uses the bullet's world position and rotation.
			if ( null == parentBullet ) {
				node = nodeCache_.getNode( parent, parent.transform, nodeName );
				if ( null != node ) {

					// 位置オフセット情報取得.
					nodeOffset = node.rotation * evt.nodeOffset;
				}
			} else {
				nodeOffset = parentBullet.transform.position;
				rotate = parentBullet.transform.rotation;
			}

			// Scale comes from extra values starting at index 0, defaulting to one, and is
			// multiplied by the shot parameters' effect scale.
			Vector3 scale = evt.getExtraVector3( 0, Vector3.one );

			// ボタンを話すまで、再生し停止できるようにキャッシュ.
			if ( 0 < evt.chargeTime ) {
				// Events with a chargeTime create and keep the effect so it can be stopped after
				// the wait; others fire a one-shot effect.
				Common.EffectBody obj = EffectManager.Instance.create( effectId, node, shotParams_.offsetPosition + nodeOffset, shotParams_.offsetRotation * rotate, scale * shotParams_.effectScale );
				if ( null == obj ) continue;

				obj.play();
				effects.Add( obj );
			} else {
				// The one-shot path passes only the shot parameters' offset rotation, not the
				// bullet rotation picked above.
				EffectManager.Instance.playOneShot( effectId, node, shotParams_.offsetPosition + nodeOffset, shotParams_.offsetRotation, scale * shotParams_.effectScale );
			}
		}

		// ループキャッシュ登録.
		if ( 0 < effects.Count && !executeLoopEffectList_.ContainsKey( evt.id ) ) {
			// Registers the kept effects so abortLoopEffect can stop them early if the shot is
			// aborted before the wait ends.
			executeLoopEffectList_.Add( evt.id, effects );
		}

		if ( 0 < loopSeHandles.Count && !executeLoopSeList_.ContainsKey( evt.id ) ) {
			executeLoopSeList_.Add( evt.id, loopSeHandles );
		}
		
		if ( 0 < evt.chargeTime ) {
			// After chargeTime the kept effects and loop SE are stopped and their registrations
			// removed.
			yield return evtFuncData.shotTiming.waitSec( evt.chargeTime );
			foreach( Common.EffectBody obj in effects ) {
				obj.stop();
			}
			if ( executeLoopEffectList_.ContainsKey( evt.id ) ) {
				executeLoopEffectList_.Remove( evt.id );
			}
			foreach( int handle in loopSeHandles ) {
				Sound.Player.stopSE( handle );
			}
			if ( executeLoopSeList_.ContainsKey( evt.id ) ) {
				executeLoopSeList_.Remove( evt.id );
			}
		}

		completeEvent( parent, evt, parentBullet );
	}

	/// <summary>
	/// 単一エフェクトのイベント.
	/// </summary>
	System.Collections.IEnumerator execEffectEventV2( Btla.UnitArmsCtrl.ShotEventFuncData evtFuncData )
	{
		UnitBase parent = evtFuncData.parent;
		ShotEvents.ShotEvent evt = evtFuncData.evt;
		BulletBase parentBullet = evtFuncData.bullet;

		if ( 0 < evt.timing ) {
			yield return evtFuncData.shotTiming.waitSec( evt.timing );
		}

		string effectId = evt.effectId;
		List<uint> seIds = evt.seIds;
		// Effect_Setは属性を見る必要がある.
		if ( ShotDefine.EventType.EffectSet == evt.eventType ) {
			int attribute = ShotDefine.getLongCommandIdAttribute( parent, evt.commandId, ShotDefine.ExShotPart.None, false );
			BulleteffectsetTableAccessor acc = Singleton<BulleteffectsetTableAccessor>.Instance;
			uint hash = getAttributeEffectHash( evt.effectId, attribute, ref acc );
			effectId = acc.getEffectId( hash );
			ParameterTable.IArray<uint> seIds_ = acc.getMuzzleSeIds( hash );
			if ( 0 < seIds_.Count ) {
				seIds = new List<uint>(seIds_);
			}
		}

		// SE
		List<int> loopSeHandles = new List<int>();
		Sound.CorePlayerAdx sender = Configs.SoundCorePlayer as Sound.CorePlayerAdx;
		foreach ( uint id in seIds ) {
			int handle = Sound.Player.playSE( id );
			if ( null != sender && sender.IsLoopSE( handle ) ) {
				loopSeHandles.Add( handle );
			}
		}

		// 作成されたエフェクトハンドル.
		List<Common.EffectBody> effects = new List<Common.EffectBody>();
		foreach( string nodeName in evt.nodes ) {
			if ( string.IsNullOrEmpty( effectId ) ) continue;
			
			// ノードからエフェクトをインスタンスして実行.
			Vector3 nodeOffset = Vector3.zero;
			// V2 starts from the shot parameters' rotation and treats the node position and
			// rotation in world space.
			Quaternion rotate = shotParams_.offsetRotation;
			Transform node = null;
			if ( null == parentBullet ) {
				node = nodeCache_.getNode( parent, parent.transform, nodeName );
				if ( null != node ) {
					// 位置オフセット情報取得.
					if ( evt.attach ) {
						// With attach the effect stays parented to the node and gets the combined
						// offset in node space.
						nodeOffset = (shotParams_.offsetPosition + evt.nodeOffset);
					} else {
						rotate = shotParams_.offsetRotation * node.rotation;
						// Without attach the world position is computed once and the node is
						// cleared so the effect does not follow it. Example: node at (0,1,0) with
						// identity rotations and a combined offset of (0,0,2) gives (0,1,2).
						nodeOffset = node.position + ( rotate * (shotParams_.offsetPosition + evt.nodeOffset) );
						node = null;
					}
				}
			} else {
				// From a bullet the offset turns with the bullet's rotation and is added to its
				// position.
				rotate = shotParams_.offsetRotation * parentBullet.transform.rotation;
				nodeOffset = rotate * shotParams_.offsetPosition + parentBullet.transform.position;
			}
			
			Vector3 scale = evt.getExtraVector3( 0, Vector3.one );
			
			// ボタンを話すまで、再生し停止できるようにキャッシュ.
			if ( 0 < evt.chargeTime ) {
				Common.EffectBody obj = EffectManager.Instance.create( effectId, node, nodeOffset, rotate, scale * shotParams_.effectScale );
				if ( null == obj ) continue;

				obj.play();
				effects.Add( obj );
			} else {
				EffectManager.Instance.playOneShot( effectId, node, nodeOffset, rotate, scale * shotParams_.effectScale );
			}
		}

		// ループキャッシュ登録.
		if ( 0 < effects.Count && !executeLoopEffectList_.ContainsKey( evt.id ) ) {
			executeLoopEffectList_.Add( evt.id, effects );
		}
		
		if ( 0 < loopSeHandles.Count && !executeLoopSeList_.ContainsKey( evt.id ) ) {
			executeLoopSeList_.Add( evt.id, loopSeHandles );
		}
		
		if ( 0 < evt.chargeTime ) {
			yield return evtFuncData.shotTiming.waitSec( evt.chargeTime );
			foreach( Common.EffectBody obj in effects ) {
				obj.stop();
			}
			if ( executeLoopEffectList_.ContainsKey( evt.id ) ) {
				executeLoopEffectList_.Remove( evt.id );
			}
			foreach( int handle in loopSeHandles ) {
				Sound.Player.stopSE( handle );
			}
			if ( executeLoopSeList_.ContainsKey( evt.id ) ) {
				executeLoopSeList_.Remove( evt.id );
			}
		}

		completeEvent( parent, evt, parentBullet );
	}

// Bulletのイベント.
	private void requestBulletEvent( Btla.UnitArmsCtrl.ShotEventFuncData evtFuncData ) {
		// Each shot type runs its own trigger coroutine with the node list and shot parameters and
		// calls completeEvent at its end.
		switch ( evtFuncData.evt.shotType ) {
		case ShotDefine.ShotType.Standard:
			execEventCoroutine( evtFuncData, ShotStandard.executeTrigger( evtFuncData, this, nodeCache_.getList(), shotParams_, completeEvent ) );
			break;
		case ShotDefine.ShotType.Gatling:
			// Gatling bullets start nothing here.
			break;
		case ShotDefine.ShotType.MultiLock:
            execEventCoroutine(evtFuncData, ShotMultiLock.executeTrigger(evtFuncData, this, nodeCache_.getList(), targetList_, shotParams_, completeEvent));
			break;
		case ShotDefine.ShotType.AddBullet:
			execEventCoroutine( evtFuncData, ShotAddBullet.executeTrigger( evtFuncData, this, nodeCache_.getList(), shotParams_, completeEvent ) );
			break;
		case ShotDefine.ShotType.EnemyMulti:
			execEventCoroutine( evtFuncData, ShotEnemyMulti.executeTrigger( evtFuncData, this, nodeCache_.getList(), shotParams_, completeEvent ) );
			break;
		default:
			break;
		}
	}

// Funnelのイベント

	private void requestFunnelEvent( Btla.UnitArmsCtrl.ShotEventFuncData evtFuncData ) { execEventCoroutine( evtFuncData, FunnelCtrl.executeTrigger( evtFuncData, this, nodeCache_.getList(), completeEvent ) ); }

// バーニアイベント.
	private void requestStepEvent( Btla.UnitArmsCtrl.ShotEventFuncData evtFuncData ) { execEventCoroutine( evtFuncData, execStepEvent( evtFuncData ) ); }
	
	/// <summary>
	/// ステップイベント.
	/// </summary>
	System.Collections.IEnumerator execStepEvent( Btla.UnitArmsCtrl.ShotEventFuncData evtFuncData )
	{
		UnitBase parent = evtFuncData.parent;
		ShotEvents.ShotEvent evt = evtFuncData.evt;
		BulletBase parentBullet = evtFuncData.bullet;

		if ( 0 < evt.timing ) {
			yield return evtFuncData.shotTiming.waitSec( evt.timing );
		}

		// Extra values 0 to 2 give a local step direction that is turned by the unit's rotation.
		// Example: (0,0,1) on a unit facing world +X steps along +X.
		Vector3 dir = new Vector3(
			evt.getExtraValue( 0, 0 ),
			evt.getExtraValue( 1, 0 ),
			evt.getExtraValue( 2, 0 )
		);

		// Current movement is reset before the step so the step is not mixed with it.
		parent.MoveCtrl.resetMove();
		parent.MoveCtrl.requestStepMove( parent.transform.rotation * dir, null );
		// The unrotated local direction is passed on as the last swipe vector.
		parent.MainCtrl.setLastSwipeVector( dir );

		completeEvent( parent, evt, parentBullet );
	}

// モーションイベント.
	private void requestMotionEvent( Btla.UnitArmsCtrl.ShotEventFuncData evtFuncData ) { execEventCoroutine( evtFuncData, execMotionEvent( evtFuncData ) ); }

	/// <summary>
	/// モーションイベント.
	/// </summary>
	System.Collections.IEnumerator execMotionEvent( Btla.UnitArmsCtrl.ShotEventFuncData evtFuncData )
	{
		UnitBase parent = evtFuncData.parent;
		ShotEvents.ShotEvent evt = evtFuncData.evt;
		BulletBase parentBullet = evtFuncData.bullet;
		
		if ( 0 < evt.timing ) {
			yield return evtFuncData.shotTiming.waitSec( evt.timing );
		}

		UnitAvatarCtrl avatarCtrl = parent.AvatarCtrl;
		if( null != avatarCtrl ) {
            bool isSkill = ShotDefine.isSkillCommandId( evt.commandId );

            // A positive fade speed in extra 0 gives the cross-fade request; otherwise the request
            // with default flags and a 0.2 fade is used.
            float fadeSpeed = evt.getExtraValue( 0, 0f );
            if( 0f < fadeSpeed ) {
                avatarCtrl.requestAnim( evt.getMotionId( 0 ), false, true, fadeSpeed, isSkill );
            }
            else {
                avatarCtrl.requestAnim( evt.getMotionId( 0 ), true, false, 0.2f, isSkill );
            }

			// モーションに倍率をかける.
			float speed = evt.getMotionSpeed( 0 );
			// A non-positive motion speed leaves the animation speed unchanged.
			if ( 0 < speed ) {
				avatarCtrl.requestAnimSpeed( speed );
			}
		}

		completeEvent( parent, evt, parentBullet );
	}

// ノックバックイベント.
	private void requestKnockBackEvent( Btla.UnitArmsCtrl.ShotEventFuncData evtFuncData ) { execEventCoroutine( evtFuncData, execKnockBackEvent( evtFuncData ) ); }

	/// <summary>
	/// ノックバックイベント.
	/// </summary>
	System.Collections.IEnumerator execKnockBackEvent( Btla.UnitArmsCtrl.ShotEventFuncData evtFuncData )
	{
		UnitBase parent = evtFuncData.parent;
		ShotEvents.ShotEvent evt = evtFuncData.evt;
		BulletBase parentBullet = evtFuncData.bullet;

		if ( 0 < evt.timing ) {
			yield return evtFuncData.shotTiming.waitSec( evt.timing );
		}

		// ノックバック情報.
		float force = evt.getExtraValue( 0, 0 );
		// Force comes from extra 0 and the direction from extras 1 to 3, normalized and turned
		// into world space. Example: (0,0,2) normalizes to (0,0,1) and points along the unit's
		// forward.
		Quaternion rotation = parent.transform.rotation;
		Vector3 vectolOrg = new Vector3( evt.getExtraValue( 1, 0 ), evt.getExtraValue( 2, 0 ), evt.getExtraValue( 3, 0 ) );
		Vector3 direction = rotation * vectolOrg.normalized;
		parent.setKnockBackParams( force, direction );

		completeEvent( parent, evt, parentBullet );
	}

// Constraint(行動停止).
	private void requestConstraintEvent( Btla.UnitArmsCtrl.ShotEventFuncData evtFuncData ) { execEventCoroutine( evtFuncData, execConstraintEvent( evtFuncData ) ); }
	
	/// <summary>
	/// ショットイベント 行動停止.
	/// </summary>
	/// <returns>The constraint event.</returns>
	System.Collections.IEnumerator execConstraintEvent( Btla.UnitArmsCtrl.ShotEventFuncData evtFuncData )
	{
		UnitBase parent = evtFuncData.parent;
		ShotEvents.ShotEvent evt = evtFuncData.evt;
		BulletBase parentBullet = evtFuncData.bullet;
		
		if ( 0 < evt.timing ) {
			yield return evtFuncData.shotTiming.waitSec( evt.timing );
		}
		
		// Disables the selected controls, holds them for extra 0 seconds (default 1) and then
		// turns every control back on.
		setConstraintEvent( parent, evt );
		
		yield return evtFuncData.shotTiming.waitSec( evt.getExtraValue( 0, 1 ) );
		
		resetConstraintEvent( parent );
		
		completeEvent( parent, evt, parentBullet );
	}

	void setConstraintEvent( UnitBase parent, ShotEvents.ShotEvent evt )
	{
		// Extras 1 to 5 pick move, fire, charge, lock search and look-at; any non-zero value
		// applies the constraint.
		bool applyMove = ( 0f != evt.getExtraValue( 1, 0 ) );
		bool applyAction = ( 0f != evt.getExtraValue( 2, 0 ) );
		bool applyCharge = ( 0f != evt.getExtraValue( 3, 0 ) );
		bool applyLock = ( 0f != evt.getExtraValue( 4, 0 ) );
		bool applyLookAt = ( 0f != evt.getExtraValue( 5, 0 ) );
		
		// Movement is finished before it is disabled so the unit stops in place.
		if ( null != parent.MoveCtrl ) {
			if ( applyMove ) {
				parent.MoveCtrl.finishMove();
				parent.MoveCtrl.EnableMove = false;
			}
		}
		if ( null != parent.ActionCtrl ) {
			if ( applyAction ) {
				parent.ActionCtrl.EnableFire = false;
			}
		}
		if ( null != parent.ChargeCtrl ) {
			if ( applyCharge ) {
				parent.ChargeCtrl.EnableCharge = false;
			}
		}
		if ( null != parent.LockCtrl ) {
			if ( applyLock ) {
				parent.LockCtrl.EnableSearch = false;
			}
		}
		if ( null != parent.LookAtCtrl ) {
			if ( applyLookAt ) {
				parent.LookAtCtrl.EnableLookAt = false;
			}
		}

		isConstraintEvent = true;
	}

	void resetConstraintEvent( UnitBase parent )
	{
		// Re-enables all five controls, not only the ones this constraint turned off.
		if ( isConstraintEvent ) {
			if ( null != parent.MoveCtrl ) {
				parent.MoveCtrl.EnableMove = true;
			}
			if ( null != parent.ActionCtrl ) {
				parent.ActionCtrl.EnableFire = true;
			}
			if ( null != parent.ChargeCtrl ) {
				parent.ChargeCtrl.EnableCharge = true;
			}
			if ( null != parent.LockCtrl ) {
				parent.LockCtrl.EnableSearch = true;
			}
			if ( null != parent.LookAtCtrl ) {
				parent.LookAtCtrl.EnableLookAt = true;
			}

			isConstraintEvent = false;
		}
	}

// ターゲットイベント.
	private void requestLookAtEvent( Btla.UnitArmsCtrl.ShotEventFuncData evtFuncData ) { execEventCoroutine( evtFuncData, execLookAtEvent( evtFuncData ) ); }

	/// <summary>
	/// ターゲットイベント.
	/// </summary>
	System.Collections.IEnumerator execLookAtEvent( Btla.UnitArmsCtrl.ShotEventFuncData evtFuncData )
	{
		UnitBase parent = evtFuncData.parent;
		ShotEvents.ShotEvent evt = evtFuncData.evt;
		BulletBase parentBullet = evtFuncData.bullet;
		
		if ( 0 < evt.timing ) {
			yield return evtFuncData.shotTiming.waitSec( evt.timing );
		}

		int commandId = 0;
		// Skill events registered under a different id resolve to that id so their entry matches
		// the one completeEvent later removes.
		if ( !registCommandIdEventIdHash_.TryGetValue( evt.id.GetHashCode(), out commandId ) ) {
			commandId = evt.commandId;
		}
		// Extra 0 gives the scale, defaulting to 1.
		addLookAtLerpScale( commandId, evt.getExtraValue( 0, 1 ) );

		completeEvent( parent, evt, parentBullet );
	}
	
	/// <summary>
	/// LookAtイベントを含んでいるか登録.
	/// </summary>
	void setupContainLookAtEvent( int commandId, int count )
	{
		// A rerun of the same command overwrites its pending count.
		if ( containLookAtEvent_.ContainsKey( commandId ) ) {
			containLookAtEvent_[ commandId ] = count;
		} else {
			containLookAtEvent_.Add( commandId, count );
		}
	}

	bool decContainLookAtEvent( int commandId )
	{
		// Returns true only on the decrement that reaches zero. Example: a count of 3 gives false,
		// false, then true.
		if ( containLookAtEvent_.ContainsKey( commandId ) &&
		     0 < containLookAtEvent_[ commandId ] ) {
			containLookAtEvent_[ commandId ]--;
			if ( 0 >= containLookAtEvent_[ commandId ] ) {
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// 追加.
	/// </summary>
	void addLookAtLerpScale( int commandId, float scale )
	{
		// A second look-at on the same command replaces its scale instead of adding one.
		if ( lookAtLerpScaleList_.ContainsKey( commandId ) ) {
			lookAtLerpScaleList_[ commandId ] = scale;
		} else {
			lookAtLerpScaleList_.Add( commandId, scale );
		}
		updateLookAtLerpScale();
	}
	
	/// <summary>
	/// 回転速度更新. 
	/// </summary>
	void updateLookAtLerpScale()
	{
		if ( lookAtLerpScaleList_.Count <= 0 ) {
			resetLookAtEvent();
		} else {
			// The smallest scale wins. Example: {5: 0.5, 7: 0.2} sets 0.2.
			KeyValuePair<int, float> data = lookAtLerpScaleList_.OrderBy( a => a.Value ).First();
			lookAtLerpScale_ = data.Value;
		}
	}

	/// <summary>
	/// ターゲットイベントリセット.
	/// </summary>
	void resetLookAtEvent()
	{
		// Resets to the neutral scale of 1 and drops every entry.
		lookAtLerpScale_ = 1;
		lookAtLerpScaleList_.Clear();
	}

	/// <summary>
	/// 回転速度削除.
	/// </summary>
	void removeLookAtLerpScale( int commandId )
	{
		if ( lookAtLerpScaleList_.ContainsKey( commandId ) ) {
			lookAtLerpScaleList_.Remove( commandId );
			// Recomputes from the remaining entries, falling back to 1 when none are left.
			updateLookAtLerpScale();
		}
	}

// SKillイベント.
	private void requestSKillEvent( Btla.UnitArmsCtrl.ShotEventFuncData evtFuncData ) { execEventCoroutine( evtFuncData, execSkillEvent( evtFuncData ) ); }

	/// <summary>
	/// SKillイベント.
	/// </summary>
	System.Collections.IEnumerator execSkillEvent( Btla.UnitArmsCtrl.ShotEventFuncData evtFuncData )
	{
		UnitBase parent = evtFuncData.parent;
		ShotEvents.ShotEvent evt = evtFuncData.evt;
		BulletBase parentBullet = evtFuncData.bullet;
		
		if ( 0 < evt.timing ) {
			yield return evtFuncData.shotTiming.waitSec( evt.timing );
		}

		// A skill is added only when the event names one and the unit has a skill controller.
		if ( string.Empty != evt.effectId && null != parent.SkillCtrl ) {
			execSkill( parent, evt );
		}

		completeEvent( parent, evt, parentBullet );
	}

	/// <summary>
	/// 外部からスキルを行うもの用.
	/// </summary>
	public void execSkill( UnitBase parent, ShotEvents.ShotEvent evt )
	{
		byte personalSyncNumber = 0;
		// The sync number is allocated from the skill controller on the first use of an event hash
		// and reused for every later run of that event.
		if ( !syncPersonalDic_.TryGetValue( evt.hashId, out personalSyncNumber ) ) {
			parent.SkillCtrl.settingSyncPersonalNumber( ref personalSyncNumber );
			
			syncPersonalDic_.Add( evt.hashId, personalSyncNumber );
		}

		// The buff is added with a duration of -1.
		parent.SkillCtrl.addUnitBuff( StrId.cnv(evt.effectId), personalSyncNumber, -1/*アクティブスキルを含め、戦闘終了まで.*/ );
	}

// Moveイベント.
	private void requestMoveEvent( Btla.UnitArmsCtrl.ShotEventFuncData evtFuncData ) { execEventCoroutine( evtFuncData, execMoveEvent( evtFuncData ) ); }
	
	/// <summary>
	/// Moveイベント.
	/// </summary>
	System.Collections.IEnumerator execMoveEvent( Btla.UnitArmsCtrl.ShotEventFuncData evtFuncData )
	{
		UnitBase parent = evtFuncData.parent;
		ShotEvents.ShotEvent evt = evtFuncData.evt;
		BulletBase parentBullet = evtFuncData.bullet;
		
		if ( 0 < evt.timing ) {
			yield return evtFuncData.shotTiming.waitSec( evt.timing );
		}
		
		// Movement is finished and reset before the event move so the new move starts clean.
		if ( null != parent.MoveCtrl ) {
			UnitMoveCtrl moveCtrl = parent.MoveCtrl;
			// 移動ストップ.
			moveCtrl.finishMove();
			moveCtrl.resetMove();

            bool isSkill = ShotDefine.isSkillCommandId( evt.commandId );

            string animId = evt.getMotionId(0);
            // With fewer than two motions, motion 0 plays before the move is requested.
            if( !string.IsNullOrEmpty( animId ) && evt.motionIds.Count < 2 ) {
                UnitAvatarCtrl avatarCtrl = parent.AvatarCtrl;
                avatarCtrl.requestAnim( animId, false, true, 0.2f, isSkill );
            }

			// Moveイベント.
			parent.MoveCtrl.requestEventMove( evt.commandId, evt.extra.ToArray() );
			// With two or more motions the move's angle picks one. Example: 45 degrees plays
			// motion 0, 120 plays motion 1.
			if ( 2 <= evt.motionIds.Count ) {
				float degree = parent.MoveCtrl.getEventMoveAngle();
				if ( degree < 90.0f ){
                    parent.AvatarCtrl.requestAnim( evt.getMotionId( 0 ), false, true, 0.2f, isSkill );
				} else {
                    parent.AvatarCtrl.requestAnim( evt.getMotionId( 1 ), false, true, 0.2f, isSkill );
				}
			}
		}
		completeEvent( parent, evt, parentBullet );
	}

// 方向転換兼回避命令
	private void requestDirCommandEvent( Btla.UnitArmsCtrl.ShotEventFuncData evtFuncData ) { execEventCoroutine( evtFuncData, execDirCommandEvent( evtFuncData ) ); }
	
	/// <summary>
	/// 方向転換兼回避命令.
	/// </summary>
	/// <returns>The swing command event.</returns>
	private System.Collections.IEnumerator execDirCommandEvent( Btla.UnitArmsCtrl.ShotEventFuncData evtFuncData ) {
		UnitBase parent = evtFuncData.parent;
		ShotEvents.ShotEvent evt = evtFuncData.evt;
		BulletBase parentBullet = evtFuncData.bullet;

		if ( 0 < evt.timing ) {
			yield return evtFuncData.shotTiming.waitSec( evt.timing );
		}
		
		// Stops movement and requests an event move without displacement; unlike execMoveEvent the
		// first motion always plays when present and the extra list is passed itself.
		if ( null != parent.MoveCtrl ) {
			UnitMoveCtrl moveCtrl = parent.MoveCtrl;
			// 移動ストップ.
			moveCtrl.finishMove();
			moveCtrl.resetMove();

            bool isSkill = ShotDefine.isSkillCommandId( evt.commandId );

			// モーションがあれば、予約を待たない.
			string animId = evt.getMotionId(0);
			if( !string.IsNullOrEmpty( animId ) ) {
                UnitAvatarCtrl avatarCtrl = parent.AvatarCtrl;
                avatarCtrl.requestAnim( animId, false, true, 0.2f, isSkill );
			}

			parent.MoveCtrl.requestEventNoMove( evt.commandId, evt.extra );
		}
		completeEvent( parent, evt, parentBullet );
	}

// 移動(固定モーション)リセットイベント.
	private void requestMoveResetEvent( Btla.UnitArmsCtrl.ShotEventFuncData evtFuncData ) { execEventCoroutine( evtFuncData, execMoveResetEvent( evtFuncData ) ); }
	
	/// <summary>
	///  移動(固定モーション)リセットイベント.
	/// </summary>
	System.Collections.IEnumerator execMoveResetEvent( Btla.UnitArmsCtrl.ShotEventFuncData evtFuncData )
	{
		UnitBase parent = evtFuncData.parent;
		ShotEvents.ShotEvent evt = evtFuncData.evt;
		BulletBase parentBullet = evtFuncData.bullet;
		
		if ( 0 < evt.timing ) {
			yield return evtFuncData.shotTiming.waitSec( evt.timing );
		}
		
		if ( null != parent.MoveCtrl ) {
			UnitMoveCtrl moveCtrl = parent.MoveCtrl;
			// 移動ストップ.
			moveCtrl.finishMove();
			moveCtrl.resetMove();
			// Also clears the event move state, then plays the first motion when there is exactly
			// one.
			moveCtrl.resetEventMove();

            bool isSkill = ShotDefine.isSkillCommandId( evt.commandId );

			// タッチフラグリセット.
			string animId = evt.getMotionId(0);
			if ( !string.IsNullOrEmpty( animId ) && evt.motionIds.Count < 2 ) {
                UnitAvatarCtrl avatarCtrl = parent.AvatarCtrl;
                avatarCtrl.requestAnim( animId, false, true, 0.2f, isSkill );
			}
		}
		
		completeEvent( parent, evt, parentBullet );
	}

// 攻撃終了コマンドイベント.
	private void requestAbortFunnelEvent( Btla.UnitArmsCtrl.ShotEventFuncData evtFuncData ) { execEventCoroutine( evtFuncData, execAbortFunnelEvent( evtFuncData ) ); }
	
	/// <summary>
	/// ショットイベント 攻撃終了コマンド.
	/// </summary>
	/// <returns>The constraint event.</returns>
	System.Collections.IEnumerator execAbortFunnelEvent( Btla.UnitArmsCtrl.ShotEventFuncData evtFuncData )
	{
		UnitBase parent = evtFuncData.parent;
		ShotEvents.ShotEvent evt = evtFuncData.evt;
		BulletBase parentBullet = evtFuncData.bullet;
		
		if ( 0 < evt.timing ) {
			yield return evtFuncData.shotTiming.waitSec( evt.timing );
		}

		if ( null != parent.ActionCtrl ) {
			bool isEnd = false;
			// Extra 0 picks the funnel to abort, passed with isEnd false.
			parent.ActionCtrl.abortFunnel( evt.getExtraValueInt( 0, 0 ), isEnd );
		}
		
		completeEvent( parent, evt, parentBullet );
	}

// ボイス再生イベント.
	private void requestPlayVoiceEvent( Btla.UnitArmsCtrl.ShotEventFuncData evtFuncData ) { execEventCoroutine( evtFuncData, execPlayVoiceEvent( evtFuncData ) ); }

	/// <summary>
	/// ボイス再生イベント.
	/// </summary>
	System.Collections.IEnumerator execPlayVoiceEvent( Btla.UnitArmsCtrl.ShotEventFuncData evtFuncData )
	{
		UnitBase parent = evtFuncData.parent;
		ShotEvents.ShotEvent evt = evtFuncData.evt;
		BulletBase parentBullet = evtFuncData.bullet;
		
		if ( 0 < evt.timing ) {
			yield return evtFuncData.shotTiming.waitSec( evt.timing );
		}

        bool isSkill = ShotDefine.isSkillCommandId( evt.commandId );

		string animId = evt.getMotionId(0);
		if ( !string.IsNullOrEmpty( animId ) && evt.motionIds.Count < 2 ) {
            UnitAvatarCtrl avatarCtrl = parent.AvatarCtrl;
            avatarCtrl.requestAnim( animId, false, true, 0.2f, isSkill );
		}

		if ( 0 < evt.seIds.Count ) {
			// The first SE id is played as a forced voice for the unit; an event with no SE ids
			// plays nothing.
			uint voiceId = evt.seIds.First();
			UnitVoiceManager.Instance.playVoiceUnitForceEvent( parent, voiceId );
		}
		
		completeEvent( parent, evt, parentBullet );
	}

// プレイヤーのスキルをブロック.
	private void requestBlockSkillEvent( Btla.UnitArmsCtrl.ShotEventFuncData evtFuncData ) { execEventCoroutine( evtFuncData, execBlockSkillEvent( evtFuncData ) ); }

	/// <summary>
	/// スキルブロックイベント.
	/// </summary>
	System.Collections.IEnumerator execBlockSkillEvent( Btla.UnitArmsCtrl.ShotEventFuncData evtFuncData )
	{
		UnitBase parent = evtFuncData.parent;
		ShotEvents.ShotEvent evt = evtFuncData.evt;
		BulletBase parentBullet = evtFuncData.bullet;

		if ( 0 < evt.timing ) {
			yield return evtFuncData.shotTiming.waitSec( evt.timing );
		}

		if ( UnitManager.Instance.isCurrentPlayer( parent ) ) {
			// Only the current player gets the block; the block coroutine is started directly on
			// the unit, so it is not tracked here and abortShotEvent does not stop it.
			parent.StartCoroutine( execBlockSkillEvent( parent, evt ) );
		}

		// The event completes right away while the block keeps running.
		completeEvent( parent, evt, parentBullet );
	}

	System.Collections.IEnumerator execBlockSkillEvent( UnitBase parent, ShotEvents.ShotEvent evt )
	{
		// ブロック時間.
		float limit = evt.getExtraValue( 0, 0 );
		// 回避時間キャンセル対応.
		bool stepCancel = false;

		// Extra 0 is the block length in seconds, extra 1 set to 1 allows ending early on a step,
		// and extras 2 to 4 choose per button: 1 blocks with false, 2 with true, anything else
		// leaves the button alone.
		float time = 0;
		if ( evt.getExtraValue( 1, 0 ) == 1 ) {
			stepCancel = true;
		}

		BattleUI.BattleUICtrl uiCtrl = BattleUI.BattleUICtrl.Instance;

		// 上スキルボタンの挙動.
		bool topStop = false;
		float topVal = evt.getExtraValue( 2, 0 );
		if ( topVal == 1 ) {
			topStop = true;
			uiCtrl.requestBlockActiveUI( BattleUI.UISkillButton.SkillType.First, false );
		} else if ( topVal == 2 ) {
			topStop = true;
			uiCtrl.requestBlockActiveUI( BattleUI.UISkillButton.SkillType.First, true );
		}

		// 下スキルボタンの挙動.
		bool bottomStop = false;
		float bottomVal = evt.getExtraValue( 3, 0 );
		if ( bottomVal == 1 ) {
			bottomStop = true;
			uiCtrl.requestBlockActiveUI( BattleUI.UISkillButton.SkillType.Second, false );
		} else if ( bottomVal == 2 ) {
			bottomStop = true;
			uiCtrl.requestBlockActiveUI( BattleUI.UISkillButton.SkillType.Second, true );
		}

		// 射撃ボタンの挙動.
		bool spStop = false;
		float spVal = evt.getExtraValue( 4, 0 );
		if ( spVal == 1 ) {
			spStop = true;
			uiCtrl.requestBlockActiveUI( BattleUI.UISkillButton.SkillType.Special, false );
		} else if ( spVal == 2 ) {
			spStop = true;
			uiCtrl.requestBlockActiveUI( BattleUI.UISkillButton.SkillType.Special, true );
		}

		while ( true ) {
			// Checked once per frame: elapsed time is added after each yield, so with a limit of
			// 1.0 the buttons are released on the first frame where time exceeds 1.0.
			if ( limit < time || ( stepCancel && parent.MoveCtrl.isStep ) ) {
				// 一定時間 or 回避キャンセル.
				if ( topStop ) {
					if ( topVal == 1 ) {
						uiCtrl.requestFreeActiveUI( BattleUI.UISkillButton.SkillType.First, false );
					} else {
						uiCtrl.requestFreeActiveUI( BattleUI.UISkillButton.SkillType.First, true );
					}
				}
				
				if ( bottomStop ) {
					if ( bottomVal == 1 ) {
						uiCtrl.requestFreeActiveUI( BattleUI.UISkillButton.SkillType.Second, false );
					} else {
						uiCtrl.requestFreeActiveUI( BattleUI.UISkillButton.SkillType.Second, true );
					}
				}

				if ( spStop ) {
					if ( spVal == 1 ) {
						uiCtrl.requestFreeActiveUI( BattleUI.UISkillButton.SkillType.Special, false );
					} else {
						uiCtrl.requestFreeActiveUI( BattleUI.UISkillButton.SkillType.Special, true );
					}
				}

				// Each button is released with the same true or false value it was blocked with.
				yield break;
			}

			yield return null;
			time += Common.AppTime.DeltaTime;
		}
	}

// Breakイベント.
	private void requestBreakEvent( Btla.UnitArmsCtrl.ShotEventFuncData evtFuncData ) { execEventCoroutine( evtFuncData, execBreakEvent( evtFuncData ) ); }
	
	/// <summary>
	/// Breakイベント.
	/// </summary>
	System.Collections.IEnumerator execBreakEvent( Btla.UnitArmsCtrl.ShotEventFuncData evtFuncData )
	{
		UnitBase parent = evtFuncData.parent;
		ShotEvents.ShotEvent evt = evtFuncData.evt;
		BulletBase parentBullet = evtFuncData.bullet;

		if ( 0 < evt.timing ) {
			yield return evtFuncData.shotTiming.waitSec( evt.timing );
		}
		
		// Stops the effect of the unit's special active skill when one exists.
		UnitCtrl.Skill.ActiveSkill actSkill = parent.SkillCtrl.SpecialActiveSkill;
		if( null != actSkill ) {
			actSkill.breakEffect();
		}

		completeEvent( parent, evt, parentBullet );
	}

// Break指定のスキルイベント.
	private void requestBreakSkillEvent( Btla.UnitArmsCtrl.ShotEventFuncData evtFuncData ) { execEventCoroutine( evtFuncData, execBreakSkillEvent( evtFuncData ) ); }
	
	/// <summary>
	/// Breakイベント.
	/// </summary>
	System.Collections.IEnumerator execBreakSkillEvent( Btla.UnitArmsCtrl.ShotEventFuncData evtFuncData )
	{
		UnitBase parent = evtFuncData.parent;
		ShotEvents.ShotEvent evt = evtFuncData.evt;
		BulletBase parentBullet = evtFuncData.bullet;
		
		if ( 0 < evt.timing ) {
			yield return evtFuncData.shotTiming.waitSec( evt.timing );
		}

		// Only arm and leg categories stop their active skill's effect; other categories do
		// nothing here.
		ShotDefine.CommandCategory category = ShotDefine.commandIdToCategory( evt.commandId );
		switch( category ) {
		case ShotDefine.CommandCategory.Arm:
		case ShotDefine.CommandCategory.ArmEx:
			UnitCtrl.Skill.ActiveSkill armActiveSkill = parent.SkillCtrl.ArmActiveSkill;
			if( null == armActiveSkill ) {
				break;
			}
			armActiveSkill.breakEffect();
			break;
		case ShotDefine.CommandCategory.Leg:
		case ShotDefine.CommandCategory.LegEx:
			UnitCtrl.Skill.ActiveSkill legActiveSkill = parent.SkillCtrl.LegActiveSkill;
			if( null == legActiveSkill ) {
				break;
			}
			legActiveSkill.breakEffect();
			break;
			// 基本的に実行中断出来ないコマンド.
			// ショットコマンドは何もしない.
		default:
			break;
		}

		completeEvent( parent, evt, parentBullet );
	}

// Break実行予約指定のスキルイベント.
	private void requestBreakSkillReserveEvent( Btla.UnitArmsCtrl.ShotEventFuncData evtFuncData ) { execEventCoroutine( evtFuncData, execBreakSkillReserveEvent( evtFuncData ) ); }
	
	/// <summary>
	/// Breakイベント.
	/// </summary>
	System.Collections.IEnumerator execBreakSkillReserveEvent( Btla.UnitArmsCtrl.ShotEventFuncData evtFuncData )
	{
		UnitBase parent = evtFuncData.parent;
		ShotEvents.ShotEvent evt = evtFuncData.evt;
		BulletBase parentBullet = evtFuncData.bullet;
		
		if ( 0 < evt.timing ) {
			yield return evtFuncData.shotTiming.waitSec( evt.timing );
		}
		
		ShotDefine.CommandCategory category = ShotDefine.commandIdToCategory( evt.commandId );
		switch( category ) {
		case ShotDefine.CommandCategory.Arm:
		case ShotDefine.CommandCategory.ArmEx:
			// For an arm skill still executing, the skill breaks at its next step and its break
			// effect is queued in breakFunc_ so an abort runs it; the entry is removed when the
			// skill ends normally.
			if ( parent.SkillCtrl.ArmActiveSkill.IsExecuteState ) {
				UnitCtrl.Skill.ActiveSkill armActiveSkill = parent.SkillCtrl.ArmActiveSkill;
				if( null == armActiveSkill ) {
					break;
				}
				armActiveSkill.breakAtStep();
				parent.SkillCtrl.isExclusiveFinishBreck( parent.SkillCtrl.ArmActiveSkill );
				addAbortAction( parent.SkillCtrl.ArmActiveSkill.breakEffect );
				parent.SkillCtrl.ArmActiveSkill.addExecuteEndFunc( () => {
					removeAbortAction( parent.SkillCtrl.ArmActiveSkill.breakEffect );
				} );
			}
			break;
		case ShotDefine.CommandCategory.Leg:
		case ShotDefine.CommandCategory.LegEx:
			// Same handling for the leg skill.
			if ( parent.SkillCtrl.LegActiveSkill.IsExecuteState ) {
				UnitCtrl.Skill.ActiveSkill legActiveSkill = parent.SkillCtrl.LegActiveSkill;
				if( null == legActiveSkill ) {
					break;
				}
				legActiveSkill.breakAtStep();
				parent.SkillCtrl.isExclusiveFinishBreck( parent.SkillCtrl.LegActiveSkill );
				addAbortAction( parent.SkillCtrl.LegActiveSkill.breakEffect );
				parent.SkillCtrl.LegActiveSkill.addExecuteEndFunc( () => {
					removeAbortAction( parent.SkillCtrl.LegActiveSkill.breakEffect );
				} );
			}
			break;
			// 基本的に実行中断出来ないコマンド.
			// ショットコマンドは何もしない.
		default:
			break;
		}
		
		completeEvent( parent, evt, parentBullet );
	}

// 退避ノード固定イベント.
	private void requestFixTmpNode( Btla.UnitArmsCtrl.ShotEventFuncData evtFuncData ) { execEventCoroutine( evtFuncData, execFixTmpNode( evtFuncData ) ); }
	/// <summary>
	/// 退避ノード固定イベント.
	/// </summary>
	System.Collections.IEnumerator execFixTmpNode( Btla.UnitArmsCtrl.ShotEventFuncData evtFuncData )
	{
		UnitBase parent = evtFuncData.parent;
		ShotEvents.ShotEvent evt = evtFuncData.evt;
		BulletBase parentBullet = evtFuncData.bullet;

		if ( 0 < evt.timing ) {
			yield return evtFuncData.shotTiming.waitSec( evt.timing );
		}

		Btl.TmpNodeManager tmpNodeMng = Btl.TmpNodeManager.Instance;

		// 基本位置.
		Vector3 pos = parent.transform.position;
		Quaternion rot = parent.transform.rotation;
		// Extra 0 non-zero aims at the last lock target, facing it from the unit; otherwise the
		// base is the unit or, when present, the second listed node.
		bool enemyTarget = ( 0 != evt.getExtraValueInt( 0, 0 ) );

		if ( !enemyTarget ) {
			// 自エンティティ位置(1番目のノードに応答子方向転換するもの.).
			string targetNode = 1 >= evt.nodes.Count() ? string.Empty : evt.nodes[1];
			Transform node = null;
			if ( string.Empty != targetNode ) {
				node = nodeCache_.getNode( parent, parent.transform, targetNode );
				pos = node.position;	// 先に左手などのノードの回転情報が参照先から参照元に適応されていいる状態にしておく.
				rot = node.rotation;
			}
		} else {
			// ロックオンターゲットをみる.
			pos = parent.LockCtrl.getLastTargetPosition();
			rot = Quaternion.LookRotation( pos - parent.transform.position, parent.transform.up );
		}

		// Extras 1 to 3 give a position offset and extras from 4 an Euler rotation offset.
		Vector3	offPos = evt.getExtraVector3( 1, Vector3.zero );
		Quaternion offRot = evt.getExtraQuatEuler( 4, Quaternion.identity );

		// The offset is turned by the base rotation before the rotation offset is applied.
		// Example: base facing +X with offset (0,0,1) moves the node one unit along +X.
		pos += rot * offPos;
		rot *= offRot;

		tmpNodeMng.setPositionAndRotation( parent, evt.nodes.First(), pos, rot );

		completeEvent( parent, evt, parentBullet );
	}

	/// <summary>
	/// フォーメーション命令受け取り管理.
	/// </summary>
	private void requestCommandReserveEvent( Btla.UnitArmsCtrl.ShotEventFuncData evtFuncData ) { execEventCoroutine( evtFuncData, execCommandReserveEvent( evtFuncData ) ); }
	private System.Collections.IEnumerator execCommandReserveEvent( Btla.UnitArmsCtrl.ShotEventFuncData evtFuncData )
	{
		UnitBase parent = evtFuncData.parent;
		ShotEvents.ShotEvent evt = evtFuncData.evt;
		BulletBase parentBullet = evtFuncData.bullet;

		if ( 0 < evt.timing ) {
			yield return evtFuncData.shotTiming.waitSec( evt.timing );
		}

		// The reserve data is taken from the event and read later through getCommandReserve.
		commandReserve_.setup( parent, evt );

		completeEvent( parent, evt, parentBullet );
	}

	/// <summary>
	/// 消費スタミナ設定.
	/// </summary>
	private void requestUseStamina( Btla.UnitArmsCtrl.ShotEventFuncData evtFuncData ) { execEventCoroutine( evtFuncData, execUseStaminaEvent( evtFuncData ) ); }
	private System.Collections.IEnumerator execUseStaminaEvent( Btla.UnitArmsCtrl.ShotEventFuncData evtFuncData )
	{
		// Spends the event's stamina ratio together with extra 0 through the main controller.
		UnitBase parent = evtFuncData.parent;
		ShotEvents.ShotEvent evt = evtFuncData.evt;
		BulletBase parentBullet = evtFuncData.bullet;

		if ( 0 < evt.timing ) {
			yield return evtFuncData.shotTiming.waitSec( evt.timing );
		}

		// 変身中でもスタミナを消費する設定出ない場合は変身中判定必要.
		// 変身中は常にTrue.
		parent.MainCtrl.useStaminaRatio( evt.stamina, evt.getExtraValue( 0, 0 ) );

		completeEvent( parent, evt, parentBullet );
	}
	
	/// <summary>
	/// RELOAD処理.
	/// </summary>
	private void requestReload( Btla.UnitArmsCtrl.ShotEventFuncData evtFuncData ) { execEventCoroutine( evtFuncData, execReloadEvent( evtFuncData ) ); }
	private System.Collections.IEnumerator execReloadEvent( Btla.UnitArmsCtrl.ShotEventFuncData evtFuncData )
	{
		UnitBase parent = evtFuncData.parent;
		ShotEvents.ShotEvent evt = evtFuncData.evt;
		BulletBase parentBullet = evtFuncData.bullet;

		if ( 0 < evt.timing ) {
			yield return evtFuncData.shotTiming.waitSec( evt.timing );
		}

		// A named motion plays with its speed when that speed is positive, then every SE id plays,
		// then the reloader reloads.
		string motionId = evt.getMotionId( 0 );
		if ( string.Empty != motionId ) {
			parent.AvatarCtrl.requestAnim( motionId, false, false, 0.2f, false );
			float speed = evt.getMotionSpeed( 0 );
			if ( 0 < speed ) {
				parent.AvatarCtrl.requestAnimSpeed( speed );
			}
		}

		foreach ( uint seId in evt.seIds ) {
			Sound.Player.playSE( seId );
		}

		reloader_.reload();

		completeEvent( parent, evt, parentBullet );
	}
	/// <summary>
	/// SE処理.
	/// </summary>
	private void requestSE( Btla.UnitArmsCtrl.ShotEventFuncData evtFuncData ) { execEventCoroutine( evtFuncData, execSeEvent( evtFuncData ) ); }
	private System.Collections.IEnumerator execSeEvent( Btla.UnitArmsCtrl.ShotEventFuncData evtFuncData )
	{
		UnitBase parent = evtFuncData.parent;
		ShotEvents.ShotEvent evt = evtFuncData.evt;
		BulletBase parentBullet = evtFuncData.bullet;

		if ( 0 < evt.timing ) {
			yield return evtFuncData.shotTiming.waitSec( evt.timing );
		}
		
		// SE play in order with the interval between them but not before the first. Example: three
		// ids and 0.1 play at 0, 0.1 and 0.2 seconds after the timing.
		for ( int i=0; i<evt.seIds.Count; i++ ) {
			uint id = evt.seIds[i];
			if ( i != 0 ) {
				if ( 0 < evt.interval ) {
					yield return evtFuncData.shotTiming.waitSec( evt.interval );
				}
			}
			Sound.Player.playSE( id );
		}

		completeEvent( parent, evt, parentBullet );
	}
	
	/// <summary>
	/// フリーズ処理.
	/// </summary>
	private void requestFreezeEvent( Btla.UnitArmsCtrl.ShotEventFuncData evtFuncData ) { execEventCoroutine( evtFuncData, execFreezeEvent( evtFuncData ) ); }
	private System.Collections.IEnumerator execFreezeEvent( Btla.UnitArmsCtrl.ShotEventFuncData evtFuncData )
	{
		UnitBase parent = evtFuncData.parent;
		ShotEvents.ShotEvent evt = evtFuncData.evt;
		BulletBase parentBullet = evtFuncData.bullet;
		
		if ( 0 < evt.timing ) {
			yield return evtFuncData.shotTiming.waitSec( evt.timing );
		}
		
		// Extra 0 equal to 1 first ends the leg or arm skill chosen by the event's command
		// category.
		if ( 1 == evt.getExtraValueInt( 0, 0 ) ) {
			// 実行中スキルの中断処理を入れる.
			ShotDefine.CommandCategory category = ShotDefine.commandIdToCategory( evt.commandId );
			if ( ShotDefine.CommandCategory.Leg == category || ShotDefine.CommandCategory.LegEx == category ) {
                 var legActiveSkill = parent.SkillCtrl?.LegActiveSkill;
                legActiveSkill?.immediateTermination();
			} else if ( ShotDefine.CommandCategory.Arm == category || ShotDefine.CommandCategory.ArmEx == category ) {
                var armActiveSkill = parent.SkillCtrl?.ArmActiveSkill;
                armActiveSkill?.immediateTermination();
			}
		}

		if ( null != parent.MainCtrl ) {
			// Uses the Ow variants of the freeze requests; completeEvent skips the plain freeze
			// for Freeze events.
			parent.MainCtrl.requestFreezeOw( evt.freeze, evt.forceFreeze );
			parent.MainCtrl.requestActionFreezeOw( evt.actionFreeze );
		}

		// Only shot-category commands go through completeEvent here.
		if ( needShotCompleteCallback( evt.commandId ) ) {
			completeEvent( parent, evt, parentBullet );
		}
	}
	
	/// <summary>
	/// コマンドイベント.
	/// </summary>
	private void requestCommandEvent( Btla.UnitArmsCtrl.ShotEventFuncData evtFuncData ) { execEventCoroutine( evtFuncData, execCommandEvent( evtFuncData ) ); }
	private System.Collections.IEnumerator execCommandEvent( Btla.UnitArmsCtrl.ShotEventFuncData evtFuncData )
	{
		UnitBase parent = evtFuncData.parent;
		ShotEvents.ShotEvent evt = evtFuncData.evt;
		BulletBase parentBullet = evtFuncData.bullet;
		
		if ( 0 < evt.timing ) {
			yield return evtFuncData.shotTiming.waitSec( evt.timing );
		}

		// Extra 0 names the next command, defaulting to -1; abortShotEvent then stops the events
		// and runs the next command only when it is positive and allowed after the current one.
		int command = evt.getExtraValueInt( 0, -1 );
		// No completeEvent follows: abortShotEvent clears the counters and handles itself and
		// fires the callback with true if events were still pending.
		abortShotEvent( parent, false, evt.commandId, command, false );
	}

// 完了時処理.
	public void completeEvent( UnitBase parent, ShotEvents.ShotEvent evt, BulletBase parentBullet )
	{
		// Events flagged moveEnd finish movement; for a charge root command the avatar's blend
		// parameters are reset too.
		if ( null != parent.MoveCtrl && evt.moveEnd ) {
			parent.MoveCtrl.finishMove();
			if ( ShotDefine.isChargeCommand( getRootCommandId( evt.commandId ) ) && null != parent.AvatarCtrl ) {
				parent.AvatarCtrl.resetBlendParams();
			}
		}
		// Freeze events apply their own freeze variant, so the plain freeze is skipped for them.
		if ( ShotDefine.EventType.Freeze != evt.eventType ) {
			eventFreeze( parent, evt );
		}

		// Bullet-started events and non-shot categories do not count toward completion.
		if ( null == parentBullet && needShotCompleteCallback( evt.commandId ) ) {
			completeEventCount_++;
			// Once completions reach eventCount_, the callback fires with false and the motion
			// speed returns to 1.
			if ( eventCount_ <= completeEventCount_ ) {
				if ( null != completeEventCallback_ ) {
					completeEventCallback_( false );
				}
				resetMotionSpeed( parent );
			}
		}
		
		// ハンドルリストから削除(ループ中は完了していない).
		removeEventCoroutine( evt.id, evt.commandId, parentBullet );
		
		// LookAtイベント終了確認.
		int commandId = 0;
		// The id is resolved the same way as in execLookAtEvent so the matching look-at count is
		// decremented.
		if ( !registCommandIdEventIdHash_.TryGetValue( evt.id.GetHashCode(), out commandId ) ) {
			commandId = evt.commandId;
		}
		// When the command's last event completes, its look-at scale is removed and the smallest
		// remaining scale is recomputed.
		if ( decContainLookAtEvent( commandId ) ) {
			removeLookAtLerpScale( commandId );
		}
	}
	
	/// <summary>
	/// ゲージ発射可能イベントのセットアップ.
	/// </summary>
	void setupChargeEvent( UnitBase parent, ShotEvents.ShotEvent evt )
	{
		// Passes the event to the shot type that registers its gauge-full behaviour; EnemyMulti
		// and other types register nothing.
		switch( evt.shotType ) {
		case ShotDefine.ShotType.Standard:
			ShotStandard.setupChargeEvent( parent, this, evt );
			break;
		case ShotDefine.ShotType.Gatling:
			ShotGatling.setupChargeEvent( parent, this, evt );
			break;
		case ShotDefine.ShotType.MultiLock:
			ShotMultiLock.setupChargeEvent( parent, this, evt );
			break;
		case ShotDefine.ShotType.AddBullet:
			ShotAddBullet.setupChargeEvent( parent, this, evt );
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// 射撃専用の設定ファイルロード.
	/// </summary>
	public void loadShotWeaponExtension( string shotId, bool isAltShot )
	{
		ShotWeapon wpnType = isAltShot ? ShotWeapon.Altanative : ShotWeapon.Normal;
		// The first loaded extension per weapon kind is kept; a null result is not stored, so a
		// later call tries again.
		if ( shotWeaponExtension_.ContainsKey( wpnType ) ) return;

		ShotWeaponExtension ext = ShotWeaponExtension.loadExtenstionParams( shotId ); 
		if ( null == ext ) return;

		shotWeaponExtension_.Add( wpnType, ext );
	}

	// ゲージをセットアップしなおす.
	public void setupShotExtensionParam( UnitBase parent, bool isAltShot )
	{
		ShotWeaponExtension extParam = null;
		ShotWeapon wpnType = isAltShot ? ShotWeapon.Altanative : ShotWeapon.Normal;
		if ( shotWeaponExtension_.TryGetValue( wpnType, out extParam ) ) {
			setupShotExtensionParam( parent, extParam );
		} else {
			setupShotExtensionParam( parent, null );
		}
	}

	void setupShotExtensionParam( UnitBase parent, ShotWeaponExtension ext )
	{
		// Without an extension the charge just window and the reloader are reset; with one, the
		// just window comes from the extension and the reloader is reset and rebuilt from its
		// reload type, variation, energy and recovery times.
		if ( null == ext ) {
			// 設定が無い場合.
			parent.ChargeCtrl.resetChargeJust();
			reloader_.reset();
		} else {
			parent.ChargeCtrl.setChargeJust( ext.chargeReset, ext.chargeJustRange.Begin, ext.chargeJustRange.End );
			reloader_.reset();
			reloader_.setup( parent, this, 
			                (Btl.ShotReloader.ReloadType)ext.reloadType,
			                ext.reloadVarId,
			                ext.energyMax, ext.recoverSec, ext.recoverDelay );
		}
	}

	/// <summary>
	/// リロードコマンドが存在するかどうか.
	/// </summary>
	public bool hasReloadCommand()
	{
		// Answers for the table currently in use.
		if ( isExecSpAltShot_ ) {
			return 0 < spAltShotReloadCommand_.Count;
		} else {
			return 0 < normalShotReloadCommand_.Count;
		}
	}

	/// <summary>
	/// リロードコマンド(射撃コマンド)をセットする.
	/// </summary>
	public void requestReloadCommand( UnitBase parent )
	{
		// 手動リロードのみ.
		if ( null == reloader_ ) return;
		// Only a manual reloader waiting for reload fires a command.
		if ( Btl.ShotReloader.ReloadType.Manual != reloader_.getReloadType() ) return;
		if ( Btl.ShotReloader.State.WaitReload != reloader_.getState() ) return;

		// The variation is the one of the category of command id 1 and selects the reload list.
		int currentVarId = getCommandVariation( 1 );

		if ( isExecSpAltShot_ ) {
			if ( 0 < spAltShotReloadCommand_.Count ) {
				// リロードコマンドに割り当てられたコマンドIdの
				// どれか最後のもの.
				parent.ActionCtrl.shot( (ShotDefine.CommandType)spAltShotReloadCommand_[ currentVarId ].Last(), false, false );
			}
		} else {
			if ( 0 < normalShotReloadCommand_.Count ) {
				// リロードコマンドに割り当てられたコマンドIdの
				// どれか最後のもの.
				parent.ActionCtrl.shot( (ShotDefine.CommandType)normalShotReloadCommand_[ currentVarId ].Last(), false, false );
			}
		}
	}
	
	/// <summary>
	/// リロードコマンドとして配信する.
	/// </summary>
	private void addReloadCommandList( ShotEvents.ShotEvent evt, bool isAltShot )
	{
		int commandId = evt.commandId;
		// Only command ids below 9 count as reload commands.
		if ( 9 <= commandId ) return;
		
		// 射撃コマンドではなく、リロードコマンド.
		List<byte> varIdList = evt.getVarIdList();
		// Each command id is added once per variation id listed on the event.
		if ( !isAltShot ) {
			foreach( byte varId in varIdList ) {
				if ( !normalShotReloadCommand_.ContainsKey( varId ) ) {
					normalShotReloadCommand_.Add( varId, new List<int>() );
				}
				
				System.Collections.Generic.List<int> shot = normalShotReloadCommand_[ varId ];
				// An id already present is skipped for that variation only; later variations in the
				// list are still added.
				if ( shot.Contains( commandId ) ) continue;
				shot.Add( commandId );
			}
		} else {
			foreach( byte varId in varIdList ) {
				if ( !spAltShotReloadCommand_.ContainsKey( varId ) ) {
					spAltShotReloadCommand_.Add( varId, new List<int>() );
				}
				
				System.Collections.Generic.List<int> shot = spAltShotReloadCommand_[ varId ];
				if ( shot.Contains( commandId ) ) continue;
				shot.Add( commandId );
			}
		}
		
	}
	/// <summary>
	/// 、弾発射地点のノードを取得.
	/// </summary>
	public Dictionary<int, Transform> getNodeList()
	{
		// The cached node list is the same one passed to the bullet and funnel triggers.
		return nodeCache_.getList();
	}

	/// <param name="useDefault">失敗したら自身のノードを返すかどうか</param>
	public Transform getNode( UnitBase unit, Transform parentTrans, string nodeName, bool useDefault = true )
	{
		// Passes useDefault through to the node cache.
		return nodeCache_.getNode( unit, parentTrans, nodeName, useDefault );
	}

	/// <summary>
	/// マウスロック時のターゲット設定.
	/// </summary>
	public void setMultiLockTarget( Dictionary<int, UnitLockCtrl.MultiTarget> targetList )
	{
		// The given dictionary is stored as is and read by MultiLock bullet events.
		targetList_ = targetList;
	}

	public void setAddBulletParams( int bulletCount, float interval )
	{
		// Sets the cap and step interval used by updateAddBullet.
		maxBulletCount_ = bulletCount;
		addInterval_ = interval;
	}

	public int getAddBulletCount()
	{
		return addBulletCount_;
	}

	public void updateAddBullet( bool trigger )
	{
		// A trigger resets time and count. Example: with interval 0.125 and a cap of 4, four
		// intervals without trigger, about 0.5 seconds, give a count of 4.
		if ( trigger ) {
			chargeTime_ = 0;
			addBulletCount_ = 0;
		} else {
			chargeTime_ += Common.AppTime.DeltaTime;
			if ( addInterval_ <= chargeTime_ ) {
				if ( addBulletCount_ < maxBulletCount_ ) {
					addBulletCount_++;
					chargeTime_ = 0;
				}
			}
		}
	}

	/// <summary>
	/// 実行中のコルーチンの中断.
	/// </summary>
	public void abortShotEvent( UnitBase parent, bool all = false, int prevCommandId = 0, int nextCommandId = 0, bool isEventMove = false )
	{
		// Stops the running events, runs queued break actions, stops loops, resets motion speed,
		// look-at, constraint and gatling state, and then may start a next command.
		UnitSkillCtrl skillCtrl = parent.SkillCtrl;
		// An event move with a next command is not an abort while a leg or arm skill that does not
		// observe event moves is executing; only an allowed next command is started and the method
		// returns.
		if( isEventMove && nextCommandId != 0 ) {
			// Active Skill
			if ( isNoObservedEventMove( skillCtrl.LegActiveSkill ) || 
			     isNoObservedEventMove( skillCtrl.ArmActiveSkill ) ) {
				// 継続.
				// ActiveSkillの実行を見る必要がある.
				// コレを通る時、まだnextCommandIdが1アニメ前のコマンドとして登録されているのでEX射撃以外は次のEventMoveは発動しない.
				bool nextShot = ( 0 < nextCommandId && 
				                 	ShotDefine.isInvalidExtendCategory( prevCommandId, nextCommandId ) );
				if ( nextShot ) {
					overwriteRootCommandId( prevCommandId );
					execEvents( parent, nextCommandId, 0, completeEventCallback_ );
				}
				// Nothing is stopped on this path.
				return;
			}
		}

		// イベント中断.
		CompleteEventCallback backup = completeEventCallback_;
		// The callback is read before this call because aborting fires it with true and the next
		// execEvents replaces it; the saved one is handed to the next command.
		abortEventCoroutine( parent );
		// Queued break actions run once and are then dropped.
		if ( null != breakFunc_ ) {
			breakFunc_();
			breakFunc_ = null;
		}
		abortLoopEffect();
		abortLoopSe();

		// With all set, impact events started from bullets stop too.
		if ( all ) {
			abortEvShotCoroutine( parent );
		}

		resetMotionSpeed( parent );

		resetLookAtEvent();

		resetConstraintEvent( parent );

		// gattoling系フラグリセット.
		ExecuteGatling = false;
		// Gatling bookkeeping is reset with the flag.
		completeGatlingCount_ = 0;
		activeGatlingId_.Clear();
		
		// 再度、射撃イベントの実行.
		bool nextShotExec = ( 0 < nextCommandId && 
		                     ShotDefine.isInvalidExtendCategory( prevCommandId, nextCommandId ) );
		// The next command runs only when positive and allowed after the previous one; the
		// previous command becomes the root first so follow-ups resolve to it.
		if ( nextShotExec ) {
			// 中断処理を入れる.
			overwriteRootCommandId( prevCommandId );

			// While AbortShotEventBugfix_g is true and the next command is a shot, the action
			// state is set to Shot before the command runs.
			if ( AbortShotEventBugfix_g && ShotDefine.isShotCategoryCommandId( nextCommandId ) ) {
				// ここでUpdateが回る可能製あり、射撃ボタン押下を判定して強制遷移は明示的に行う.
				parent.ActionCtrl.changeState( PlayerActionCtrl.AttackState.Shot );
			}
			execEvents( parent, nextCommandId, 0, backup );
		}
	}
	
	/// <summary>
	/// 実行中の行動を中断した際の処理.
	/// </summary>
	private void addAbortAction( System.Action action )
	{
		// breakFunc_ is a multicast delegate, so several break actions can be queued at once.
		breakFunc_ += action;
	}
	
	/// <summary>
	/// 実行中の行動を中断した際の処理.
	/// </summary>
	private void removeAbortAction( System.Action action )
	{
		breakFunc_ -= action;
	}

	// アクティブスキルの継続中断をスルーするかどうか.
	bool isNoObservedEventMove( UnitCtrl.Skill.ActiveSkill actSkill )
	{
		if ( null == actSkill ) return false;
		if ( !actSkill.IsExecuteState ) return false;
		// Returns true only for an executing skill whose setting flags include
		// NoObservedEventMove.
		if ( 0 == ( actSkill.SettingFlags & UnitCtrl.Skill.ActiveSkill.SettingFlagType.NoObservedEventMove ) ) return false;
		return true;
	}

	public float getStandardShotRange( int commandTypeNumber, bool isAltShot = false )
	{
		// The variation is taken from the command's category.
		int currentVarId = getCommandVariation( commandTypeNumber );

		// The alternative ranges are used when asked for or when the alternative shot is active
		// and its ranges exist.
		if ( isAltShot || 
		     ( isExecSpAltShot_ && null != altShotRanges_ ) ) {
			return altShotRanges_.getMaxRange( commandTypeNumber, currentVarId );
		} else {
			return standardShotRanges_.getMaxRange( commandTypeNumber, currentVarId );
		}
	}
	
	/// <summary>
	/// 、射撃範囲バフ設定.
	/// </summary>
	public void setShotRangeBuff( int commandType, float buffPct, float buffAdd )
	{
		// Commands outside 0 to 8 are ignored.
		if ( 0 > commandType || shotRangeBuffs_.Length <= commandType ) {
			return;
		}

		int currentVarId = getCommandVariation( commandType );
		float current = standardShotRanges_.getMaxRange( commandType, currentVarId );
		// Stores the buffed value of the current max range; it is kept here and not written back
		// into the range table.
		shotRangeBuffs_[ commandType ] = UnitCtrl.Skill.SkillDetail.calcPercentAdding( current, buffPct, buffAdd );
	}

	/// <summary>
	/// 、射撃範囲リセット.
	/// </summary>
	public void resetShotRangeBuff()
	{
		// Every slot returns to 0.
		for ( int i=0; i<shotRangeBuffs_.Length; i++ ) {
			shotRangeBuffs_[ i ] = 0;
		}
	}

	/// <summary>
	/// 射撃コマンドの中で最長のものを取得.
	/// </summary>
	public void collectCommandShotRange( 
	                                    int defaultCommandId, 
	                                    ref float[] collectArray,
	                                    int currentCommandId,
	                                    float currentCommandRange )
	{
		// 未指定のデータならスルー.
		if ( 0 > defaultCommandId || 0 > currentCommandId ) {
			// A negative id on either side leaves the array unchanged.
			return;
		}
		// Both ids must fit the array, but only the current command's slot is written.
		if ( collectArray.Length <= defaultCommandId ||
		     collectArray.Length <= currentCommandId ) {
			return;
		}
		
		// 値が大きい.
		if ( collectArray[ currentCommandId ] < currentCommandRange ) {
			// Keeps the larger value. Example: a slot of 12 and a range of 15 becomes 15; a range
			// of 10 leaves 12.
			collectArray[ currentCommandId ] = currentCommandRange;
		}
	}

	public bool isActiveGatling( string id )
	{
		return activeGatlingId_.Contains( id );
	}

	public bool isActiveGatling()
	{
		return ( 0 < activeGatlingId_.Count );
	}

	public void setActiveGatling( string id )
	{
		// The same id may be added more than once.
		activeGatlingId_.Add( id );
	}

	public void setCommandVariation( UnitBase parent, ShotDefine.CommandCategory category, int varid )
	{
		// Shot and ShotEx with the alternative active write the alternative variation; every other
		// case writes the per-category map.
		bool currentExecSpAlt = ( category == ShotDefine.CommandCategory.Shot || 
		                         ShotDefine.CommandCategory.ShotEx == category );
		if ( isExecSpAltShot_ && currentExecSpAlt ) {
			commandVariationAlt_ = varid;
		} else {
			if ( !commandVariation_.ContainsKey( category ) ) {
				commandVariation_.Add( category, varid );
			} else {
				commandVariation_[ category ] = varid;
			}
		}

		// 射撃分類ならゲージを初期化.
		if ( currentExecSpAlt ) {
			// A shot category change resets the charge right away and rebuilds charge events for
			// the new variation from the table in use.
			if ( null != parent.ChargeCtrl ) {
				parent.ChargeCtrl.immediateChargeReset();
			}

			if ( null != parent.ChargeCtrl ) {
				parent.ChargeCtrl.clearEvents();
			}

			if ( isExecSpAltShot_ ) {
				setupChargeEvent( parent, spAltShotEvents_.eventList );
			} else {
				setupChargeEvent( parent, normalShotEvents_.eventList );
			}
		}
	}

	public int getCommandVariation( int commandId )
	{
		ShotDefine.CommandCategory category = ShotDefine.commandIdToCategory( commandId );

		// While the alternative is active, Shot and ShotEx read the alternative variation.
		if ( isExecSpAltShot_ ) {
			switch( category ) {
			case ShotDefine.CommandCategory.Shot:
			case ShotDefine.CommandCategory.ShotEx:
				return commandVariationAlt_; 
			default:
				break;
			}
		}
		// Extended categories share the variation of their standard category.
		if (ShotDefine.isExtendCommandCategory( category ) ) {
			category = ShotDefine.extendCommandToStandardCommand( category );
		}

		return commandVariation_.ContainsKey( category ) ? commandVariation_[ category ] : 0;
	}

	public int getCommandVariation( ShotDefine.CommandCategory category ) {
		// Only Shot, not ShotEx, reads the alternative variation in this overload, and extended
		// categories are not mapped.
		if ( isExecSpAltShot_ && category == ShotDefine.CommandCategory.Shot ) {
			return commandVariationAlt_; 
		}
		int variationId;
		if ( !commandVariation_.TryGetValue( category, out variationId ) ) {
			variationId = 0;
		}
		return variationId;
	}

	void findCartridgeNodes( UnitBase parent, BulletParams bulletParam ) 
	{
		// A non-zero cartridge type registers these four fixed node names.
		if( ( sbyte )( bulletParam.cartridgeType ) != 0 ){
			nodeCache_.addNodes( parent, parent.transform, new List<string>(){
				"ctg_g00_01", 
				"ctg_g00_02", 
				"ctg_g00_03", 
				"ctg_g00_04"
			});
		}
	}

	void findCartridgeNodes( UnitBase parent, BulletParams bulletParam, ShotEvents.ShotEvent evt )
	{
		// A non-zero cartridge type turns each shot node into its cartridge node, keeps those
		// starting with "ctg_" once each, and registers them.
		if ( ( sbyte )( bulletParam.cartridgeType ) != 0 ) {
			List<string> ctgList = new List<string>();
			foreach( string nodeName in evt.nodes ) {
				string ctgNode = ShotDefine.shotNodeToCartridgeNode( nodeName );
				if ( string.Empty == ctgNode ) continue;
				if ( !ctgNode.StartsWith( "ctg_" ) ) continue;
				if ( ctgList.Contains( ctgNode ) ) continue;
				ctgList.Add( ctgNode );
			}

			if ( 0 < ctgList.Count ) {
				nodeCache_.addNodes( parent, parent.transform, ctgList );
			}
		}
	}

	/// <summary>
	/// ルートコマンド取得.
	/// </summary>
	public Dictionary<ShotDefine.CommandCategory, int> getRootCommandList()
	{
		return rootCommandList_;
	}

	/// <summary>
	/// 破壊拡張は上書きしない.
	/// </summary>
	public void overwriteRootCommandId( int commandId )
	{
		ShotDefine.CommandCategory category = ShotDefine.commandIdToCategory( commandId );
		// Extended categories never overwrite a root.
		if ( ShotDefine.isExtendCommandCategory( category ) ) return;

		if ( !rootCommandList_.ContainsKey( category ) ) {
			rootCommandList_.Add( category, commandId );
		} else {
			rootCommandList_[ category ] = commandId;
		}
	}

	public bool isParentExCommand( int commandId )
	{
		return isFinishCommand( commandId );
	}

	/// <summary>
	/// 渡された射撃コマンドに紐付いたルート射撃コマンドを取得.
	/// </summary>
	public int getRootCommandId( int currentCommandId )
	{
		ShotDefine.CommandCategory category = ShotDefine.commandIdToCategory( currentCommandId );
		// An extended command returns the root stored for its standard category, or 0 when none
		// was stored; other commands are their own root.
		if ( ShotDefine.isExtendCommandCategory( category ) ) {
			ShotDefine.CommandCategory standardCategory = ShotDefine.extendCommandToStandardCommand( category );
			if ( rootCommandList_.ContainsKey( standardCategory ) ) {
				return rootCommandList_[ standardCategory ];
			}
			
			return 0;
		} else {
			return currentCommandId;
		}
	}

	/// <summary>
	/// 予約変数リセット.
	/// </summary>
	public void resetCommandReserve() { commandReserve_.reset(); }

	/// <value>The xorshift.</value>
	public PMath.Xorshift Xorshift {
		get { return xorshift_; }
	}

	/// <summary>
	/// Random source for RandomVector and for callers of Xorshift.
	/// </summary>
	PMath.Xorshift xorshift_ = new PMath.Xorshift();

	public Vector3 RandomVector( Vector3 mask )
	{
		// Each axis is a random value in -1 to 1 scaled by the mask. Example: mask (1,0,2) gives x
		// in -1 to 1, y of 0 and z in -2 to 2.
		return new Vector3(
				xorshift_.range( -1f, 1f ) * mask.x,
				xorshift_.range( -1f, 1f ) * mask.y,
				xorshift_.range( -1f, 1f ) * mask.z
		);
	}

	/// <summary>
	/// ActiveGaugeの再ロードイベントのリセット
	/// </summary>
	public Btl.ShotReloader Reloader { get { return reloader_; } }

	public void resetGatling( UnitBase parent )
	{
		// Does nothing when no gatling id is active; otherwise clears ids, releases the charge and
		// returns a Shot attack state to None.
		if ( 0 < activeGatlingId_.Count ) {
			activeGatlingId_.Clear();

			// チャージをリセット.
			if ( null != parent.ChargeCtrl ) {
				parent.ChargeCtrl.chargeRelease();
			}

			// Shot状態ならNormal状態に戻す.
			PlayerActionCtrl.AttackState attackState = parent.ActionCtrl.getAttackState();
			if ( PlayerActionCtrl.AttackState.Shot == attackState ) {
				if ( null != parent.ActionCtrl ) {
					parent.ActionCtrl.changeState( PlayerActionCtrl.AttackState.None );
				}
			}
		}
	}

	public void completeGatling( UnitBase parent )
	{
		// Example: with three active ids the third call clears the ids, releases the charge and
		// sets the attack state to None.
		completeGatlingCount_++;
		if ( 0 != completeGatlingCount_ ) {
			if ( activeGatlingId_.Count == completeGatlingCount_ ) {
				completeGatlingCount_ = 0;
				activeGatlingId_.Clear();

				// チャージをリセット.
				if ( null != parent.ChargeCtrl ) {
					parent.ChargeCtrl.chargeRelease();
				}

				if ( null != parent.ActionCtrl ) {
					parent.ActionCtrl.changeState( PlayerActionCtrl.AttackState.None );
				}
			}
		}
	}

	public static void setShotMotion( UnitBase parent, ShotEvents.ShotEvent evt, int index = 0 ) {
		// Plays the motion at the given index with its speed when the unit has an avatar; nothing
		// plays while the fast SP skill is executing.
		if ( string.Empty != evt.getMotionId( index ) && null != parent.AvatarCtrl ) {
			if ( parent.SkillCtrl.IsExecSpSkillFast ) {
				return;
			}
            bool isSkill = ShotDefine.isSkillCommandId( evt.commandId );

            UnitAvatarCtrl avatarCtrl = parent.AvatarCtrl;
            avatarCtrl.requestAnim( evt.getMotionId( index ), true, false, 0.2f, isSkill );

			float speed = evt.getMotionSpeed( index );
			if ( 0 < speed ) {
				parent.AvatarCtrl.requestAnimSpeed( speed );
			}
		}
	}

	public void resetMotionSpeed( UnitBase parent )
	{
		// Speed 1 undoes any motion speed an event set.
		if ( null != parent.AvatarCtrl ) {
			parent.AvatarCtrl.requestAnimSpeed( 1 ); // 速度リセット.
		}
	}

	public void execEventCoroutine( Btla.UnitArmsCtrl.ShotEventFuncData evtFuncData, System.Collections.IEnumerator routine )
	{
		UnitBase parent = evtFuncData.parent;
		string eventId = evtFuncData.evt.id;
		BulletBase parentBullet = evtFuncData.bullet;

		// Units without a live game object start nothing.
		if ( null == parent || null == parent.gameObject ) return;

		// The handle is tracked under the event id and command, or under the bullet's id for
		// impact events.
		addEventCoroutine( eventId, evtFuncData.evt.commandId, parentBullet, parent.StartCoroutine( routine ) );
	}
	
	public void abortEventCoroutine( UnitBase parent )
	{
		// Stops every tracked non-bullet coroutine; impact coroutines of bullets are left running.
		foreach( KeyValuePair<string, Coroutine> item in eventCoroutines ) {
			parent.StopCoroutine( item.Value );
		}

		// Unfinished events make the callback fire with true, meaning aborted.
		if ( completeEventCount_ != eventCount_ ) {
			if ( null != completeEventCallback_ ) {
				completeEventCallback_( true );
			}
		}

		// Counters and handles are cleared together so isExecuteEvent and isExecuteCoroutine
		// report idle.
		eventCount_ = 0;
		completeEventCount_ = 0;
		eventCoroutines.Clear();
		eventCoroutineCounter_.Clear();

		if ( null != parent.LockCtrl ) {
			parent.LockCtrl.clearTmpMultiTarget();
		}
	}
	
	/// <summary>
	/// 、非同期処理のハンドラ追加.
	/// </summary>
	void addEventCoroutine( string id, int commandId, BulletBase parentBullet, Coroutine coroutine )
	{
		if ( null != coroutine ) {
			if ( null == parentBullet ) {
				// Only the first handle per event id is kept; a second start of the same event is
				// not tracked.
				if ( eventCoroutines.ContainsKey( id ) ) return;
				eventCoroutines.Add( id, coroutine );

				addEventCoroutineCounter( commandId, ref eventCoroutineCounter_ );
			} else {
				// Bullet events go into the bullet's own entry.
				addEvShotCoroutine( parentBullet.evShotId, id, coroutine );
			}
		}
	}

	/// <summary>
	/// 、非同期処理のハンドラ削除.
	/// </summary>
	void removeEventCoroutine( string id, int commandId, BulletBase parentBullet )
	{
		if ( null == parentBullet ) {
			if ( eventCoroutines.ContainsKey( id ) ){
				eventCoroutines.Remove( id );
				subEventCoroutineCounter( commandId, ref eventCoroutineCounter_ );
			}
		} else {
			// A bullet with id 0 has no entry, so nothing is removed for it.
			if ( 0 != parentBullet.evShotId ) {
				removeEvShotCoroutine( parentBullet.evShotId, id );
			}
		}
	}

	void addEventCoroutineCounter( int commandId, ref Dictionary<int, int> eventCount )
	{
		// A command seen for the first time starts from 0.
		if ( !eventCount.ContainsKey( commandId ) ) {
			eventCount.Add( commandId, 0 );
		}
		eventCount[ commandId ]++;
	}

	void subEventCoroutineCounter( int commandId, ref Dictionary<int, int> eventCount )
	{
		// Removing for an unknown command starts it at 0 before decrementing.
		if ( !eventCount.ContainsKey( commandId ) ) {
			eventCount.Add( commandId, 0 );
		}
		eventCount[ commandId ] --;
	}

	public bool isExecuteCoroutine( int commadId )
	{
		int num;
		// Unknown commands count as not running.
		if ( !eventCoroutineCounter_.TryGetValue( commadId, out num ) ) return false;
		return ( 0 < num );
	}

	public bool normalExecuteCoriutine()
	{
		// この状態で射撃コマンドが実行中かどうかを取得.
		foreach ( int commandId in eventCoroutineCounter_.Keys ) {
			// Only shot-category command ids are checked.
			if ( !ShotDefine.isShotCategoryCommandId( commandId ) ) continue;

			if ( 0 < eventCoroutineCounter_[ commandId ] ) {
				return true;
			}
		}
		
		return false;
	}

	public Dictionary<string, Coroutine> getEventCoroutines()
	{
		return eventCoroutines;
	}
	
	/// <summary>
	/// 連携射撃イベントの有効切り替え.
	/// </summary>
	/// <param name="part">enable disable on shot or damage.</param>
	public void enableExShot( ShotDefine.ExShotPart part, bool enable )
	{
		ExEvents exEvt;
		// Unknown parts are ignored.
		if ( !exShotEventsList_.TryGetValue( ((int)part), out exEvt ) ) return;
		exEvt.enable = enable;
	}
	
	/// <summary>
	/// 連携射撃イベントプレハブ事前生成.
	/// </summary>
	/// <param name="part">enable disable on shot or damage.</param>
	/// <param name="shotId">"PARTS_STAGEORDER_0001"</param>
	public void setupCommandsetEventEx( UnitBase parent, string shotId, ShotDefine.ExShotPart part )
	{
		// Loads every command from Stand1 up to Max for the part, warms the node cache, prepares
		// prefabs and pools with the part's attribute, marks each event with the part, and
		// registers the result; Dictionary.Add throws if the part is already registered.
		ExEvents exEvt = new ExEvents();
		
		// ShotEventDataを参照する形でいいかも.
		int shotNum = ShotDefine.commandTypeToInt( ShotDefine.CommandType.Max );
		int index = ShotDefine.commandTypeToInt( ShotDefine.CommandType.Stand1 );
		
		for ( ; index<shotNum; index++ ) {
			if ( exEvt.events.eventList.ContainsKey( index ) ) continue;
			
			// データ設定.
			List<ShotEvents.ShotEvent> list = UnitManager.Instance.shotEventCache.getShotEventList( shotId, index );
			exEvt.events.eventList.Add( index, list );
		}
		
		foreach( KeyValuePair<int, List<ShotEvents.ShotEvent>> list in exEvt.events.eventList ) {
			foreach( ShotEvents.ShotEvent evt in list.Value ) {
				// 使用ノード登録.
				foreach( string nodeName in evt.nodes ) {
					// getNode is called only to fill the node cache for later use.
					nodeCache_.getNode( parent, parent.transform, nodeName );
				}

				// open時、対象拡張射撃の描画をあける
				// closeの場合は他も考慮する必要がある.
				switch( evt.eventType ) {
				case ShotDefine.EventType.None: break;
				case ShotDefine.EventType.Effect:
				case ShotDefine.EventType.EffectV2:
					EffectManager.Instance.requestCreateEffectPrefab( evt.effectId, 8 );
					break;
				case ShotDefine.EventType.Bullet:
				case ShotDefine.EventType.BulletEffect:
					BulletManager.Instance.requestCreatePool( parent, evt.effectId, evt.commandId, evt.poolSize, ShotDefine.getLongCommandIdAttribute( parent, evt.commandId, part, false ) );
					BulletManager.Instance.AxisExtension.setupAxisEx( evt );
					break;
				case ShotDefine.EventType.Move:
					UnitMoveCtrl moveCtrl = parent.MoveCtrl;
					if ( null != moveCtrl ) {
						moveCtrl.requestEventMoveCache( evt.commandId, evt.extra.ToArray() );
					}
					break;
				case ShotDefine.EventType.Funnel:
					BulletManager.Instance.requestCreatePoolFunnel( parent, evt.effectId, evt.commandId, evt.poolSize );
					setupFunnelEvents( parent, (int)evt.getExtraValue( 0, 1f ), evt.commandId );
					break;
				case ShotDefine.EventType.CmdReserve:
					if ( string.Empty != evt.effectId ) {
						EffectManager.Instance.requestCreateEffectPrefab( evt.effectId, 8 );
					}
					break;
				}
				evt.part = part;
			}
		}
		
		// 登録.
		exShotEventsList_.Add( ((int)part), exEvt );
	}

	bool checkPermitCommandId( int commandId )
	{
		// An empty permit list allows every command.
		if ( 0 >= permitCommandList_.Count ) return true; // 登録されていない場合は何でも通す.
		if ( permitCommandList_.Contains( commandId ) ) return true;
		return false;
	}
	
	/// <summary>
	/// 許可コマンドのセット.
	/// </summary>
	public void setPermitCommand( ShotDefine.CommandType commandType ) {
		setPermitCommand( ShotDefine.commandTypeToInt( commandType ) );
	}

	public void setPermitCommand( int commandId ) {
		// Each command id is stored once.
		if ( !permitCommandList_.Contains( commandId ) ) {
			permitCommandList_.Add( commandId );
		}
	}

	public void resetPermitCommand()
	{
		// Clearing returns to allowing every command.
		permitCommandList_.Clear();
	}
}
