/*
 * Holds a serialized UIButtonEx and SelectionFrame and exposes them through read-only properties.
 */
using UnityEngine;
using UnityEngine.UI;

using UI;
using Sub.UI;

namespace Common.SortFilterWin
{
    /** 選択可能なボタンのインターフェイス */
    public class SelectBtn : MonoBehaviourEx
    {
        [SerializeField]
        private UIButtonEx btn_;
        [SerializeField]
        private SelectionFrame select_;

        public UIButtonEx Btn {
            get { return btn_; } }

        public SelectionFrame SelectFrame {
            get { return select_; } }
    }
}
