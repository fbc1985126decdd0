/*
 * Draws a drag indicator: a frame stretching from the screen point srcPos towards dstPos, and an
 * icon that spins with the camera's rotation speed. update runs each frame after
 * HandleBase.updateCore has eased the alpha, and it stops early once the base reports the handle
 * fully faded. The frame's length is the distance divided by a scale blended from the distance
 * curve and the fade-in scale. Awake creates the screen transformer that update relies on.
 */
using PMath;
using UI;
using UnityEngine;
using UnityEngine.UI;

namespace Pages.Frame.HomeTop.CameraHUD
{
    [AddComponentMenu("Pages/Frame/HomeTop/CameraHud/DragHandle")]
    public class DragHandle : HandleBase
    {
        [SerializeField] private float posFadeTLen_ = 0.5f;

        [SerializeField] private AnimationCurve posFadeCrv_;

        [SerializeField] private RectTransform frame_;

        [SerializeField] private float frmScMin_ = 0.7f;
        [SerializeField] private float frmScMax_ = 1.3f;

        [SerializeField] private float frmFadeInSc_ = 1.5f;

        [SerializeField] private AnimationCurve frmScCrv_;

        [SerializeField] private UIImageEx icon_;

        [SerializeField] private float iconFadeInOmg_ = -15;
        [SerializeField] private float iconFadeInTLen_ = 0.3f;
        [SerializeField] private AnimationCurve iconFadeInCrv_;

        [SerializeField] private float iconOmgRate_ = -1500f;

        public Vector2 srcPos;
        public Vector2 dstPos;

        private RectTransTransformer rtt_;

        private float frmScFadeRate_;
        private float iconRot_;

        public override void setVis(bool vis)
        {
        }

        public void update(float dt, float camDeltaTheta)
        {
            if( !updateCore(dt) ) { return; }

            // Turns the camera's angle change this frame into a rate per second.
            var tgtOmg = camDeltaTheta / dt;

            // During the first iconFadeInTLen_ seconds of the current state, the curve value
            // blends the camera-driven rate with iconFadeInOmg_.
            if( stateTCnt_ < iconFadeInTLen_ ) {
                var st = iconFadeInCrv_.Evaluate(stateTCnt_);
                tgtOmg = NTweener.linear( tgtOmg, iconFadeInOmg_, st);
            }

            // The rotation accumulates across frames.
            iconRot_ += tgtOmg * iconOmgRate_ * dt;
            icon_.rectTransform.localRotation = Quaternion.AngleAxis( iconRot_, new Vector3(0,0,1) );

            // The handle sits at srcPos, and the frame points towards dstPos expressed in the
            // handle's local space.
            rectTransform.position = rtt_.screenToWorld(srcPos);

            var tgtPos = rtt_.screenToLocal(dstPos);
            // While hidden, the target retracts towards (0,-1) along posFadeCrv_ over posFadeTLen_
            // seconds, then stays at (0,-1).
            if( !visible_ ) {
                if( stateTCnt_ < posFadeTLen_ ) {
                    var st = posFadeCrv_.Evaluate(stateTCnt_ / posFadeTLen_);
                    tgtPos = Vector2.Lerp(tgtPos, new Vector2(0, -1), st);
                }
                else {
                    tgtPos = new Vector2(0, -1);
                }
            }

            float scRate;

            // The distance is capped at 700 before the curve maps it to a blend between frmScMax_
            // and frmScMin_.
            var st_ = frmScCrv_.Evaluate(Mathf.Min(tgtPos.magnitude, 700f));
            var scNoFadeIn = NTweener.linear(frmScMax_, frmScMin_, st_);
            st_ = Statics.calcRateByHalfLife(frmScFadeRate_, dt);
            // frmScFadeRate_ carries over between frames and blends frmFadeInSc_ with the
            // distance-based scale.
            frmScFadeRate_ = NTweener.linear(1, frmScFadeRate_, st_);
            scRate = NTweener.linear(frmFadeInSc_, scNoFadeIn, frmScFadeRate_);

            // The height is distance over scale; for example, 300 / 1.5 = 200.
            frame_.sizeDelta = new Vector2(frame_.sizeDelta.x, tgtPos.magnitude / scRate);
            // Adding 90 degrees to the Atan2 angle turns the frame's local downward axis onto the
            // target direction.
            frame_.rotation = Quaternion.AngleAxis( Mathf.Atan2(tgtPos.y, tgtPos.x) * Mathf.Rad2Deg + 90f, new Vector3( 0, 0, 1 ) );
        }

        private void Awake()
        {
            rtt_ = new RectTransTransformer(rectTransform);
        }

        private void OnTransformParentChanged()
        {
            // Skipped until Awake has created rtt_; after that, rtt_ is rebuilt for the new
            // parent.
            if(rtt_ == null) { return; }
            rtt_.reset(rectTransform);
        }
    }
}
