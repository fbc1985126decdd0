/*
 * Keeps invisible UI graphics on a Canvas that match IMGUI rectangles, keyed by name, so they can
 * be switched on and off singly or together. Awake adds a full-canvas child with a pointer
 * checker, and isEnableInput reports that checker's last inside state.
 */
using System.Collections.Generic;
using UnityEngine;
using UI;

namespace Sandbox.AliceViewer
{
	[RequireComponent(requiredComponent: typeof(Canvas))]
	internal sealed class GUICollider : MonoBehaviourEx
	{
		private Dictionary<string, UIGraphicHiddenCollider> colliders_	= new Dictionary<string, UIGraphicHiddenCollider>();
		private UIGraphicPointerInsideChecker checker_;
		
		public GUICollider()
		{

		}

		public void release()
		{
			// Only the added colliders are destroyed; the base child from Awake stays.
			foreach (var obj in colliders_)
			{
				GameObject.Destroy(obj.Value.gameObject);
			}

			colliders_.Clear();
		}

		public void add(string name, Rect rect)
		{
			GameObject obj			= new GameObject(name);
			RectTransform rectTran	= obj.AddComponent<RectTransform>();
			var graphic				= obj.AddComponent<UIGraphicHiddenCollider>();
			rectTran.SetParent(transform, false);
			rectTran.anchorMin		= new Vector2(0, 1);
			rectTran.anchorMax		= new Vector2(0, 1);
			rectTran.pivot			= new Vector2(0, 1);
			// Rectangles use IMGUI's top-left origin, so anchor and pivot sit at the top-left and
			// y is negated: a rect at (950, 650) lands 950 right and 650 down from the canvas's
			// top-left.
			rectTran.anchoredPosition	= new Vector2(rect.x, -rect.y);
			rectTran.sizeDelta		= new Vector2(rect.width, rect.height);

			// Dictionary.Add throws on a name already added.
			colliders_.Add(name, graphic);
		}

		public void setActive(string name, bool active)
		{
			UIGraphicHiddenCollider collider = null;
			if (colliders_.TryGetValue(name, out collider))
			{
				collider.gameObject.SetActive(active);
			}
		}

		public void setActiveAll(bool active)
		{
			foreach (var col in colliders_)
			{
				col.Value.gameObject.SetActive(active);
			}
		}

		public bool isEnableInput()
		{
			return checker_.IsPointerInsideLast;
		}

		private void Awake()
		{
			GameObject obj				= new GameObject("base");
			RectTransform rectTran		= obj.AddComponent<RectTransform>();
			var graphic					= obj.AddComponent<UIGraphicHiddenCollider>();
			checker_					= obj.AddComponent<UIGraphicPointerInsideChecker>();
			rectTran.sizeDelta			= Vector2.zero;
			rectTran.SetParent(transform, false);
			rectTran.anchorMin			= new Vector2(0, 0);
			rectTran.anchorMax			= new Vector2(1, 1);
		}
	}
}
