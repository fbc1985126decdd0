/*
 * One hex on the debug map. It holds its row data, an open flag and a clear flag, and reports
 * presses to the owning map. setup stores the data and the two callbacks, then reset sets the icon
 * color and the starting state. While the hex is open, Update turns a short tap into press, which
 * calls the press callback, marks the hex cleared and then calls the clear callback.
 */
using UnityEngine;
using System;
using UI;
using InputSystem;

namespace Pages
{
    namespace Frame.QuestTop.SubPages.FrontierMap.Debug
    {
        /// <summary>
        /// ヘックスマップに載せるヘックス
        /// </summary>
        public sealed class DebugHexMapElem : MonoBehaviourEx
        {
            [SerializeField] UIImageEx typeIcon_;
            [SerializeField] UITextEx titleLbl_;
            [SerializeField] UITextEx clearIcon_;
            /// <summary>
            /// Active while the hex is closed and hidden once it opens.
            /// </summary>
            [SerializeField] UIImageEx openIcon_;
            [SerializeField] DebugHexColors colors_;
            [SerializeField] UIGraphicPointerInsideChecker checker_;

            public bool IsOpen { get; private set; }
            public bool IsClear { get; private set; }
            /// <summary>
            /// Fixed at 200 by setup; the map uses it to measure its bounds.
            /// </summary>
            public float Size { get; private set; }

            private DebugHexElemInfo info_;
            private Action<DebugHexElemInfo> pressCallback_;
            private Action clearCallback_;
            private FingerInput input_ = new FingerInput(false);

            public DebugHexElemInfo Info { get { return this.info_; } }

            /// <summary>
            /// 構築
            /// </summary>
            /// <param name="info"></param>
            /// <param name="pressCallback"></param>
            /// <param name="clearCallback"></param>
            public void setup(DebugHexElemInfo info, Action<DebugHexElemInfo> pressCallback, Action clearCallback)
            {
                this.info_ = info;
                this.pressCallback_ = pressCallback;
                this.clearCallback_ = clearCallback;
                this.titleLbl_.text = info.title;
                this.Size = 200f;
                // reset reads info_, so it must run after the assignment above.
                this.reset();
            }

            /// <summary>
            /// オープンする
            /// </summary>
            public void open()
            {
                this.setOpenFlag(true);
            }

            /// <summary>
            /// 各フラグをリセット
            /// </summary>
            public void reset()
            {
                this.typeIcon_.color = this.colors_.getColor(info_.type);
                setOpenFlag(this.info_.initOpen);
                this.IsClear = false;
                this.clearIcon_.gameObject.SetActive(false);
            }

            /// <summary>
            /// 強制的にクリア演出をさせる
            /// </summary>
            public void forceClear()
            {
                // Opens first because press ignores closed hexes, so a forced clear works on any
                // hex whatever its prerequisites.
                this.open();
                this.press();
            }

            /// <summary>
            /// ヘックスが押された時の処理
            /// </summary>
            private void press()
            {
                if(!this.IsOpen)
                {
                    return;
                }
                // Order matters here. The press callback runs while IsClear is still false, which
                // is how the map tells a first press from a repeat. The clear callback runs after
                // IsClear is set, so checkOpen counts this hex as cleared.
                this.pressCallback_?.Invoke(info_);
                this.IsClear = true;
                this.clearIcon_.gameObject.SetActive(true);
                this.clearCallback_?.Invoke();
            }

            /// <summary>
            /// オープンフラグ設定
            /// </summary>
            /// <param name="flag"></param>
            private void setOpenFlag(bool flag)
            {
                this.IsOpen = flag;
                this.openIcon_.gameObject.SetActive(!flag);
            }

            /// <summary>
            /// タップ検知
            /// </summary>
            void Update()
            {
                // Closed hexes skip input polling entirely, so taps on them are never read.
                if(!this.IsOpen)
                {
                    return;
                }
                this.input_.update(this.checker_.IsPointerInside);
                if (this.input_.IsLastTapped)
                {
                    // Only short taps count. A cleared hex can be pressed again, and doing so
                    // repeats both callbacks.
                    if (this.input_.LastTappedParam.isShortTap)
                    {
                        this.press();
                    }
                }
            }
        }
    }
}
