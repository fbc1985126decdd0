/*
 * Lays out image filter buttons in a single centred row inside BtnRoot, giving each a sprite by
 * its position, and maps screen touches back to them. setupCore fixes one row with one column per
 * button, widens each cell by a 26-unit gap, resizes the category and BtnRoot, and fills buttons_.
 * getBtnByScreenPos reverses that layout through btnRootRtt_, which Awake creates and
 * OnTransformParentChanged refreshes.
 */
using UnityEngine;

using UI;

namespace Common.SortFilterWin
{
    public class FilterSubCategory : FilterCategoryBase
    {
        [SerializeField]
        private UITextEx subCategoryText_;
        [SerializeField]
        private FilterButton imageBtnPrefab_;
        [SerializeField]
        private Sprite[] sprites_;

        private RectTransTransformer btnRootRtt_;

        private Vector2 btnSize_;
        private float btnInterval_;
        private int rowCount_;
        private int columnCount_;

        protected override void setupCore(FilterChunk.CategoryParam[] paramaters)
        {
            var btnCount = buttons_.Length;

            rowCount_ = 1;
            // With one row, the ceiling division reduces to one column per button: 5 buttons give
            // 5 columns.
            columnCount_ = (btnCount + rowCount_ - 1) / rowCount_;

            btnInterval_ = 26f;

            // A 100 by 100 prefab gives 126 by 100 cells, and each button's width is stretched to
            // 126 below.
            btnSize_ = imageBtnPrefab_.rectTransform.sizeDelta
                + Vector2.right * btnInterval_;

            // For 5 columns this is (-2, 0), so button centres sit at -252, -126, 0, 126 and 252.
            var startBtnPos = new Vector2(
                -(columnCount_ - 1) / 2.0f,
                (rowCount_ - 1) / 2.0f);

            // ボタン、選択枠のレイアウト
            rectTransform.sizeDelta = new Vector2(
                rectTransform.sizeDelta.x,
                btnSize_.y * rowCount_);

            var orgBtnRootPos = BtnRoot.anchoredPosition;
            var orgBtnRootSizeDelta = BtnRoot.sizeDelta;

            // BtnRoot takes the row's width, capped at its original width, and shifts left by half
            // of any reduction.
            BtnRoot.sizeDelta = new Vector2(
                Mathf.Min(btnSize_.x * columnCount_, orgBtnRootSizeDelta.x),
                btnSize_.y * rowCount_);
            BtnRoot.anchoredPosition = orgBtnRootPos
                + new Vector2(-(orgBtnRootSizeDelta.x - BtnRoot.sizeDelta.x) / 2.0f, 0.0f);


            // Btn収集
            for (int i = 0; i < btnCount; ++i)
            {
                var y = i / columnCount_;
                var x = i % columnCount_;

                var newBtn = Object.Instantiate(imageBtnPrefab_);
                newBtn.rectTransform.SetParent(BtnRoot, false);
                RectTransTransformer.setRectWidth(newBtn.rectTransform, btnSize_.x);

                newBtn.rectTransform.localPosition = new Vector2(
                    btnSize_.x * (startBtnPos.x + x),
                    btnSize_.y * (startBtnPos.y - y)
                );
                // Sprites follow button order. Buttons past the end of sprites_ stay in buttons_
                // but are hidden.
                if(i >= 0 && i < sprites_.Length) {
                    newBtn.setup(paramaters[i], sprites_[i]);
                }
                else {
                    newBtn.gameObject.SetActive(false);
                }
                buttons_[i] = newBtn;
            }
        }

        public override FilterButton getBtnByScreenPos(Vector2 posSc)
        {
            var posLo = btnRootRtt_.screenToLocal(posSc);  
            var size2 = BtnRoot.rect.size / 2.0f;
            if (posLo.x < -size2.x ||
                size2.x < posLo.x ||
                posLo.y < -size2.y ||
                size2.y < posLo.y)
            {
                return null;
            }

            // The column is counted in cells from BtnRoot's left edge: a 630-wide root with
            // 126-wide cells and posLo.x = 0 gives 315 / 126 = 2, the middle button.
            var x = (int)((posLo.x + size2.x) / btnSize_.x);
            var y = (int)((-posLo.y + size2.y) / btnSize_.y);

            // 余りが出ないように
            x = System.Math.Max(0, System.Math.Min(x, columnCount_));
            y = System.Math.Max(0, System.Math.Min(y, rowCount_));

            var btnId = x + y * columnCount_;

            // Returns null when the clamped index passes the last button.
            if (buttons_.Length <= btnId)
            {
                return null;
            }

            return buttons_[btnId];
        }

        private void Awake()
        {
            btnRootRtt_ = new RectTransTransformer(BtnRoot);
        }


        void OnTransformParentChanged()
        {
            // Skips the reset when the parent changes before Awake has run.
            if(null != btnRootRtt_)
            {
                btnRootRtt_.reset(BtnRoot);
            }
        }
    }
}
