/*
 * A sort-option button that remembers its SortChunk.OrderBy and label. It shows selection by
 * recolouring the label and showing its selection frame. Awake hides the frame at once and clears
 * IsSelected, after which setSetectionState acts only on real changes.
 */
using UnityEngine;

using Sub.UI;
using UI;

namespace Common.SortFilterWin
{
    public sealed class SortButton : MonoBehaviourEx
    {
        [SerializeField]
        private UITextEx label_;
        [SerializeField]
        private SelectionFrame selectionFrame_;
        [SerializeField]
        private UIFlipButton btn_;

        /** ソート順 */
        private SortChunk.OrderBy order_;

        /// <summary>
        /// すでに選択されているか
        /// </summary>
        public bool IsSelected { get; private set; }

        public UIFlipButton Btn
        {
            get { return btn_; }
        }
        public SelectionFrame SelectionFrame
        {
            get { return selectionFrame_; }
        }


        /// <summary>
        /// 選択状態設定
        /// </summary>
        /// <param name="isSelected"></param>
        /// <param name="isImmediate"></param>
        public void setSetectionState(bool isSelected, bool isImmediate=false)
        {
            // Returning on an unchanged state means repeated calls leave the label colour and
            // frame untouched. This is also why Awake hides the frame directly rather than through
            // this method.
            if (IsSelected == isSelected)
            {
                return;
            }

            IsSelected = isSelected;

            if (null != label_)
            {
                label_.color = isSelected ? Color.black : Color.white;
            }

            if(null != selectionFrame_)
            {
                selectionFrame_.setVisible(isSelected, isImmediate);
            }
        }

        /// <summary>
        /// セットアップ
        /// </summary>
        /// <param name="order">ソート順</param>
        /// <param name="label">表示ラベル</param>
        public void setup(SortChunk.OrderBy order, string label)
        {
            // Without a label, setup returns before storing the order, so Order keeps its default
            // value.
            if (null == label_)
            {
                return;
            }

            label_.text = label;
            order_ = order;
        }

        private void Awake()
        {
            IsSelected = false;
            if (null != selectionFrame_)
            {
                selectionFrame_.setVisible(false, true);
            }
        }

        public SortChunk.OrderBy Order
        {
            get{ return order_; }
        }
    }
}
