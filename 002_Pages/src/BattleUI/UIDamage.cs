/*
 * Pooled floating damage number. A play overload sets the value, records an anchor (a followed
 * Transform or a fixed world point), seeds a random per-popup offset and starts the Anim fade.
 * Each Update then advances the fade, re-projects the anchor through BattleUICtrl.worldToCanvas
 * and adds the offset from calcOffset, which routes to the UpUp rise. When the fade ends or the
 * projected z is negative, destroy hands the instance back through the callback given to setup and
 * clears the anchor. The two int overloads only set the text and fade and leave the position
 * alone.
 */
using PMath;
using UI;
using UI.NumericText;
using UnityEngine;
using UnityEngine.UI;
using System;

namespace BattleUI
{
    public class UIDamage : MonoBehaviourEx
    {
        [SerializeField] private Root damageText_;

        [SerializeField] private Anim anim_;

        [SerializeField] private float forceMin_ = 400f;

        [SerializeField] private float forceMax_ = 1200f;

        [SerializeField] private float gravity_ = 2000;

        [SerializeField] private float widthRangeMin_ = 180f;

        [SerializeField] private float widthRangeMax_ = 360f;

        /// <summary>
        /// Release callback supplied by the owner; destroy invokes it, so setup must have been
        /// called before a popup can finish.
        /// </summary>
        private Action<UIDamage> destory_;

        /// <summary>
        /// Guards Update and destroy so that one play releases the popup at most once.
        /// </summary>
        private bool isActive_ = false;

        private Transform target_ = null;

        private Vector3 worldPosition_ = Vector3.zero;

        /// <summary>
        /// Seed for the offset; its parity picks the side, with odd seeds going left (dir -1) and
        /// even seeds going right.
        /// </summary>
        private uint seed_ = 0xff;

        private Vector3 centerOffset_ = Vector3.zero;

        private Vector3 targetPos_ = Vector3.zero;

        private float elapsedTime_ = 0f;

        private float force_ = 0f;

        private float widthRange_ = 0f;

        private Xorshift xorshift_ = new Xorshift();

        //==========================================================================
        #region Public Interface

        //==========================================================================
        public void setup(Action<UIDamage> destory)
        {
            destory_ = destory;
        }

        //==========================================================================
        public void setColor(Color color)
        {
            damageText_.color = color;
        }

        //==========================================================================
        public void play(int damage)
        {
            damageText_.setValue(damage);
            playAnimation();

            isActive_ = true;
        }

        //==========================================================================
        public void play(int damage, Color color)
        {
            damageText_.setValue(damage);
            damageText_.color = color;

            playAnimation();

            isActive_ = true;
        }

        //==========================================================================
        public void play(Transform target, float damage, uint seed)
        {
            // Set before updatePosition so that, if the anchor projects behind, destroy's guard
            // passes and the instance is returned to the pool.
            isActive_ = true;

            target_ = target;
            worldPosition_ = target_.position;
            damageText_.setValue(damage);
            seed_ = seed;

            setupAction(seed_);

            // A false result means the popup has already been released, so the fade is not
            // started.
            if (!updatePosition())
            {
                return;
            }

            playAnimation();
        }

        //==========================================================================
        public void play(Vector3 world, float damage)
        {
            isActive_ = true;

            target_ = null;
            worldPosition_ = world;
            damageText_.setValue(damage);
            // The int overload of Random.Range excludes its upper bound, so seeds fall in
            // 0..65534.
            seed_ = (uint)UnityEngine.Random.Range(0, 65535);

            setupAction(seed_);

            if (!updatePosition())
            {
                return;
            }

            playAnimation();
        }
        #endregion // Public Interface

        //==========================================================================
        #region private method
        private void destroy()
        {
            if (!isActive_)
                return;

            // The owner's callback runs first; the anchor is cleared afterwards so a pooled
            // instance keeps no reference to its old target.
            destory_(this);
            isActive_ = false;
            target_ = null;
            worldPosition_ = Vector3.zero;
        }

        //==========================================================================
        private void Update()
        {
            if (!isActive_)
                return;
            // update returns true only on the frame the fade finishes, and on that frame the
            // position is not refreshed.
            if (anim_.update())
            {
                destroy();
                return;
            }

            updatePosition();
        }

        //==========================================================================
        private bool updatePosition()
        {
            // If the target is gone or inactive, worldPosition_ keeps its last known value and the
            // number stays where the target was.
            if (target_ != null && target_.gameObject != null && target_.gameObject.activeSelf)
            {
                worldPosition_ = target_.position;
            }
            RectTransform rectTransform = this.rectTransform;
            if (null != rectTransform)
            {
                Vector3 viewPosition = BattleUICtrl.worldToCanvas(worldPosition_);
                Vector3 offset = calcOffset();
                Vector3 localPosition = viewPosition + offset;
                rectTransform.localPosition = localPosition;
                // A negative z from worldToCanvas releases the popup immediately.
                if (localPosition.z < 0)
                {
                    //Disable the UI
                    destroy();
                    return false;
                }
            }

            return true;
        }
        #endregion // private method

        #region Animation: Tween method
        //==========================================================================
        private void setupTween(uint seed)
        {
            xorshift_.Seed = seed;
            float dir = ((seed % 2) != 0) ? -1 : 1;
            centerOffset_ = new Vector3(dir * xorshift_.range(16f, 64f), xorshift_.range(16f, 64f), 0);
            Vector3 offset = new Vector3(dir * xorshift_.range(8f, 64f), xorshift_.range(8f, 64f), 0);
            targetPos_ = centerOffset_ + offset.normalized * xorshift_.range(200f, 300f);

            elapsedTime_ = 0f;
        }

        //==========================================================================
        private Vector3 calcTweenOffset()
        {
            float completePer = (elapsedTime_ / anim_.speed);
            elapsedTime_ += Time.deltaTime;

            Vector3 offset = Vector3.zero;
            offset.x = NTweener.easeOutQuart(centerOffset_.x, targetPos_.x, completePer);
            offset.y = NTweener.easeOutQuart(centerOffset_.y, targetPos_.y, completePer);

            return offset;
        }
        #endregion // Animation: Tween method

        #region Animation: Popup method
        //==========================================================================
        private void setupPopup(uint seed)
        {
            xorshift_.Seed = seed;
            float dir = ((seed % 2) != 0) ? -1 : 1;
            centerOffset_ = new Vector3(dir * xorshift_.range(16f, 64f), xorshift_.range(32f, 64f), 0);
            force_ = xorshift_.range(forceMin_, forceMax_);
            widthRange_ = dir * xorshift_.range(widthRangeMin_, widthRangeMax_);
            elapsedTime_ = 0f;
        }

        //==========================================================================
        private Vector3 calcPopupOffset()
        {
            float completePer = (elapsedTime_ / anim_.speed);
            elapsedTime_ += Time.deltaTime;

            Vector3 offset = Vector3.zero;

            offset.x = NTweener.linear(0, 1f, completePer) * widthRange_;

            offset.y = (force_ * completePer) - ((0.5f * gravity_) * (completePer * completePer));

            return offset + centerOffset_;
        }
        #endregion // Animation: Popup method

        #region Animation: UpUp method
        //==========================================================================
        private void setupUpUp(uint seed)
        {
            xorshift_.Seed = seed;
            float dir = ((seed % 2) != 0) ? -1 : 1;
            // Example: seed 7 gives dir -1, so x falls in -64..-16 and y in 16..64 canvas units
            // from the anchor.
            centerOffset_ = new Vector3(dir * xorshift_.range(16f, 64f), xorshift_.range(16f, 64f), 0f);
            elapsedTime_ = 0f;
        }

        //==========================================================================
        private Vector3 calcUpUpOffset()
        {
            float completePer = (elapsedTime_ / anim_.speed);
            elapsedTime_ += Time.deltaTime;

            Vector3 offset = Vector3.zero;
            offset.x = centerOffset_.x;
            // Rises at half of Configs.BaseScreenHeight per second, so after 0.5 s the number sits
            // a quarter of that height above its start offset. elapsedTime_ was already
            // incremented above, so the first frame moves by one frame's delta.
            offset.y = centerOffset_.y + elapsedTime_ * Configs.BaseScreenHeight * 0.5f;

            return offset;
        }
        #endregion // Animation: UpUp method

        //==========================================================================
        private void setupAction(uint seed)
        {
            // Each setup/calc pair shares centerOffset_ and elapsedTime_, so calcOffset must call
            // the calc method that matches the setup chosen here.
            setupUpUp(seed);
        }

        //==========================================================================
        private Vector3 calcOffset()
        {
            return calcUpUpOffset();
        }

        //==========================================================================
        private void playAnimation()
        {
            anim_.play();
        }

        //==========================================================================
        private void OnComplete()
        {
            // Same release path as the fade ending; destroy's guard makes any second call do
            // nothing.
            destroy();
        }

        /// <summary>
        /// Fade driver: play restarts the clock, and each update samples curve at elapsed/speed and
        /// writes the result to the CanvasGroup alpha.
        /// </summary>
        [Serializable]
        private class Anim
        {
            public CanvasGroup cg;

            public AnimationCurve curve;

            public float speed;

            private float dt_;

            private bool isPlay_ = false;

            //==========================================================================
            public void play()
            {
                isPlay_ = true;
                dt_ = 0;
            }

            //==========================================================================
            public bool update()
            {
                if (!isPlay_)
                    return false;
                dt_ += Time.deltaTime;
                // Example: with speed 0.8, the fade ends on the first frame where dt_ reaches 0.8.
                // The curve is sampled at that ratio, which can slightly exceed 1. speed is also
                // the divisor for the tween progress ratios.
                float timeProg = dt_ / speed;

                cg.alpha = curve.Evaluate(timeProg);
                isPlay_ = (timeProg < 1.0f);

                // Returns true on exactly one frame; later calls return false until play is called
                // again.
                return !isPlay_;
            }
        }
    }
}
