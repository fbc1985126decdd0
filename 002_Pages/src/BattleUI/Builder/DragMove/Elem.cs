/*
 * Makes a battle UI element draggable in layout editing. Dragging starts only when the manager
 * approves it, and the element's position is kept inside the manager's area. Real movement begins
 * a few OnDrag calls later, which absorbs early pointer jitter. reset moves the element between
 * its original parent and another rect.
 */
using Common.UI.DragMove;
using UnityEngine;
using UnityEngine.EventSystems;

namespace BattleUI.Builder.DragMove {
	public class Elem : ElemBase {
		/// <summary>
		/// ドラッグ開始前の親オブジェクト
		/// </summary>
		Transform preElemParent_;
		/// <summary>
		/// 誤差補正フレーム
		/// </summary>
		int crrectFrame_ = 0;
		/// <summary>
		/// ドラッグ時の誤差補正フレーム
		/// </summary>
		int CORRECT_FRAME = 4;
		/// <summary>
		/// ドラッグ開始が許可されたか
		/// </summary>
		bool dragAllowed_ = false;

		/// <summary>
		/// クリックイベント
		/// </summary>
		public override void OnPointerClick(PointerEventData pointerEventData) {
			base.OnPointerClick(pointerEventData);
			// A click also brings the element to the front so it draws above the others.
			Target.SetAsLastSibling();
		}

		/// <summary>
		/// 開始
		/// </summary>
		public override void OnBeginDrag(PointerEventData pointerEventData) {
			// Cleared on every drag start, so a drag the manager refuses never starts moving the
			// element.
			dragAllowed_ = false;
			if (null == manager_) {
				return;
			}
			if (manager_.dragStart(this)) {					// ドラッグしてよい場合に初期化
				Vector2 mousePos = manager_.getScreen2LocalPosition(pointerEventData.position);
				Vector2 localPos = calcLocalPos(pointerEventData.position);
				localPos = calcInsidePos(localPos, Target.sizeDelta, Target.localScale);
				dragPosDifference_ = (Vector2)Target.localPosition - mousePos;
				dragSrc_ = localPos;
				Target.SetAsLastSibling();
				// With CORRECT_FRAME 4, the post-decrement check passes on the fifth OnDrag call
				// (4, 3, 2, 1, then 0 <= 0), and moving begins there.
				crrectFrame_ = CORRECT_FRAME;
				dragAllowed_ = true;
			}
		}

		/// <summary>
		/// ドラッグ継続
		/// </summary>
		public override void OnDrag(PointerEventData pointerEventData) {
			if(false == isDragging_ && dragAllowed_) {
				if(crrectFrame_-- <= 0) {
					crrectFrame_ = 0;
					isDragging_ = true;
				}
			}
			base.OnDrag(pointerEventData);
		}

		/// <summary>
		/// ドラッグ終了
		/// </summary>
		public override void OnEndDrag(PointerEventData pointerEventData) {
			// Only a drag that actually started moving notifies the manager's dragEnd.
			if (isDragging_) {
				rate_ = 0f;
				isDragging_ = false;
				isMove_ = true;
				manager_.dragEnd(this, dragDes_);
			}
			crrectFrame_ = 0;
		}

		/// <summary>
		/// 初期化
		/// </summary>
		/// <param name="manager"></param>
		public override void setup(ManagerBase manager) {
			base.setup(manager);
			// Saved on setup so that reset with no argument, and OnDestroy, can return the element
			// to this parent.
			preElemParent_ = transform.parent;
		}

		/// <summary>
		/// 編集中に外す親オブジェクトを設定
		/// </summary>
		public void reset(RectTransform rt = null, bool worldPositionStays = true) {
			// worldPositionStays defaults to true, so changing parent keeps the element where it
			// appears on screen.
			transform.SetParent(rt != null ? rt : preElemParent_, worldPositionStays);
		}

		/// <summary>
		/// 削除されるタイミングで元の親に戻す
		/// </summary>
		void OnDestroy() {
			reset();
		}

		/// <summary>
		/// 更新
		/// </summary>
		protected override void Update() {
		}

		/// <summary>
		/// 位置補正
		/// </summary>
		protected override Vector2 calcInsidePos(Vector2 localPos, Vector2 sizeDelta, Vector3 scale) {
			if (false == isAreaIgnore_ && null != manager_.Area) {
				// Scale is clamped to 0..1, so an enlarged element is clamped as if it had scale
				// one.
				Vector2 halfWH = new Vector2(sizeDelta.x * 0.5f * Mathf.Clamp01(scale.x), sizeDelta.y * 0.5f * Mathf.Clamp01(scale.y));
				float x = localPos.x;
				float y = localPos.y;
				Vector4 area = manager_.Area.Value;
				{   // 画面外を修正
					// Area is used as left x, top y, right z and bottom w. For example, left -500
					// with half width 50 moves x = -480 to -450. Right and bottom are checked
					// after left and top, so they win when the element is larger than the area.
					if (localPos.x - halfWH.x < area.x) {
						x = area.x + halfWH.x;
					}
					if (area.y < localPos.y + halfWH.y) {
						y = area.y - halfWH.y;
					}
					if (area.z < localPos.x + halfWH.x) {
						x = area.z - halfWH.x;
					}
					if (localPos.y - halfWH.y < area.w) {
						y = area.w + halfWH.y;
					}
				}
				return new Vector2(x, y);
			}
			return localPos;
		}
	}
}
