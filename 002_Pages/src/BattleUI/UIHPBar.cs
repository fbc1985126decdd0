/*
 * Displays HP as a number and a bar that catch up gradually on damage. set and reset store the
 * target values, and Update moves the displayed number and ratio toward them each frame. Losses
 * animate slowly and play the damage effect, gains jump straight to the target, and a pinch marker
 * shows while the ratio is at or below the configured threshold. A static perfect flag shared by
 * every instance turns the number from cyan to white once it changes after setup.
 */
using UI.NumericText;
using UnityEngine;

namespace BattleUI
{
    public class UIHPBar : MonoBehaviourEx
    {


        [SerializeField]
        private BarAnimBase bar_ = null;

        [SerializeField]
        private Root hp_ = null;

        [SerializeField]
        private SimpleAnim dmg_ = null;

        [SerializeField]
        private GameObject hpPinch_ = null;

        /// <summary>
        /// Static, so it is shared by every UIHPBar; setup sets it true, and updateText in each
        /// instance notices any later change.
        /// </summary>
        public static bool isPerfect_g = false;

        private static bool isPerfectPrev_g = false;

        private int currentHp_ = 0;
        private int displayHp_ = 0;

        private float currentHpRatio_ = 0f;
        private float displayHpRation_ = 0f;

        private float pinchRatio_ = 0.2f;

        //==============================================
#region public interface
        public void setup()
        {
            if (hpPinch_ != null) hpPinch_.SetActive(false);
            pinchRatio_ = Battle.Instance.Defines.getValue("showHpPinchRatio");
            isPerfect_g
                = isPerfectPrev_g
                = true;
            hp_.color = Color.cyan;

            BarAnimStage bar = (bar_ != null) ? bar_.gameObject.GetComponent<BarAnimStage>() : null;
            if (bar != null)
            {
                bar.setSepRatio(Singleton<DefinesTableAccessor>.Instance.battleWarningHp);
            }
        }

        //==============================================
        public void reset(float hitPoint, float hpRatio)
        {
            // Uses the ceiling here, whereas set truncates. Both displayed values are snapped, so
            // no catch-up animation follows.
            displayHp_ = currentHp_ = Mathf.CeilToInt(hitPoint);
            displayHpRation_ = currentHpRatio_ = hpRatio;

            setText(currentHp_);
            if (hpPinch_ != null) hpPinch_.SetActive(hpRatio <= pinchRatio_);
        }

        //==============================================
        public void set(float hitPoint, float hpRatio)
        {
            // Only a drop below the stored value plays the damage effect; increases do not.
            if (hitPoint < currentHp_)
            {
                dmg_.play();
            }

            currentHp_ = (int)hitPoint;
            currentHpRatio_ = hpRatio;

            if (hpPinch_ != null) hpPinch_.SetActive(hpRatio <= pinchRatio_);
        }

        //==============================================
        private void setText(int hp)
        {
            hp_.setValue(hp);
        }

        //==============================================
        private void setRatio(float ratio)
        {
            if (bar_ != null)
            {
                bar_.setRatio(ratio);
            }
        }
#endregion // public interface

        //==============================================
        private void updateText()
        {
            if (isPerfectPrev_g != isPerfect_g)
            {
                isPerfectPrev_g = isPerfect_g;
                hp_.color = Color.white;
            }

            if (currentHp_ == displayHp_)
                return;

            // Gains use t = 1 and jump straight to the target. Losses move an eighth of the gap
            // per frame and are truncated: 100 toward 20 gives 90, and 21 toward 20 gives 20.125,
            // shown as 20, so the number reaches its target.
            displayHp_ = (int)Mathf.Lerp(displayHp_, currentHp_, (currentHp_ >= displayHp_) ? 1f : 0.125f);
            setText(displayHp_);
        }

        //==============================================
        private void updateSlider()
        {
            if (currentHpRatio_ != displayHpRation_)
            {
                // Losses close 30% of the gap per frame and gains jump; the snap below ends the
                // approach once the gap is under 0.001.
                displayHpRation_ = Mathf.Lerp(displayHpRation_, currentHpRatio_, (currentHpRatio_ < displayHpRation_) ? 0.3f : 1f);

                if (Mathf.Abs(currentHpRatio_ - displayHpRation_) < 0.001f)
                    displayHpRation_ = currentHpRatio_;
            }

            // The bar is written every frame, even when nothing changed.
            setRatio(displayHpRation_);
        }

        //==============================================
        private void Update()
        {
            updateText();
            updateSlider();
        }
    }
}
