/*
 * Draws a pinch indicator whose inner and outer parts move apart or together with the logarithm of
 * the pinch scale. The indicator also fades in a limit mark when the camera's FOV rate is near
 * either end. update runs each frame after the base alpha fade. setVis zeroes scaleFadeRate_
 * whenever the indicator is shown, so the shift grows in from nothing.
 */
using PMath;
using UI;
using UnityEngine;

namespace Pages.Frame.HomeTop.CameraHUD
{
    [AddComponentMenu("Pages/Frame/HomeTop/CameraHud/PinchHandle")]
    public class PinchHandle : HandleBase
    {
        [SerializeField] private float lmMkFadeInHL_ = 0.05f;
        [SerializeField] private float lmMkFadeOutHL_ = 0.1f;
        [SerializeField] private float pinchFadeInHL_ = 0.05f;
        [SerializeField] private float pinchFadeOutHL_ = 0.1f;
        [SerializeField] private float pinchShiftRate_ = 1f;
        [SerializeField] private float outerHideRange_ = 30f;

        [SerializeField] private UIImageEx limitMark_;
        [SerializeField] private RectTransform innerRoot_;
        [SerializeField] private RectTransform outerRoot_;
        [SerializeField] private CanvasGroup outerCG_;

        /// <summary>
        /// Holds the last shift while visible, so that when hidden the shift shrinks from that
        /// value instead of jumping to zero.
        /// </summary>
        private float lastShiftVal_ = 1f;
        private float scaleFadeRate_;

        public override void setVis(bool vis)
        {
            if(visible_ == vis) { return; }
            base.setVis(vis);
            if(vis) {
                scaleFadeRate_ = 0f;
            }
        }

        public void update(float dt, float camFovRate, float pinchScale)
        {
            if( !updateCore(dt) ) { return; }

            // log(1) is 0, so an unscaled pinch has no shift; scales above 1 give a positive shift
            // and scales below 1 a negative one. For example, a scale of 2 gives about 0.693 *
            // pinchShiftRate_.
            float shiftVal =
                visible_ ?
                    Mathf.Log(pinchScale) * pinchShiftRate_ : lastShiftVal_;

            lastShiftVal_ = shiftVal;

            {
                var scRate = Statics.calcRateByHalfLife( visible_ ? pinchFadeInHL_ : pinchFadeOutHL_, dt);
                scaleFadeRate_ = NTweener.linear(visible_ ? 1f : 0f, scaleFadeRate_, scRate);
            }

            shiftVal *= scaleFadeRate_;

            // Inside ±outerHideRange_, the outer part's alpha is proportional to the shift; for
            // example, 15 of 30 gives 0.5.
            if( -outerHideRange_ < shiftVal && shiftVal < outerHideRange_ ) {
                outerCG_.alpha = Mathf.Abs(shiftVal) / outerHideRange_;
            }
            else {
                outerCG_.alpha = 1f;
            }

            // The opposite signs move the inner and outer parts in opposite directions.
            innerRoot_.sizeDelta = new Vector2(shiftVal, 0);
            outerRoot_.sizeDelta = new Vector2(-shiftVal, 0);

            // The mark turns on within 1% of either end of the FOV range.
            var limitMkOn = camFovRate < 0.01f || 0.99f < camFovRate;

            {
                var col = limitMark_.color;
                col.a = NTweener.linear(
                    limitMkOn ? 1f : 0f,
                    col.a,
                    Statics.calcRateByHalfLife(
                        limitMkOn ? lmMkFadeInHL_ : lmMkFadeOutHL_, dt ));
                limitMark_.color = col;
            }
        }
    }
}
