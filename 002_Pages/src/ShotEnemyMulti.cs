/*
 * Runs one enemy shot event as a coroutine that spreads evt.count bullets over shuffled living
 * player targets. After waiting evt.timing it borrows a target list from UnitManager and fires
 * round-robin from the source bullet, a named node or the unit itself. It then returns the list
 * and invokes the callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Btl.UnitCtrl.UnitArmsCtrl;

public sealed class ShotEnemyMulti {
	public static IEnumerator executeTrigger(
		ShotEventFuncData evtFuncData,
		ShotCtrl shotCtrl,
		Dictionary<int, Transform> nodeList,
		ShotDefine.ShotParams shotParams,
		ShotDefine.ShotComplete callback) {
		UnitBase parent = evtFuncData.parent;
		ShotEvents.ShotEvent evt = evtFuncData.evt;
		BulletBase bullet = evtFuncData.bullet;

		// A source bullet's own cause attribute wins; otherwise it comes from the unit's command,
		// and the result drives both the prefab check and every created bullet.
		int attribute = null != bullet ? bullet.ShotCauseAttribute : ShotDefine.getLongCommandIdAttribute( parent, evt.commandId, ShotDefine.ExShotPart.None );
		// Without a prefab nothing is fired, but the callback still runs so the caller sees the
		// event finish.
		if( false == BulletManager.Instance.isExistBulletPrefab( evt.effectId, attribute) ) {
			callback( parent, evt, bullet );
			yield break;
		}

		yield return evtFuncData.shotTiming.waitSec( evt.timing );

		UnitManager.Targetable targetable = UnitManager.Targetable.Player;
		UnitBase lockTarget = parent?.LockCtrl?.getLockTarget()?.getUnitBase();
		// Defense units join the candidate pool only when the unit is locked onto one.
		if (lockTarget != null && lockTarget.isDefenseUnit())
		{
			targetable = UnitManager.Targetable.Player | UnitManager.Targetable.Defense;
		}
        List<TargetBase> targetList = UnitManager.Instance.allocTargetList();
		UnitManager.Instance.findAlivePlayerTargetsWithShuffle( targetList, targetable );
		if (0 < targetList.Count) {
			ShotDefine.ShotSpread shotSpread = new ShotDefine.ShotSpread( evt, 0 );
			for (int targetIndex = 0; targetIndex < evt.count; ++targetIndex) {
				// Targets repeat round-robin when count exceeds them: 5 shots over 2 targets hit
				// 0,1,0,1,0.
				TargetBase target = targetList[targetIndex % targetList.Count];
				if (null != target) {
					if (null != bullet) {
						shotSpread.update(targetIndex);
						ShotDefine.createBullet(parent, shotCtrl, evt, target, bullet.transform, ShotDefine.getForward( parent, target, bullet.transform ) , shotParams, shotSpread, attribute, bullet);
					} else {
						int nodeIndex = targetIndex % evt.nodes.Count;
						string nodeName = evt.nodes[ nodeIndex];
						int hashCode = nodeName.GetHashCode();
						Transform node = null;
						if (nodeList.TryGetValue(hashCode, out node)) {
							shotSpread.update(targetIndex);
							ShotDefine.createBullet(parent, shotCtrl, evt, target, node, ShotDefine.getForward( parent, target, node ), shotParams, shotSpread, attribute, bullet);
						} else {
							// An unknown node name falls back to the unit's own transform and
							// forward direction.
							shotSpread.update(targetIndex);
							ShotDefine.createBullet(parent, shotCtrl, evt, target, parent.transform, parent.transform.forward, shotParams, shotSpread, attribute, bullet);
						}
					}
				}
				// The wait also follows the last shot, delaying the callback by one more interval.
				if (0.0f < evt.interval) {
					yield return evtFuncData.shotTiming.waitSec( evt.interval );
				}
			}
		}
		UnitManager.Instance.freeTargetList(targetList);
		callback( parent, evt, bullet );
		yield break;
	}
}
