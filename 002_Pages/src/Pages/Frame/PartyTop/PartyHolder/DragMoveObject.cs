/*
 * Moves a slot by pointer. A drag starts only if the manager allows it, and each drag event adds
 * the pointer delta to the target's local position. Ending the drag hands the slot to
 * manager.endDrag, which sets its final home.
 */
namespace Pages.Frame.PartyTop.PartyHolder
{
	using UnityEngine;
	using UnityEngine.EventSystems;

	/// <summary>
	/// 部隊枠のドラッグで動く部分. 離すと DragMoveManager が並びを決め、元の位置 (Home) へ戻る.
	/// </summary>
	[AddComponentMenu("Pages/Frame/PartyTop/PartyHolder/DragMoveObject")]
	public sealed class DragMoveObject : MonoBehaviourEx, IBeginDragHandler, IDragHandler, IEndDragHandler
	{
		[SerializeField]
		private GameObject target_ = null;

		private DragMoveManager manager_;

		public GameObject Target { get { return target_ != null ? target_ : gameObject; } }

		/// <summary>ドラッグ中か.</summary>
		public bool IsMove { get; private set; }

		/// <summary>並びの中での定位置 (Target のローカル座標).</summary>
		public Vector3 Home { get; set; }

		public void attach(DragMoveManager manager)
		{
			manager_ = manager;
			Home = Target.transform.localPosition;
		}

		public void OnBeginDrag(PointerEventData eventData)
		{
			// Without a manager, a drag never starts.
			IsMove = manager_ != null && manager_.beginDrag(this);
		}

		public void OnDrag(PointerEventData eventData)
		{
			if (IsMove)
			{
				Target.transform.localPosition += (Vector3)eventData.delta;
			}
		}

		public void OnEndDrag(PointerEventData eventData)
		{
			if (IsMove)
			{
				IsMove = false;
				manager_.endDrag(this);
			}
		}

		public void forceDragEnd()
		{
			if (IsMove)
			{
				IsMove = false;
				manager_.endDrag(this);
			}
			// Snaps back to Home every time, even when no drag was active.
			Target.transform.localPosition = Home;
		}
	}
}
