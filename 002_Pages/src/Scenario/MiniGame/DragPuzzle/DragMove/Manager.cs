/*
 * Keeps the puzzle grid of slots, each holding one draggable tile, laid out width_ columns by
 * height_ rows in row order. setupManager must run before setupElement, which tags each tile with
 * its slot index, start position and texture slice. Tiles can then be shuffled, put back in order,
 * or swapped by dropping one onto another. dragEnd asks DragOutCheckCallback whether a drop is
 * allowed and reports the new order through DragEndPieceCallback. getFacingElem and
 * convEnterDirection let a walker step from a slot to its grid neighbour.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using PMath;
using Common.UI.DragMove;
using UI;

namespace Scenario.MiniGame.DragPuzzle.DragMove
{
    /// <summary>
    /// ドラッグ要素を管理するクラス
    /// </summary>
    public class Manager : ManagerBase
    {
        /// <summary>
        /// ドラッグ中の判定コールバック
        /// </summary>
        public DragOutCheck DragOutCheckCallback { get; set; }
        /// <summary>
        /// Returning false from this callback cancels a swap; when no callback is set, the swap
        /// goes ahead.
        /// </summary>
        public delegate bool DragOutCheck(Elem current, Elem target,Vector2 pos );

        /// <summary>
        /// ドラッグ開始時コールバック
        /// </summary>
        public DragBeginHover DragBeginHoverCallback { get; set; }
        public delegate void DragBeginHover(Elem current, Vector2 pos);

        /// <summary>
        /// ドラッグ要素交換時のコールバック
        /// </summary>
        public DragEndPiece DragEndPieceCallback { get; set; }
        /// <summary>
        /// Receives every slot's tile, in slot order, after a swap.
        /// </summary>
        public delegate void DragEndPiece(Elem[] piece);

        /// <summary>
        /// Grid size in slots, used to find neighbours with index = row * width_ + column.
        /// </summary>
        private int width_ = 1;
        private int height_ = 1;

        /// <summary>
        /// 方向
        /// </summary>
        public enum Direction
        {
            Top = 0,
            Right,
            Bottom,
            Left,
        }

        /// <summary>
        /// セットアップ
        /// </summary>
        public void setupManager(Canvas canvas, int width, int height)
        {
            setup(canvas);
            width_ = width;
            height_ = height;
        }

        /// <summary>
        /// ドラッグ要素のセットアップ
        /// </summary>
        public void setupElement(Rect[] uvRectList, Texture tex)
        {
            // 要素のセットアップ
            for ( var i = 0; i<slotList_.Count; i++) {
                // uvRectList needs at least one entry per slot; entry i becomes the texture slice
                // of the tile first placed in slot i.
                var elem = (Elem)slotList_[i].elem;
                elem.setupParam(i, slotList_[i].rect.position, uvRectList[i], tex);
            }
        }

        public Elem getElem( int idx)
        {
            if (idx < 0 || slotList_.Count <= idx ) {
                return null;
            }
            return (Elem) slotList_[idx].elem;
        }


        public int getSlotIdx(Elem elem)
        {
            return slotList_.FindIndex(a => a.elem == elem);
        }

        /// <summary>
        /// 次の要素を取得
        /// </summary>
        public Elem getFacingElem( Elem elem, Direction direction)
        {
            var idx = slotList_.FindIndex(a => a.elem == elem);
            Elem fElem = null;
            // With width_ 4 and 12 slots: slot 2 has no Top neighbour (2 < 4), slot 7 has no Right
            // one (7 % 4 == 3), slot 8 has no Bottom one (8 > 12-1-4), and slot 5 goes Left to
            // slot 4. A null result marks the grid edge.
            switch (direction)
            {
                case Direction.Top:
                    if (idx < width_) {
                        fElem = null;
                        break;
                    }
                    fElem = (Elem)slotList_[idx - width_].elem;
                    break;
                case Direction.Right:
                    if (idx % width_ == width_-1 ) {
                        fElem = null;
                        break;
                    }
                    fElem = (Elem)slotList_[idx + 1].elem;
                    break;
                case Direction.Bottom:
                    if (slotList_.Count-1-width_ < idx ) {
                        fElem = null;
                        break;
                    }
                    fElem = (Elem)slotList_[idx +width_].elem;
                    break;
                case Direction.Left:
                    if (idx % width_ == 0) {
                        fElem = null;
                        break;
                    }
                    fElem = (Elem)slotList_[idx - 1].elem;
                    break;
            }
            return fElem;
        }

        /// <summary>
        /// 出る方向から入る方向へ変換
        /// </summary>
        public Direction convEnterDirection( Direction exitDir)
        {
            // Leaving one slot through a side means entering the neighbour through the opposite
            // side; for example, leaving Right enters the next tile from its Left.
            switch( exitDir) {
                case Direction.Top:
                    return Direction.Bottom;
                case Direction.Left:
                    return Direction.Right;
                case Direction.Bottom:
                    return Direction.Top;
                case Direction.Right:
                    return Direction.Left;
                default:
                    return Direction.Bottom;
            }
        }

        /// <summary>
        /// 現在の要素をインデックスに合わせて整理
        /// </summary>
        public void elemArrange( bool immidiate = false)
        {
            // Sorting by Index, the slot a tile started in, puts the tile first set up for slot i
            // back into slot i and sends it to its InitPosition. This needs every Index to be
            // distinct and to cover 0..Count-1.
            var elemArray = slotList_.Select(a => (Elem) a.elem).OrderBy(a => a.Index).ToArray();

            for( var i = 0; i<slotList_.Count; i++) {
                slotList_[i].elem = elemArray[i];
                // immidiate jumps straight to the position through forceMovePosition; otherwise
                // setupMovePosition starts the eased move.
                if (immidiate) {
                    slotList_[i].elem.forceMovePosition(elemArray[i].InitPosition);
                } else {
                    slotList_[i].elem.setupMovePosition(elemArray[i].InitPosition);
                }
            }
        }

        /// <summary>
        /// 特定の位置を固定して要素をシャッフル
        /// </summary>
        public void elemShuffle( int[] ignoreIdx = null, bool immidiate = false )
        {
            if (ignoreIdx == null ) {
                ignoreIdx = new int[0];
            }
            // 要素の配列を作成
            var shuffleArray = slotList_.Where( (a,i) => !ignoreIdx.Contains(i)).Select( a => a.elem).OrderBy( a => System.Guid.NewGuid()).ToArray();
            // 場所の配列を作成
            var posArray = slotList_.Where((a, i) => !ignoreIdx.Contains(i)).Select(a => a.elem.DestinationPosition).ToArray();

            // 場所の要素のポインタを付け替え
            var shuffleIndex = 0;
            for( var i = 0; i<slotList_.Count; i++) {
                if ( ignoreIdx.Contains(i)) {
                    continue;
                }

                slotList_[i].elem = shuffleArray[shuffleIndex];
                if (immidiate) {
                    slotList_[i].elem.forceMovePosition(posArray[shuffleIndex]);
                } else {
                    slotList_[i].elem.setupMovePosition(posArray[shuffleIndex]);
                }
                shuffleIndex++;
            }
        }

        public override bool dragStart(ElemBase elem)
        {
            return base.dragStart(elem);
        }

        public override void dragEnd(ElemBase elem, Vector2 dragEndLocalPos)
        {
            base.dragEnd(elem, dragEndLocalPos);

            var rt = elem.Target.GetComponent<RectTransform>();
            // The anchored position shifted by half the tile size is the drop point tested against
            // the slot rectangles.
            var pos = rt.anchoredPosition + rt.sizeDelta / 2;

            var currentIdx = -1;
            var targetIdx = -1;
            // Finds the slot that holds the dragged tile and a different slot whose rect contains
            // the drop point.
            for (var i = 0; i < slotList_.Count; i++)
            {
                if (slotList_[i].elem == elem)
                {
                    currentIdx = i;
                }
                else if (slotList_[i].rect.Contains(pos))
                {
                    targetIdx = i;
                }

                if( 0 < currentIdx && 0 < targetIdx ) {
                    break;
                }
            }

            if (0 <= currentIdx && 0 <= targetIdx && currentIdx != targetIdx)
            {
                var ret = DragOutCheckCallback?.Invoke((Elem)slotList_[currentIdx].elem, (Elem)slotList_[targetIdx].elem, dragEndLocalPos);
                // A null result, meaning no callback is set, counts as allowed.
                if (!(ret ?? true)) {
                    return;
                }
                // Each tile starts moving to the other's slot position before the slot references
                // are swapped, so both tiles animate into place.
                slotList_[targetIdx].elem.setupMovePosition(slotList_[currentIdx].rect.position);
                slotList_[currentIdx].elem.setupMovePosition(slotList_[targetIdx].rect.position);

                var temp = slotList_[targetIdx].elem;
                slotList_[targetIdx].elem = slotList_[currentIdx].elem;
                slotList_[currentIdx].elem = temp;

                DragEndPieceCallback?.Invoke(slotList_.Select(a => (Elem)a.elem).ToArray());
            }
        }
    }
}
