using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace InputSystem
{
	/// <summary>
	/// StandaloneInputModule の Enter/Exit を、ポインタ ID ごとに入った物を覚えて確実に Exit を送るようにしたもの.
	/// </summary>
	public class StandaloneInputModuleEx : StandaloneInputModule
	{
		// pointer id -> objects that pointer has entered (target first, then its parents); an exit to nothing removes the entry.
		protected readonly Dictionary<int, List<GameObject>> enteredObjLists_ = new Dictionary<int, List<GameObject>>();

		public override void Process()
		{
			if (input.touchCount > 0 || !input.mousePresent)
			{
				base.Process();
				return;
			}
			var leftButtonData = GetMousePointerEventData(0).GetButtonState(PointerEventData.InputButton.Left).eventData;
			processMousePressFixed(leftButtonData);
			ProcessMove(leftButtonData.buttonData);
			ProcessDrag(leftButtonData.buttonData);
		}

		protected override void ProcessMove(PointerEventData pointerEvent)
		{
			handlePointerExitAndEnterFixed(pointerEvent, pointerEvent.pointerCurrentRaycast.gameObject);
		}

		/// <summary>
		/// 前に入った物のうち newEnterTarget の親子線上に無い物へ Exit を、新しく入った物へ Enter を送る.
		/// 前に入った物はこのモジュールが覚えているので、pointerEventData を作り直しても Exit が漏れない.
		/// </summary>
		protected void handlePointerExitAndEnterFixed(PointerEventData currentPointerData, GameObject newEnterTarget)
		{
			List<GameObject> entered;
			if (!enteredObjLists_.TryGetValue(currentPointerData.pointerId, out entered))
			{
				// Not entered through here yet: what the base module's own enter/exit left on the pointer.
				entered = new List<GameObject>(currentPointerData.hovered);
			}

			var targets = new List<GameObject>();
			for (var t = newEnterTarget != null ? newEnterTarget.transform : null; t != null; t = t.parent)
			{
				targets.Add(t.gameObject);
			}

			foreach (var go in entered)
			{
				if (go != null && !targets.Contains(go))
				{
					ExecuteEvents.Execute(go, currentPointerData, ExecuteEvents.pointerExitHandler);
				}
			}

			currentPointerData.pointerEnter = newEnterTarget;
			currentPointerData.hovered.Clear();
			for (int i = targets.Count - 1; i >= 0; --i)
			{
				if (!entered.Contains(targets[i]))
				{
					ExecuteEvents.Execute(targets[i], currentPointerData, ExecuteEvents.pointerEnterHandler);
				}
			}
			currentPointerData.hovered.AddRange(targets);

			if (newEnterTarget == null)
			{
				enteredObjLists_.Remove(currentPointerData.pointerId);
			}
			else
			{
				enteredObjLists_[currentPointerData.pointerId] = targets;
			}
		}

		/// <summary>
		/// 押した時は Down を送ってクリックに備え、離した時は Up、押した物の上ならクリック、ドラッグ終了を送る.
		/// </summary>
		protected void processMousePressFixed(MouseButtonEventData data)
		{
			var pointerEvent = data.buttonData;
			var currentOverGo = pointerEvent.pointerCurrentRaycast.gameObject;

			if (data.PressedThisFrame())
			{
				pointerEvent.eligibleForClick = true;
				pointerEvent.delta = Vector2.zero;
				pointerEvent.dragging = false;
				pointerEvent.useDragThreshold = true;
				pointerEvent.pressPosition = pointerEvent.position;
				pointerEvent.pointerPressRaycast = pointerEvent.pointerCurrentRaycast;
				if (currentOverGo != eventSystem.currentSelectedGameObject)
				{
					eventSystem.SetSelectedGameObject(null, pointerEvent);
				}

				var newPressed = ExecuteEvents.ExecuteHierarchy(currentOverGo, pointerEvent, ExecuteEvents.pointerDownHandler);
				if (newPressed == null)
				{
					newPressed = ExecuteEvents.GetEventHandler<IPointerClickHandler>(currentOverGo);
				}
				float time = Time.unscaledTime;
				pointerEvent.clickCount = (newPressed == pointerEvent.lastPress && time - pointerEvent.clickTime < 0.3f) ? pointerEvent.clickCount + 1 : 1;
				pointerEvent.pointerPress = newPressed;
				pointerEvent.rawPointerPress = currentOverGo;
				pointerEvent.clickTime = time;
				pointerEvent.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>(currentOverGo);
			}

			if (data.ReleasedThisFrame())
			{
				ExecuteEvents.Execute(pointerEvent.pointerPress, pointerEvent, ExecuteEvents.pointerUpHandler);
				var pointerUpHandler = ExecuteEvents.GetEventHandler<IPointerClickHandler>(currentOverGo);
				if (pointerEvent.pointerPress == pointerUpHandler && pointerEvent.eligibleForClick)
				{
					ExecuteEvents.Execute(pointerEvent.pointerPress, pointerEvent, ExecuteEvents.pointerClickHandler);
				}
				pointerEvent.eligibleForClick = false;
				pointerEvent.pointerPress = null;
				pointerEvent.rawPointerPress = null;
				if (pointerEvent.pointerDrag != null && pointerEvent.dragging)
				{
					ExecuteEvents.Execute(pointerEvent.pointerDrag, pointerEvent, ExecuteEvents.endDragHandler);
				}
				pointerEvent.dragging = false;
				pointerEvent.pointerDrag = null;

				if (currentOverGo != pointerEvent.pointerEnter)
				{
					handlePointerExitAndEnterFixed(pointerEvent, null);
					handlePointerExitAndEnterFixed(pointerEvent, currentOverGo);
				}
			}
		}
	}
}
