/*
 * Runs scripted orders for a unit. Each overridden orderOperate handler receives an Operate phase
 * (Invoke, Update or Finish) and turns the order's cached parameters into calls on the move,
 * attack, shot, charge and skill components fetched in the constructor. checkOrderMain adds invoke
 * conditions for skill end, reload need, neutral state and current combo id, and passes every
 * other condition to the base class. The combo handlers keep their progress between calls by
 * packing a counter and a state digit into ctrl.count as counter*10+state. The repeating shoot and
 * attack orders derive a loop count from the time elapsed since the order began.
 */
using System.Collections.Generic;
using UnityEngine;
using Btl;
using BattleUI;
using CoreDraft;
using CoreDraft.SystemExt;
using Btl.UnitCtrl;
using InputDir = AttackDefine.InputDir;
using CommandType = AttackDefine.CommandType;

public sealed class AliceActionCtrl : ActionCtrlBase {
	/// <summary>
	/// Keyed by the ComboRoute order parameter; each array is the priority order in which input
	/// directions are tried when searching for the next combo. Route 1 tries only None, route 2
	/// tries the Just directions before the plain ones, and an unknown id makes the combo handler
	/// do nothing.
	/// </summary>
	private readonly static Dictionary<int, InputDir[]> comboRouteDict_g_ = new Dictionary<int, InputDir[]> {
		{ 1, new InputDir[]{InputDir.None} }, // ネロ型
		{ 2, new InputDir[]{InputDir.JustDown, InputDir.JustUp, InputDir.JustNone, InputDir.JustLeft, InputDir.JustRight, InputDir.Down, InputDir.Up, InputDir.None, InputDir.Left, InputDir.Right} }, // アリス型
	};



	private UnitMainCtrl mainCtrl;
	private UnitMoveCtrl moveCtrl;
	private PlayerActionCtrl actionCtrl;
	private UnitChargeCtrl chargeCtrl;
	private UnitSkillCtrl skillCtrl;


	/// <summary>
	/// The components are looked up once here and the handlers use them without null checks, so the
	/// unit object must carry all of them.
	/// </summary>
	public AliceActionCtrl( UnitMainCtrl mainCtrl, UnitActionData enemyAction )
	: base( mainCtrl.GetComponent<UnitBase>(), enemyAction ) {
		this.mainCtrl = mainCtrl;
		moveCtrl = mainCtrl.GetComponent<UnitMoveCtrl>();
		actionCtrl = mainCtrl.GetComponent<PlayerActionCtrl>();
		chargeCtrl = mainCtrl.GetComponent<UnitChargeCtrl>();
		skillCtrl = mainCtrl.GetComponent<UnitSkillCtrl>();
	}


	protected override bool checkOrderMain( OrderController orderCtrl, CheckParam checkParam ) {
		bool res = false;
		switch( orderCtrl.cache.Invoke ) {
			default:
				res = base.checkOrderMain( orderCtrl, checkParam );
				break;
			case UnitActionInvokeType.SkillEnd:
				// SkillEnd is satisfied only while no special skill is executing.
				if( unitBase_.SkillCtrl.IsExecSpSkill ) {
					res = false;
				} else {
					res = true;
				}
				break;
			case UnitActionInvokeType.ShotReloadNeed:
				ShotCtrl shotCtrl = actionCtrl.getShotCtrl();
				// Requires both a reloader that is not NotReady and a pending reload command.
				return( shotCtrl.Reloader.getState() != ShotReloader.State.NotReady && shotCtrl.hasReloadCommand() );
			case UnitActionInvokeType.Neutral:
				if( !isNeutral() ) return false;
				return true;
			case UnitActionInvokeType.ComboCommandId:
				// Param 0 is a pattern id, where 0 means any; param 1 is a command id, where -1
				// means any. For example, params {3, -1} match any command of pattern 3, while {0,
				// 2} match command 2 of any pattern.
				AttackBase currentAtk = actionCtrl.getAttackCtrl().getCurrentAttackBase();
				if( currentAtk == null ) return false;


				ComboPatterns.ComboPattern pattern = currentAtk.getCurrentComboPattern();
				float[] param = orderCtrl.order.InvokeParams;
				float idParam = param.getOrElse( 0, 0 );
				int comboId = (int)param.getOrElse( 1, 0 );
				if( idParam != 0 ) {
					float id = (float)pattern.id;
					if( id != idParam ) return false;
				}
				if( comboId != -1 ) {
					if( pattern.commandId != comboId ) return false;
				}

				return true;
		}

		return res;
	}
	/// <summary>
	/// A unit counts as neutral when it has neither freeze nor action freeze and no attack is in
	/// progress; the Neutral condition and parallel movement both depend on this.
	/// </summary>
	private bool isNeutral() {
		if( mainCtrl.checkFreeze() ) return false;
		if( mainCtrl.checkActionFreeze() ) return false;
		if( actionCtrl.getAttackState() != PlayerActionCtrl.AttackState.None ) return false;

		return true;
	}


	/// <summary>
	/// Copies the current player's lock target unless it belongs to a defense unit. When the player
	/// has no target, the condition is false and the lock is set to null, which clears it.
	/// </summary>
	protected override void orderOperateLockOnSame( OrderController.Operate operate, OrderController ctrl ) {
		var target = UnitManager.Instance.getCurrentPlayer().LockCtrl.getLockTarget();
		if( target?.getUnitBase() != null && target.getUnitBase().isDefenseUnit() ) {
			return;
		}
		lockCtrl_.setLockTarget( target );
	}
	protected override void orderOperateMoveParallel( OrderController.Operate operate, OrderController ctrl ) {
		TargetBase target = lockCtrl_.getLockTarget();
		Transform centerNode = unitBase_.centerNode;
		switch( operate ) {
			case OrderController.Operate.Update:
				if( isNeutral() ) {
					// Move runs only while neutral. The input is rotated into a frame facing the
					// lock target from centerNode, or into centerNode's own rotation if there is
					// no target, and its magnitude is passed separately.
					Vector3 move = ctrl.cache.getOrderParamAsVector3( position_g ); // x:横、z:縦の2次元座標系のような感じ
					if( target != null ) {
						moveCtrl.requestMove( Quaternion.LookRotation( target.transform.position - centerNode.transform.position )*move.normalized, move.magnitude );
					} else {
						moveCtrl.requestMove( centerNode.transform.rotation*move.normalized, move.magnitude );
					}
				}
				break;
			case OrderController.Operate.Finish:
				moveCtrl.resetMove();
				break;
		}
	}
	protected override void orderOperateTurnTarget( OrderController.Operate operate, OrderController ctrl ) {
		TargetBase target = lockCtrl_.getLockTarget();
		Vector3 dir = Vector3.zero;
		switch( operate ) {
			case OrderController.Operate.Update:
				// Falls back to the first listed enemy. If there is neither a target nor any
				// enemy, dir stays zero, so the unit turns toward the world origin, or gets a zero
				// vector when standing on it.
				if( target != null ) {
					dir = target.transform.position;
				} else {
					List<UnitBase> unitList = UnitManager.Instance.getList( UnitManager.Type.Enemy );
					if( 0 < unitList.Count ) {
						dir = unitList[ 0 ].transform.position; // ターゲットがいない場合は最初のターゲットを向く
					}
				}
				moveCtrl.quickTurn( ( dir - unitBase_.transform.position ).normalized );
				break;
			case OrderController.Operate.Finish:
				moveCtrl.resetMove();
				break;
		}
	}

	protected override void orderOperateShoot( OrderController.Operate operate, OrderController ctrl ) {
		float nowTime = progressTime_;
		float timeSpan = nowTime - ctrl.beganTime;
		int loopCnt = 0;
		// Fires once on Invoke, then fires again on Update whenever floor(elapsed/repeatSeconds)
		// exceeds count. With repeat 0.5 and elapsed 1.2, loopCnt is 2, count jumps from 0 to 2
		// and only one shot is fired. With no repeat time, only the Invoke shot happens.
		if( ctrl.cache.getOrderParamAsFloat( repeatSeconds_g ) > 0 ) { // 秒数指定がある場合
			loopCnt = Mathf.FloorToInt( timeSpan/ctrl.cache.getOrderParamAsFloat( repeatSeconds_g ) );
		}

		switch( operate ) {
			case OrderController.Operate.Invoke:
				actionCtrl.shot( (ShotDefine.CommandType)ctrl.cache.getOrderParamAsInt( commandIndex_g ) );
				ctrl.count = 0;
				break;
			case OrderController.Operate.Update:
				if( ctrl.count < loopCnt ) {
					ctrl.count = loopCnt;
					actionCtrl.shot( (ShotDefine.CommandType)ctrl.cache.getOrderParamAsInt( commandIndex_g ) );
				}
				break;
		}
	}
	protected override void orderOperateAttack( OrderController.Operate operate, OrderController ctrl ) {
		float nowTime = progressTime_;
		float timeSpan = nowTime - ctrl.beganTime;
		int loopCnt = 0;
		float repeatSec = ctrl.cache.getOrderParamAsFloat( UnitActionOrderParamKey.RepeatSeconds );
		if( repeatSec > 0 ) { // 秒数指定がある場合
			loopCnt = Mathf.FloorToInt( timeSpan/repeatSec );
		}

		// CommandIndex is reused as an InputDir value here; the repeat scheme matches
		// orderOperateShoot.
		int inputCodeInt = ctrl.cache.getOrderParamAsInt( UnitActionOrderParamKey.CommandIndex );
		InputDir inputDir = (InputDir)inputCodeInt;

		switch( operate ) {
			case OrderController.Operate.Invoke:
				attack( actionCtrl, inputDir );
				ctrl.count = 0;
				break;
			case OrderController.Operate.Update:
				if( ctrl.count < loopCnt ) {
					ctrl.count = loopCnt;
					attack( actionCtrl, inputDir );
				}
				break;
		}
	}
	protected override void orderOperateAttackCombo( OrderController.Operate operate, OrderController ctrl ) {
		float nowTime = progressTime_;
		float timeSpan = nowTime - ctrl.beganTime;
		// Unpacks count: 31 gives countId 3 and state END_INPUT (1). The packing holds only while
		// the state stays below 10.
		int countId = ctrl.count / 10;
		int comboCommandInternal = ctrl.count % 10;
		ComboState comboState = (ComboState)comboCommandInternal;


		orderOperateAttackCombo( operate, ctrl, ref countId, ref comboState );


		int loopCountCommandIndex = countId * 10;
		ctrl.count = loopCountCommandIndex + (int)comboState;
	}
	/// <summary>
	/// Issues at most one combo input per call, advancing through the route as the current
	/// pattern's commandId changes.
	/// </summary>
	private void orderOperateAttackCombo( OrderController.Operate operate, OrderController ctrl, ref int comboCommandId, ref ComboState isEndInput ) {
		if( operate == OrderController.Operate.Finish ) return;
		if( isEndInput == ComboState.END_TOTAL_COMBO ) return;

		int comboRouteId = ctrl.cache.getOrderParamAsInt( UnitActionOrderParamKey.ComboRoute );
		if( !comboRouteDict_g_.TryGetValue( comboRouteId, out InputDir[] inputOrder ) ) return;

		AttackBase atk = actionCtrl.getAttackCtrl().getCurrentAttackBase();
		if( atk == null ) return;
		ComboPatterns.ComboPattern pattern = atk.getCurrentComboPattern();

		if( pattern.commandId == 0 && 0 < comboCommandId ) return; // ネロ：最初の状態の時に、何かコンボは発動済の場合
		if( pattern.commandId == 1 && 1 < comboCommandId ) return; // アリス: 最初の状態の時に、最初のコンボは発動済の場合。アリスはスルーで壊す技はキャンセルできない前提
		if( isEndInput == ComboState.END_INPUT && pattern.commandId == comboCommandId ) return; // 同じ入力を繰り返さないようにする

		// A changed pattern is only recorded and moved to WAIT, so the next input is issued on the
		// following Update.
		if( pattern.commandId != comboCommandId ) {
			comboCommandId = pattern.commandId;
			isEndInput = ComboState.WAIT;
			return;
		}


		// Picks the first direction in the route whose next pattern exists and is neither None nor
		// Step.
		int nextCombo = inputOrder.findIndex( atk, ( _inputDir, _atkBase ) => {
			var nextPattern = _atkBase.getNextComboPattern( _inputDir );
			if( nextPattern == null ) return false;

			switch( (CommandType)nextPattern.commandType ) {
			case CommandType.None:
			case CommandType.Step:
				return false;

			default: return true;
			}
		});

		if( nextCombo == -1 ) { // ネロ: or アリス: もうコンボがない
			isEndInput = ComboState.END_TOTAL_COMBO;
			return;
		}


		InputDir inputDir = inputOrder[nextCombo];
		// Just directions are converted to plain ones before attacking.
		inputDir = inputDir.justToNormal();
		// For a pattern with a just attack, it waits with the state unchanged until the just
		// timing arrives, then retries on later Updates.
		if( pattern.hasJustAttack() && !atk.checkIsJustAttack() ) {
			return;
		}

		attack( actionCtrl, inputDir );
		// END_INPUT blocks repeating the same input until the pattern's commandId changes.
		isEndInput = ComboState.END_INPUT;
		comboCommandId = pattern.commandId;
	}
	/// <summary>
	/// The numeric values are the state digit packed into ctrl.count; END_TOTAL_COMBO stops all
	/// further handling for the order.
	/// </summary>
	private enum ComboState : int {
		WAIT = 0,
		END_INPUT,
		END_TOTAL_COMBO,
	}

	protected override void orderOperateShotCombo( OrderController.Operate operate, OrderController ctrl ) {
		float nowTime = progressTime_;
		float timeSpan = nowTime - ctrl.beganTime;

		int inputCount = ctrl.count / 10;
		// Same packing as the attack combo: inputCount counts the inputs issued so far.
		ShotComboState comboState = (ShotComboState)(byte)( ctrl.count % 10 );
		orderOperateShotCombo( operate, ctrl, ref inputCount, ref comboState );
		ctrl.count = inputCount * 10 + (int)comboState;

		// ループはしない
	}
	private void orderOperateShotCombo( OrderController.Operate operate, OrderController ctrl, ref int inputCount, ref ShotComboState comboState ) {
		if( operate == OrderController.Operate.Finish ) return;

		UnitEventMove unitEv = moveCtrl.EventMove;

		switch( comboState ) {
			case ShotComboState.WAIT:



				// Acts only while the event move's decel type is DirShotCommand.
				if( unitEv.DecelEvType != UnitEventMove.DecelEventType.DirShotCommand ) break;


				inputCount += 1;
				comboState = ShotComboState.END_INPUT;
				UnitEventMoveInputDir dir;
				using (var lisPool = Container.TemporaryListPool.alloc<InputCommandPair>()) {
					List<InputCommandPair> commands = lisPool.List;


					// Collects directions with a nonzero command id, keeping only the first
					// direction found for each id.
					foreach (UnitEventMoveInputDir inputDir in EnumHelper<UnitEventMoveInputDir>.Values) {
						int decelDirEvCommandId = moveCtrl.EventMove.getDecelEvValue((int)inputDir, 0);
						if (decelDirEvCommandId == 0) continue;
						if (0 <= commands.findIndex(decelDirEvCommandId,
							(_item, _commandId) => _item.commandId == _commandId)) continue;
						commands.Add(new InputCommandPair() {dir = inputDir, commandId = decelDirEvCommandId});
					}


					// One collected entry is chosen by the random index returned by Rand.range(0,
					// Count - 1).
					int resIndex = UnitManager.Instance.Rand.range(0, commands.Count - 1);
					dir = commands[resIndex].dir;
				}


				// The chosen direction is handed to the event move as the AI's flick input.
				moveCtrl.EventMove.aiDecelInputFlickDirection = dir.toVector3();
				break;

			case ShotComboState.END_INPUT:
				// Waits for the event move to end, then clears the flick direction and returns to
				// WAIT for the next input.
				if( !moveCtrl.EventMove.isExecEventMove() ) {
					comboState = ShotComboState.WAIT;
					moveCtrl.EventMove.aiDecelInputFlickDirection = UnitEventMoveInputDir.None.toVector3();
				}
				break;
		}
	}

	private struct InputCommandPair {
		public UnitEventMoveInputDir dir;
		public int commandId;
	}
	private enum ShotComboState : byte {
		WAIT = 0,
		END_INPUT,
	}







// 静的メソッド

	private static void attack( PlayerActionCtrl actionCtrl, InputDir inputDir ) {
		// Attacks in a direction when inputDir maps to a vector, otherwise makes a plain attack.
		Vector3 dir;
		if( inputDir.tryGetDir( out dir ) ) {
			actionCtrl.attack( dir );
		} else {
			actionCtrl.attack();
		}
	}

	/// <summary>
	/// Charging starts on Invoke; on Finish, the charge shot fires only if the release reports
	/// success.
	/// </summary>
	protected override void orderOperateCharge( OrderController.Operate operate, OrderController ctrl ) {
		float nowTime = progressTime_;
		float timeSpan = nowTime - ctrl.beganTime;

		switch( operate ) {
			case OrderController.Operate.Invoke:
				chargeCtrl.chargeStart();
				break;
			case OrderController.Operate.Finish:
				if( chargeCtrl.chargeRelease() ) {
					actionCtrl.shot( ShotDefine.CommandType.Charge );
				}
				break;
		}
	}

	/// <summary>
	/// Invoke executes the active skill chosen by CommandIndex; every Update then taps whenever the
	/// nice shot timing is open.
	/// </summary>
	protected override void orderOperateSkill( OrderController.Operate operate, OrderController ctrl ) {
		switch( operate ) {
			case OrderController.Operate.Invoke:
				skillCtrl.executeActiveSkill( (UISkillButton.SkillType)ctrl.cache.getOrderParamAsInt( commandIndex_g ), 0 );
				break;
			case OrderController.Operate.Update:
				UnitSpSkillCtrl spSkillCtrl = skillCtrl.getSpSkillCtrl();
				if( spSkillCtrl.isNiceShotTiming() ) {
					spSkillCtrl.fireNiceShotTap();
				}
				break;
		}
	}

	/// <summary>
	/// Switches the unit to the action looked up by the ActionName parameter.
	/// </summary>
	protected override void orderOperateAction( OrderController.Operate operate, OrderController orderCtrl ) {
		switch( operate ) {
			case OrderController.Operate.Invoke:
				int actionIndex = orderCtrl.cache.getOrderParamAsInt( UnitActionOrderParamKey.ActionIndex );
				string actionName = orderCtrl.cache.getOrderParamAsString( UnitActionOrderParamKey.ActionName );
				UnitActionData action = UnitManager.Instance.getUnitAction( actionName );

				SetAction( action );

				break;
		}
	}
	protected override void orderOperateActionFinish( OrderController.Operate operate, OrderController orderCtrl ) {
		switch( operate ) {
			case OrderController.Operate.Invoke:
				SetAction( null );
				break;
		}
	}

	protected override void orderOperateAnySignal( OrderController.Operate operate, OrderController ctrl ) {
		// Signals act only on Invoke; codes not listed are ignored.
		if( operate != OrderController.Operate.Invoke ) return;


		UnitActionAnySignalType code = OrderParamCacheHelper.getAnySignalType( ctrl.cache );
		switch( code ) {
			case UnitActionAnySignalType.SkillCtrlExecuteSpAltShotFinish:
				skillCtrl.executeSpAltShotFinish();
				break;
			case UnitActionAnySignalType.BulletReload:
				ShotCtrl shotCtrl = actionCtrl.getShotCtrl();
				shotCtrl.requestReloadCommand( unitBase_ );
				break;
		}
	}
}
