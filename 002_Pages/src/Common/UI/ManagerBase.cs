/*
 * Tracks drag-movable elements: setup or addSlot registers each ElemBase together with its
 * starting rect. click, down, up, dragStart and dragEnd forward to the optional callbacks, and
 * draggingElem_ is the one lock that lets only a single element drag at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Common.UI {
	namespace DragMove {
		/// <summary>
		/// ドラッグで動かす要素 (ElemBase) を枠 (Slot) ごとに持ち、要素からの押下・ドラッグを受けて通知する。
		/// setup で子の要素を枠に登録し、addSlot で後から足す。一度に動かせるのは一つだけ。
		/// </summary>
		public class ManagerBase : MonoBehaviourEx {
			public enum AxisLockType {
				None,
				X,
				Y,
			}

			/// <summary>要素と、その置き場 (親の座標で要素の位置と大きさ)</summary>
			public class Slot {
				public ElemBase elem;
				public Rect rect;
				public Slot(ElemBase elem, Rect rect) {
					this.elem = elem;
					this.rect = rect;
				}
			}

			[SerializeField]
			protected AxisLockType axisLock_ = AxisLockType.None;
			/// <summary>動ける範囲 (左, 上, 右, 下)。useArea_ が false なら制限しない</summary>
			[SerializeField]
			protected bool useArea_;
			[SerializeField]
			protected Vector4 area_;
			/// <summary>編集中だけ出す表示</summary>
			[SerializeField]
			protected GameObject view_;

			protected List<Slot> slotList_ = new List<Slot>();
			protected Canvas canvas_;
			protected ElemBase draggingElem_;

			public AxisLockType AxisLock { get { return axisLock_; } }
			/// <summary>
			/// Area is null when useArea_ is off, so callers can tell no limit apart from a zero
			/// rect.
			/// </summary>
			public Vector4? Area { get { return useArea_ ? area_ : (Vector4?)null; } }
			public IEnumerable<ElemBase> AllElemBase { get { return slotList_.Select(s => s.elem); } }

			public Action<ElemBase> ClickCallback { get; set; }
			public Action<ElemBase> DownCallback { get; set; }
			public Action<ElemBase> UpCallback { get; set; }
			public Action<ElemBase> DragBeginCallback { get; set; }
			public Action<ElemBase> DragEndCallback { get; set; }
			/// <summary>false から始めさせない (固定の要素など)</summary>
			public Func<ElemBase, bool> DragCheckCallback { get; set; }

			/// <summary>canvas は画面座標の変換に使う (null ならカメラ無し)</summary>
			public virtual void setup(Canvas canvas) {
				canvas_ = canvas;
				// Clearing first makes a repeated setup start from an empty list and drop any drag
				// in progress.
				clearSlot();
				// Collects the active ElemBase components on this object and its children.
				foreach (var elem in GetComponentsInChildren<ElemBase>()) {
					addSlot(elem);
				}
			}

			public void addSlot(ElemBase elem) {
				elem.setup(this);
				// The rect records the element's local position and size at registration, not
				// later moves.
				slotList_.Add(new Slot(elem, new Rect((Vector2)elem.Target.localPosition, elem.Target.sizeDelta)));
			}

			public void clearSlot() {
				slotList_.Clear();
				draggingElem_ = null;
			}

			public void setViewEnabled(bool enabled) {
				if (view_ != null) view_.SetActive(enabled);
			}

			public virtual void click(ElemBase elem) {
				if (ClickCallback != null) ClickCallback(elem);
			}

			public virtual void down(ElemBase elem) {
				if (DownCallback != null) DownCallback(elem);
			}

			public virtual void up(ElemBase elem) {
				if (UpCallback != null) UpCallback(elem);
			}

			/// <summary>他の要素をドラッグ中なら false (始めない)</summary>
			public virtual bool dragStart(ElemBase elem) {
				// The element that is already dragging may start again; any other one is refused.
				if (draggingElem_ != null && draggingElem_ != elem) return false;
				// A refusal leaves draggingElem_ unchanged.
				if (DragCheckCallback != null && !DragCheckCallback(elem)) return false;
				draggingElem_ = elem;
				if (DragBeginCallback != null) DragBeginCallback(elem);
				return true;
			}

			public virtual void moveDragElem(ElemBase elem, Vector2 dragEndLocalPos) {
			}

			public virtual void dragEnd(ElemBase elem, Vector2 dragEndLocalPos) {
				// Clears the lock whichever element ends the drag.
				draggingElem_ = null;
				if (DragEndCallback != null) DragEndCallback(elem);
			}

			/// <summary>画面座標をこのマネージャの座標に</summary>
			public Vector2 getScreen2LocalPosition(Vector2 screenPos) {
				Vector2 local;
				var cam = canvas_ != null ? canvas_.worldCamera : null;
				RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, screenPos, cam, out local);
				return local;
			}
		}
	}
}
