/*
 * Each frame checks two things: that the current player has a lock target, and that the player's
 * action controller reports the COMBAT UI range mode. That one result drives the "in" animator
 * bool, the attack image alpha and the out-of-range marker. Both setters compare against preIn_,
 * which holds the previous frame's result, so they only touch the UI when the result changes.
 * Update stores the new result only after both setters have run.
 */
using UI;
using UnityEngine;
using BattleUI.Lock.Main;

namespace BattleUI
{
    /// <summary>
    /// Shows the attack button only while the current player has a lock target in combat
    /// range, and dims it with an out-of-range marker otherwise.
    /// </summary>
    public class UICombat : MonoBehaviourEx
    {
        [SerializeField] private Animator anim_;

        [SerializeField] private UIImageEx atkImg_;

        [SerializeField] private GameObject outRangeImg_;

        [SerializeField] private float disableAlpha_ = 0.2f;

        private readonly int keyHash_ = Animator.StringToHash("in");

        /// <summary>
        /// Starts true, so a first frame that also reads true changes nothing, and a first frame
        /// that reads false triggers both setters.
        /// </summary>
        private bool preIn_ = true;

        //===========================================
        private void setIn(bool isIn)
        {
            if (preIn_ == isIn)
                return;

            anim_.SetBool(keyHash_, isIn);
        }

        //===========================================
        private void setAtkBtn(bool isEnable)
        {
            var ctrl = BattleUICtrl.Instance;
            if (ctrl == null)
                return;

            // Same change check as setIn; it relies on Update not yet having overwritten preIn_
            // with this frame's result.
            if (preIn_ == isEnable)
                return;

            Color color = atkImg_.color;
            // Enabled gives full alpha 1; disabled uses disableAlpha_, 0.2 by default.
            color.a = (isEnable ? 1f : disableAlpha_);
            atkImg_.color = color;
            outRangeImg_.SetActive(!isEnable);
        }

        //===========================================
        private void Update()
        {
            var isEnable = enableCombat();

            setIn(isEnable);
            setAtkBtn(isEnable);

            // Stored even when setAtkBtn returned early because BattleUICtrl was missing.
            preIn_ = isEnable;
        }

        //===========================================
        private bool enableCombat()
        {
            // A missing controller, manager, player, lock target or action controller counts as
            // not in combat.
            if (BattleUICtrl.Instance == null)
                return false;

            var manager = UnitManager.Instance;
            if (manager == null)
                return false;

            var player = manager.getCurrentPlayer();
            if (player == null)
                return false;

            if (player.LockCtrl.getLockTarget() == null)
                return false;

            var pad = player.ActionCtrl;
            if (pad == null)
                return false;
            PlayerActionCtrl.UIRangeMode current = pad.getUIRangeMode();
            return current == PlayerActionCtrl.UIRangeMode.COMBAT;
        }
    }
}
