using System.Linq;
using UnityEngine;

namespace InputSystem
{
    public class FingerInput
    {
        /// <summary>
        /// Upper bound on holdTCnt_g for a press to count as a short tap; it is in the same units
        /// that calcDragged accumulates from Timer.Statics.fixedDeltaT.
        /// </summary>
        public const float SHORT_TAP_MAX_HOLD_TLEN = 0.2f;

        /// <summary>
        /// Hold time after which a press that has not left the short-tap radius becomes a complete
        /// hold (CompHoldCalcState.Done).
        /// </summary>
        public const float COMP_HOLD_TLEN = 0.6f;

        /// <summary>
        /// Screen-relative factor for the short-tap radius; ShortTapMaxDragLengthScreen turns it
        /// into pixels.
        /// </summary>
        public const float SHORT_TAP_MAX_DRAG_LEN = 0.013f;

        //------------------------------

        private bool cancelDragWhenPinched_ = false;

        /// <summary>
        /// Gate for this instance: results are copied out only while this is true, i.e. the current
        /// gesture started inside the caller's area.
        /// </summary>
        private bool fingerWasInAreaWhenBegin_ = false;

        /// <summary>
        /// Set by reset so the next update samples the in-area flag afresh instead of comparing it
        /// with the old one.
        /// </summary>
        private bool isReset_ = false;

        //------------------------------

        private static int lastUpdatePointerPosFrameCnt_g = 0;
        /// <summary>
        /// Pointer position cached for the frame in lastUpdatePointerPosFrameCnt_g; null when
        /// nothing is pressed on a touch-only device.
        /// </summary>
        private static Vector2? pointerPos_g = null;

        /// <summary>
        /// Accumulated hold time of the current drag, reset to zero on its first frame.
        /// </summary>
        private static float holdTCnt_g = 0.0f;
        /// <summary>
        /// Ready while the press is still a short-tap candidate, Done once it became a complete
        /// hold, Failed once it moved past the short-tap radius; only a new drag returns it to
        /// Ready.
        /// </summary>
        private static CompHoldCalcState compHoldCalcState_g = CompHoldCalcState.Ready;

        /// <summary>
        /// Touch counts of the last three frames: index 0 is the current frame after calc, 1 the
        /// previous, 2 the one before.
        /// </summary>
        private static int[] oldTouchCntLog_g = new int[3];

        /// <summary>
        /// isDragged_g is any press; isPureDragged_g excludes presses that are also pinching
        /// (wheel, middle button or two or more touches).
        /// </summary>
        private static bool isDragged_g = false;
        private static bool isPureDragged_g = false;

        /// <summary>
        /// Previous pinch pair; null means no pinch is in progress. The mouse and pad emulations
        /// also store their virtual pair here to carry centre, angle and length between frames.
        /// </summary>
        private static Vector2? oldPinchedPosLeft_g = null;
        private static Vector2? oldPinchedPosRight_g = null;

        /// <summary>
        /// Previous frame's touch positions, terminated by a null entry; 64 slots hold up to 63
        /// touches plus the terminator.
        /// </summary>
        private static Vector2?[] oldTouchesPos_g = new Vector2?[64];
        /// <summary>
        /// Position the drag followed in the previous frame, or null when no drag is active.
        /// </summary>
        private static Vector2? oldDraggedPos_g = null;
        /// <summary>
        /// Start and latest position of the current press; tapStartPos_g stays set until calc turns
        /// it into a tap.
        /// </summary>
        private static Vector2? tapStartPos_g = null;
        private static Vector2? tapEndPos_g = null;

        /// <summary>
        /// Frame in which calc last ran; the three cached results below are valid only for that
        /// frame and shared by all instances.
        /// </summary>
        private static int lastUpdateFrameCnt_g = 0;
        private static TappedParam? cachedTappedParam_g = null;
        private static DraggedParam? cachedDraggedParam_g = null;
        private static PinchedParam? cachedPinchedParam_g = null;

        /// <summary>
        /// Filled on first read of ShortTapMaxDragLengthScreen and reused afterwards.
        /// </summary>
        private static float? shortTapMaxDragLengthScreenCache_g = null;

        //------------------------------

        public struct TappedParam
        {
            /// <summary>
            /// Tap result: where the press began and where it was last seen before release.
            /// </summary>
            public readonly Vector2 beginPos;
            public readonly Vector2 lastPos;

            /// <summary>
            /// True only if the press never became a complete hold, never left the short-tap radius
            /// and was held less than SHORT_TAP_MAX_HOLD_TLEN.
            /// </summary>
            public readonly bool isShortTap;

            public TappedParam(Vector2 beginPos, Vector2 lastPos, bool isShortTap) : this()
            {
                this.beginPos = beginPos;
                this.lastPos = lastPos;

                this.isShortTap = isShortTap;
            }
        }

        /// <summary>
        /// Drag result for one frame: the followed finger or mouse moves from srcPos to dstPos,
        /// plus hold and short-tap status.
        /// </summary>
        public struct DraggedParam
        {
            public readonly Vector2 srcPos;
            public readonly Vector2 dstPos;

            public readonly bool isCompHold;
            public readonly bool isCompHoldFirst;
            /// <summary>
            /// Hold time so far; the *First flags are true only on the frame the state changes.
            /// </summary>
            public readonly float holdTCnt;

            public readonly bool isOutOfShortTap;
            public readonly bool isOutOfShortTapFirst;

            /// <summary>
            /// Mutable so each instance can mark its own first drag frame on its copy of the shared
            /// value; the constructor leaves it false.
            /// </summary>
            public bool isFirst;

            public DraggedParam(Vector2 srcPos, Vector2 dstPos, bool isCompHold, bool isCompHoldFirst, float holdTCnt, bool isOutOfShortTap, bool isOutOfShortTapFirst) : this()
            {
                this.srcPos = srcPos;
                this.dstPos = dstPos;

                this.isCompHold = isCompHold;
                this.isCompHoldFirst = isCompHoldFirst;
                this.holdTCnt = holdTCnt;

                this.isOutOfShortTap = isOutOfShortTap;
                this.isOutOfShortTapFirst = isOutOfShortTapFirst;

                this.isFirst = false;
            }
        }

        /// <summary>
        /// Pinch result: previous two-point pair (srcPos is its centre) and current pair (dstPos
        /// its centre).
        /// </summary>
        public struct PinchedParam
        {
            public readonly Vector2 srcPos;
            public readonly Vector2 srcPosLeft;
            public readonly Vector2 srcPosRight;

            public readonly Vector2 dstPos;
            public readonly Vector2 dstPosLeft;
            public readonly Vector2 dstPosRight;

            /// <summary>
            /// rot is in radians (used with Atan2, Sin and Cos); scale is current pair length over
            /// previous, so 1 means no change.
            /// </summary>
            public readonly float rot;
            public readonly float scale;

            public PinchedParam(Vector2 srcPos, Vector2 srcPosLeft, Vector2 srcPosRight, Vector2 dstPos, Vector2 dstPosLeft, Vector2 dstPosRight, float rot, float scale) : this()
            {
                this.srcPos = srcPos;
                this.srcPosLeft = srcPosLeft;
                this.srcPosRight = srcPosRight;

                this.dstPos = dstPos;
                this.dstPosLeft = dstPosLeft;
                this.dstPosRight = dstPosRight;

                this.rot = rot;
                this.scale = scale;
            }
        }

        /// <summary>
        /// States of the complete-hold test run in calcDragged.
        /// </summary>
        private enum CompHoldCalcState
        {
            Ready,
            Done,
            Failed
        }

        //==============================

        public FingerInput(
            bool cancelDragWhenPinched = false
            )
        {
            // When true, update hides drags while more than one finger or a pinch control is
            // active.
            this.cancelDragWhenPinched_ = cancelDragWhenPinched;
        }

        /// <summary>
        /// Short-tap radius in pixels: (width + height) * SHORT_TAP_MAX_DRAG_LEN / 2, then doubled,
        /// i.e. (width + height) * 0.013.
        /// </summary>
        public static float ShortTapMaxDragLengthScreen
        {
            get
            {
                if (shortTapMaxDragLengthScreenCache_g == null)
                {
                    // Example: a 1920x1080 screen gives 3000 * 0.013 / 2 = 19.5, doubled on the
                    // next line to 39 pixels.
                    shortTapMaxDragLengthScreenCache_g = (Screen.width + Screen.height) * SHORT_TAP_MAX_DRAG_LEN / 2.0f;
                    shortTapMaxDragLengthScreenCache_g += shortTapMaxDragLengthScreenCache_g;
                }
                return (float)shortTapMaxDragLengthScreenCache_g;
            }
        }

        /// <summary>
        /// Squared radius so callers compare against sqrMagnitude without a square root; 39 pixels
        /// gives 1521.
        /// </summary>
        public static float SqrShortTapMaxDragLengthScreen
        {
            get
            {
                return ShortTapMaxDragLengthScreen * ShortTapMaxDragLengthScreen;
            }
        }

        /// <summary>
        /// Per-instance results of the last update; each flag is false whenever its gesture did not
        /// occur or the gesture started outside the area.
        /// </summary>
        public bool IsLastTapped
        { get; private set; }
        public bool IsLastDragged
        { get; private set; }
        public bool IsLastPinched
        { get; private set; }

        public TappedParam LastTappedParam
        { get; private set; }
        public DraggedParam LastDraggedParam
        { get; private set; }
        public PinchedParam LastPinchedParam
        { get; private set; }

        /// <summary>
        /// return the position of mouse or finger(s) pressed.
        /// </summary>
        public static Vector2? getPointerPosGlobal()
        {
            // Computed at most once per frame; later calls in the same frame return the cached
            // value.
            if (lastUpdatePointerPosFrameCnt_g != Time.frameCount)
            {
                // With a mouse or pen this reports the mouse position even when no button is
                // pressed.
                if (Input.mousePresent || AppInfo.IsPenDeviceActive)
                {
                    pointerPos_g = Input.mousePosition;

                    // Any active pad control moves the reported pointer to the pad cursor so it
                    // matches the position calcPinched uses.
                    if (
                        PadInput.getButton(PadInput.Behavior.Submit) ||
                        PadInput.getButton(PadInput.Behavior.PinchDrag) ||
                        PadInput.getButton(PadInput.Behavior.PinchRotLeft) ||
                        PadInput.getButton(PadInput.Behavior.PinchRotRight) ||
                        PadInput.getTrigger() != 0.0f
                        )
                    {
                        pointerPos_g = PadInput.CursorPosition;
                    }
                }
                else if (1 <= Input.touchCount)
                {
                    // Touch devices report the average of all touches, e.g. touches at (100,200)
                    // and (300,400) give (200,300).
                    Vector2 pos = Vector2.zero;
                    for (int i = 0; i < Input.touchCount; i++)
                    {
                        pos += Input.touches[i].position;
                    }

                    pointerPos_g = pos / Input.touchCount;
                }
                else
                {
                    pointerPos_g = null;
                }

                lastUpdatePointerPosFrameCnt_g = Time.frameCount;
            }

            return pointerPos_g;
        }

        /// <summary>
        /// return true if mouse or finger(s) pressed.
        /// </summary>
        public static bool isPressedGlobal()
        {
            // Unlike getPointerPosGlobal this is not cached and reads input on every call.
            if (Input.mousePresent || AppInfo.IsPenDeviceActive)
            {
                // Any of the three mouse buttons counts as a press; the pad's Submit is added only
                // when the pad module is active.
                bool result = Input.GetMouseButton(0) || Input.GetMouseButton(1) || Input.GetMouseButton(2);

                if (PadInput.IsModuleActive)
                {
                    result |= PadInput.getButton(PadInput.Behavior.Submit);
                }

                return result;
            }
            else
            {
                return 1 <= Input.touchCount;
            }
        }

        /// <summary>
        /// Call once per frame per instance; calc does the shared work only on the first call in a
        /// frame, so any number of instances see the same gesture.
        /// </summary>
        public void update(bool fingerIsInArea = true)
        {
            calc();

            // After reset the current in-area flag is taken as is, even in the middle of a
            // gesture.
            if (isReset_)
            {
                fingerWasInAreaWhenBegin_ = fingerIsInArea;
            }
            else if (fingerWasInAreaWhenBegin_ != fingerIsInArea)
            {
                // A gesture that began inside keeps reporting after the finger leaves; the flag is
                // dropped only once no tap, drag or pinch is pending.
                if (fingerWasInAreaWhenBegin_)
                {
                    // finger was moved out of the target.
                    // all states should be cut off.
                    if (cachedTappedParam_g == null && cachedDraggedParam_g == null && cachedPinchedParam_g == null)
                    {
                        fingerWasInAreaWhenBegin_ = false;
                    }
                }
                else
                {
                    // calc has already shifted this frame's count into index 0, so a zero at index
                    // 1 or 2 means the press began within the last two frames; only such a fresh
                    // press that starts inside is adopted.
                    if (Time.frameCount == lastUpdateFrameCnt_g)
                    {
                        if (oldTouchCntLog_g[1] == 0 || oldTouchCntLog_g[2] == 0)
                        {
                            fingerWasInAreaWhenBegin_ = true;
                        }
                    }
                    else
                    {
                        if (oldTouchCntLog_g[0] == 0 || oldTouchCntLog_g[1] == 0)
                        {
                            fingerWasInAreaWhenBegin_ = true;
                        }
                    }
                }
            }

            // The flag may have been set or cleared above in this same call.
            if (fingerWasInAreaWhenBegin_)
            {
                // With cancelDragWhenPinched_, drags are suppressed while more than one finger or
                // a pinch control is active.
                if (cachedDraggedParam_g != null && (!cancelDragWhenPinched_ || isPureDragged_g))
                {
                    DraggedParam param = (DraggedParam)cachedDraggedParam_g;
                    // param is a copy of the shared value, so isFirst is per instance: true when
                    // this instance did not report a drag last time and the press began within the
                    // last two frames.
                    param.isFirst = IsLastDragged == false && (oldTouchCntLog_g[1] == 0 || oldTouchCntLog_g[2] == 0);
                    LastDraggedParam = param;

                    IsLastDragged = true;
                }
                else
                {
                    IsLastDragged = false;
                }

                if (cachedPinchedParam_g != null)
                {
                    IsLastPinched = true;
                    LastPinchedParam = (PinchedParam)cachedPinchedParam_g;
                }
                else
                {
                    IsLastPinched = false;
                }

                // Tapping ends the gesture for this instance, so the flag is cleared and a new
                // gesture must begin inside the area.
                if (cachedTappedParam_g != null)
                {
                    IsLastTapped = true;
                    LastTappedParam = (TappedParam)cachedTappedParam_g;
                    fingerWasInAreaWhenBegin_ = false;
                }
                else
                {
                    IsLastTapped = false;
                }
            }
            else
            {
                IsLastTapped = false;
                IsLastDragged = false;
                IsLastPinched = false;
            }

            // Cleared last so reset affects exactly one update.
            isReset_ = false;
        }

        /// <summary>
        /// Makes the next update adopt the in-area state it is given; until then nothing is
        /// reported.
        /// </summary>
        public void reset()
        {
            fingerWasInAreaWhenBegin_ = false;
            isReset_ = true;
        }

        /// <summary>
        /// change position/rotation/scale by InputSystem.FingerInput.
        /// </summary>
        public static void changeTransformByFingerInputResult(
            Transform targetTransform,
            Camera targetCamera,
            Vector2 srcPos,
            Vector2 dstPos,
            float rot = 0.0f,
            float scale = 1.0f
            )
        {
            // Works on copies of the transform values and writes all three back, so localScale
            // (not world scale) is multiplied.
            Vector3 targetWorldPos = targetTransform.position;
            Quaternion targetWorldRot = targetTransform.rotation;
            Vector3 targetScale = targetTransform.localScale;

            changeTransformByFingerInputResult(
                ref targetWorldPos,
                ref targetWorldRot,
                ref targetScale,
                targetCamera,
                srcPos,
                dstPos,
                rot,
                scale
                );

            targetTransform.position = targetWorldPos;
            targetTransform.rotation = targetWorldRot;
            targetTransform.localScale = targetScale;
        }

        /// <summary>
        /// change position/rotation/scale by InputSystem.FingerInput.
        /// </summary>
        public static void changeTransformByFingerInputResult(
            ref Vector3 targetWorldPos,
            ref Quaternion targetWorldRot,
            ref Vector3 targetScale,
            Camera targetCamera,
            Vector2 srcPos,
            Vector2 dstPos,
            float rot = 0.0f,
            float scale = 1.0f
            )
        {
            // Rotation about the camera's viewing axis; rot is in radians and is negated and
            // converted to degrees for AngleAxis.
            Quaternion rot_rot;
            {
                Vector3 rotAxe = targetCamera.transform.forward;
                float rotAng = -rot * 180 / Mathf.PI;

                rot_rot = Quaternion.AngleAxis(rotAng, rotAxe);
            }

            // Rotation is applied on the world side of the existing rotation; scale multiplies
            // each axis equally.
            targetWorldRot = rot_rot * targetWorldRot;
            targetScale = targetScale * scale;

            {
                Vector2 dstPosScreen;
                float targetScreenDepth;

                {
                    // Depth of the target in front of the camera; the target is moved only within
                    // this depth plane so its distance from the camera is kept.
                    targetScreenDepth = targetCamera.WorldToScreenPoint(targetWorldPos).z;

                    // The pinch source point lifted into world space at the target's depth, used
                    // as the pivot.
                    Vector3 worldSrcPos = targetCamera.ScreenToWorldPoint(new Vector3(srcPos.x, srcPos.y, targetScreenDepth));

                    {
                        // Swings the target around the pivot by the same rotation, then projects
                        // it back to screen space.
                        Vector3 worldDstPos = rot_rot * (targetWorldPos - worldSrcPos) + worldSrcPos;
                        dstPosScreen = targetCamera.WorldToScreenPoint(worldDstPos);
                    }
                }

                // Adds the screen translation of the gesture, then scales the distance from
                // dstPos. Example: scale 0.5, point (130,100), dstPos (100,100) gives (115,100).
                dstPosScreen += dstPos - srcPos;
                dstPosScreen = (dstPosScreen - dstPos) * scale + dstPos;

                // Back to world space at the original depth; dstPosScreen is a Vector2, so the z
                // returned by WorldToScreenPoint was dropped.
                targetWorldPos = targetCamera.ScreenToWorldPoint(new Vector3(dstPosScreen.x, dstPosScreen.y, targetScreenDepth));
            }
        }

        /// <summary>
        /// change position(2D) by InputSystem.FingerInput.
        /// </summary>
        public static void changeTransformByFingerInputResult(
            ref Vector2 targetScreenPos,
            Vector2 srcPos,
            Vector2 dstPos,
            float rot = 0.0f,
            float scale = 1.0f
            )
        {
            // Same steps as the 3D version in screen space: rotate around srcPos, translate by
            // dstPos - srcPos, scale around dstPos.
            Vector2 tmpPos = targetScreenPos - srcPos;

            float sin = Mathf.Sin(-rot);
            float cos = Mathf.Cos(-rot);

            // Rotation by -rot. Example: rot = 0, scale 1, srcPos (0,0), dstPos (10,5) moves (3,4)
            // to (13,9).
            targetScreenPos = new Vector2(tmpPos.x * cos - tmpPos.y * sin, tmpPos.x * sin + tmpPos.y * cos) + srcPos;

            targetScreenPos = targetScreenPos + (dstPos - srcPos);
            targetScreenPos = (targetScreenPos - dstPos) * scale + dstPos;
        }

        private static float getMouseWheel()
        {
            return Input.GetAxis("Mouse ScrollWheel");
        }

        /// <summary>
        /// Runs at most once per frame for all instances; pinch is computed before drag, and the
        /// tap decision depends on both.
        /// </summary>
        private static void calc()
        {
            if (Time.frameCount == lastUpdateFrameCnt_g)
            {
                return;
            }

            // Results from earlier frames are cleared so each cached value describes only this
            // frame.
            cachedTappedParam_g = null;
            cachedDraggedParam_g = null;
            cachedPinchedParam_g = null;

            lastUpdateFrameCnt_g = Time.frameCount;

            bool pinched = calcPinched();
            bool dragged = calcDragged();

            // A tap is produced on the first frame with no pinch and no drag after a press, using
            // the hold state left by the last drag frame; long presses also produce one, with
            // isShortTap false.
            if (!pinched && !dragged)
            {
                if (tapStartPos_g != null)
                {
                    // tapEndPos_g is set together with tapStartPos_g in calcDragged, so it is not
                    // null here.
                    cachedTappedParam_g = new TappedParam((Vector2)tapStartPos_g, (Vector2)tapEndPos_g, compHoldCalcState_g == CompHoldCalcState.Ready && holdTCnt_g < SHORT_TAP_MAX_HOLD_TLEN);

                    tapStartPos_g = null;
                }
            }

            // update field(s).
            {
                int touchCnt;

                // Mouse or pen input counts as at most one touch; any button or pad Submit counts.
                if (Input.mousePresent || AppInfo.IsPenDeviceActive)
                {
                    if (
                        Input.GetMouseButton(0) ||
                        Input.GetMouseButton(1) ||
                        Input.GetMouseButton(2) ||
                        (PadInput.IsModuleActive && PadInput.getButton(PadInput.Behavior.Submit))
                        )
                    {
                        touchCnt = 1;
                    }
                    else
                    {
                        touchCnt = 0;
                    }
                }
                else
                {
                    touchCnt = Input.touchCount;
                }

                // Shifts the log towards higher indices, dropping the oldest; index 0 then
                // receives this frame's count.
                for (int i = oldTouchCntLog_g.Length - 1; i != 0; i--)
                {
                    oldTouchCntLog_g[i] = oldTouchCntLog_g[i - 1];
                }

                oldTouchCntLog_g[0] = touchCnt;
            }
        }

        /// <summary>
        /// Returns true and fills cachedPinchedParam_g when a pinch happens this frame; branches
        /// are tried in order (middle button, wheel, pad drag, pad rotate, pad trigger), so only
        /// the first match runs.
        /// </summary>
        private static bool calcPinched()
        {
            // Mouse emulation applies only when no touches are present; otherwise the touch branch
            // below handles two-finger pinches.
            if (Input.mousePresent && Input.touchCount == 0) // only mouse.
            {
                float wheel = getMouseWheel();

                // Middle button: a virtual 100-pixel pair is kept in oldPinchedPos* and rotated,
                // stretched or moved by the mouse.
                if (Input.GetMouseButton(2))
                {
                    Vector2 totalVec;
                    Vector2 moveVec = default(Vector2);
                    float totalAng;
                    float oldAng;
                    float totalLen;
                    float totalLenInv;

                    // First frame: the pair is placed at the mouse with angle 0 and length 1, so
                    // rot is 0 and scale is 1.
                    if (oldPinchedPosLeft_g == null)
                    {
                        totalVec = Input.mousePosition;
                        totalAng = oldAng = 0.0f;
                        totalLen = totalLenInv = 1.0f;
                    }
                    else
                    {
                        // Left and middle together move the pair's centre to the mouse without
                        // rotating or scaling it.
                        if (Input.GetMouseButton(0))
                        {
                            totalVec = Input.mousePosition;
                            moveVec = totalVec - (Vector2)(oldPinchedPosLeft_g + oldPinchedPosRight_g) / 2;
                            totalAng = oldAng = 0.0f;
                            totalLen = totalLenInv = 1.0f;
                        }
                        else
                        {
                            // Middle only: the centre stays put and the mouse offset from it sets
                            // the angle (x) and length (y).
                            totalVec = ((Vector2)oldPinchedPosLeft_g + (Vector2)oldPinchedPosRight_g) / 2; // keep old position.
                            totalAng = (Input.mousePosition.x - totalVec.x) * 0.01f;
                            // Example: mouse 50 px right and 30 px above the centre gives totalAng
                            // 0.5 and totalLen 1.3; 200 px below gives -2, clamped to -0.99, so
                            // totalLen 0.01.
                            float mouseMovedY = Mathf.Max((Input.mousePosition.y - totalVec.y) * 0.01f, -0.99f);
                            totalLen = 1.000f + mouseMovedY;
                            totalLen = Mathf.Max(0.001f, Mathf.Abs(totalLen));

                            {
                                Vector2 leftRightVec = (Vector2)oldPinchedPosRight_g - (Vector2)oldPinchedPosLeft_g;

                                oldAng = Mathf.Atan2(leftRightVec.y, leftRightVec.x);
                                // The stored pair is 100 * previous totalLen long, so dividing by
                                // 100 recovers the previous length: 130 px gives 1.3. The angle
                                // likewise recovers the previous totalAng.
                                totalLenInv = Mathf.Max(0.001f, leftRightVec.magnitude / 100);
                            }
                        }
                    }

                    Vector2 newVecLeft;
                    Vector2 newVecRight;
                    {
                        newVecLeft = new Vector2(Mathf.Cos(oldAng), Mathf.Sin(oldAng)) * 50 * totalLenInv;
                        newVecRight = new Vector2(Mathf.Cos(totalAng), Mathf.Sin(totalAng)) * 50 * totalLen;
                    }

                    // Stores the new pair so the next frame can recover this frame's angle and
                    // length from it.
                    oldPinchedPosLeft_g = totalVec - newVecRight;
                    oldPinchedPosRight_g = totalVec + newVecRight;

                    // Source pair is rebuilt from the previous angle and length, so rot and scale
                    // are changes since the previous frame: e.g. 0.5 - 0.45 = 0.05 rad and 1.3 /
                    // 1.2.
                    cachedPinchedParam_g = new PinchedParam(
                        totalVec - moveVec,
                        totalVec - newVecLeft - moveVec,
                        totalVec + newVecLeft - moveVec,
                        totalVec,
                        totalVec - newVecRight,
                        totalVec + newVecRight,
                        totalAng - oldAng,
                        totalLen / totalLenInv
                    );

                    return true;
                }
                else if (wheel != 0.0f)
                {
                    // Each wheel step gives one frame's scale: wheel 0.1 gives 1.1, -0.1 gives
                    // 0.9; the floor keeps it positive.
                    float totalLen = Mathf.Max(0.001f, 1.0f + wheel);

                    // The 20-pixel pair is stretched by totalLen around the mouse.
                    oldPinchedPosLeft_g = (Vector2)(Input.mousePosition - new Vector3(10, 0, 0) * totalLen);
                    oldPinchedPosRight_g = (Vector2)(Input.mousePosition + new Vector3(10, 0, 0) * totalLen);

                    cachedPinchedParam_g = new PinchedParam(
                        Input.mousePosition,
                        (Vector2)(Input.mousePosition - new Vector3(10, 0, 0)),
                        (Vector2)(Input.mousePosition + new Vector3(10, 0, 0)),
                        Input.mousePosition,
                        (Vector2)oldPinchedPosLeft_g,
                        (Vector2)oldPinchedPosRight_g,
                        0.0f,
                        totalLen
                    );

                    return true;
                }
                else if (PadInput.getButton(PadInput.Behavior.PinchDrag))
                {
                    // Pad drag: only translates; the pair is always horizontal and 100 px long, so
                    // rot is 0 and scale 1.
                    Vector2 totalVec = default(Vector2);
                    Vector2 moveVec = default(Vector2);
                    float totalAng = 0.0f;
                    float totalLen = 1.0f;

                    if (oldPinchedPosLeft_g == null)
                    {
                        totalVec = PadInput.CursorPosition;
                        totalAng = 0.0f;
                    }
                    else
                    {
                        totalVec = PadInput.CursorPosition;
                        // moveVec is the cursor's movement since the previous pair's centre; it is
                        // zero on the first frame.
                        moveVec = totalVec - (Vector2)(oldPinchedPosLeft_g + oldPinchedPosRight_g) / 2;
                        totalAng = 0.0f;
                    }

                    Vector2 newVecLeft;
                    Vector2 newVecRight;
                    {
                        newVecLeft = Vector2.right * 50;
                        newVecRight = Vector2.right * 50;
                    }

                    oldPinchedPosLeft_g = totalVec - newVecRight;
                    oldPinchedPosRight_g = totalVec + newVecRight;

                    cachedPinchedParam_g = new PinchedParam(
                        totalVec - moveVec,
                        totalVec - newVecLeft - moveVec,
                        totalVec + newVecLeft - moveVec,
                        totalVec,
                        totalVec - newVecRight,
                        totalVec + newVecRight,
                        totalAng - 0.0f,
                        totalLen
                    );

                    return true;
                }
                else if (PadInput.getButton(PadInput.Behavior.PinchRotLeft) || PadInput.getButton(PadInput.Behavior.PinchRotRight))
                {
                    // Pad rotate: the pair turns around its stored centre by a fixed rate; scale
                    // stays 1.
                    Vector2 totalVec = default(Vector2);
                    float totalAng = 0.0f;
                    float oldAng = 0.0f;
                    float totalLen = 1.0f;

                    if (oldPinchedPosLeft_g == null)
                    {
                        totalVec = PadInput.CursorPosition;
                        totalAng = 0.0f;
                    }
                    else
                    {
                        // The centre and angle are recovered from the pair stored in the previous
                        // frame.
                        totalVec = (Vector2)(oldPinchedPosLeft_g + oldPinchedPosRight_g) / 2;

                        {
                            Vector2 leftRightVec = (Vector2)oldPinchedPosRight_g - (Vector2)oldPinchedPosLeft_g;

                            oldAng = Mathf.Atan2(leftRightVec.y, leftRightVec.x);
                        }

                        // 40 degrees in radians, multiplied by the value from
                        // Timer.Statics.fixedDeltaT(2.0f, false).
                        float ang = 40 * Mathf.Deg2Rad * Timer.Statics.fixedDeltaT(2.0f, false);

                        // If both rotate buttons are held, RotLeft wins because it is tested
                        // first.
                        totalAng = oldAng + (PadInput.getButton(PadInput.Behavior.PinchRotLeft) ? +ang : -ang);
                    }

                    Vector2 newVecLeft;
                    Vector2 newVecRight;
                    {
                        newVecLeft = new Vector2(Mathf.Cos(oldAng), Mathf.Sin(oldAng)) * 50;
                        newVecRight = new Vector2(Mathf.Cos(totalAng), Mathf.Sin(totalAng)) * 50;
                    }

                    oldPinchedPosLeft_g = totalVec - newVecRight;
                    oldPinchedPosRight_g = totalVec + newVecRight;

                    cachedPinchedParam_g = new PinchedParam(
                        totalVec,
                        totalVec - newVecLeft,
                        totalVec + newVecLeft,
                        totalVec,
                        totalVec - newVecRight,
                        totalVec + newVecRight,
                        totalAng - oldAng,
                        totalLen
                    );

                    return true;
                }
                else if (PadInput.getTrigger() != 0.0f)
                {
                    // Trigger zooms around the pad cursor; a trigger value of 1 gives a scale of
                    // 1.02 for this frame.
                    float triggerScale = Mathf.Max(0.001f, 1.0f + PadInput.getTrigger() * 0.02f);

                    oldPinchedPosLeft_g = PadInput.CursorPosition - new Vector2(10, 0) * triggerScale;
                    oldPinchedPosRight_g = PadInput.CursorPosition + new Vector2(10, 0) * triggerScale;

                    cachedPinchedParam_g = new PinchedParam(
                        PadInput.CursorPosition,
                        PadInput.CursorPosition - new Vector2(10, 0),
                        PadInput.CursorPosition + new Vector2(10, 0),
                        PadInput.CursorPosition,
                        (Vector2)oldPinchedPosLeft_g,
                        (Vector2)oldPinchedPosRight_g,
                        0.0f,
                        triggerScale
                    );

                    return true;
                }
                else
                {
                    // No pinch input: the stored pair is dropped so the next pinch starts from
                    // scratch.
                    oldPinchedPosLeft_g = oldPinchedPosRight_g = null;
                }
            }
            else
            {
                // Only the first two touches are used; further touches are ignored for the pinch.
                if (2 <= Input.touchCount)
                {
                    Vector2 newPosLeft = Input.touches[0].position;
                    Vector2 newPosRight = Input.touches[1].position;

                    // First pinch frame: the previous pair is seeded with the current one, giving
                    // rot 0 and scale 1.
                    if (oldPinchedPosLeft_g == null || oldPinchedPosRight_g == null)
                    {
                        oldPinchedPosLeft_g = newPosLeft;
                        oldPinchedPosRight_g = newPosRight;
                    }

                    Vector2 totalVec = (newPosLeft + newPosRight) * 0.5f;
                    Vector2 oldVec = ((Vector2)oldPinchedPosLeft_g + (Vector2)oldPinchedPosRight_g) * 0.5f;

                    Vector2 newVec = newPosRight - newPosLeft;
                    Vector2 oldVec2 = (Vector2)oldPinchedPosRight_g - (Vector2)oldPinchedPosLeft_g;

                    float totalAng;
                    {
                        // Signed angle from the new finger vector to the old one; turning the
                        // fingers 90 degrees counter-clockwise gives -pi/2, which the transform
                        // helpers negate.
                        float cross_z = Vector3.Cross(newVec, oldVec2).z;
                        float dot = Vector2.Dot(newVec, oldVec2);
                        totalAng = Mathf.Atan2(cross_z, dot);

                        // Ratio of finger distances: fingers going from 100 px to 150 px apart
                        // give 1.5.
                        float totalLen = newVec.magnitude / oldVec2.magnitude;

                        cachedPinchedParam_g = new PinchedParam(oldVec, (Vector2)oldPinchedPosLeft_g, (Vector2)oldPinchedPosRight_g, totalVec, newPosLeft, newPosRight, totalAng, totalLen);

                        // The current pair becomes the previous pair for the next frame.
                        oldPinchedPosLeft_g = newPosLeft;
                        oldPinchedPosRight_g = newPosRight;
                        return true;
                    }
                }
                else
                {
                    // Fewer than two touches end the pinch and drop the stored pair.
                    oldPinchedPosLeft_g = oldPinchedPosRight_g = null;
                }
            }
            return false;
        }

        /// <summary>
        /// Tracks one pointer across frames and fills cachedDraggedParam_g with its movement, hold
        /// time and short-tap state; returns whether anything is pressed.
        /// </summary>
        private static bool calcDragged()
        {
            bool mouseDrag = false;

            // Mouse or pen drags use only the left button, and only when there are no touches.
            if (Input.mousePresent || AppInfo.IsPenDeviceActive)
            {
                if (Input.touchCount == 0)
                {
                    mouseDrag = isDragged_g = Input.GetMouseButton(0);

                    // A mouse drag is pure only if the wheel and middle button, which calcPinched
                    // treats as pinches, are idle.
                    isPureDragged_g = isDragged_g && getMouseWheel() == 0 && Input.GetMouseButton(2) == false;
                }
            }

            // Touch path: any touch drags, but only exactly one touch is a pure drag.
            if (mouseDrag == false)
            {
                isDragged_g = 1 <= Input.touchCount;

                isPureDragged_g = 1 == Input.touchCount;
            }

            if (isDragged_g)
            {
                Vector2 pos = Vector2.zero;

                if (mouseDrag)
                {
                    pos = Input.mousePosition;
                }
                else
                {
                    pos = Input.touches[0].position;
                }

                // For an ongoing drag, pick the touch nearest last frame's followed position, so
                // the same finger is followed even if touch order changes.
                if (oldDraggedPos_g != null)
                {
                    float normSqr = ((Vector2)pos - (Vector2)oldDraggedPos_g).sqrMagnitude;
                    // Mouse drags have no touches, so the mouse position is kept as is.
                    for (int i = 1; i < Input.touchCount; i++)
                    {
                        float normSqr2 = ((Vector2)Input.touches[i].position - (Vector2)oldDraggedPos_g).sqrMagnitude;
                        if (normSqr2 < normSqr)
                        {
                            normSqr = normSqr2;
                            pos = Input.touches[i].position;
                        }
                    }

                    // The source becomes the previous-frame touch nearest the chosen position,
                    // i.e. where that finger was last frame.
                    if (oldTouchesPos_g[0] != null)
                    {
                        oldDraggedPos_g = oldTouchesPos_g[0];
                        normSqr = ((Vector2)oldTouchesPos_g[0] - pos).sqrMagnitude;

                        for (int i = 1; oldTouchesPos_g[i] != null; i++)
                        {
                            float normSqr2 = ((Vector2)oldTouchesPos_g[i] - pos).sqrMagnitude;
                            if (normSqr2 < normSqr)
                            {
                                normSqr = normSqr2;
                                oldDraggedPos_g = oldTouchesPos_g[i];
                            }
                        }
                    }
                }

                // Records this frame's touches for the next frame's matching, with a null after
                // the last one.
                for (int i = 0; i < Input.touchCount; i++)
                {
                    oldTouchesPos_g[i] = Input.touches[i].position;
                }
                // With zero touches (mouse drag) the terminator lands at index 0, so the
                // previous-touch matching above is skipped next frame.
                oldTouchesPos_g[Input.touchCount] = null;

                bool isCompHoldFirst = false;
                bool isCompHold = false;
                bool isOutOfShortTapFirst = false;
                bool isOutOfShortTap = false;

                // First frame of a press: the hold measurement starts again from Ready and zero.
                if (oldDraggedPos_g == null)
                {
                    compHoldCalcState_g = CompHoldCalcState.Ready;
                    holdTCnt_g = 0.0f;
                }
                else
                {
                    float oldHoldTCnt = holdTCnt_g;
                    CompHoldCalcState oldCompHoldCalc = compHoldCalcState_g;

                    // The first frame adds nothing, so hold time counts from the second frame of
                    // the press.
                    holdTCnt_g += Timer.Statics.fixedDeltaT(2.0f, false);

                    if (compHoldCalcState_g != CompHoldCalcState.Failed)
                    {
                        // Leaving the short-tap radius around the starting point fails the hold
                        // test for the rest of this press.
                        if (SqrShortTapMaxDragLengthScreen <= (pos - (Vector2)tapStartPos_g).sqrMagnitude)
                        {
                            compHoldCalcState_g = CompHoldCalcState.Failed;
                        }
                    }

                    // isCompHoldFirst is true only on the frame the state switches to Done.
                    if (compHoldCalcState_g == CompHoldCalcState.Ready && COMP_HOLD_TLEN <= holdTCnt_g)
                    {
                        compHoldCalcState_g = CompHoldCalcState.Done;

                        isCompHoldFirst = true;
                    }

                    // Out of short tap once the press is no longer Ready or has been held
                    // SHORT_TAP_MAX_HOLD_TLEN or longer.
                    isOutOfShortTap = !(compHoldCalcState_g == CompHoldCalcState.Ready && holdTCnt_g < SHORT_TAP_MAX_HOLD_TLEN);

                    // The first flag fires on the frame where last frame's values still qualified
                    // as a short tap and this frame's do not.
                    if (oldCompHoldCalc == CompHoldCalcState.Ready && oldHoldTCnt < SHORT_TAP_MAX_HOLD_TLEN)
                    {
                        if (isOutOfShortTap)
                        {
                            isOutOfShortTapFirst = true;
                        }
                    }
                }

                // On the first frame source and destination are the same position.
                cachedDraggedParam_g = new DraggedParam(oldDraggedPos_g == null ? pos : (Vector2)oldDraggedPos_g, pos, compHoldCalcState_g == CompHoldCalcState.Done, isCompHoldFirst, holdTCnt_g, isOutOfShortTap, isOutOfShortTapFirst);

                // The start is set only once per press; calc clears it when it produces the tap.
                if (tapStartPos_g == null)
                {
                    tapStartPos_g = pos;
                }
                oldDraggedPos_g = pos;
                tapEndPos_g = pos;
            }
            else
            {
                // Ending the press clears the followed position so the next press restarts hold
                // timing.
                oldDraggedPos_g = null;
            }

            return isDragged_g;
        }
    }
}
