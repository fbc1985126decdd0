/*
 * Wraps a battle button so that a press runs one stored callback, unless the button is locked, in
 * which case a cancel sound plays instead. setLock toggles the lock marker and halves the image
 * alpha, and Start registers onPressed as the Combat button through BattleButtonSetupUtility.
 */
using UI;
using UnityEngine;
using UnityEngine.UI;

using System;


namespace BattleUI
{
    public class UICombatButton : MonoBehaviourEx
    {
        [SerializeField] private UIButtonEx btn_;

        [SerializeField] private UIImageEx img_;

        [SerializeField] private GameObject lock_;

        private Action callback_;

        private bool isLocked_ = false;

        public UIButtonEx Button
        {
            get { return btn_; }
        }

        //===========================================
        public void setLock(bool isLock)
        {
            isLocked_ = isLock;
            lock_.SetActive(isLock);
            Color color = img_.color;
            color.a = (isLock ? 0.5f : 1f);
            img_.color = color;
        }

        //===========================================
        public void setOnClick(Action callback)
        {
            // Replaces any earlier callback; passing null leaves presses with no action.
            callback_ = callback;
        }

        //===========================================
        void onPressed()
        {
            if (isLocked_)
            {
                Sound.Player.playSE("system_dialog_push_cancel");
                return;
            }

            if (null != callback_)
            {
                callback_();
            }
        }

        //===========================================
        private void Start()
        {
            // onPressed reads callback_ at press time, so a callback set before or after this
            // registration is still the one used.
            BattleButtonSetupUtility.setupButton(btn_, onPressed, BattleInput.ButtonType.Combat);
        }
    }
}
