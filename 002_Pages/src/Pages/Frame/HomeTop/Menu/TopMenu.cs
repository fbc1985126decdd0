/*
 * Home top menu. setup pairs each tap action and alert count with the btnRes_ entry at the same
 * index, in the fixed order story, multi, party, analyze, gacha, config, and builds one button
 * line from them. setBtnAlert changes a button's count later, and callbacks set by
 * setBtnStatChngCb run each time the menu becomes visible. setup must run before those two
 * methods, since it creates mainLine_ and onStatChanged_.
 */
namespace Pages.Frame.HomeTop.Menu
{
    using System;
    using UnityEngine;

    /// <summary>ホームのトップメニュー。ボタンは setup の処理の順（物語、マルチ、編成、解析、ガチャ、設定）に並ぶ。</summary>
    [AddComponentMenu("Pages/Frame/HomeTop/Menu/TopMenu")]
    public sealed class TopMenu : MenuBase
    {
        /// <summary>ボタン一つ分の見た目。</summary>
        [Serializable]
        private class BtnRes
        {
            public string name;
            public Material mainMat;
            public Sprite labelSp;
            public int eventTargetId;
            public Common.MiniAlertMark.Body.Mode alertMode;
        }

        [SerializeField]
        private RectTransform lineRoot_ = null;

        [SerializeField]
        private BtnRes[] btnRes_ = null;

        /// <summary>表示されたときに呼ぶ、ボタンごとの状態更新。</summary>
        private Action[] onStatChanged_;

        /// <summary>セットアップする。</summary>
        public void setup(Root parent, Button btnPrefab, Action onStory, Action onMulti, Action onParty, Action onAnalyze, Action onGacha, Action onConfig,
            int aNumStory, int aNumMulti, int aNumParty, int aNumAnalyze, int aNumGacha, int aNumConfig)
        {
            this.setupCore(parent, btnPrefab, true);

            var taps = new Action[] { onStory, onMulti, onParty, onAnalyze, onGacha, onConfig };
            var nums = new int[] { aNumStory, aNumMulti, aNumParty, aNumAnalyze, aNumGacha, aNumConfig };
            var info = new Button.SetupInfo[taps.Length];
            for (var i = 0; i < info.Length; ++i)
            {
                // btnRes_ needs at least six entries in this order; extra entries are ignored, and
                // fewer fail with an index error.
                var r = this.btnRes_[i];
                info[i] = new Button.SetupInfo(r.name, r.mainMat, r.labelSp, r.eventTargetId, r.alertMode, nums[i], taps[i]);
            }
            this.mainLine_ = new BtnLine(this, this.lineRoot_, info);
            // One callback slot per button, empty until setBtnStatChngCb fills it.
            this.onStatChanged_ = new Action[info.Length];
        }

        /// <summary>index 番のボタンのアラート数を変える。</summary>
        public void setBtnAlert(int index, int num)
        {
            this.mainLine_.btn[index].AlertMark.amount = num;
        }

        /// <summary>index 番のボタンの状態を、メニューが表示されるたびに cb で更新する。</summary>
        public void setBtnStatChngCb(int index, Action cb)
        {
            this.onStatChanged_[index] = cb;
        }

        protected override void onVisChanged()
        {
            base.onVisChanged();
            // Callbacks run only on becoming visible, and not before setup has created the array.
            if (!this.Visible || this.onStatChanged_ == null)
            {
                return;
            }
            foreach (var cb in this.onStatChanged_)
            {
                if (cb != null) { cb(); }
            }
        }
    }
}
