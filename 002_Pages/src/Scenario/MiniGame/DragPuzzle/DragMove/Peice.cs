/*
 * A pipe tile for the pipeline puzzle: each tile has a shape (straight, corner or none) and is
 * either movable or fixed. From its shape and current destination it builds a path of control
 * points through the tile, which the walker samples with getPosition. getNextElemDirection and
 * getStartProgress map between path ends and grid sides, so the walker can leave through one end
 * and start at the matching end of the neighbour. The path is rebuilt after setup, after every
 * move and at every drag end.
 */
using Common.UI.DragMove;
using PMath;
using UI;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Scenario.MiniGame.DragPuzzle.DragMove
{
    /// <summary>
    /// パイプ
    /// </summary>
    public class Peice : Elem
    {
        /// <summary>
        /// コントロールタイプ
        /// </summary>
        public enum CtrlType
        {
            Move = 0,
            Fixinq,
        }

        /// <summary>
        /// 方向
        /// </summary>
        public enum Direction
        {
            /// <summary>
            /// Each corner shape joins the named sides, for example T2L joins the top and left
            /// edges; None has no path.
            /// </summary>
            None = 0,
            Horizontal,
            Vertical,
            T2L,
            T2R,
            B2L,
            B2R,
        }

        [SerializeField]
        private CtrlType ctrlType_ = CtrlType.Move;
        [SerializeField]
        private Direction direction_ = Direction.None;
        /// <summary>
        /// Control points of the path, built around destinationPosition_; the first is progress 0
        /// and the last is progress 1.
        /// </summary>
        private Vector3[] posList_ = null;

        public bool IsCtrlTypeMove { get { return ctrlType_ == CtrlType.Move; } }

        public override void setup(ManagerBase manager)
        {
            base.setup(manager);
            resetupPos();

            // Movable tiles are tinted white and fixed ones gray.
            Image.color = ctrlType_ == CtrlType.Move ? Color.white : Color.gray;
        }

        /// <summary>
        /// Returns null for a tile with no path; otherwise the progress, 0..1, is passed with the
        /// control points to BezierCurve.evaluate.
        /// </summary>
        public Vector2? getPosition( float progress )
        {
            if (posList_ == null) {
                return null;
            }
            return (Vector2)BezierCurve.evaluate(posList_, progress);
        }

        /// <summary>
        /// 次のマネージャー方向を取得
        /// </summary>
        public Manager.Direction getNextElemDirection( bool isMoveToOne)
        {
            // isMoveToOne says the walker reached progress 1, so it leaves through the side of the
            // last control point; otherwise it leaves through the side of the first. For T2L that
            // is Left at 1 and Top at 0. None falls back to Top.
            switch( direction_) {
                case Direction.None:
                    return Manager.Direction.Top;
                case Direction.Horizontal:
                    return isMoveToOne ? Manager.Direction.Right : Manager.Direction.Left;
                case Direction.Vertical:
                    return isMoveToOne ? Manager.Direction.Bottom : Manager.Direction.Top;
                case Direction.T2L:
                    return isMoveToOne ? Manager.Direction.Left : Manager.Direction.Top;
                case Direction.T2R:
                    return isMoveToOne ? Manager.Direction.Right : Manager.Direction.Top;
                case Direction.B2L:
                    return isMoveToOne ? Manager.Direction.Left : Manager.Direction.Bottom;
                case Direction.B2R:
                    return isMoveToOne ? Manager.Direction.Right : Manager.Direction.Bottom;
            }
            return Manager.Direction.Top;
        }

        public float getStartProgress(Manager.Direction enterDirection)
        {
            // Returns the progress at the path end touching the side the walker enters from, or -1
            // when the shape has no opening on that side. For example, entering a Vertical tile
            // from Bottom starts at 1 and runs back to 0, while entering T2R from Left gives -1.
            if( Direction.None == direction_) {
                return -1;
            }
            if(Manager.Direction.Top == enterDirection && Direction.Vertical == direction_) {
                return 0;
            }
            if (Manager.Direction.Bottom == enterDirection && Direction.Vertical == direction_) {
                return 1.0f;
            }
            if (Manager.Direction.Left == enterDirection && Direction.Horizontal== direction_) {
                return 0;
            }
            if (Manager.Direction.Right == enterDirection && Direction.Horizontal== direction_) {
                return 1.0f;
            }
            if( Manager.Direction.Top == enterDirection) {
                if( Direction.T2L == direction_ || Direction.T2R == direction_) {
                    return 0;
                }
            }
            if( Manager.Direction.Left == enterDirection) {
                if( Direction.T2L == direction_ || Direction.B2L == direction_) {
                    return 1.0f;
                }
            }
            if( Manager.Direction.Bottom == enterDirection) {
                if( Direction.B2L == direction_ || Direction.B2R == direction_) {
                    return 0;
                }
            }
            if( Manager.Direction.Right == enterDirection) {
                if( Direction.T2R == direction_ || Direction.B2R == direction_) {
                    return 1.0f;
                }
            }

            return -1;
        }

        public override void setupMovePosition(Vector2 destination)
        {
            base.setupMovePosition(destination);
            resetupPos();
        }
        public override void forceMovePosition(Vector2 destination ) {
            base.forceMovePosition(destination);
            resetupPos();
        }

        public override void OnEndDrag(PointerEventData pointerEventData)
        {
            base.OnEndDrag(pointerEventData);
            resetupPos();
        }

        /// <summary>
        /// Uses destinationPosition_ rather than the animated position, so the path already matches
        /// the slot the tile is heading to. Edge midpoints sit half a size from the centre: a 100 x
        /// 100 tile at (50, -50) gets Horizontal points (0, -50) and (100, -50).
        /// </summary>
        void resetupPos()
        {
            // A child text component is expected; its label shows a box glyph matching the shape.
            var text = GetComponentInChildren<UITextEx>();
            var pos = destinationPosition_;
            var harfSizeDelta = rectTransform.sizeDelta*0.5f;

            switch ( direction_) {
                case Direction.None:
                    posList_ = null;
                    text.text = string.Empty;
                    break;
                case Direction.Horizontal:
                    posList_ = new Vector3[]
                    {
                        new Vector3(pos.x-harfSizeDelta.x, pos.y),
                        new Vector3(pos.x+harfSizeDelta.x, pos.y)
                    };
                    text.text = "━";
                    break;
                case Direction.Vertical:
                    posList_ = new Vector3[]
                    {
                        new Vector3(pos.x, pos.y+harfSizeDelta.y),
                        new Vector3(pos.x, pos.y-harfSizeDelta.y),
                    };
                    text.text = "┃";
                    break;
                case Direction.T2L:
                    // Corner paths run from the first edge through the centre to the second edge.
                    posList_ = new Vector3[]
                    {
                        new Vector3(pos.x, pos.y+harfSizeDelta.y),
                        new Vector3(pos.x, pos.y),
                        new Vector3(pos.x-harfSizeDelta.x, pos.y),
                    };
                    text.text = "┛";
                    break;
                case Direction.T2R:
                    posList_ = new Vector3[]
                    {
                        new Vector3(pos.x, pos.y+harfSizeDelta.y),
                        new Vector3(pos.x, pos.y),
                        new Vector3(pos.x+harfSizeDelta.x, pos.y),
                    };
                    text.text = "┗";
                    break;
                case Direction.B2L:
                    posList_ = new Vector3[]
                    {
                        new Vector3(pos.x, pos.y-harfSizeDelta.y),
                        new Vector3(pos.x, pos.y),
                        new Vector3(pos.x-harfSizeDelta.x, pos.y),
                    };
                    text.text = "┓";
                    break;
                case Direction.B2R:
                    posList_ = new Vector3[]
                    {
                        new Vector3(pos.x, pos.y-harfSizeDelta.y),
                        new Vector3(pos.x, pos.y),
                        new Vector3(pos.x+harfSizeDelta.x, pos.y),
                    };
                    text.text = "┏";
                    break;
            }

        }
    }
}
