/*
 * Runs as a coroutine that fires one shot event's bullets. It waits for the event's timing and
 * spends reloader energy either once or per bullet. It then fires evt.count plus the charge-added
 * count, starting from an existing bullet's transform or from named nodes in turn. Recoil and shot
 * motion are applied per bullet or once at the end. The callback runs last. setupChargeEvent links
 * charge completion to ShotCtrl so the added bullet count used here can change.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Btl.UnitCtrl;

public sealed class ShotAddBullet
{
    public static IEnumerator executeTrigger(Btl.UnitCtrl.UnitArmsCtrl.ShotEventFuncData evtFuncData, ShotCtrl shotCtrl
        , Dictionary<int, Transform> nodeList, ShotDefine.ShotParams shotParams, ShotDefine.ShotComplete callback)
	{
		UnitBase parent = evtFuncData.parent;
		ShotEvents.ShotEvent evt = evtFuncData.evt;
		BulletBase bullet = evtFuncData.bullet;

		// A child shot takes its attribute from the source bullet. Otherwise the attribute comes
		// from the event's command id.
		int attribute = (null != bullet) ? bullet.ShotCauseAttribute :
			ShotDefine.getLongCommandIdAttribute(parent, evt.commandId, ShotDefine.ExShotPart.None);

		// Without a matching prefab, nothing is fired, but the callback still runs.
		if (BulletManager.Instance.isExistBulletPrefab(evt.effectId, attribute))
		{
			if (0.0f < evt.timing)
			{
				yield return evtFuncData.shotTiming.waitSec(evt.timing);
			}

			// A useEnergyTiming of 0 spends energy once up front, and 1 spends it per bullet
			// below.
			if(shotCtrl.Reloader.IsUseReloader && evt.useEnergyTiming == 0)
			{
				shotCtrl.Reloader.expend(evt.useEnergy);
			}

			TargetBase target = null;
			// With zero interval the target is locked once. A positive interval re-reads it before
			// each bullet.
			if (0.0f == evt.interval)
			{
				target = parent.LockCtrl.getLockTarget();
			}
			
			ShotDefine.ShotSpread shotSpread = new ShotDefine.ShotSpread(evt, shotCtrl.getAddBulletCount());
			int totalCount = evt.count + shotCtrl.getAddBulletCount();
			for(int i = 0; i < totalCount; ++i)
			{
				if (evt.motionFirst)
				{
					ShotCtrl.setShotMotion(parent, evt, i);
					// Two frames pass after the motion is set and before the bullet spawns.
					yield return null;
					yield return null;
				}

				if(shotCtrl.Reloader.IsUseReloader && evt.useEnergyTiming == 1)
				{
					shotCtrl.Reloader.expend(evt.useEnergy);
				}

				if (0.0f < evt.interval)
				{
					target = parent.LockCtrl.getLockTarget();
				}

				if (null != bullet)
				{
					shotSpread.update(i);
					GameObject b = ShotDefine.createBullet(parent, shotCtrl, evt, target, bullet.transform
						, ShotDefine.getForward(parent, target, bullet.transform), shotParams, shotSpread, attribute, bullet, i);
				}
				else
				{
					// Nodes are used in turn. With two nodes and five bullets, the order is 0, 1,
					// 0, 1, 0. A node missing from nodeList fires nothing for that index.
					int nodeIndex = i % evt.nodes.Count;
					string node = evt.nodes[nodeIndex];

					int hashCode = node.GetHashCode();
					Transform shotTransform;
					if (nodeList.TryGetValue(hashCode, out shotTransform))
					{
						shotSpread.update(i);
						GameObject b = ShotDefine.createBullet(parent, shotCtrl, evt, target, shotTransform
							, ShotDefine.getForward(parent, target, shotTransform), shotParams, shotSpread, attribute, bullet, i);
					}
				}

				if (0.0f < evt.interval)
				{
					ShotDefine.shotRecoil(parent, evt, i, false);
					if (!evt.motionFirst)
					{
						ShotCtrl.setShotMotion(parent, evt, i);
					}
					yield return evtFuncData.shotTiming.waitSec(evt.interval);
				}
			}

			// Without an interval, recoil and motion run once after all bullets, with index 0 and
			// true.
			if (evt.interval <= 0.0f)
			{
				ShotDefine.shotRecoil(parent, evt, 0, true);
				if (!evt.motionFirst)
				{
					ShotCtrl.setShotMotion(parent, evt, 0);
				}
			}
		}
		
		callback(parent, evt, bullet);
	}

	public static void setupChargeEvent(UnitBase parent, ShotCtrl shotCtrl, ShotEvents.ShotEvent evt)
	{
		var chargeCtrl = parent.ChargeCtrl;
		var lockCtrl = parent.LockCtrl;

		if (null != chargeCtrl && null != lockCtrl)
		{
			// 16 and 0.1 are passed as fallbacks for the event's first two extra values.
			shotCtrl.setAddBulletParams((int)evt.getExtraValue(0, 16.0f), evt.getExtraValue(1, 0.1f));

			chargeCtrl.setChargeCompleteSecMax(evt.chargeTime);
			// Each call adds one more handler, so charge completion updates the added bullets of
			// this shotCtrl.
			chargeCtrl.onChargeComplete += (bool trigger) =>
			{
				shotCtrl.updateAddBullet(trigger);
			};
			chargeCtrl.onChargeReset += () =>
			{
			};
		}
	}
}
