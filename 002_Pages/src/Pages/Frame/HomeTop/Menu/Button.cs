/*
 * Drives one tab button of the home menu. setup fills in the object name, icon material, label
 * sprite, tap callback, alert mark mode and count, and an optional EventAnnounce target. After
 * that, the owner calls update every frame: it advances the alert mark and eases a square
 * highlight toward its selected or unselected size. setup must run before update and before
 * AlertMark is read, because both go through alertMark_, which setup prepares.
 */
namespace Pages.Frame.HomeTop.Menu
{
    using System;
    using Common;
    using Common.MiniAlertMark;
    using PMath;
    using UI;
    using UnityEngine;

    /// <summary>ボタン制御。</summary>
    [AddComponentMenu("Pages/Frame/HomeTop/Menu/Button")]
    public sealed class Button : MonoBehaviourEx
    {
        [SerializeField]
        private UIButtonEx button_ = null;

        [SerializeField]
        private UIRawImageEx icon_ = null;

        [SerializeField]
        private UIImageEx title_ = null;

        [SerializeField]
        private Handler alertMark_ = null;

        /// <summary>選択時アニメーション。</summary>
        [SerializeField]
        private RectTransform selAnimRoot_ = null;

        [SerializeField]
        private float selAnimSize_ = 20.0f;

        [SerializeField]
        private float selAnimHL_ = 0.2f;
        
        /// <summary>選択状態。</summary>
        public bool isSelected;

        /// <summary>タップ時処理。</summary>
        public Action onTapped;

        /// <summary>アラートマークの表示制御。</summary>
        public Body AlertMark
        {
            get { return this.alertMark_.Body; }
        }

        /// <summary>選択アニメーションルートを返す。</summary>
        public RectTransform SelAnimRoot
        {
            get { return this.selAnimRoot_; }
        }

        /// <summary>ボタン生成情報。</summary>
        public class SetupInfo
        {
            public string name;

            public Material mainMat;

            public Sprite labelSp;
            /// <summary>アラート表示形態</summary>
            public Common.MiniAlertMark.Body.Mode alertMode;

            /// <summary>タップ時処理。</summary>
            public Action onTapped;

            /// <summary>アラート表示数</summary>
            public int alertNum;
            
            /// <summary>EventAnnounce へ渡すイベント対象ID。</summary>
            public byte eventTargetId;

            public SetupInfo(string name, Material mainMat, Sprite labelSp, int eventTargetId, Common.MiniAlertMark.Body.Mode alertMode, int alertNum = 0, Action onTapped = null)
            {
                this.name = name;
                this.mainMat = mainMat;
                this.labelSp = labelSp;
                this.alertMode = alertMode;
                this.alertNum = alertNum;
                this.onTapped = onTapped;

                // Narrowed to byte. In the default unchecked context only the low 8 bits survive,
                // so for example 300 becomes 44.
                this.eventTargetId = (byte)eventTargetId;
            }
        }

        /// <summary>ボタンを生成。</summary>
        public void setup(SetupInfo info)
        {
            this.gameObject.name = "btn_" + info.name;
            this.icon_.material = info.mainMat;
            this.onTapped = info.onTapped;
            this.title_.sprite = info.labelSp;
            // The listener reads the onTapped field when it fires, not the value from info.
            // Assigning onTapped later therefore changes what a tap runs.
            this.button_.onClick.AddListener(() => {
                if (this.onTapped != null) { this.onTapped(); }
            });
            this.alertMark_.setup(info.alertMode);
            this.alertMark_.Body.amount = info.alertNum;

            // EventAnnounce記述
            Common.EventAnnounce.Root ea = this.GetComponent<Common.EventAnnounce.Root>();
            // The EventAnnounce component is optional. Without it, eventTargetId is not used.
            if (ea != null)
            {
                ea.setup(info.eventTargetId);
            }
        }

        /// <summary>表示を更新。</summary>
        public void update(float dt)
        {
            this.alertMark_.update(dt);

            // Target size is selAnimSize_ when selected, otherwise 0.
            var next = this.isSelected ? this.selAnimSize_ : 0.0f;
            // Blends the target with the current width, using a rate derived from the half-life
            // and this frame's dt.
            next = NTweener.linear(next, this.selAnimRoot_.sizeDelta.x, Statics.calcRateByHalfLife(this.selAnimHL_, dt));
            // Only the x size is read back, and the result is written to both axes, which keeps
            // the highlight square.
            this.selAnimRoot_.sizeDelta = new Vector2(next, next);
        }

        /// <summary>タップ可能かを切り替えます</summary>
        public void setIsValid(bool isValid)
        {
            // Switching interactable off stops clicks, so onTapped is not invoked while the button
            // is invalid.
            this.button_.interactable = isValid;
        }
    }
}
