/*
 * Fakes a camera autofocus on the home scenario camera. While the field of view is changing it
 * blurs the image, adds vignette and chromatic aberration, and plays a focus sound. Each update
 * compares a smoothed, lagging copy of the field of view with the real one. That log ratio, plus a
 * short fade-in term, becomes one value that every effect curve and the sound's volume and pitch
 * read. The focus sound is started once with all sound effects muted, and the volume is restored
 * one frame later, when the sound is marked ready. Nothing happens while forceStop is set, and the
 * sound is only muted then.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

using Scenario;
using Common;

using UniRx;

namespace Pages.Frame.HomeTop
{
    [AddComponentMenu("Pages/Frame/HomeTop/CamAutoFocusSim")]
    public class CamAutoFocusSim : MonoBehaviourEx
    {
        [SerializeField] UnityStandardAssets.ImageEffects.VignetteAndChromaticAberration vignetteFx_ = default;
        [SerializeField] UnityStandardAssets.ImageEffects.BlurOptimized blurFx_ = default;
        [SerializeField] AnimationCurve blurCurve_ = default;
        [SerializeField] AnimationCurve vgntCurve_ = default;
        [SerializeField] AnimationCurve caCurve_ = default;
        [SerializeField] AnimationCurve fadeInCurve_ = default;
        [SerializeField] string focusSe_ = default;
        [SerializeField] AnimationCurve fcsSeVCurve_ = default;
        [SerializeField] AnimationCurve fcsSePCurve_ = default;
        [SerializeField] float focusHL_ = 0.1f;
        [SerializeField] float minBlur_ = 0.05f;
        [SerializeField] float blrDwnSmplMin_ = 0.7f;
        [SerializeField] float fadeInTLen_ = 0.5f;

        /// <summary>
        /// Starts as true, so update does nothing until the owner sets it to false after setup.
        /// </summary>
        public bool forceStop = true;

        private ScenarioPlayerHome homePlayer_;
        private Camera camera_;
        private float fadeInTimeCnt_;
        private float lastFov_;
        private bool isReadyFocusSE_;
        private Sound.CorePlayerAdx.AtomSourceHolder focusSE_;

        public void setup(ScenarioPlayerHome homePlayer)
        {
            this.homePlayer_ = homePlayer;
            this.isReadyFocusSE_ = false;
        }

        public void update(float dt)
        {
            if (this.forceStop)
            {
                if (this.focusSE_ != null)
                {
                    // The sound is muted rather than stopped, so it can be heard again once
                    // forceStop is cleared.
                    this.focusSE_.AtomSource.volume = 0.0f;
                }

                return;
            }

            // Returns without change while the player, stage, camera controller or camera is
            // missing.
            var cam = this.homePlayer_?.TheaterStage?.cameraCtrl()?.Camera;
            if (cam == null) { return; }

            // A new camera restarts the fade-in and resets the smoothed field of view to the
            // current one, so the change itself causes no blur jump.
            if (this.camera_ != cam)
            {
                this.camera_ = cam;
                this.fadeInTimeCnt_ = 0.0f;
                this.lastFov_ = cam.fieldOfView;
            }

            // フェードインのカウンタ
            this.fadeInTimeCnt_ += dt;
            var fI = 0.0f;
            // The fade-in term only counts while the counter is below fadeInTLen_. For example,
            // 0.25 seconds into a 0.5-second fade evaluates the curve at 0.5, and after that the
            // term is 0.
            if (this.fadeInTimeCnt_ < this.fadeInTLen_) { fI = this.fadeInCurve_.Evaluate(this.fadeInTimeCnt_ / this.fadeInTLen_); }

            // 擬似自動フォーカスの追従スピード計算
            this.lastFov_ = PMath.NTweener.linear(cam.fieldOfView, this.lastFov_, PMath.Statics.calcRateByHalfLife(this.focusHL_, dt));

            // カーブ評価値
            var val = Mathf.Clamp(Mathf.Log10(this.lastFov_ / cam.fieldOfView), -1.0f, 1.0f) + fI;

            // ブラー
            var blrRatio = this.blurCurve_.Evaluate(val);
            // Ratios below minBlur_ switch the blur effect off completely instead of rendering a
            // tiny blur.
            if (blrRatio < this.minBlur_)
            {
                this.blurFx_.enabled = false;
            }
            else
            {
                this.blurFx_.enabled = true;
                // Downsampling is used only above the threshold. For example, a ratio of 0.8
                // against 0.7 gives 1, and a ratio of 0.5 gives 0.
                this.blurFx_.downsample = (this.blrDwnSmplMin_ < blrRatio) ? 1 : 0;
                this.blurFx_.blurSize = blrRatio;
            }

            // ビネット
            this.vignetteFx_.intensity = this.vgntCurve_.Evaluate(val);

            // 色収差
            this.vignetteFx_.chromaticAberration = this.caCurve_.Evaluate(val);

            // 遷移開始時の雑音回避用コード
            if (this.focusSE_ == null)
            {
                // The global effect volume is set to 0 and the new source is muted, so the sound
                // starts silently. One Update frame later the saved volume is restored and
                // isReadyFocusSE_ is set.
                var sndPlayer = (Sound.CorePlayerAdx)Configs.SoundCorePlayer;
                Observable.ReturnUnit()
                    .SelectMany((_) =>
                    {
                        var volume = sndPlayer.SeVolume;
                        sndPlayer.setSeVolume(0);
                        this.focusSE_ = sndPlayer.getAtomSourceHolder(sndPlayer.playSE(this.focusSe_));
                        if (this.focusSE_ != null) { this.focusSE_.AtomSource.volume = 0; }
                        return Observable.Return(volume);
                    })
                    .DelayFrame(1, FrameCountType.Update)
                    .Subscribe(vol => { sndPlayer.setSeVolume(vol); this.isReadyFocusSE_ = true; });
            }

            // Until that delayed step has run, the source keeps volume 0, so curve values are
            // applied only after the mute is lifted.
            if (this.isReadyFocusSE_ && this.focusSE_ != null)
            {
                this.focusSE_.AtomSource.volume = this.fcsSeVCurve_.Evaluate(val);
                this.focusSE_.AtomSource.pitch = this.fcsSePCurve_.Evaluate(val);
            }
        }

        void OnDestroyed()
        {
            if (this.focusSE_ != null)
            {
                Sound.Player.stopSE(this.focusSE_.Handle);
                this.focusSE_ = null;
            }
        }

        /// <summary>
        /// Mutes the sound while the component is disabled. Once it is ready, the next update sets
        /// the volume again from the curve.
        /// </summary>
        void OnDisable()
        {
            if (this.focusSE_ != null) { this.focusSE_.AtomSource.volume = 0.0f; }
        }
    }
}
