/*
 * Fires one shot event at the current lock target without multi-lock. executeTrigger is a
 * coroutine: it waits for the event timing, buffers energy use, then spawns evt.count bullets from
 * the triggering bullet, a named node, or the unit itself, with interval waits, recoil and motion,
 * and finally calls the callback. setupChargeEvent only passes the charge time to the unit's
 * charge controller.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

/// <summary>
/// ショットスタンダードクラス
/// </summary>
public sealed class ShotStandard
{
	#region FireMode

	public static IEnumerator executeTrigger(Btl.UnitCtrl.UnitArmsCtrl.ShotEventFuncData evtFuncData, ShotCtrl shotCtrl, Dictionary<int, Transform> nodeList, ShotDefine.ShotParams shotParams, ShotDefine.ShotComplete callback)
	{
		UnitBase parent = evtFuncData.parent;
		ShotEvents.ShotEvent evt = evtFuncData.evt;
		BulletBase bullet = evtFuncData.bullet;

		// The camera-cut attribute comes from the triggering bullet if present, otherwise from the
		// command.
		int cameraCutAttr = (null != bullet) ? bullet.ShotCauseAttribute : ShotDefine.getLongCommandIdAttribute(parent, evt.commandId);
		if (BulletManager.Instance.isExistBulletPrefab(evt.effectId, cameraCutAttr)) {
			// タイミング.
			if (0.0f < evt.timing) {
				yield return evtFuncData.shotTiming.waitSec(evt.timing);
			}

			if (shotCtrl.Reloader.IsUseReloader) {
				if (evt.useEnergyTiming == 0) {
					// 使用エネルギー消費.
					shotCtrl.Reloader.expend(evt.useEnergy);
				}
			}

			UnitLockCtrl lockCtrl = ShotDefine.ShotParams.getLockCtrl(parent, shotParams);
			TargetBase target = null;
			// With zero interval the target is read once for all bullets; with a positive interval
			// it is read again before each bullet so it follows retargeting.
			if(0.0f == evt.interval) {
				target = lockCtrl.getLockTarget();
			}

			ShotDefine.ShotSpread shotSpread = new ShotDefine.ShotSpread(evt, 0);
			for (int i = 0; i < evt.count; ++i) {
				// モーション先行.
				if (evt.motionFirst) {
					ShotCtrl.setShotMotion(parent, evt, i);
					// モーションの適用に数フレームかかるので
					yield return null;
					yield return null;
				}

				if (shotCtrl.Reloader.IsUseReloader) {
					if (evt.useEnergyTiming == 1) {
						// 使用エネルギー消費.
						shotCtrl.Reloader.expend(evt.useEnergy);
					}
				}

				if(0.0f < evt.interval) {
					target = lockCtrl.getLockTarget();
				}

				// Bullets fired from a bullet start at its transform; otherwise a firing node is
				// chosen by cycling evt.nodes.
				if (null != bullet && null != bullet.transform) {
					shotSpread.update(i);
					var createdObject = ShotDefine.createBullet(
						parent, shotCtrl, evt, target,
						bullet.transform, ShotDefine.getForward(parent, target, bullet.transform),
						shotParams, shotSpread, cameraCutAttr, bullet, i
					);
				}else {
					int n = i % evt.nodes.Count;
					string name = evt.nodes[n];

					// 発射ノード指定.
					int hashCode = name.GetHashCode();
					Transform nodeTransform = null;
					if (nodeList.TryGetValue(hashCode, out nodeTransform)) {
						shotSpread.update(i);
						var bulletObject = ShotDefine.createBullet(
							parent, shotCtrl, evt, target,
							nodeTransform, ShotDefine.getForward(parent, target, nodeTransform),
							shotParams, shotSpread, cameraCutAttr, bullet, i
						);
					} else {
						shotSpread.update(i);
						var bulletObject = ShotDefine.createBullet(
							parent, shotCtrl, evt, target,
							parent.transform, parent.transform.forward,
							shotParams, shotSpread, cameraCutAttr, bullet, i
						);
					}
				}

				// 次発射まで待機.
				if (0.0f < evt.interval) {
					ShotDefine.shotRecoil(parent, evt, i, false);

					// モーション後発.
					if (!evt.motionFirst) {
						ShotCtrl.setShotMotion(parent, evt, i);
					}
					yield return evtFuncData.shotTiming.waitSec(evt.interval);
				}
			}
			// 単発やモーション
			if (evt.interval <= 0.0f) {
				// With no interval, recoil and post-shot motion run once for the whole volley.
				ShotDefine.shotRecoil(parent, evt, 0, true);

				// モーション後発.
				if (!evt.motionFirst) {
					ShotCtrl.setShotMotion(parent, evt, 0);
				}
			}
		}

		// Called whether or not a bullet prefab existed.
		callback(parent, evt, bullet);
	}

	#endregion

	/// <summary>
	/// ロックチャージ準備.
	/// </summary>
	public static void setupChargeEvent(UnitBase parent, ShotCtrl shotCtrl, ShotEvents.ShotEvent evt)
	{
		UnitChargeCtrl chargeCtrl = parent.ChargeCtrl;
		// The only charge setup for standard shots is the completion time.
		if (null != chargeCtrl) {
			chargeCtrl.setChargeCompleteSecMax(evt.chargeTime);
		}
	}
}
