/*
 * Drives charged gatling-style shots. setupChargeEvent hooks the unit's charge controller so a
 * completed charge with a lock target starts one of three coroutines chosen by event type, while
 * keeping or resetting the charge aborts an active run. Each coroutine marks the event active,
 * waits, works, then calls completeGatling and completeEvent; ExecuteGatling and FailedExecGatling
 * on ShotCtrl carry state between the handlers.
 */
using System.Collections;
using System.Collections.Generic;
using Btl.UnitCtrl.UnitArmsCtrl;

using Sound;

public sealed class ShotGatling {
	/// <summary>
	/// Fires evt.count bullets while the charge stays Complete and the unit stays out of combat
	/// mode.
	/// </summary>
	public static IEnumerator executeCharge(
		ShotEventFuncData evtFuncData,
		ShotCtrl shotCtrl,
		Dictionary<int, UnityEngine.Transform> nodeList,
		ShotDefine.ShotParams shotParams
		) {
		UnitBase parent = evtFuncData.parent;
		ShotEvents.ShotEvent evt = evtFuncData.evt;

		int attribute = ShotDefine.getLongCommandIdAttribute( parent, evt.commandId, ShotDefine.ExShotPart.None );
		// Without a prefab it runs the same cleanup calls as a normal finish and fires nothing.
		if( false == BulletManager.Instance.isExistBulletPrefab( evt.effectId, attribute) ) {
			shotCtrl.resetMotionSpeed( parent );
			shotCtrl.completeGatling( parent );
			shotCtrl.completeEvent( parent, evt, null );
			yield break;
		}

		shotCtrl.setActiveGatling( evt.id );

		// タイミング
		yield return evtFuncData.shotTiming.waitSec( evt.timing );

		// モードによる消費
		if( shotCtrl.Reloader.IsUseReloader && evt.useEnergyTiming == 0) {	// 射撃直前
			shotCtrl.Reloader.expend( evt.useEnergy );
		}

		PlayerActionCtrl actionCtrl = parent.ActionCtrl;
		UnitChargeCtrl chargeCtrl = parent.ChargeCtrl;
		UnitLockCtrl lockCtrl = parent.LockCtrl;
		if (null != chargeCtrl && null != lockCtrl && null != actionCtrl) {
			TargetBase target = null;

			// With no interval the lock target is read once here and every shot fires in the same
			// frame; with an interval it is re-read before each shot below.
			if (evt.interval == 0.0f) {
				target = parent.LockCtrl.getLockTarget();
			}

			// 射撃に移行した事を通知する
			actionCtrl.changeState( PlayerActionCtrl.AttackState.Shot);

			ShotDefine.ShotSpread shotSpread = new ShotDefine.ShotSpread( evt, 0 );
			for (int index = 0; index < evt.count; ++index) {
				if (actionCtrl.isCombatMode()) {
					break;
				}

				if (UnitChargeCtrl.ChargeState.Complete != chargeCtrl.getChargeState()) {
					break;
				}

				// モードによる消費
				if( shotCtrl.Reloader.IsUseReloader && evt.useEnergyTiming == 1) {
					shotCtrl.Reloader.expend( evt.useEnergy );
				}

				// このバレットを最後に発射してからの間隔が設定されている場合は毎回対象を最初から取る
				if (0.0f < evt.interval) {
					target = lockCtrl.getLockTarget();
				}

				if (null != target) {
					// Nodes cycle by shot index and are matched by the hash of their name; a name
					// missing from nodeList skips that shot with no fallback.
					int nodeIndex = index % evt.nodes.Count;
					string nodeName = evt.nodes[ nodeIndex];
					int hashCode = nodeName.GetHashCode();
					UnityEngine.Transform node = null;
					if (nodeList.TryGetValue(hashCode, out node)) {
						shotSpread.update(index);
						UnityEngine.GameObject bullet = ShotDefine.createBullet( parent, shotCtrl, evt, target, node, ShotDefine.getForward( parent, target, node ), shotParams, shotSpread, attribute, null, index );
					}
				}

				// Per-shot recoil and motion apply only with an interval; otherwise they run once
				// after the loop with the final flag set.
				if (0.0f < evt.interval) {
					ShotDefine.shotRecoil(parent, evt, index, false);

					ShotCtrl.setShotMotion(parent, evt, index);	// モーション変更

					// 指定の間隔待つ
					yield return evtFuncData.shotTiming.waitSec( evt.interval );
				}
			}
			if (evt.interval <= 0.0f) {
				ShotDefine.shotRecoil(parent, evt, 0, true);

				ShotCtrl.setShotMotion(parent, evt, 0);	// モーション変更
			}

			// Freeze is applied once after all shots, including when the loop ended early.
			ShotCtrl.eventFreeze( parent, evt );
		}

		shotCtrl.resetMotionSpeed( parent );

		shotCtrl.completeGatling( parent );
		shotCtrl.completeEvent( parent, evt, null );
		yield break;
	}

	/// <summary>
	/// Waits only for a positive timing, then runs the skill if the unit is still charged, out of
	/// combat mode, has a SkillCtrl and the event names an effect.
	/// </summary>
	public static IEnumerator executeSkill(
		ShotEventFuncData evtFuncData,
		ShotCtrl shotCtrl,
		Dictionary<int, UnityEngine.Transform> nodeList,
		ShotDefine.ShotParams shotParams
		) {
		UnitBase parent = evtFuncData.parent;
		ShotEvents.ShotEvent evt = evtFuncData.evt;

		shotCtrl.setActiveGatling( evt.id );

		if (0.0f < evt.timing) {
			yield return evtFuncData.shotTiming.waitSec( evt.timing );
		}

		if (false == parent.ActionCtrl.isCombatMode() &&
			UnitChargeCtrl.ChargeState.Complete == parent.ChargeCtrl.getChargeState() &&
			string.Empty != evt.effectId &&
			null != parent.SkillCtrl) {
			shotCtrl.execSkill( parent, evt );
		}

		shotCtrl.completeGatling( parent );
		shotCtrl.completeEvent( parent, evt, null );
		yield break;
	}

	/// <summary>
	/// Plays every sound, then one effect per node, scaled by the first three extra values or 1 on
	/// each axis when fewer than three are set.
	/// </summary>
	public static IEnumerator executeEffect(
		ShotEventFuncData evtFuncData,
		ShotCtrl shotCtrl,
		Dictionary<int, UnityEngine.Transform> nodeList,
		ShotDefine.ShotParams shotParams
		) {
		UnitBase parent = evtFuncData.parent;
		ShotEvents.ShotEvent evt = evtFuncData.evt;

		shotCtrl.setActiveGatling( evt.id );

		if (0.0f < evt.timing) {
			yield return evtFuncData.shotTiming.waitSec( evt.timing );
		}

		foreach (uint seId in evt.seIds) {
			Player.playSE( seId );
		}

		foreach (string node in evt.nodes) {
			// With no effect id the sounds still play but no node gets an effect.
			if (string.IsNullOrEmpty( evt.effectId )) {
				continue;
			}
			UnityEngine.Transform parentNode = null;
			parentNode = shotCtrl.getNode( parent, parent.transform, node, true );
			EffectManager.Instance.playOneShot( evt.effectId, parentNode, UnityEngine.Vector3.zero, UnityEngine.Quaternion.identity, evt.getExtraVector3( 0, UnityEngine.Vector3.one ) );
		}

		shotCtrl.completeGatling( parent );
		shotCtrl.completeEvent( parent, evt, null );
		yield break;
	}

	/// <summary>
	/// Sets the charge duration and subscribes three handlers; nothing is hooked when the charge,
	/// lock or action controller is missing.
	/// </summary>
	public static void setupChargeEvent(UnitBase parent, ShotCtrl shotCtrl, ShotEvents.ShotEvent evt) {
		UnitChargeCtrl chargeCtrl = parent.ChargeCtrl;
		UnitLockCtrl lockCtrl = parent.LockCtrl;
		PlayerActionCtrl actionCtrl = parent.ActionCtrl;
		if (null != chargeCtrl && null != lockCtrl && null != actionCtrl) {
			chargeCtrl.setChargeCompleteSecMax( evt.chargeTime );
			chargeCtrl.onChargeComplete += (bool trigger)=>{
				// A run already active for this event id is not restarted. Without a lock target
				// or in combat mode, FailedExecGatling is raised for onChargeKeep to handle.
				if (false == shotCtrl.isActiveGatling( evt.id )) {
					if (null != lockCtrl.getLockTarget() && (false == actionCtrl.isCombatMode())) {
						// The attack voice plays only on the first start, while ExecuteGatling is
						// still false.
						if (false == shotCtrl.ExecuteGatling) {
							shotCtrl.ExecuteGatling = true;
							UnitVoiceManager.Instance.longAttack( parent, (ShotDefine.CommandType)evt.commandId );
						}
						actionCtrl.PrevShotCommand = (ShotDefine.CommandType)evt.commandId;
						shotCtrl.clearCompleteEventCallback();
						ShotEventFuncData evtFuncData = new ShotEventFuncData( parent, evt, null );
						switch (evt.eventType) {
							case ShotDefine.EventType.Effect:
								shotCtrl.execEventCoroutine( evtFuncData, executeEffect( evtFuncData, shotCtrl, shotCtrl.getNodeList(), shotCtrl.getShotParams() ) );
								break;
							case ShotDefine.EventType.Skill:
								shotCtrl.execEventCoroutine( evtFuncData, executeSkill( evtFuncData, shotCtrl, shotCtrl.getNodeList(), shotCtrl.getShotParams() ) );
								break;
							default:
								shotCtrl.execEventCoroutine( evtFuncData, executeCharge( evtFuncData, shotCtrl, shotCtrl.getNodeList(), shotCtrl.getShotParams() ) );
								break;
						}
						shotCtrl.FailedExecGatling = false;
					} else {
						shotCtrl.FailedExecGatling = true;
					}
				}
			};
			chargeCtrl.onChargeKeep += (bool trigger) => {
				// A failed start resets the gatling, aborts events, requests a charge reset and
				// completes the shot; otherwise a trigger or an executing run aborts only if a
				// gatling is active.
				if ((false == shotCtrl.ExecuteGatling) && shotCtrl.FailedExecGatling) {
					shotCtrl.ExecuteGatling = false;
					shotCtrl.resetGatling( parent );
					shotCtrl.abortShotEvent( parent, false );
					chargeCtrl.requestChargeReset();
					actionCtrl.shotComplete( true );
				} else if (trigger || shotCtrl.ExecuteGatling) {
					if (shotCtrl.isActiveGatling()) {
						shotCtrl.ExecuteGatling = false;
						shotCtrl.resetGatling( parent );
						shotCtrl.abortShotEvent( parent, false );
					}
				}
			};
			chargeCtrl.onChargeReset += ()=>{
				if (shotCtrl.ExecuteGatling && shotCtrl.isActiveGatling()) {
					shotCtrl.ExecuteGatling = false;
					shotCtrl.resetGatling( parent );
					shotCtrl.abortShotEvent( parent, false );
				}
			};
		}
	}


}
