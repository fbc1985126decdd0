/*
 * Base component for a UI element that can be dragged inside a ManagerBase's area and then eases
 * to a destination position. Pointer events reach the manager only after setup gives one, and
 * click, down and up are ignored during a drag. While dragging, the pointer is converted to local
 * space, offset by the grab point, axis-locked and clamped into the area. Otherwise Update blends
 * from prePosition_ to destinationPosition_ with a half-life rate and snaps to the destination
 * once the rate drops below 0.001.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Common.UI {
	namespace DragMove {
		public class ElemBase : MonoBehaviourEx, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler, IBeginDragHandler, IDragHandler, IEndDragHandler {
			[SerializeField]
			protected RectTransform target_;
			public RectTransform Target { get { return target_ ?? (target_ = rectTransform); } }
			[SerializeField]
			protected bool isAreaIgnore_;

			protected ManagerBase manager_;

			protected Vector2 dragPosDifference_ = Vector2.zero;
			protected Vector2 prePosition_;
			protected Vector2 destinationPosition_;
			protected Vector2 dragSrc_;
			protected Vector2 dragDes_;
			protected bool isDragging_;
			protected bool isMove_;
			protected float rate_;
			protected float moveTime_;
			protected const float MOVE_HALF_LIFE = 0.04f;

			public bool IsMove { get { return isMove_; } }
			public bool IsDrag { get { return isDragging_; } }
			/// <summary>
			/// Distance between the clamped drag start and the last drag point.
			/// </summary>
			public float MoveDistance { get { return (dragDes_ - dragSrc_).magnitude; } }
			public Vector2 DestinationPosition { get { return destinationPosition_; } }

			public virtual void setup(ManagerBase manager) {
				manager_ = manager;
				destinationPosition_ = (Vector2)Target.localPosition;
				prePosition_ = (Vector2)Target.localPosition;
			}

			public void setAreaIgnore(bool ignore) {
				isAreaIgnore_ = ignore;
			}

			public virtual void setupMovePosition(Vector2 destination) {
				prePosition_ = (Vector2)Target.localPosition;
				destinationPosition_ = destination;
				isMove_ = true;
				moveTime_ = 0f;
			}

			/// <summary>
			/// Setting both ends to the destination puts the element there on the next Update
			/// regardless of rate.
			/// </summary>
			public virtual void forceMovePosition(Vector2 destination) {
				prePosition_ = destination;
				destinationPosition_ = destination;
				isMove_ = true;
				moveTime_ = 0f;
			}

			public virtual void OnPointerClick(PointerEventData pointerEventData) {
				if(manager_ == null) {
					return;
				}
				if(!isDragging_) {
					manager_.click(this);
				}
			}
			public void OnPointerDown(PointerEventData pointerEventData) {
				if(manager_ == null) {
					return;
				}
				if(!isDragging_) {
					manager_.down(this);
				}
			}
			public void OnPointerUp(PointerEventData pointerEventData) {
				if(manager_ == null) {
					return;
				}
				if(!isDragging_) {
					manager_.up(this);
				}
			}

			public virtual void OnBeginDrag(PointerEventData pointerEventData) {
				if(manager_ == null) {
					return;
				}
				// If the manager refuses, isDragging_ stays false and OnDrag and OnEndDrag do
				// nothing.
				if(manager_.dragStart(this)) {
					Vector2 screenLocal = manager_.getScreen2LocalPosition(pointerEventData.position);
					Vector2 dragPosition = calcLocalPos(pointerEventData.position);
					dragPosition = calcInsidePos(dragPosition, Target.sizeDelta, Target.localScale);
					// Keeps the offset between element and pointer so the element does not jump to
					// the pointer.
					dragPosDifference_ = (Vector2)Target.localPosition - screenLocal;
					dragSrc_ = dragPosition;
					// Moved to the last sibling so it draws above the other elements.
					Target.SetAsLastSibling();
					isDragging_ = true;
				}
			}
			public virtual void OnDrag(PointerEventData pointerEventData) {
				if(isDragging_) {
					Vector2 dragPosition = calcLocalPos(pointerEventData.position);
					dragPosition = calcInsidePos(dragPosition, Target.sizeDelta, Target.localScale);
					Target.localPosition = dragPosition;
					dragDes_ = dragPosition;
					manager_.moveDragElem(this, dragPosition);
				}
			}
			public virtual void OnEndDrag(PointerEventData pointerEventData) {
				if(isDragging_) {
					Vector2 dragPosition = calcLocalPos(pointerEventData.position);
					dragPosition = calcInsidePos(dragPosition, Target.sizeDelta, Target.localScale);
					Target.localPosition = dragPosition;
					// Update then eases from the drop point to destinationPosition_, which dragEnd
					// may have changed.
					prePosition_ = dragPosition;
					dragDes_ = dragPosition;
					rate_ = 0f;
					isDragging_ = false;
					isMove_ = true;
					manager_.dragEnd(this, dragPosition);
				}
			}

			virtual protected void Awake() {
				isDragging_ = false;
				isMove_ = false;
				rate_ = 0f;
				moveTime_ = 0f;
			}
			virtual protected void Update() {
				float deltaTime = Timer.Statics.fixedDeltaT();
				if(!isDragging_ && isMove_) {
					moveTime_ += deltaTime;
					// rate_ weights prePosition_; the move ends once it falls below 0.001.
					rate_ = Mathf.Clamp01(PMath.Statics.calcRateByHalfLife(MOVE_HALF_LIFE, moveTime_));
					Target.localPosition = prePosition_ * rate_ + destinationPosition_ * (1f - rate_);
					if(rate_ < 0.001f) {
						rate_ = 0f;
						moveTime_ = 0f;
						isMove_ = false;
						Target.localPosition = destinationPosition_;
					}
				} else {
					rate_ = 0f;
				}
			}

			protected Vector2 calcLocalPos(Vector2 pointerPosition) {
				Vector2 localPos = dragPosDifference_ + manager_.getScreen2LocalPosition(pointerPosition);
				// A locked axis keeps the destination's value, so the element moves only along the
				// other axis.
				float ansX = manager_.AxisLock != ManagerBase.AxisLockType.X ?
					localPos.x :
					destinationPosition_.x;
				float ansY = manager_.AxisLock != ManagerBase.AxisLockType.Y ?
					localPos.y :
					destinationPosition_.y;
				return new Vector2(ansX, ansY);
			}

			/// <summary>
			/// area holds left, top, right and bottom edges in x, y, z, w. With width 100, scale 1
			/// and left edge -300, x = -280 gives -280 - 50 &lt; -300, so x becomes -250. The right
			/// and bottom checks run last and win if the element is larger than the area.
			/// </summary>
			protected virtual Vector2 calcInsidePos(Vector2 localPos, Vector2 sizeDelta, Vector3 scale) {
				if(!isAreaIgnore_ && manager_.Area != null) {
					Vector2 offsetSize = new Vector2(sizeDelta.x * 0.5f * scale.x, sizeDelta.y * 0.5f * scale.y);
					float posX = localPos.x, posY = localPos.y;
					Vector4 area = manager_.Area.Value;
					if(localPos.x - offsetSize.x < area.x) { posX = area.x + offsetSize.x; }
					if(area.y < localPos.y + offsetSize.y) { posY = area.y - offsetSize.y; }
					if(area.z < localPos.x + offsetSize.x) { posX = area.z - offsetSize.x; }
					if(localPos.y - offsetSize.y < area.w) { posY = area.w + offsetSize.y; }
					return new Vector2(posX, posY);
				} else {
					return localPos;
				}
			}
		}
	}
}
