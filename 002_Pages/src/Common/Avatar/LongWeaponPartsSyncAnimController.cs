/*
 * A weapon-part animation controller that adds a charging override on top of the base class's
 * synced state playback. request always passes the state name to requestSync, then replays
 * CurrentStateHash with the caller's timing unless charging is on. setCharging plays the charge
 * hash on entry and CurrentStateHash on exit, both with a 0.2 s blend from frame 0. reset turns
 * charging off before calling clearAnim. Only the non-SP constructors set a charge hash.
 */
namespace Common.Avatar
{
    /// <summary>
    /// ロングアークの武器アニメーション制御クラス
    /// </summary>
    public sealed class LongWeaponPartsSyncAnimController : WeaponPartsSyncAnimController
    {
        //武器チャ?ジアニメーショ?遷移時間[秒]
        private const float TRANS_DURATION = 0.2f;

        //武器チャ?ジアニメーシ?フレ?ム
        private const float FIXED_TIME = 0f;

        /// <summary>
        /// 武器チャージアニメーションのハッシュ
        /// </summary>
        private int chargingStateHash_;

        /// <summary>
        /// チャージ中かのフラグ
        /// </summary>
        private bool isCharging_;

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="targetParts">対象パーツ</param>
        /// <param name="isSP">SPパーツ用かのフラグ</param>
        public LongWeaponPartsSyncAnimController(AvatarAssetsCache.AttachmentParts targetParts, bool isSP)
            : base(targetParts.ChildrenPrefab, isSP ? Category.LongSpWeapon : Category.LongWeapon)
        {
            // For SP parts chargingStateHash_ keeps its default of 0, and setCharging(true) passes
            // that 0 to playAnimation.
            if (!isSP)
            {
                chargingStateHash_ = UnityEngine.Animator.StringToHash("f02");
            }
        }

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="targets">対象パーツ</param>
        /// <param name="isSP">SPパーツ用かのフラグ</param>
        public LongWeaponPartsSyncAnimController(System.Collections.Generic.IEnumerable<UnityEngine.Transform> targets, bool isSP)
            : base(targets, isSP ? Category.LongSpWeapon : Category.LongWeapon)
        {
            if (!isSP)
            {
                chargingStateHash_ = UnityEngine.Animator.StringToHash("f02");
            }
        }

        /// <summary>
        /// チャージフラグの設定
        /// </summary>
        /// <param name="flag">チャージ中かのフラグ</param>
        public void setCharging(bool flag)
        {
            // Playback happens only when the flag actually changes, so calling setCharging(true)
            // every frame does not restart the charge animation at frame 0 each time.
            if (this.isCharging_ != flag)
            {
                if (flag)
                {
                    playAnimation(this.chargingStateHash_, TRANS_DURATION, FIXED_TIME);
                }
                else
                {
                    // Leaving the charge returns to the base class's CurrentStateHash rather than
                    // to a fixed state, with the same 0.2 s blend.
                    playAnimation(this.CurrentStateHash, TRANS_DURATION, FIXED_TIME);
                }
            }

            this.isCharging_ = flag;
        }

        /// <summary>
        /// アバター状態の適用
        /// </summary>
        /// <param name="avatarState"></param>
        /// <param name="transDuration">遷移時間[秒]</param>
        /// <param name="fixedTime">固定フレーム</param>
        public override void request(string avatarState, float transDuration, float fixedTime)
        {
            // requestSync runs before the charging check, so it receives every request, including
            // those made while charging.
            this.requestSync(avatarState);

            if (isCharging_)
            {
                //チャージ中なら何もしない
                return;
            }

            playAnimation(this.CurrentStateHash, transDuration, fixedTime);
        }

        public override void reset()
        {
            // setCharging(false) runs first, so a part that was charging plays CurrentStateHash
            // and drops the flag before clearAnim runs.
            setCharging(false);
            clearAnim();
        }
    }
}
