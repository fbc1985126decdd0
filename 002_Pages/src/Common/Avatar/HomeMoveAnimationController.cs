/*
 * Drives the home movement blend state from a velocity: it plays the move state and sets two
 * direction parameters normalised by a maximum speed. The maximum speed is fixed once at
 * construction from the avatar's x scale. The direction parameters are boosted for diagonal
 * movement, more strongly when moving backward.
 */
using Common;
using UnityEngine;
using UniRx;


namespace Common.Avatar
{
    //ホームでの走りを作ってみる.
    public sealed class HomeMoveAnimationController
    {
        /// <summary>
        /// Top speed at scale 1, multiplied by the avatar's x scale in setup.
        /// </summary>
        const float DEFAULT_SPEED = 2.5f;
        /// <summary>
        /// Largest boost applied to the direction parameters when moving diagonally forward;
        /// BACK_RATIO plays the same part backward.
        /// </summary>
        const float FRONT_RATIO = 2.5f;
        const float BACK_RATIO = 5.0f;

        AliceAvatar avatar_;
        float maxSpd_ = DEFAULT_SPEED;

        static readonly int homeMoveStateHash_g = Animator.StringToHash("homeMove");

        static readonly int dirXHash_g = Animator.StringToHash("DirectionX");
        static readonly int dirYHash_g = Animator.StringToHash("DirectionY");

        public HomeMoveAnimationController(AliceAvatar avatar)
        {
            setup(avatar);
        }

        public float MaxSpeed { get { return maxSpd_; } }

        /// <summary>
        /// 移動パターンの再生
        /// </summary>
        /// <param name="spd">移動量. Y成分は無視.</param>
        public void playMove(Vector3 spd)
        {
            avatar_.Anim.Play(homeMoveStateHash_g);
            setMoveDirection(spd.x / MaxSpeed, spd.z / MaxSpeed);
        }

        void setup(AliceAvatar avatar)
        {
            avatar_ = avatar;

            //アバターのスケールに応じて移動速度を決定する.
            var avatarScl = avatar_.transform.lossyScale;
            // The scale is read only here, so later scale changes do not alter the speed.
            maxSpd_ = DEFAULT_SPEED * avatarScl.x;
        }

        /// <summary>
        /// The boost grows with how diagonal the motion is, using the smaller of the forward part
        /// and the absolute sideways part, with Mathf.Lerp clamping it to 0..1. For (0.5, 0.5) the
        /// ratio is 1.75 and both parameters become 0.875. Straight motion keeps a ratio of 1, and
        /// zero forward motion takes the backward branch with a factor of 0.
        /// </summary>
        void setMoveDirection(float dirX, float dirY)
        {
            var ratio = 1.0f;

            var absX = Mathf.Abs(dirX);
            if (0 < dirY)
            {
                ratio = Mathf.Lerp(1.0f, FRONT_RATIO, Mathf.Min(dirY, absX));
            }
            else
            {
                ratio = Mathf.Lerp(1.0f, BACK_RATIO, Mathf.Min(-dirY, absX));
            }

            avatar_.Anim.SetFloat(dirXHash_g, dirX * ratio);
            avatar_.Anim.SetFloat(dirYHash_g, dirY * ratio);
        }
    }
}
