/*
 * Holds an enemy's destruction state as public fields on a state-machine base, and reset returns
 * most of them to defaults.
 */
using UnityEngine;

namespace Btl.UnitCtrl.Enemy
{
    /// <summary>
    /// 敵破壊時処理の状態管理クラス.
    /// </summary>
    public sealed class OnDestroyState : StateMachineBase.FSMBase
    {
        public EnemyBase.DestroyMode mode;
        public float time;
        public BulletBase bullet;
        public Vector3 vec;
        public Vector3 acl;
        public Vector3 rot;
        public bool callParent;

        /// <summary>
        /// Sets mode back to Normal, time to zero, bullet to null and all three vectors to zero;
        /// callParent keeps its value.
        /// </summary>
        public void reset()
        {
            mode = EnemyBase.DestroyMode.Normal;
            time = 0.0f;
            bullet = null;
            vec = acl = rot = Vector3.zero;
        }
    }
}
