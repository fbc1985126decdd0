/*
 * Builds a grid of icon filter buttons, four per row, inside BtnRoot and maps screen touches back
 * to them. createLayout instantiates the prefab. setupCore, a base-class override, sizes the
 * category and BtnRoot from the button count and fills buttons_ in row-major order.
 * getBtnByScreenPos reverses that layout using btnRootRtt_ and the btnSize_, columnCount_ and
 * rowCount_ stored by setupCore, so it only gives sensible results after setup. Awake creates
 * btnRootRtt_, and OnTransformParentChanged refreshes it after reparenting.
 */
using UnityEngine;

using UI;

namespace Common.SortFilterWin
{
    public class FilterIconCategory : FilterCategoryBase
    {
        [SerializeField]
        private FilterButton imageBtnPrefab_;
        [SerializeField]
        private Sprite[] sprites_;

        private RectTransTransformer btnRootRtt_;

        private Vector2 btnSize_;
        private float btnInterval_;
        private int rowCount_;
        private int columnCount_;

        public static FilterIconCategory createLayout()
        {
            // GetComponent returns null if the loaded prefab has no FilterIconCategory, and that
            // null is what callers receive.
            var instance = Object.Instantiate(
               SceneResources.load<GameObject>("filterIconCategory"));

            var category = instance.GetComponent<FilterIconCategory>();

            return category;
        }

        protected override void setupCore(FilterChunk.CategoryParam[] paramaters)
        {
            var btnCount = buttons_.Length;

            columnCount_ = 4;
            // Ceiling division: 10 buttons give (10 + 3) / 4 = 3 rows, with the last row holding
            // two.
            rowCount_ = (btnCount + columnCount_ - 1) / columnCount_;

            // btnInterval_ is not set in this class, so it stays 0 and each cell is exactly the
            // prefab's sizeDelta.
            btnSize_ = imageBtnPrefab_.rectTransform.sizeDelta
                + Vector2.right * btnInterval_;

            // Centre of the first cell in cell units, which centres the grid on BtnRoot's origin.
            // For example, 4 columns and 3 rows give (-1.5, 1), so column centres fall at -1.5,
            // -0.5, 0.5 and 1.5 cell widths.
            var startBtnPos = new Vector2(
                -(columnCount_ - 1) / 2.0f,
                (rowCount_ - 1) / 2.0f);

            // ボタン、選択枠のレイアウト
            rectTransform.sizeDelta = new Vector2(
                rectTransform.sizeDelta.x,
                btnSize_.y * rowCount_);

            var orgBtnRootPos = BtnRoot.anchoredPosition;
            var orgBtnRootSizeDelta = BtnRoot.sizeDelta;

            BtnRoot.sizeDelta = new Vector2(
                Mathf.Min(btnSize_.x * columnCount_, orgBtnRootSizeDelta.x),
                btnSize_.y * rowCount_);
            // Shifts BtnRoot left by half the width it lost. Going from 800 to a 600-wide grid
            // moves it by -100, which keeps the left edge in place for a centred pivot.
            BtnRoot.anchoredPosition = orgBtnRootPos
                + new Vector2(-(orgBtnRootSizeDelta.x - BtnRoot.sizeDelta.x) / 2.0f, 0.0f);

            // Btn収集
            for (int i = 0; i < btnCount; ++i)
            {
                var y = i / columnCount_;
                var x = i  % columnCount_;

                var newBtn = Object.Instantiate(imageBtnPrefab_);
                newBtn.rectTransform.SetParent(BtnRoot, false);
                RectTransTransformer.setRectWidth(newBtn.rectTransform, btnSize_.x);

                newBtn.rectTransform.localPosition = new Vector2(
                    btnSize_.x * (startBtnPos.x + x),
                    btnSize_.y * (startBtnPos.y - y)
                );
                // The parameter's integer value minus 8 selects the sprite. A value outside
                // sprites_ leaves the button hidden but still stored in buttons_, so hit testing
                // can still return it.
                var spriteIdx = (int)paramaters[i] - 8;
                if(spriteIdx >= 0 && spriteIdx < sprites_.Length) {
                    newBtn.setup(paramaters[i], sprites_[spriteIdx]);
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

            // Cell indices are counted from BtnRoot's left and top edges. For example, a 600 by
            // 300 root with 150 by 100 cells and posLo (100, 50) gives x = 400 / 150 = 2 and y =
            // 100 / 100 = 1, so btnId is 6.
            var x = (int)((posLo.x + size2.x) / btnSize_.x);
            var y = (int)((-posLo.y + size2.y) / btnSize_.y);

            // 余りが出ないように
            x = System.Math.Max(0, System.Math.Min(x, columnCount_));
            y = System.Math.Max(0, System.Math.Min(y, rowCount_));

            var btnId = x + y * columnCount_;

            // Empty cells in a short last row end up here: with 10 buttons, row 2 column 3 is id
            // 11, which returns null.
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
            // Skips the reset when the parent changes before Awake has created the transformer.
            if(null != btnRootRtt_)
            {
                btnRootRtt_.reset(BtnRoot);
            }
        }
    }
}
