/*
 * Lays out text-labelled filter buttons in a grid whose cell width is given at creation, and maps
 * screen touches back to them. createLayout stores the button width and row count for setupCore to
 * read later. setupCore works out how many columns fit in BtnRoot, resizes the category and
 * BtnRoot, and clones the prefab into buttons_ row by row, labelling each from the source setting.
 * It then nudges BtnRoot left by half the spare cell width. getBtnByScreenPos reverses the grid
 * through btnRootRtt_, which Awake creates and OnTransformParentChanged refreshes.
 */
using UnityEngine;

using UI;

/* ***************************************************************************************
 * ラベル付きのカテゴリー
 * ***************************************************************************************/
namespace Common.SortFilterWin
{
    public class FilterSimpleCategory : FilterCategoryBase
    {
        [SerializeField]
        private FilterButton btnPrefab_;

        /** 表示コンポーネント自体の大きさ */
        private float btnObjectWidth_;
        /** ボタンの間隔サイズ */
        private float btnInterval_;
        /** ぼたん1体分の大きさ */
        private Vector2 btnSize_;

        /** カテゴリ１つがチャンクで何列、何行を使用するかの個数 */
        private int rowCount_;
        /** メモ：btnRootは「カテゴリーオブジェクトの子階層」 */

        /** btnRootの１列と1行の個数（動的に変化する値） */
        private int columnCount_;

        /** btnRootの Transform計算用 */
        private RectTransTransformer btnRootRtt_;

        /// <summary>
        /// ボタン幅を指定できるタイプのラベル付きカテゴリを生成
        /// </summary>
        /// <param name="btnSize">ボタンのオブジェクト幅</param>
        /// <param name="btnRowCount">ボタンの行数（初期状態で1行）</param>
        /// <returns>ラベル付きカテゴリ</returns>
        public static FilterSimpleCategory createLayout(float btnSize, int btnRowCount=1)
        {
            var instance = Object.Instantiate(
                SceneResources.load<GameObject>("filterSimpleCategory"));

            var category = instance.GetComponent<FilterSimpleCategory>();

            // Both fields must be set before setupCore runs, because it reads them rather than
            // deriving them from the button count.
            category.btnObjectWidth_ = btnSize;
            category.rowCount_ = btnRowCount;
            return category;
        }


        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="paramaters">パラメータ</param>
        protected override void setupCore(FilterChunk.CategoryParam[] paramaters)
        {
            var btnCount = buttons_.Length;
            
            // Columns are how many whole buttons fit in BtnRoot's sizeDelta.x: 700 with 160-wide
            // buttons gives 4.
            columnCount_ = (int)(BtnRoot.sizeDelta.x / btnObjectWidth_);

            if (btnObjectWidth_ <= 0.0f)
            {
                btnSize_ = new Vector2(
                    BtnRoot.rect.width / columnCount_,
                    btnPrefab_.rectTransform.sizeDelta.y
                    );
            }
            else
            {
                // btnInterval_ is not set in this class, so it stays 0 and the cell width equals
                // btnObjectWidth_.
                btnSize_ = new Vector2(
                    btnObjectWidth_ + btnInterval_,
                    btnPrefab_.rectTransform.sizeDelta.y
                    );
            }

            // First cell centre in cell units, which centres the grid on BtnRoot's origin; 4
            // columns and 1 row give (-1.5, 0).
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
            // Moves BtnRoot left by half the width removed, so a centred BtnRoot keeps its left
            // edge where it was.
            BtnRoot.anchoredPosition = orgBtnRootPos
                + new Vector2(-(orgBtnRootSizeDelta.x - BtnRoot.sizeDelta.x) / 2.0f, 0.0f);


            // Sets the width on the prefab before the loop so that every clone starts with it.
            RectTransTransformer.setRectWidth(btnPrefab_.rectTransform, btnObjectWidth_);
            // Equals (cell width - button width) / 2. In the positive-width branch this reduces to
            // btnInterval_ / 2, which is 0 while btnInterval_ stays 0.
            float halfDis = (btnSize_.x - btnObjectWidth_) / 2.0f;


            // Btn収集
            for (int i = 0; i < btnCount; ++i)
            {
                var y = i / columnCount_;
                var x = i % columnCount_;

                var newBtn = Object.Instantiate(btnPrefab_);
                newBtn.rectTransform.SetParent(BtnRoot, false);

                newBtn.rectTransform.localPosition = new Vector2(
                    btnSize_.x * (startBtnPos.x + x),
                    btnSize_.y * (startBtnPos.y - y)
                );

                // paramaters[i] becomes the button's parameter, while btnIdMap_[i] picks the
                // SrcSetting.categoryParams entry whose item1 supplies the label text.
                newBtn.setup(
                    paramaters[i],
                    getLabelParamText(SrcSetting.categoryParams[btnIdMap_[i]].item1)
                );

                buttons_[i] = newBtn;
            }

            // Btnと右端に空きがあるので調節
            BtnRoot.localPosition -= Vector3.right * halfDis;
        }

        /// <summary>
        /// タッチされた位置からボタンを取得
        /// </summary>
        /// <param name="posSc">スクリーンのタッチ位置</param>
        /// <returns>タッチされたボタン（null: エリア外）</returns>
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

            // float→int(小数点以下切捨て)の時、0.0f～0.99～でint位置が0になる
            var x = (int)((posLo.x + size2.x) / btnSize_.x);
            // The row is counted down from BtnRoot's top edge, hence -posLo.y.
            var y = (int)((-posLo.y + size2.y) / btnSize_.y);

            // 余りが出ないように
            x = System.Math.Max(0, System.Math.Min(x, columnCount_));
            y = System.Math.Max(0, System.Math.Min(y, rowCount_));

            // Row-major index matching setupCore: with 4 columns, column 1 of row 2 is id 9. Ids
            // at or beyond buttons_.Length return null.
            var btnId = x + y * columnCount_;

            if (buttons_.Length <= btnId)
            {
                return null;
            }

            return buttons_[btnId];
        }

        /// <summary>
        /// 生成されてからCanvasに登録されるまでのスクリプトの有効になるタイミング
        /// </summary>
        private void Awake()
        {
            btnRootRtt_ = new RectTransTransformer(BtnRoot);
        }

        void OnTransformParentChanged()
        {
            // Skips the reset when the transform is reparented before Awake has created
            // btnRootRtt_.
            if(null != btnRootRtt_)
            {
                btnRootRtt_.reset(BtnRoot);
            }
        }
    }
}
