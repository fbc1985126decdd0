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
		/// 押下/離しを処理し、離した時に移った Enter/Exit をポインタ ID ごとの記録にも写す.
		/// </summary>
		protected void processMousePressFixed(MouseButtonEventData data)
		{
			ProcessMousePress(data);
			if (!data.ReleasedThisFrame())
			{
				return;
			}

			var pointerEvent = data.buttonData;
			if (pointerEvent.pointerEnter == null)
			{
				enteredObjLists_.Remove(pointerEvent.pointerId);
			}
			else
			{
				enteredObjLists_[pointerEvent.pointerId] = new List<GameObject>(pointerEvent.hovered);
			}
		}
	}
}
