/*
 * Fires one shot event at several locked targets and prepares multi-lock for charge attacks.
 * executeTrigger is a coroutine. It waits for the event timing and buffers energy, then gathers
 * targets, either immediately through updateMultiTargeImmediate or from the list built while
 * charging. It then spawns bullets that cycle through the targets and firing nodes, with interval
 * waits, recoil and motion, and ends by releasing the immediate lock. setupChargeEvent sets up the
 * lock controller from the event's extra values and subscribes charge callbacks that switch
 * multi-lock on, keep it or reset it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// マルチロックショットクラス
/// </summary>
public sealed class ShotMultiLock
{
	#region Constant

	// EV_MAX_COUNT : 最大ロック数.
	public const int EV_MAX_COUNT = 0;

	// EV_TARGET_RANGE : ロック対象距離.
	public const int EV_TARGET_RANGE = 1;

	// EV_TARGET_DELAY : ターゲットエフェクト表示間隔.
	public const int EV_TARGET_DELAY = 2;

	// EV_LOCKTYPE : ロックタイプ.
	public const int EV_LOCKTYPE = 3;

	// EV_FLOOR_COUNT : 段数.
	public const int EV_FLOOR_COUNT = 4;

	// EV_IMMEDIATE_LOCK : 即時ロック.
	public const int EV_IMMEDIATE_LOCK = 5;

	// EV_OFFSET_X : 球発射使用.
	public const int EV_OFFSET_X = 6;

	// EV_OFFSET_Y : 球発射使用.
	public const int EV_OFFSET_Y = 7;

	// EV_OFFSET_Z : 球発射使用.
	public const int EV_OFFSET_Z = 8;

	#endregion

	#region MultiLock

	/// <summary>
	/// The targetList argument is replaced when targets are gathered immediately.
	/// </summary>
	public static IEnumerator executeTrigger(Btl.UnitCtrl.UnitArmsCtrl.ShotEventFuncData evtFuncData, ShotCtrl shotCtrl, Dictionary<int, Transform> nodeList, Dictionary<int, UnitLockCtrl.MultiTarget> targetList, ShotDefine.ShotParams shotParams, ShotDefine.ShotComplete callback)
	{
		UnitBase parent = evtFuncData.parent;
		ShotEvents.ShotEvent evt = evtFuncData.evt;
		BulletBase bullet = evtFuncData.bullet;

		int rootCommandId = shotCtrl.getRootCommandId(evt.commandId);
		// The camera-cut attribute comes from the bullet that triggered the event if there is one,
		// otherwise from the command.
		int cameraCutAttr = (null != bullet) ? bullet.ShotCauseAttribute : ShotDefine.getLongCommandIdAttribute(parent, evt.commandId);

		// Without a matching bullet prefab nothing fires, but the callback still runs.
		if (BulletManager.Instance.isExistBulletPrefab(evt.effectId, cameraCutAttr)) {
			// タイミング.
			if (0.0f < evt.timing) {
				yield return evtFuncData.shotTiming.waitSec(evt.timing);
			}

			// useEnergyTiming 0 charges energy once per event; 1 charges it once per bullet inside
			// the loop.
			if (shotCtrl.Reloader.IsUseReloader) {
				if (evt.useEnergyTiming == 0) {
					// 使用エネルギー消費.
					shotCtrl.Reloader.expend(evt.useEnergy);
				}
			}

			UnitLockCtrl lockCtrl = parent.LockCtrl;
			UnitLockCtrl.MultiLockType multiLockType = lockCtrl.getMultiLockType();
			bool isChargeCommand = ShotDefine.isChargeCommand(rootCommandId);
			bool execImmediateMulti = false;
			// By operator precedence this reads: not a charge command, or a charge command fired
			// from a bullet, or the immediate-lock flag set.
			if ((false == isChargeCommand) ||
				(true == isChargeCommand && (false == (null == bullet)) || isImmediateLockType(evt))) {

				// ロック対象.
				int count = (int)evt.getExtraValue(EV_MAX_COUNT, evt.count);
				float seekRange = evt.getExtraValue(EV_TARGET_RANGE, 10.0f);

				// Targets gathered immediately are always handled as Normal type.
				multiLockType = UnitLockCtrl.MultiLockType.Normal;

				Vector3 bulletPosOffset = evt.getExtraVector3(EV_OFFSET_X, Vector3.zero);
				targetList = lockCtrl.updateMultiTargeImmediate(
					count, seekRange, bulletPosOffset, evt.id);
				execImmediateMulti = true;
			}
			// A null conversion result becomes an empty map, so the steps below need no null
			// checks.
			Dictionary<int, TargetBase> targetListTemp = UnitLockCtrl.convertTargetBaseList(multiLockType, targetList) ?? new Dictionary<int, TargetBase>();

			// アタックロックの場合は配列が空.
			// マルチロック対象が無いキャンセル技でアタックロックが使用されているもよう.
			if (0 == targetListTemp.Count) {
				TargetBase target = lockCtrl.getLockTarget();
				if (null != target) {
					targetListTemp.Add(0, target);
				}
			}

			{
				ShotDefine.ShotSpread shotSpread = new ShotDefine.ShotSpread(evt, 0);
				var targetIdList = new List<string>();
				// When shots are spaced out, target ids are captured now and looked up again on
				// each shot, because targets may vanish during the waits. A missing one falls back
				// to the current lock target.
				if (0.0f < evt.interval) {
					for(int i=0; i<targetListTemp.Count; ++i) {
						TargetBase target = null;
						if(targetListTemp.TryGetValue(i, out target)) {
							targetIdList.Add(target.id);
						}
					}
				}

				int count = evt.count;
				// Overlap fires at least one bullet per target. Example: 3 targets with a floor
				// count of 5 give 5 shots, aimed at targets 0,1,2,0,1.
				if (UnitLockCtrl.MultiLockType.Overlap == multiLockType) {
					count = Mathf.Max(targetListTemp.Count, (int)evt.getExtraValue(ShotMultiLock.EV_FLOOR_COUNT, 1.0f));
					shotSpread.maxCount = count;
				}

				for (int j = 0; j < count; ++j) {
					// モーション先行.
					if (evt.motionFirst) {
						ShotCtrl.setShotMotion(parent, evt, j);
						// モーションの適用に数フレームかかるので
						yield return null;
						yield return null;
					}

					TargetBase target = null;

					if (shotCtrl.Reloader.IsUseReloader) {
						if (evt.useEnergyTiming == 1) {
							// 使用エネルギー消費.
							shotCtrl.Reloader.expend(evt.useEnergy);
						}
					}

					if (0.0f < evt.interval) {
						if (0 < targetIdList.Count) {
							target = UnitManager.Instance.findEnemyTarget(targetIdList[j % targetIdList.Count]);
							if(null == target) {
								target = lockCtrl.getLockTarget();
							}
						}
					} else {
						if (0 < targetListTemp.Count) {
							target = targetListTemp[j % targetListTemp.Count];
						}
					}

					if (null != bullet) {
						shotSpread.update(j);
						var createdObject = ShotDefine.createBullet(
							parent, shotCtrl, evt, target,
							bullet.transform, ShotDefine.getForward(parent, target, bullet.transform),
							shotParams, shotSpread, cameraCutAttr, bullet, j
						);
					}else {
						// Firing nodes cycle with the shot index; a node name missing from
						// nodeList skips that bullet.
						int n = j % evt.nodes.Count;
						string name = evt.nodes[n];
						shotSpread.update(j);

						// 発射ノード指定.
						int hashCode = name.GetHashCode();
						Transform nodeTransform = null;
						if (nodeList.TryGetValue(hashCode, out nodeTransform)) {
							var bulletObject = ShotDefine.createBullet(
								parent, shotCtrl, evt, target,
								nodeTransform, ShotDefine.getForward(parent, target, nodeTransform),
								shotParams, shotSpread, cameraCutAttr, bullet, j
							);
						}
					}

					// 次発射まで待機.
					if (0.0f < evt.interval) {
						// With an interval, recoil and the motion happen once per bullet; with no
						// interval they happen once after the loop, with the last argument true.
						ShotDefine.shotRecoil(parent, evt, j, false);

						// モーション後発.
						if (!evt.motionFirst) {
							ShotCtrl.setShotMotion(parent, evt, j);
						}
						yield return evtFuncData.shotTiming.waitSec(evt.interval);
					}
				}
			}
			// 単発やモーション
			if (evt.interval <= 0.0f) {
				ShotDefine.shotRecoil(parent, evt, 0, true);

				// モーション後発.
				if (!evt.motionFirst) {
					ShotCtrl.setShotMotion(parent, evt, 0);
				}
			}

			if (false == ShotDefine.isChargeCommand(rootCommandId)) {
				if (false == execImmediateMulti) {
					// 再ロック処理.
					lockCtrl.chargeRetarget();
				}
			}
			// The immediate lock is released with the same list it produced.
			if (true == execImmediateMulti) {
				lockCtrl.finishMutliTargetImmediate(targetList);
			}
		}

		// Runs whether or not a prefab existed, so the caller always gets completion.
		if (null != callback) {
			callback(parent, evt, bullet);
		}
	}

	private static bool isImmediateLockType(ShotEvents.ShotEvent evt)
	{
		// Any non-zero extra value marks immediate lock.
		return (0 != evt.getExtraValueInt(ShotMultiLock.EV_IMMEDIATE_LOCK, 0));
	}

	/// <summary>
	/// ロックチャージ準備.
	/// </summary>
	public static void setupChargeEvent(UnitBase parent, ShotCtrl shotCtrl, ShotEvents.ShotEvent evt)
	{
		// Only charge commands without immediate lock build targets during the charge.
		if (false == ShotDefine.isChargeCommand(evt.commandId)) {
			// チャージ技以外はスルー.
			return;
		}

		if (true == isImmediateLockType(evt)) {
			// 即時ロックはスルー.
			return;
		}

		UnitChargeCtrl chargeCtrl = parent.ChargeCtrl;
		UnitLockCtrl lockCtrl = parent.LockCtrl;
		if (null != chargeCtrl && null != lockCtrl) {
			lockCtrl.UseMultiLock = true;

			// ロックタイプ.
			int lockTypeId = (int)evt.getExtraValue(ShotMultiLock.EV_LOCKTYPE, 0);
			// 0 selects Normal; any other value selects Overlap.
			if (0 == lockTypeId) {
				lockCtrl.setMultiLockType(UnitLockCtrl.MultiLockType.Normal);
			}else {
				lockCtrl.setMultiLockType(UnitLockCtrl.MultiLockType.Overlap);
			}
			// ロック対象.
			lockCtrl.setMaxTargetCount((int)evt.getExtraValue(ShotMultiLock.EV_MAX_COUNT, evt.count));
			lockCtrl.setMultiTargetRange(evt.getExtraValue(ShotMultiLock.EV_TARGET_RANGE, 10.0f));
			// ロック間隔.
			lockCtrl.setTargetDelay(evt.getExtraValue(ShotMultiLock.EV_TARGET_DELAY, 0.1f));

			chargeCtrl.setChargeCompleteSecMax(evt.chargeTime);
			// Handlers are added with +=, so each call of this method adds another set.
			chargeCtrl.onChargeComplete += (trigger) => {
				if (trigger) {
					lockCtrl.setMultiLock(true);
					lockCtrl.setMultiLockKeep(false);

					// 最大ロック数をerase方式で変更されるのでここで復元.
					lockCtrl.setMaxTargetCount((int)evt.getExtraValue(ShotMultiLock.EV_MAX_COUNT, evt.count));
				}
			};
			chargeCtrl.onChargeKeep += (trigger) => {
				if (trigger) {
					// 維持.
					lockCtrl.setMultiLockKeep(true);
				}
			};
			// Resetting the charge drops multi-lock and picks a normal lock target again.
			chargeCtrl.onChargeReset += () => {
				lockCtrl.setMultiLock(false);

				// 再ロック処理.
				lockCtrl.chargeRetarget();
			};
		}
	}

	#endregion
}
