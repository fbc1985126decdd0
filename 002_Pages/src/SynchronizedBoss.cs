using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Boss sync: the host sends the hit points of every part, the lock target and the logic action
/// (with the transform when the action changes); every other player sends the damage it has dealt
/// to each part. UnitManager.updateBossStatus takes them in.
/// </summary>
public class SynchronizedBoss : SynchronizedZako
{
    private readonly List<float> values_ = new List<float>();

    protected override void updateStatus()
    {
        UnitBase unit = GetComponent<UnitBase>();
        if (unit == null)
        {
            return;
        }

        EnemyBase enemyBase = unit.EnemyBase;
        if (Battle.Instance.IsHost)
        {
            enemyBase.GetHitPoints(values_);
            string target = unit.LockCtrl.getLockTargetId();
            if (enemyBase.isChangeLogicAction)
            {
                Synchronizer2.Instance.requestBossStatus(uid, true, values_.ToArray(), target,
                    enemyBase.playLogicActionIndex, enemyBase.playLogicIncrement, unit.transform.position, unit.transform.rotation);
            }
            else
            {
                Synchronizer2.Instance.requestBossStatus(uid, true, values_.ToArray(), target,
                    enemyBase.playLogicActionIndex, enemyBase.playLogicIncrement);
            }
        }
        else
        {
            enemyBase.GetAccumulatedDamages(values_);
            // Nothing new to report sends nothing.
            if (values_.Exists(damage => 0f < damage))
            {
                Synchronizer2.Instance.requestBossStatus(uid, false, values_.ToArray(), null);
            }
        }
    }
}
