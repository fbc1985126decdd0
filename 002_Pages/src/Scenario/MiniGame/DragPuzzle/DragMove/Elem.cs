/*
 * A draggable puzzle tile that remembers its solved slot index and start position, shows its slice
 * of a shared texture, and eases toward its destination each frame once released.
 */
using UnityEngine;
using Common.UI.DragMove;
using UI;

namespace Scenario.MiniGame.DragPuzzle.DragMove
{
    /// <summary>
    /// ドラッグ要素を保持するクラス
    /// </summary>
    public class Elem : ElemBase
    {
        [SerializeField]
        protected UIRawImageEx image_ = null;

        public int Index { get; private set; }
        public Vector2 InitPosition { get; private set; }
        public UIRawImageEx Image { get { return image_ ; } }

        /// <summary>
        /// The manager calls this once per slot; idx and initPosition record the solved layout that
        /// elemArrange later restores.
        /// </summary>
        public void setupParam(int idx, Vector2 initPosition, Rect uvRect, Texture tex)
        {
            Index = idx;
            InitPosition = initPosition;
            image_.uvRect = uvRect;
            image_.texture = tex;
        }

        protected override void Update()
        {
            var dt = Timer.Statics.fixedDeltaT(2.0f, false);
            if (!isDragging_ && isMove_ ) {
                // At weight 1 the tile still sits at its start, so it is moved last among its
                // siblings and draws above the others during the move.
                if ( 1.0f <= rate_)
                {
                    Target.SetAsLastSibling();
                }
                moveTime_+=dt;
                // The half-life value, clamped to 0..1, is the weight of the start position: 1
                // keeps the tile at prePosition_ and 0 puts it at destinationPosition_.
                rate_ = Mathf.Clamp01( PMath.Statics.calcRateByHalfLife( MOVE_HALF_LIFE, moveTime_));
                Target.localPosition = prePosition_*rate_+destinationPosition_*(1.0f-rate_);
                // Below 0.001 the move counts as done, so the tile snaps exactly to its
                // destination and the move state is cleared.
                if (rate_ < 0.001f) {
                    rate_ = 0;
                    moveTime_ = 0;
                    isMove_ = false;
                    Target.localPosition = destinationPosition_;
                }
            } else {
                rate_ = 0;
            }
        }
    }
}
