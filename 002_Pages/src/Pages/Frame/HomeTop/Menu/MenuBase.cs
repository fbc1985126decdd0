/*
 * Base for the home-top menus. A menu is visible only when both vis1, set from outside, and vis2,
 * set from the parent, are true. update advances the optional tab button line, calls onVisChanged
 * when Visible changes, and sends Visible to the animator. Subclasses must call setupCore first,
 * which stores the parent, the button prefab and its width and sets the PreWait flag. A BtnLine
 * created afterwards lays out buttons cloned from that prefab.
 */
namespace Pages.Frame.HomeTop.Menu
{
    using System;
    using Common;
    using UnityEngine;

    /// <summary>Menu ページとタブ要素の基底実装。</summary>
    public abstract class MenuBase : MonoBehaviourEx
    {
        #region

        /// <summary>コンテンツ用アニメーター。</summary>
        [SerializeField]
        protected Animator mainAnim_ = null;

        #endregion // serializable fields

        /// <summary>外部から制御する、表示状態の ON/OFF。 </summary>
        public bool vis1 = false;

        /// <summary>親からの表示状態。</summary>
        public bool vis2 = true;

        /// <summary>親の参照。</summary>
        protected Root parent_;

        /// <summary>タブボタンのプレハブ。</summary>
        private Button btnPrefab_;

        /// <summary>メインタブメニュー制御クラス。</summary>
        protected BtnLine mainLine_;

        /// <summary>前回表示状態。</summary>
        /// <remarks>各メニューが公開する表示可否か、親から渡された表示可否。</remarks>
        private bool lastVis_;

        /// <summary>表示状態の取得。</summary>
        /// <remarks>複数のフラグをまとめて返す。</remarks>
        public bool Visible
        {
            get { return this.vis1 && this.vis2; }
        }

        /// <summary>タブボタンの表示幅。</summary>
        protected float BtnWidth { get; private set; }

        /// <summary>ボタン列</summary>
        protected class BtnLine
        {
            /// <summary>
            /// Container the buttons are instantiated under and centered in.
            /// </summary>
            public RectTransform trans;

            /// <summary>生成済みタブボタン。</summary>
            public Button[] btn;

            /// <summary>相当数のタブボタンをセットアップする。</summary>
            /// <param name="btnInfo">セットアップ情報。</param>
            public BtnLine(MenuBase parent, RectTransform trans, Button.SetupInfo[] btnInfo)
            {
                // The array keeps one slot per info entry. A null entry leaves a null slot, but
                // its position still takes up room in the layout.
                this.btn = new Button[btnInfo.Length];
                this.trans = trans;

                for (var i = 0; i < this.btn.Length; ++i)
                {
                    if (btnInfo[i] == null)
                    {
                        this.btn[i] = null;
                        continue;
                    }

                    // This needs a non-null btnPrefab_ from setupCore. Its width is also what
                    // spaces the buttons.
                    var b = UnityEngine.Object.Instantiate<Button>(
                        parent.btnPrefab_,
                        trans,
                        false
                    );
                    
                    // Centers the row on the container. For example, three buttons of width 100
                    // sit at -100, 0 and 100; four sit at -150, -50, 50 and 150.
                    b.rectTransform.anchoredPosition = new Vector2((i - (this.btn.Length - 1) / 2.0f) * parent.BtnWidth, 0.0f);
                    // Each new button moves to the start of the sibling list. In the end, later
                    // indices come first, so earlier buttons are drawn over them.
                    b.rectTransform.SetAsFirstSibling();
                    b.setup(btnInfo[i]);
                    this.btn[i] = b;
                }
            }

            /// <summary>表示を更新。</summary>
            /// <param name="dt">前回呼び出しからの経過実時間。</param>
            public void update(float dt)
            {
                // Null slots from null setup entries are skipped.
                foreach (var n in this.btn)
                {
                    if (n == null)
                    {
                        continue;
                    }

                    n.update(dt);
                }
            }
        }

        /// <summary>表示を更新。</summary>
        /// <param name="dt">前回呼び出しからの経過実時間。</param>
        public virtual void update(float dt)
        {
            // mainLine_ stays null for menus without tab buttons, such as one set up with a null
            // prefab.
            if (this.mainLine_ != null)
            {
                this.mainLine_.update(dt);
            }

            // lastVis_ starts false, so the first update in which Visible is true triggers
            // onVisChanged once.
            if (this.lastVis_ != this.Visible)
            {
                this.lastVis_ = this.Visible;
                this.onVisChanged();
            }

            this.mainAnim_.SetBool(AnimNHash.Visible, this.Visible);
        }

        /// <summary>表示状態の変更時処理。</summary>
        protected virtual void onVisChanged()
        {
        }

        /// <summary>セットアップする。</summary>
        protected void setupCore(Root parent, Button btnPrefab, bool preWait)
        {
            this.parent_ = parent;
            this.btnPrefab_ = btnPrefab;
            // A null prefab leaves the width at 0 instead of throwing.
            this.BtnWidth = this.btnPrefab_?.rectTransform.sizeDelta.x ?? 0.0f;

            // PreWait is set once at setup; Visible is then driven every update.
            this.mainAnim_.SetBool(AnimNHash.PreWait, preWait);
        }
    }
}
