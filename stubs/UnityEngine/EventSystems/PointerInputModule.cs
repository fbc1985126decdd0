// Stand-in for Unity's UnityEngine.EventSystems.PointerInputModule: keeps one PointerEventData a pointer and sends
// the press, release, click, enter, exit and drag events.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public abstract partial class PointerInputModule : BaseInputModule
    {
        public const int kMouseLeftId = -1;
        public const int kMouseRightId = -2;
        public const int kMouseMiddleId = -3;

        protected Dictionary<int, PointerEventData> m_PointerData = new Dictionary<int, PointerEventData>();
        readonly MouseState m_MouseState = new MouseState();

        protected bool GetPointerData(int id, out PointerEventData data, bool create)
        {
            if (!m_PointerData.TryGetValue(id, out data) && create)
            {
                data = new PointerEventData(eventSystem) { pointerId = id };
                m_PointerData.Add(id, data);
                return true;
            }
            return false;
        }

        protected void RemovePointerData(PointerEventData data)
        {
            m_PointerData.Remove(data.pointerId);
        }

        protected PointerEventData GetTouchPointerEventData(Touch input, out bool pressed, out bool released)
        {
            PointerEventData data;
            var created = GetPointerData(input.fingerId, out data, true);
            data.Reset();
            pressed = created || input.phase == TouchPhase.Began;
            released = input.phase == TouchPhase.Canceled || input.phase == TouchPhase.Ended;
            if (created) data.position = input.position;
            data.delta = pressed ? Vector2.zero : input.position - data.position;
            data.position = input.position;
            data.button = PointerEventData.InputButton.Left;
            RaycastInto(data);
            return data;
        }

        /// <summary>
        /// Unity also builds right and middle button data, copies the scroll delta and pins the
        /// position while the cursor is locked; this stub tracks the left button only, ignores id
        /// and never sets scrollDelta.
        /// </summary>
        protected virtual MouseState GetMousePointerEventData(int id)
        {
            PointerEventData leftData;
            var created = GetPointerData(kMouseLeftId, out leftData, true);
            leftData.Reset();
            Vector2 pos = input.mousePosition;
            if (created) leftData.position = pos;
            leftData.delta = pos - leftData.position;
            leftData.position = pos;
            leftData.button = PointerEventData.InputButton.Left;
            RaycastInto(leftData);
            var state = input.GetMouseButtonDown(0)
                ? (input.GetMouseButtonUp(0) ? PointerEventData.FramePressState.PressedAndReleased : PointerEventData.FramePressState.Pressed)
                : input.GetMouseButtonUp(0) ? PointerEventData.FramePressState.Released : PointerEventData.FramePressState.NotChanged;
            m_MouseState.SetButtonState(PointerEventData.InputButton.Left, state, leftData);
            return m_MouseState;
        }

        void RaycastInto(PointerEventData data)
        {
            eventSystem.RaycastAll(data, m_RaycastResultCache);
            data.pointerCurrentRaycast = FindFirstRaycast(m_RaycastResultCache);
            m_RaycastResultCache.Clear();
        }

        protected virtual void ProcessMove(PointerEventData pointerEvent)
        {
            // Unity passes null as the target while the cursor is locked; this stub always uses
            // the raycast hit.
            HandlePointerExitAndEnter(pointerEvent, pointerEvent.pointerCurrentRaycast.gameObject);
        }

        protected virtual void ProcessDrag(PointerEventData pointerEvent)
        {
            if (!pointerEvent.IsPointerMoving() || pointerEvent.pointerDrag == null) return;
            if (!pointerEvent.dragging && (!pointerEvent.useDragThreshold
                || (pointerEvent.pressPosition - pointerEvent.position).sqrMagnitude >= eventSystem.pixelDragThreshold * eventSystem.pixelDragThreshold))
            {
                ExecuteEvents.Execute(pointerEvent.pointerDrag, pointerEvent, ExecuteEvents.beginDragHandler);
                pointerEvent.dragging = true;
            }
            if (!pointerEvent.dragging) return;
            if (pointerEvent.pointerPress != pointerEvent.pointerDrag)
            {
                ExecuteEvents.Execute(pointerEvent.pointerPress, pointerEvent, ExecuteEvents.pointerUpHandler);
                pointerEvent.eligibleForClick = false;
                pointerEvent.pointerPress = null;
                pointerEvent.rawPointerPress = null;
            }
            ExecuteEvents.Execute(pointerEvent.pointerDrag, pointerEvent, ExecuteEvents.dragHandler);
        }

        // A press sends pointer-down and arms the click; the release sends pointer-up, then the click when the
        // pointer is still over the pressed handler, and ends a drag.
        internal void ProcessPress(PointerEventData pointerEvent, bool pressed, bool released)
        {
            var currentOverGo = pointerEvent.pointerCurrentRaycast.gameObject;
            if (pressed)
            {
                pointerEvent.eligibleForClick = true;
                pointerEvent.delta = Vector2.zero;
                pointerEvent.dragging = false;
                pointerEvent.useDragThreshold = true;
                pointerEvent.pressPosition = pointerEvent.position;
                pointerEvent.pointerPressRaycast = pointerEvent.pointerCurrentRaycast;
                // Unity compares the selection with the select handler found from currentOverGo
                // upward, so a press on a child of the selected object keeps it; this stub
                // compares currentOverGo itself and deselects.
                if (currentOverGo != eventSystem.currentSelectedGameObject) eventSystem.SetSelectedGameObject(null, pointerEvent);

                var newPressed = ExecuteEvents.ExecuteHierarchy(currentOverGo, pointerEvent, ExecuteEvents.pointerDownHandler);
                if (newPressed == null) newPressed = ExecuteEvents.GetEventHandler<IPointerClickHandler>(currentOverGo);
                float time = Time.unscaledTime;
                if (newPressed == pointerEvent.lastPress && time - pointerEvent.clickTime < 0.3f) ++pointerEvent.clickCount;
                else pointerEvent.clickCount = 1;
                pointerEvent.pointerPress = newPressed;
                pointerEvent.rawPointerPress = currentOverGo;
                pointerEvent.clickTime = time;
                // Unity then sends the initialize-potential-drag event to this drag handler; this
                // stub sends none.
                pointerEvent.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>(currentOverGo);
            }
            if (released)
            {
                ExecuteEvents.Execute(pointerEvent.pointerPress, pointerEvent, ExecuteEvents.pointerUpHandler);
                var clickHandler = ExecuteEvents.GetEventHandler<IPointerClickHandler>(currentOverGo);
                // When no click fires but a drag was running, Unity sends a drop event up from
                // currentOverGo; this stub sends no drop event.
                if (pointerEvent.pointerPress == clickHandler && pointerEvent.eligibleForClick)
                    ExecuteEvents.Execute(pointerEvent.pointerPress, pointerEvent, ExecuteEvents.pointerClickHandler);
                pointerEvent.eligibleForClick = false;
                pointerEvent.pointerPress = null;
                pointerEvent.rawPointerPress = null;
                if (pointerEvent.pointerDrag != null && pointerEvent.dragging)
                    ExecuteEvents.Execute(pointerEvent.pointerDrag, pointerEvent, ExecuteEvents.endDragHandler);
                pointerEvent.dragging = false;
                pointerEvent.pointerDrag = null;
                if (currentOverGo != pointerEvent.pointerEnter)
                {
                    HandlePointerExitAndEnter(pointerEvent, null);
                    HandlePointerExitAndEnter(pointerEvent, currentOverGo);
                }
            }
        }

        // Each touch of this frame: it enters what it lands on and is pressed, then released (and leaves) or moved and
        // dragged; false when there is none.
        internal bool ProcessTouches()
        {
            for (int i = 0; i < input.touchCount; ++i)
            {
                bool pressed, released;
                var pointer = GetTouchPointerEventData(input.GetTouch(i), out pressed, out released);
                if (pressed) HandlePointerExitAndEnter(pointer, pointer.pointerCurrentRaycast.gameObject);
                ProcessPress(pointer, pressed, released);
                if (released)
                {
                    HandlePointerExitAndEnter(pointer, null);
                    RemovePointerData(pointer);
                }
                else
                {
                    ProcessMove(pointer);
                    ProcessDrag(pointer);
                }
            }
            return input.touchCount > 0;
        }

        public override bool IsPointerOverGameObject(int pointerId)
        {
            PointerEventData data;
            return m_PointerData.TryGetValue(pointerId, out data) && data.pointerEnter != null;
        }

        protected class ButtonState
        {
            public PointerEventData.InputButton button { get; set; }
            public MouseButtonEventData eventData { get; set; }
        }

        protected class MouseState
        {
            readonly List<ButtonState> m_TrackedButtons = new List<ButtonState>();

            public bool AnyPressesThisFrame()
            {
                foreach (var b in m_TrackedButtons) if (b.eventData.PressedThisFrame()) return true;
                return false;
            }

            public bool AnyReleasesThisFrame()
            {
                foreach (var b in m_TrackedButtons) if (b.eventData.ReleasedThisFrame()) return true;
                return false;
            }

            public ButtonState GetButtonState(PointerEventData.InputButton button)
            {
                foreach (var b in m_TrackedButtons) if (b.button == button) return b;
                var state = new ButtonState { button = button, eventData = new MouseButtonEventData() };
                m_TrackedButtons.Add(state);
                return state;
            }

            public void SetButtonState(PointerEventData.InputButton button, PointerEventData.FramePressState stateForMouseButton, PointerEventData data)
            {
                var toModify = GetButtonState(button);
                toModify.eventData.buttonState = stateForMouseButton;
                toModify.eventData.buttonData = data;
            }
        }

        public class MouseButtonEventData
        {
            public PointerEventData.FramePressState buttonState;
            public PointerEventData buttonData;

            public bool PressedThisFrame()
            {
                return buttonState == PointerEventData.FramePressState.Pressed || buttonState == PointerEventData.FramePressState.PressedAndReleased;
            }

            public bool ReleasedThisFrame()
            {
                return buttonState == PointerEventData.FramePressState.Released || buttonState == PointerEventData.FramePressState.PressedAndReleased;
            }
        }
    }
}
