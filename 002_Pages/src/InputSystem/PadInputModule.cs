/*
 * Drives uGUI pointer events from the pad cursor. After the base module's Process, it builds
 * left-pointer event data at PadInput's cursor position and raycasts it. It then maps Submit edges
 * to left-button press states and runs press, move and drag handling only in frames where the pad
 * is doing something. Releasing a pinch button or a trigger while Submit is up clears hover and
 * selection. PadInput is created in Start, and its getters report nothing until that instance
 * exists.
 */
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine;

namespace InputSystem
{
	/// <summary>
	/// パッドによる入力.
	/// </summary>
	public sealed class PadInputModule : StandaloneInputModuleEx
    {
		private readonly MouseState cursorState_ = new MouseState();

		private MouseState getCursorPointerEventData()
		{
			PointerEventData leftData;
			// Uses the mouse-left pointer id, so the pad cursor shares pointer data with the mouse
			// left button.
			GetPointerData(kMouseLeftId, out leftData, true);
			// Reset clears the used flag before the position, delta and raycast are filled in
			// again.
			leftData.Reset();
			
			{
				leftData.position = PadInput.CursorPosition;
				Vector2 cp = PadInput.CursorPosition;
				// Drag handling and IsPointerMoving read this delta.
				leftData.delta = cp - PadInput.PreCursorPosition;
				leftData.position = cp;
				leftData.scrollDelta = Vector2.zero;
				eventSystem.RaycastAll(leftData, m_RaycastResultCache);
				RaycastResult raycast = FindFirstRaycast(m_RaycastResultCache);
				leftData.pointerCurrentRaycast = raycast;
				m_RaycastResultCache.Clear();
			}

			cursorState_.SetButtonState(PointerEventData.InputButton.Left, stateForPadButton(PadInput.Behavior.Submit), leftData);

			return cursorState_;
		}

		private PointerEventData.FramePressState stateForPadButton(PadInput.Behavior behavior)
		{
			bool pressed = PadInput.getButtonDown(behavior);
			bool released = PadInput.getButtonUp(behavior);
			if (pressed && released)
			{
				return PointerEventData.FramePressState.PressedAndReleased;
			}

			if (pressed)
				return PointerEventData.FramePressState.Pressed;

			if (released)
				return PointerEventData.FramePressState.Released;

			return PointerEventData.FramePressState.NotChanged;
		}

		protected override void Start()
		{
			base.Start();
			PadInput.create();
		}

		/// <summary>
		/// Hover enter and exit update only while a mouse button, a pad action button or a trigger
		/// is held, or while scrolling.
		/// </summary>
		protected override void ProcessMove(PointerEventData pointerEvent)
		{
			var targetGO = pointerEvent.pointerCurrentRaycast.gameObject;

			if (pointerEvent.currentInputModule?.input != null)
			{
				if (pointerEvent.currentInputModule.input.GetMouseButton(0) ||
					pointerEvent.currentInputModule.input.GetMouseButton(2) ||
					PadInput.getButton(PadInput.Behavior.Submit) ||
					PadInput.getButton(PadInput.Behavior.PinchDrag) ||
					PadInput.getButton(PadInput.Behavior.PinchRotLeft) ||
					PadInput.getButton(PadInput.Behavior.PinchRotRight) ||
					(PadInput.getTrigger() != 0.0f) ||
					pointerEvent.IsScrolling())
				{
					handlePointerExitAndEnterFixed(pointerEvent, targetGO);
				}
			}
		}

		public override void Process()
		{
			base.Process();

			if (PadInput.IsModuleActive)
			{
				bool clearFlag = false;
				// Nothing is cleared while Submit is held.
				if (!PadInput.getButton(PadInput.Behavior.Submit))
				{
					clearFlag =
						(PadInput.getButtonUp(PadInput.Behavior.PinchDrag)) ||
						(PadInput.getButtonUp(PadInput.Behavior.PinchRotLeft)) ||
						(PadInput.getButtonUp(PadInput.Behavior.PinchRotRight)) ||
						(PadInput.getTriggerLeftUp()) ||
						(PadInput.getTriggerRightUp());
				}

				if (m_PointerData.Count != 0 || enteredObjLists_.Count != 0)
				{
					if (clearFlag)
					{
						clearSelectionFixed();
					}
				}

				processCursorEventFixed();
			}
		}

		private static bool usePad(bool pressed, bool released, PointerEventData pointerData)
		{
			// Lets processing through on a Submit edge, while Submit or PinchDrag is held and the
			// pointer moves, or while a trigger, a rotate button or scrolling is active; other
			// frames are skipped.
			if (pressed || released || (((PadInput.getButton(PadInput.Behavior.Submit) || PadInput.getButton(PadInput.Behavior.PinchDrag)) && pointerData.IsPointerMoving()) || (((PadInput.getTrigger() != 0.0f) || PadInput.getButton(PadInput.Behavior.PinchRotLeft) || PadInput.getButton(PadInput.Behavior.PinchRotRight) || pointerData.IsScrolling()))))
				return true;
			return false;
		}
		private void processCursorEventFixed()
		{
			var cursorPoint = getCursorPointerEventData();

			var pressed = cursorPoint.AnyPressesThisFrame();
			var released = cursorPoint.AnyReleasesThisFrame();

			var leftButtonData = cursorPoint.GetButtonState(PointerEventData.InputButton.Left).eventData;

			if (!usePad(pressed, released, leftButtonData.buttonData))
				return;

			processMousePressFixed(leftButtonData);
			ProcessMove(leftButtonData.buttonData);
			this.ProcessDrag(leftButtonData.buttonData);
		}

		private void clearSelectionFixed()
		{
			var baseEventData = GetBaseEventData();
			foreach (var pointerEvent in m_PointerData)
			{
				// clear all selection
				handlePointerExitAndEnterFixed(pointerEvent.Value, null);
			}

			while (enteredObjLists_.Count != 0)
			{
				var pair = enteredObjLists_.First();
				var pointerData = new PointerEventData(eventSystem);
				pointerData.pointerId = pair.Key;
				handlePointerExitAndEnterFixed(pointerData, null);
			}
			
			// empty event data
			m_PointerData.Clear();
			eventSystem.SetSelectedGameObject(null, baseEventData);
		}
	}
}
