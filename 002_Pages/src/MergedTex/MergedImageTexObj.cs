/*
 * Displays one merged-atlas texture through a UI RawImage, with an optional alpha fade-in. The
 * manager's binder assigns the image through __setSpriteCore__ and clears it through
 * __releaseSpriteCore__. The component gives itself back through Manager.deallocObj on
 * forceRelease or on destroy, and isReleased_ tracks which side currently owns the image.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

using PMath;

using Diagnostics;

namespace MergedTex
{
    [RequireComponent(typeof(UI.UIRawImageEx))]
    public sealed class MergedImageTexObj : MonoBehaviourEx
    {
        public RawImage RawImage { get { return image_; } }
        /// <summary>
        /// Returns 0 while released.
        /// </summary>
        public uint TexNameHash { get { return isReleased_ ? 0 : texNameHash_; } }
        public bool FixSizeToNativeSize { get { return fixSizeToNativeSize_; } }
        public void forceRelease() {
            if (isReleased_) return;
            manager_.deallocObj(this);
            stopFadeIn(false);
        }
        /// <summary>
        /// With fading on, alpha goes from 0 to 1 over fadeInTime_ using easeOutQuint, advanced
        /// once per Update frame; at time 0.3 s the eased value of 0.5 is used. Past 0.6 s it stops
        /// at full alpha.
        /// </summary>
        public void beginFadeIn() {
            if (!fadeIn_) {
                setImgAlpha(1f);
                return;
            }
            stopFadeIn(false);
            setImgAlpha(0f);
            var time = 0f;
            fadeInHandle_ = Observable.IntervalFrame(1, FrameCountType.Update).Subscribe(x => 
            {
                var dt = Timer.Statics.unscaledFixedDeltaT(2);
                time += dt;
                if (fadeInTime_ < time) {
                    stopFadeIn(true);
                } else {
                    var r = NTweener.easeOutQuint(0, 1, time/fadeInTime_);
                    setImgAlpha(r);
                }
            });
        }
        
        
        
        
        //	imple.
        //
        public void __setSpriteCore__(Manager manager, System.Action<RawImage> spriteSetup, uint texNameHash) {
            // Assignment is accepted only in the released state and after Awake has cached the
            // RawImage.
            if (!isReleased_) Error.stop();
            if (image_ == null) Error.stop();
            manager_ = manager;
            texNameHash_ = texNameHash;
            spriteSetup(image_);
            isReleased_ = false;
            beginFadeIn();
        }
        public void __releaseSpriteCore__() {
            image_.texture = null;
            isReleased_ = true;
            stopFadeIn(false);
        }
        
        
        
        
        
        //	implementation( private )
        //
        private const float fadeInTime_ = 0.6f;
        [SerializeField] private bool fixSizeToNativeSize_ = false;
        [SerializeField] private bool fadeIn_ = false;
        private RawImage image_;
        private uint texNameHash_;
        private Manager manager_;
        private System.IDisposable fadeInHandle_;
        /// <summary>
        /// Starts released so the first assignment passes the check in __setSpriteCore__.
        /// </summary>
        private bool isReleased_ = true;
        
        //	unity message.
        private void Awake() {
            image_ = GetComponent<RawImage>();
            if (fadeIn_) setImgAlpha(0f);
        }
        private void OnDestroy() {
            stopFadeIn(false);
            
            if (!isReleased_) manager_.deallocObj(this);
        }
        /// <summary>
        /// Sets alpha even when no fade is running, so forceRelease and release also hide the
        /// image.
        /// </summary>
        private void stopFadeIn(bool visible) {
            setImgAlpha(visible ? 1 : 0);
            if (fadeInHandle_ == null) return;
            fadeInHandle_.Dispose();
            fadeInHandle_ = null;
        }
        private void setImgAlpha(float a) {
            var c = image_.color;
            c.a = a;
            image_.color = c;
        }
    }
}
