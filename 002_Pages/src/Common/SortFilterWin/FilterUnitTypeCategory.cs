/*
 * Splits unit-type icon buttons evenly into groups, one per entry in subParents_, places the
 * groups side by side and maps screen touches to a button. setupCore sizes each group to its
 * buttons plus one spare cell and sizes the whole category to the groups' total width. It then
 * clones the prefab into each group in turn, filling buttons_ with a running index that also picks
 * the icon. getBtnByScreenPos treats allBtnArea_ as one row of cells and skips the spare cells;
 * its transformer is created in Awake and refreshed on reparenting.
 */
using UnityEngine;

using UI;

namespace Common.SortFilterWin
{
    public class FilterUnitTypeCategory : FilterCategoryBase
    {
        [SerializeField]
        private FilterButton imageBtnPrefab_;
        [SerializeField]
        private RectTransform allBtnArea_;
        [SerializeField]
        private RectTransform[] subParents_;
        [SerializeField]
        private Sprite[] iconSprites_;

        private RectTransTransformer allBtnAreaRtt_;

        private float btnInterval_;
        private Vector2 btnSize_;

        private int btnSubCount_;

        public static FilterUnitTypeCategory createLayout()
        {
            var instance = Object.Instantiate(
               SceneResources.load<GameObject>("filterUnitTypeCategory"));


            var category = instance.GetComponent<FilterUnitTypeCategory>();

            return category;
        }

        protected override void setupCore(FilterChunk.CategoryParam[] paramaters)
        {
            // subParents_ must be non-empty. This is integer division: 6 buttons over 2 groups
            // give 3 each, while with 7 buttons slot 6 of buttons_ is not filled by the loop
            // below.
            btnSubCount_ = buttons_.Length / subParents_.Length;

            btnInterval_ = 26f;

            btnSize_ = imageBtnPrefab_.rectTransform.sizeDelta
                + Vector2.right * btnInterval_;

            var startBtnPos = new Vector2(
                -(btnSubCount_ - 1) / 2.0f,
                0.0f);

            // 各αベースのレイアウト
            float totalSize = 0.0f;
            for (int i = 0; i < subParents_.Length; ++i)
            {
                var subRoot = subParents_[i];
                var orgPos = subRoot.anchoredPosition;
                var orgSizeDelta = subRoot.sizeDelta;

                // Each group gets one cell more than its buttons, capped at its original width; 3
                // buttons in 126-wide cells give 504. The shift that follows keeps a centred
                // group's left edge in place.
                subRoot.sizeDelta = new Vector2(
                    Mathf.Min(
                        btnSize_.x * (btnSubCount_ + 1),
                        orgSizeDelta.x),
                    btnSize_.y);
                subRoot.anchoredPosition =
                    orgPos
                    + new Vector2(
                        -(orgSizeDelta.x - subRoot.sizeDelta.x)/2.0f,
                        0.0f
                    ); 
                totalSize += subRoot.sizeDelta.x;
            }

            // 全体ベースのレイアウト
            var orgAllSizeDelta = rectTransform.sizeDelta;

            rectTransform.sizeDelta = new Vector2(
                totalSize,
                btnSize_.y
                );
            // Shifts the category by half the change in width: left when it shrank, right when it
            // grew.
            rectTransform.anchoredPosition =
                rectTransform.anchoredPosition
                + new Vector2(
                    -(orgAllSizeDelta.x - rectTransform.sizeDelta.x) / 2.0f,
                    0.0f
                );

            int idx = 0;
            // Btn生成
            for (int j=0; j< subParents_.Length; ++j)
            {
                for (int i = 0; i < btnSubCount_; ++i)
                {
                    var subRoot = subParents_[j];

                    var newBtn = Object.Instantiate(imageBtnPrefab_);
                    newBtn.rectTransform.SetParent(subRoot, false);
                    RectTransTransformer.setRectWidth(newBtn.rectTransform, btnSize_.x);

                    var x = i % btnSubCount_;

                    // Buttons are centred on their group, so the spare cell splits into half-cell
                    // margins: 3 buttons in a 504-wide group sit at -126, 0 and 126, leaving 63 at
                    // each end.
                    newBtn.rectTransform.localPosition = new Vector2(
                        btnSize_.x * (startBtnPos.x + x),
                        0.0f
                    );
                    // idx runs across all groups, so the first button of the second group uses
                    // iconSprites_[btnSubCount_]. Buttons beyond the icons are hidden.
                    if(0 <= idx && idx < iconSprites_.Length) {
                        newBtn.setup(paramaters[idx], iconSprites_[idx]);
                    }
                    else {
                        newBtn.gameObject.SetActive(false);
                    }
                    buttons_[idx] = newBtn;
                    ++idx;
                }
            }
        }

        public override FilterButton getBtnByScreenPos(Vector2 posSc)
        {
            var posLo = allBtnAreaRtt_.screenToLocal(posSc);
            var size2 = allBtnArea_.rect.size / 2.0f;
            if (posLo.x < -size2.x ||
                size2.x < posLo.x ||
                posLo.y < -size2.y ||
                size2.y < posLo.y)
            {
                return null;
            }

            // Counts one cell per button plus one spare cell per group, so 2 groups of 3 give 8
            // cells, 4 per group. Once the point is inside the area, only its horizontal position
            // decides the button.
            var subCount = subParents_.Length;
            var totalCount = buttons_.Length + subCount;

            // float→int(小数点以下切捨て)の時、0.0f～0.99～でint位置が0になる
            var x = (int)((posLo.x + size2.x) / btnSize_.x);

            // 余りが出ないように
            x = System.Math.Max(0, System.Math.Min(x, totalCount));

            if (totalCount <= x)
            {
                return null;
            }
            // 0とカテゴリ同士の境界線上はダメ
            if (0 == x || x == (totalCount/subCount))
            {
                return null;
            }

            // Removes the spare cells before x: cells 1 to 3 become buttons 0 to 2, and cells 5 to
            // 7 lose 5 / 4 + 1 = 2 to become buttons 3 to 5.
            x -= (x / (totalCount / subCount)) + 1;

            return buttons_[x];
        }

        private void Awake()
        {
            allBtnAreaRtt_ = new RectTransTransformer(allBtnArea_);
        }


        void OnTransformParentChanged()
        {
            // Skips the reset when the parent changes before Awake has created allBtnAreaRtt_.
            if(null != allBtnAreaRtt_)
            {
                allBtnAreaRtt_.reset(allBtnArea_);
            }
        }
    }
}
