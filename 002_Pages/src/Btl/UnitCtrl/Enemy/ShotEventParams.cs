/*
 * Carries the settings for one shot event: whether to fire, the sending unit, the lock-on owner,
 * shot and command indices, an angle limit, two flags, an offset pose and an effect scale. The
 * constructor sets neutral defaults. init overwrites every field at once, so an existing instance
 * can be refilled in one call.
 */
using UnityEngine;

namespace Btl.UnitCtrl.Enemy
{
    /// <summary>
    /// ショットイベントパラメータ.
    /// </summary>
    public sealed class ShotEventParams
    {
        public bool isShot;
        public UnitBase sender;
        public UnitActionLockOnOwnerType lockOnOwnerType;
        public int shotIdx;
        public int commandIdx;
        public float limitAngle;
        public bool deviation;
        public bool undeletable;
        public Vector3 offsetPosition;
        public Quaternion offsetRotation;
        public float effectScale;

        /// <summary>
        /// Defaults are firing on, the sender as lock-on owner, zero indices and angle, both flags
        /// off, identity offset rotation and zero effect scale.
        /// </summary>
        public ShotEventParams()
        {
            isShot = true;
            sender = null;
            lockOnOwnerType = UnitActionLockOnOwnerType.Sender;
            shotIdx = 0;
            commandIdx = 0;
            limitAngle = 0.0f;
            deviation = false;
            undeletable = false;
            offsetPosition = Vector3.zero;
            offsetRotation = Quaternion.identity;
            effectScale = 0.0f;
        }

        /// <summary>
        /// Assigns all eleven fields from the arguments without checking them, so callers must pass
        /// every value, including the ones they want left at default.
        /// </summary>
        public void init(
            bool isShot,
            UnitBase sender,
            UnitActionLockOnOwnerType lockOnOwnerType,
            int shotIdx,
            int commandIdx,
            float limitAngle,
            bool deviation,
            bool undeletable,
            Vector3 offsetPosition,
            Quaternion offsetRotation,
            float effectScale)
        {
            this.isShot = isShot;
            this.sender = sender;
            this.lockOnOwnerType = lockOnOwnerType;
            this.shotIdx = shotIdx;
            this.commandIdx = commandIdx;
            this.limitAngle = limitAngle;
            this.deviation = deviation;
            this.undeletable = undeletable;
            this.offsetPosition = offsetPosition;
            this.offsetRotation = offsetRotation;
            this.effectScale = effectScale;
        }
    }
}
