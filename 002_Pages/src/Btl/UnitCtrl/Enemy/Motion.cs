/*
 * Defines the motion categories and motion numbers used to pick animator states. It also defines
 * MotionRequest, which carries a category, an int motion number and a speed that defaults to 1.
 */
using UnityEngine;

namespace Btl.UnitCtrl.Enemy
{
    /// <summary>
    /// モーションカテゴリ
    /// </summary>
    public enum MotionCategoryType
    {
        NormalCommon,
        NormalUnique,
        ChangeCommon,
        ChangeUnique,
        Max
    }

    /// <summary>
    /// 行動モーション種別
    /// たぶん将来的に追加されることになると思います
    /// </summary>
    public enum EnemyMotionType
    {
        Wait = 1,
        Forward,
        Backward,
        Left,
        Right,
        Attack,
		Change = 7 // 7からは変身モーションになる
    }

    public enum CommonMotionType
    {
        /// <summary>
        /// None (0) is the motion number EnemyBase queues to return to common motion instead of
        /// playing a motion.
        /// </summary>
        None = 0,
        Wait,
        Front,
        Back,
        Left,
        Right,
        Attack,
        Float,
        Dead,
        Runaway,
        Max,
        Stagger = 91,
    }

    /// <summary>
    /// モーションのリクエスト
    /// </summary>
    public class MotionRequest
    {
        public MotionCategoryType category;
        public int motion;
        public float speed;

        public MotionRequest(MotionCategoryType category, int motion, float speed=1f)
        {
            this.category = category;
            this.motion = motion;
            this.speed = speed;
        }

        /// <summary>
        /// Casts the enum to the int motion, so both overloads store the same value.
        /// </summary>
        public MotionRequest(MotionCategoryType category, CommonMotionType motion, float speed=1f)
            : this(category, (int)motion, speed)
        {
        }
    }
}
