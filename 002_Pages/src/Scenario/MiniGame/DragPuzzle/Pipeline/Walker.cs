/*
 * Moves a marker along the pipe paths one tile at a time, from the start slot until it reaches the
 * end slot or a tile that does not connect. It relies on Body's drag manager to find neighbouring
 * tiles, and on each tile's path and end rules to carry on.
 */
using PMath;
using UnityEngine;

namespace Scenario.MiniGame.DragPuzzle.Pipeline
{
    /// <summary>
    /// パイプラインを辿る移動体
    /// </summary>
    public class Walker : MonoBehaviourEx
    {
        bool isPlay_ = false;

        Body body_ = null;
        DragMove.Peice currentPeice_ = null;
        float speed_ = 0.2f;
        float progress_ = 0;
        int startIdx_ = 0;
        int endIdx_ = 0;
        bool progPositive_ = true;

        public DragMove.Peice CurrentPeice { get { return currentPeice_; } }

        public void setup( Body body)
        {
            body_ = body;
        }

        public void setting( float speed, int startIdx, int endIdx) {
            speed_ = speed;
            startIdx_ = startIdx;
            endIdx_ = endIdx ;
            reset();
        }

        public void reset()
        {
            isPlay_ = false;
            currentPeice_ = body_.MoveManager.getElem(startIdx_) as DragMove.Peice;
            progress_ = 0;
            progPositive_ = progress_ < 0.5f;
            rectTransform.anchoredPosition = currentPeice_.getPosition(progress_).Value;
        }

        public void play()
        {
            reset();
            isPlay_ = true;
        }

        public void setSpeed(float speed)
        {
            speed_ = speed;
        }

        void Update()
        {
            if(!isPlay_ ) {
                return;
            }
            if( null == currentPeice_ ) {
                return;
            }
            var dt = Time.deltaTime;
            var pos = currentPeice_.getPosition(progress_);
            if (pos == null) {
                return;
            }
            // The marker is placed before progress advances; at speed 0.2 a tile takes 5 seconds.
            rectTransform.anchoredPosition = (Vector2)pos;
            if (progPositive_) {
                progress_ += speed_ * dt;
            } else {
                progress_ -= speed_ * dt;
            }
            progress_ = Mathf.Clamp01(progress_);

            if ((!progPositive_ && progress_ <= 0) ||
                (progPositive_ && 1.0f <= progress_)) {
                // The end check uses the slot the tile is in now, not its Index.
                if ( body_.MoveManager.getSlotIdx(currentPeice_) == endIdx_ ) {
                    isPlay_ = false;
                } else {
                    // A progress above 0.5 after clamping means the walker stopped at progress 1.
                    var direction = currentPeice_.getNextElemDirection(0.5 < progress_);
                    currentPeice_ = body_.MoveManager.getFacingElem(currentPeice_, direction) as DragMove.Peice;
                    if (currentPeice_ == null) {
                        isPlay_ = false;
                        return;
                    }
                    progress_ = currentPeice_.getStartProgress(body_.MoveManager.convEnterDirection(direction));
                    // A value of -1 means the neighbour has no opening on the side entered, so the
                    // walk stops.
                    if (progress_ < 0) {
                        isPlay_ = false;
                    }
                    // A start at 0 runs forward to 1, and a start at 1 runs back to 0.
                    progPositive_ = progress_ < 0.5f;
                }
            }
        }
    }
}
