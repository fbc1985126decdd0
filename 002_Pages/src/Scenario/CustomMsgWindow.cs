/*
 * Extends the message window with a teller icon. setting starts the icon's setup for the teller
 * and keeps the subscription in loadDisp_, which disposes it on the next setting call or on
 * OnDestroy. Update keeps the icon animator's loading flag on while the icon has not finished
 * loading.
 */
using UnityEngine;

using System;
using UniRx;

namespace Scenario
{
	public class CustomMsgWindow : MessageWindow 
	{
        
        [SerializeField]
        private Icon icon_ = null;

        [SerializeField]
        private bool calcTextPos_ = true;
        
        private SerialDisposable loadDisp_ = new SerialDisposable();


        /// <summary>
        /// Animator parameter hashes are computed once, on first use, and shared by every instance;
        /// 0 means not computed yet.
        /// </summary>
        static int animNoize_g = 0;
        static int animDefault_g = 0;
        static int animLoading_g = 0;

        public override void setting(Setting setting, bool userAnim = true, Action<Vector2> getAutoPos = null)
        {
            base.setting(setting, userAnim, getAutoPos);
            loadDisp_.Disposable = icon_?.setup(setting.tellerId, setting.isTellerVisible).Subscribe();
        }

        public void noizeAnim(bool enabled)
        {
            if (animNoize_g == 0)
            {
                animNoize_g = Animator.StringToHash("Noise");
            }
            if (animDefault_g == 0)
            {
                animDefault_g = Animator.StringToHash("Default");
            }

            icon_?.Anim?.SetTrigger(!enabled ? animDefault_g : animNoize_g);
        }

        /// <summary>
        /// When calcTextPos_ is off, base.onWriting is skipped entirely.
        /// </summary>
        protected override void onWriting(string body)
        {
            if (calcTextPos_)
            {
                base.onWriting(body);
            }
        }

        void Update() {
            if (null == icon_?.Anim) return;

            if (animLoading_g == 0)
            {
                animLoading_g = Animator.StringToHash("WhiteNoise");
            }


            if (icon_?.gameObject?.activeInHierarchy == true)
            {
                icon_?.Anim.SetBool(animLoading_g, icon_?.State != Icon.LoadState.Complete || icon_?.State == null);
            }
        }

        void OnDestroy()
        {
            loadDisp_.Disposable = null;
        }
    }
}
