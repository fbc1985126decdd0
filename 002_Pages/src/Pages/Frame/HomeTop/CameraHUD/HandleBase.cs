/*
 * Shared visibility fade for the camera HUD handles. setVis restarts stateTCnt_ on every change,
 * and updateCore eases rootCG_'s alpha toward 1 or 0 using half-lives. updateCore returns false
 * once the handle has been hidden longer than aFadeOutTLen_, which tells subclasses to skip their
 * work.
 */
using PMath;
using UnityEngine;

namespace Pages.Frame.HomeTop.CameraHUD
{
    public abstract class HandleBase : MonoBehaviourEx
    {
        [SerializeField] private float aFadeInHL_ = 0.1f;
        [SerializeField] private float aFadeOutHL_ = 0.1f;

        [SerializeField] private float aFadeOutTLen_ = 1f;

        [SerializeField] private CanvasGroup rootCG_;

        protected bool visible_;
        protected float stateTCnt_;

        public virtual void setVis(bool vis)
        {
            if(visible_ == vis) { return; }
            visible_ = vis;
            stateTCnt_ = 0;
        }

        protected bool updateCore(float dt)
        {
            stateTCnt_ += dt;
            // After aFadeOutTLen_ seconds hidden, the alpha is forced to exactly 0.
            if( !visible_ && aFadeOutTLen_ < stateTCnt_ ) {
                rootCG_.alpha = 0;
                return false;
            }
            
            rootCG_.alpha = NTweener.linear(
                visible_ ? 1f : 0f,
                rootCG_.alpha,
                Statics.calcRateByHalfLife(visible_ ? aFadeInHL_ : aFadeOutHL_, dt));
            return true;
        }
    }
}
