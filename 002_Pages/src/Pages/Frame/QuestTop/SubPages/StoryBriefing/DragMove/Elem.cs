/*
 * Draggable element with a serialized kind. The drag manager only records a drop target when the
 * dragged element is Mobile.
 */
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
				public class Elem : ElemBase
				{
					public enum ElemType
					{
						Grid,
						Mobile,
						Trash,
					}

					[SerializeField] ElemType type_ = default;

					public ElemType Type
					{
						get
						{
							return type_;
						}
					}
				}
			}
		}
	}
}
