/*
 * Shows an actress's LP through a count-up label, plus a floating "+N" label whenever the value
 * changes. show binds the actress, optionally resets the counter, and snapshots the current LP.
 * update runs every frame: it feeds the live LP to the counter, compares it with the snapshot to
 * start the pop-up, and plays the pop-up's alpha and height curves over upAnimTLen_. The title
 * button opens ActressTitleWin for the bound actress and stays disabled before the main_finish
 * tutorial step.
 */
namespace Pages.Frame.HomeTop.Menu.DressHeader
{
    using Common;
    using UI;
    using UI.NumericText;
    using UnityEngine;

    [AddComponentMenu("Pages/Frame/HomeTop/Menu/DressHeader/LPView")]
    public class LPView : MonoBehaviourEx
    {
        #region serialize

        [SerializeField]
        private Animator mainAnim_ = null;

        [SerializeField]
        private CountUpFx label_ = null;

        [SerializeField]
        private UITextEx upLbl_ = null;

        [SerializeField]
        private float upAnimTLen_ = 2.0f;

        [SerializeField]
        private AnimationCurve upAnimACrv_ = null;

        [SerializeField]
        private AnimationCurve upAnimPosCrv_ = null;

        [SerializeField]
        private UIButtonEx titleBtn_ = null;

        #endregion serialize

        /// <summary>
        /// 表示中かどうか
        /// </summary>
        private bool visible_;

        private UserData.Actress tgtAct_;

        /// <summary>
        /// Starts far past upAnimTLen_, so the pop-up label stays hidden until the first change is
        /// seen.
        /// </summary>
        private float upAnimTCnt_ = 9999.0f;

        /// <summary>
        /// LP already shown to the player; a difference from the actress's live LP triggers the
        /// pop-up.
        /// </summary>
        private long lastLP_;

        private bool isSetupTitleBtn_;

        /// <summary>
        /// LP を表示させる
        /// </summary>
        public void show(uint actId, bool resetCnt)
        {
            // 表示中
            if (this.visible_)
            {
                return;
            }

            this.visible_ = true;
            this.tgtAct_ = UserStatus.Instance.actressList[actId];
        
            if (resetCnt)
            {
                // When resetCnt is true, the counter target is set to 0 first, before update
                // starts targeting the real LP.
                this.label_.setTargetValue(0, true);
            }

            // Taking the snapshot here means the LP present at show time does not produce a
            // pop-up.
            this.lastLP_ = this.tgtAct_.LP;

            this.mainAnim_.Play(AnimNHash.Hidden);

            var td = UserStatus.Instance.tutorialData;
            // A negative compare result means progress has not yet reached main_finish.
            var isTutorial = td.CurMainProg.compare("main_finish") < 0;
            this.titleBtn_.interactable = !isTutorial; // チュートリアル中は開かせないように

            // The listener is added only once. Its lambda reads tgtAct_ when tapped, so it follows
            // the latest show.
            if (this.isSetupTitleBtn_) { return; }

            this.isSetupTitleBtn_ = true;
            this.titleBtn_.onClick.AddListener(() => { ActressTitleWin.Body.create(Game.TexManager, tgtAct_.Id); });
        }

        /// <summary>
        /// LP を隠す
        /// </summary>
        public void hide()
        {
            // 表示中でない
            if (!this.visible_)
            {
                return;
            }

            // The actress binding is kept, so update goes on tracking LP while the view animates
            // out.
            this.visible_ = false;
        }

        /// <summary>
        /// Must be called every frame with elapsed time: it drives the counter, the pop-up timer
        /// and the animator flag.
        /// </summary>
        public void update(float dt)
        {
            // LP反映と、以前の値から増えた場合の演出
            if (this.tgtAct_ != null)
            {
                this.label_.setTargetValue(this.tgtAct_.LP, false);

                if (this.lastLP_ != this.tgtAct_.LP)
                {
                    this.upAnimTCnt_ = 0.0f;

                    // Example: snapshot 120 and LP 150 gives the text "+30", and the snapshot then
                    // becomes 150.
                    this.upLbl_.text = "+" + (this.tgtAct_.LP - this.lastLP_);
                    this.upLbl_.gameObject.SetActive(true);
                    this.lastLP_ = this.tgtAct_.LP;
                }
            }

            if (this.upAnimTCnt_ < this.upAnimTLen_)
            {
                // Normalized time from 0 to 1. For example, with a length of 2 and a count of 0.5,
                // the curves are sampled at 0.25.
                var rate = this.upAnimTCnt_ / this.upAnimTLen_;
                this.upLbl_.color = new Color(1.0f, 1.0f, 1.0f, this.upAnimACrv_.Evaluate(rate));
                this.upLbl_.rectTransform.anchoredPosition = new Vector2(this.upLbl_.rectTransform.anchoredPosition.x, this.upAnimPosCrv_.Evaluate(rate));
            }
            else
            {
                // Once the timer passes the length, the label stays off until the next change
                // resets the count.
                this.upLbl_.gameObject.SetActive(false);
            }

            this.upAnimTCnt_ += dt;

            this.mainAnim_.SetBool(AnimNHash.Visible, this.visible_);
        }
    }
}
