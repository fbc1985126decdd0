/*
 * Makes a button that fires onClick only after it has been held for longTapTime_ seconds, and a
 * plain click does nothing. While the button is held, Update builds up progress and shows it on a
 * slider through a power curve. After release, the slider drains in equal steps over
 * decreaseFrame_ Updates, and the remain animator is hidden when the slider reaches zero.
 */
using UnityEngine;
using UnityEngine.UI;

using Common;

namespace UI
{

public class UILongTapButton : UIFlipButton
{
    [SerializeField]
    private float longTapTime_ = 5;
    [SerializeField]
    private float sliderPow_ = 4;
    [SerializeField]
    private float decreaseFrame_ = 8;
    [SerializeField]
    private string pressedSE_ = null;
    [SerializeField]
    private UnityEngine.UI.Slider timeSlider_ = null;
    [SerializeField]
    private Animator remainAnim_ = null;
    private float progress_;

    /// <summary>
    /// This is true while the button is held, so that the drain step is computed once, on the first
    /// Update after release.
    /// </summary>
    private bool isGain_;
    private float decrease_;
    public void setLongTapTime(float t)
    {
        longTapTime_ = t;
        // The slider maximum is t raised to sliderPow_, so t=5 with power 4 gives 625, matching
        // the value reached by the formula in Update.
        timeSlider_.maxValue = Mathf.Pow(t, sliderPow_);
    }

    public override void OnPointerDown(UnityEngine.EventSystems.PointerEventData e)
    {
        base.OnPointerDown(e);

        if (string.IsNullOrEmpty(pressedSE_) == false)
        {
            Sound.Player.playSE(pressedSE_);
        }
    }

    /// <summary>
    /// This is left empty so a normal click never invokes onClick, and only a hold long enough in
    /// Update does.
    /// </summary>
    public override void OnPointerClick(UnityEngine.EventSystems.PointerEventData eventData)
    {
    }

	protected void Update ()
    {
        if (IsHolded)
        {
            isGain_ = true;
            remainAnim_.SetBool(AnimNHash.Visible, true);
            progress_ += Timer.Statics.fixedDeltaT(2f, false);
            // The value is T^p − (T−progress)^p. With T=5, p=4 and progress 1, that is
            // 625−256=369, so the bar moves fastest early in the hold.
            timeSlider_.value = Mathf.Pow(longTapTime_, sliderPow_) - Mathf.Pow(longTapTime_ - progress_, sliderPow_);
            // This fires once progress passes the hold time, plays the tap sound if one is set,
            // and then calls pressReset.
            if (progress_ > longTapTime_)
            {
                onClick?.Invoke();
                //SE再生
                string str = TappedSE;
                if (string.IsNullOrEmpty(str) == false)
                {
                    Sound.Player.playSE(str);
                }
                pressReset();
            }
        }
        else
        {
            if (isGain_)
            {
                isGain_ = false;
                // The drain step is the slider value at release divided by decreaseFrame_, so
                // 369/8 ≈ 46.1 per Update empties the bar in 8 Updates.
                decrease_ = timeSlider_.value / decreaseFrame_;
            }
            progress_ = 0;
            // The slider clamps at its minimum, so further subtraction while idle keeps it at
            // zero.
            timeSlider_.value -= decrease_;
            if (timeSlider_.value <= 0.0f)
            {
                remainAnim_.SetBool(AnimNHash.Visible, false);
            }
        }
        base.Update();
    }
}

} //UI
