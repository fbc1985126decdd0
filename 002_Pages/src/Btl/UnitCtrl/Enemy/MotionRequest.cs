/*
 * Bundles one motion change: a category, a motion number and a playback speed that defaults to 1.
 * The enum constructor stores the enum's integer value, so both constructors fill the same int
 * field.
 */
namespace Btl.UnitCtrl.Enemy
{
    /// <summary>
    /// EnemyBase.changeMotion()の引数をまとめて扱いやすくしたもの
    /// </summary>
    public struct MotionRequest
    {
        public readonly MotionCategoryType category;
        public readonly int motion;
        public readonly float speed;

        public MotionRequest(MotionCategoryType category, CommonMotionType motion, float speed = 1.00f)
        {
            this.category = category;
            this.motion = (int) motion;
            this.speed = speed;
        }

        public MotionRequest(MotionCategoryType category, int motion, float speed = 1.00f)
        {
            this.category = category;
            this.motion = motion;
            this.speed = speed;
        }
    }
}
