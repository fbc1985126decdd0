/*
 * Controls the character menu page and its five buttons: back, present, costume, scenario and
 * change, each wired to a callback in setup. It is set up without a tab-button prefab, so MenuBase
 * builds no button line for it. Button interactability follows the tutorial and is refreshed at
 * setup and on every visibility change. update also maps the escape key to the end callback
 * outside the tutorial, and disables the system button listener while the menu is hidden.
 */
namespace Pages.Frame.HomeTop.Menu
{
    using System;
    using Common;
    using UI;
    using UnityEngine;
    using UnityEngine.Serialization;

    /// <summary>メニュー用キャラクタービューの遷移実装と制御。</summary>
    [AddComponentMenu("Pages/Frame/HomeTop/Menu/DressMenu")]
    public sealed class DressMenu : MenuBase
    {
        #region serialize

        /// <summary>
        /// 戻るボタン
        /// </summary>
        [SerializeField]
        private UIButtonEx beckBtn_ = null;

        /// <summary>
        /// プレゼントボタン
        /// </summary>
        [SerializeField]
        private UIButtonEx presentBtn_ = null;

        /// <summary>
        /// 装備ボタン
        /// </summary>
        [SerializeField]
        private UIButtonEx dressBtn_ = null;

        /// <summary>
        /// シナリオボタン
        /// </summary>
        [SerializeField]
        private UIButtonEx scenarioBtn_ = null;

        /// <summary>
        /// チェンジボタン
        /// </summary>
        [SerializeField]
        private UIButtonEx changeBtn_ = null;

        /// <summary>
        /// Lets Unity load values saved under the earlier field name sbLnstr_.
        /// </summary>
        [FormerlySerializedAs("sbLnstr_")]
        [SerializeField]
        private InputSystem.SystemButtonListener sbLstnr_ = null;

        /// <summary>
        /// 終了したときのイベント
        /// </summary>
        private Action onTappedEnd_;

        #endregion serialize

        /// <summary>
        /// セットアップ処理
        /// </summary>
        /// <param name="parent">親ページへの参照。</param>
        /// <param name="onTappedEnd">「エンド」タブタップ時処理。</param>
        /// <param name="onTappedPresent">「贈り物」タブタップ時処理</param>
        /// <param name="onTappedCostume">「衣装チェンジ」タブタップ時処理</param>
        /// <param name="onTappedScenario">「シナリオ」タブタップ時処理</param>
        /// <param name="onTappedChara">「チェンジ」タブタップ時処理</param>
        public void setup(Root parent, Action onTappedEnd, Action onTappedPresent, Action onTappedCostume, Action onTappedScenario, Action onTappedChara)
        {
            // A null prefab gives a button width of 0, and PreWait is set to true on the animator.
            this.setupCore(parent, null, true);

            this.onTappedEnd_ = onTappedEnd;

            // Each callback is invoked directly, so a null argument throws when its button is
            // tapped.
            this.beckBtn_.onClick.AddListener(() => { onTappedEnd(); });
            this.presentBtn_.onClick.AddListener(() => { onTappedPresent(); });
            this.dressBtn_.onClick.AddListener(() => { onTappedCostume(); });
            this.scenarioBtn_.onClick.AddListener(() => { onTappedScenario(); });
            this.changeBtn_.onClick.AddListener(() => { onTappedChara(); });
            this.refreshBtnTuto();
        }

        /// <summary>
        /// 更新処理。
        /// </summary>
        /// <param name="dt"></param>
        public override void update(float dt)
        {
            base.update(dt);
            var com = UserStatus.Instance.tutorialData;
            // Any remaining next step of the main tutorial counts as being in the tutorial.
            var isTutorial = com.CurMainProg.Next != null; // チュートリアルは終了不可に

            // Disabling the listener while hidden keeps the escape key from ending a menu that is
            // not on screen.
            this.sbLstnr_.setForceDisabled(!this.Visible);

            if (!isTutorial && this.sbLstnr_.IsEscapeKeyTapped())
            {
                // The escape key uses the same end callback as the back button.
                this.onTappedEnd_();
            }
        }

        /// <summary>
        /// Visibleプロパティの変更時処理
        /// </summary>
        protected override void onVisChanged()
        {
            base.onVisChanged();
            // Re-evaluates the tutorial state each time visibility flips, so the buttons match the
            // step current at that moment.
            this.refreshBtnTuto();
        }

        /// <summary>
        /// チュートリアル状態に基づく表示を制御する
        /// </summary>
        private void refreshBtnTuto()
        {
            var td = UserStatus.Instance.tutorialData;

            // Returns true once the tutorial is finished, or when the current step equals "main_"
            // plus any given key. For example, during main_dressChg only the costume button is
            // enabled.
            Func<string[], bool> setButton = (keys) =>
            {
                if (td.CurMainProg.Next == null) return true;
                foreach (var key in keys)
                {
                    if (td.CurMainProg.compare("main_" + key) == 0) return true;
                }
                return false;
            };
            this.beckBtn_.interactable = setButton(new[] { "armaChg" });
            this.presentBtn_.interactable = setButton(new[] { "1stPresent" });
            this.dressBtn_.interactable = setButton(new[] { "dressChg" });
            this.scenarioBtn_.interactable = setButton(new[] { "1stCommu" });
            // The change button has no tutorial step and unlocks only after the tutorial is
            // finished.
            this.changeBtn_.interactable = (td.CurMainProg.Next == null);
        }
    }
}
