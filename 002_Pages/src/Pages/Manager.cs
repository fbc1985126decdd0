/*
 * Tracks which slot the dragged element's center is over. dragStart clears the tracking.
 * moveDragElem updates it on each move and fires DragBeginHoverCallback when the hovered element
 * changes. dragEnd passes the last valid target, or null, to DragOutCallback.
 */
using System;
using Common.UI.DragMove;
using UnityEngine;

namespace Pages
{
	namespace Frame
	{
		namespace QuestTop
		{
			namespace SubPages.StoryBriefing.DragMove
			{
				public class Manager : ManagerBase
				{
					public delegate void DragBeginHover(Elem current, UnityEngine.Vector2 pos);
					public delegate void DragOut(Elem current, UnityEngine.Vector2 pos);

					private Elem lastOverElem_;
					private Elem lastHoverElem_;

					public DragOut DragOutCallback { get; set; }
					public DragBeginHover DragBeginHoverCallback { get; set; }

					/// <summary>
					/// Clearing both fields here stops a previous drag's hover or target from
					/// carrying over.
					/// </summary>
					public override bool dragStart(ElemBase elem)
					{
						lastHoverElem_ = null;
						lastOverElem_ = null;
						return base.dragStart(elem);
					}

					public override void dragEnd(ElemBase elem, Vector2 dragEndLocalPos)
					{
						base.dragEnd(elem, dragEndLocalPos);

						if (DragOutCallback != null)
						{
							// lastOverElem_ is set by the last moveDragElem call and is not
							// cleared here.
							DragOutCallback(lastOverElem_, dragEndLocalPos);
						}

						lastHoverElem_ = null;
					}

					/// <summary>
					/// One pass over slotList_ finds the dragged slot's index and a hovered slot.
					/// The center is anchoredPosition plus half of sizeDelta, so anchored (100,40)
					/// with size (80,60) gives (140,70).
					/// </summary>
					public override void moveDragElem(ElemBase elem, Vector2 dragEndLocalPos)
					{
						int dragIdx = -1;
						int hoveredIdx = -1;
						for (var i = 0; i < slotList_.Count; i++)
						{
							if (slotList_[i].elem == elem)
							{
								dragIdx = i;
							}
							else
							{
								var contentRectTrans = elem.Target.GetComponent<RectTransform>();
								Vector2 pos = contentRectTrans.anchoredPosition + contentRectTrans.sizeDelta / 2;
								if (slotList_[i].rect.Contains(pos))
								{
									// When several slots contain the point, the highest index
									// wins.
									hoveredIdx = i;
								}
							}
						}
						// Reset on every move, so only the slot hovered on the final move counts
						// at dragEnd.
						lastOverElem_ = null;
						if (hoveredIdx >= 0 && dragIdx >= 0)
						{
							Elem elemCurent = (Elem)slotList_[hoveredIdx].elem;
							// The callback fires only when the hovered element changes, not on
							// every move over the same slot.
							if (lastHoverElem_ != elemCurent)
							{
								lastHoverElem_ = elemCurent;
								if (DragBeginHoverCallback != null)
								{
									DragBeginHoverCallback(elemCurent, dragEndLocalPos);
								}
							}

							// Checks the type of the dragged element, not the hovered one.
							if (moveCheck(slotList_[dragIdx].elem.Target.gameObject))
							{
								lastOverElem_ = elemCurent;
							}
						}
						else
						{
							lastHoverElem_ = null;
						}
					}

					bool moveCheck(GameObject current)
					{
						Elem elem = current.GetComponent<Elem>();
						if (elem.Type != Elem.ElemType.Mobile)
						{
							return false;
						}
						return true;
					}
				}
			}
		}
	}
}
