/*
 * Cycles a selection index each time the sibling UIButtonEx is clicked. A derived class calls
 * setupCore with a start index and a callback, and overrides refreshVis. refreshVis runs on setup
 * and after every click, before the callback receives the new index.
 */
using System;
using UnityEngine;

namespace Common.UI
{
    /// <summary>押すたびに選択番号を順に切り替えるボタンUI。見た目は派生クラスの refreshVis で切り替える</summary>
    [RequireComponent(typeof(global::UI.UIButtonEx))]
    public abstract class SelectBtnBase : MonoBehaviourEx
    {
        /// <summary>
        /// Must be above zero, because the click handler takes the index modulo this count.
        /// </summary>
        [SerializeField] int selNum_ = 2;       /*!< 選択肢の数 */

        protected int selIndex_;                /*!< 現在の選択番号 */

        global::UI.UIButtonEx button_;          /*!< 本体ボタン */
        Action<int> onChanged_;                 /*!< 選択番号が切り替わった時のコールバック */


        /// <summary>初期化</summary>
        protected void setupCore(int index, Action<int> onChanged)
        {
            // The index is not range-checked: with selNum_ 2 and index 5, the first click gives (5
            // + 1) % 2 = 0.
            selIndex_ = index;
            onChanged_ = onChanged;

            button_ = GetComponent<global::UI.UIButtonEx>();
            // Old listeners are cleared so calling setup again never registers the switch twice.
            button_.onClick.RemoveAllListeners();
            button_.onClick.AddListener(() =>
            {
                // e.g. with three choices the index runs 0, 1, 2, 0, ...
                selIndex_ = (selIndex_ + 1) % selNum_;
                refreshVis();
                if (onChanged_ != null) onChanged_(selIndex_);
            });

            refreshVis();
        }

        /// <summary>ボタンを出す・隠す（fast: 演出なしで即座に）</summary>
        public void setActive(bool active, bool fast = false)
        {
            gameObject.SetActive(active);
        }

        /// <summary>選択番号に合わせて表示を切り替える</summary>
        protected virtual void refreshVis()
        {
        }
    }
}
