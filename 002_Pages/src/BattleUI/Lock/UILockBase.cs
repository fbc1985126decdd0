/*
 * Base for lock-on cursors that an owner pools and reuses. setup stores a callback and hides the
 * object, and play binds owner and target. updatePosition maps the target's world position onto
 * the canvas. stop parks the cursor off screen, hides it and passes itself to the callback so the
 * owner can take it back. Owner and target stay set after stop until the next play overwrites
 * them.
 */
using System;
using UnityEngine;

namespace BattleUI.Lock {
	/// <summary>
	/// ロック系カーソルの基底（ターゲットの画面位置に追従し、stop で UILockCtrl のプールへ戻る）
	/// </summary>
	public class UILockBase : MonoBehaviourEx {
		/// <summary>
		/// Far outside any canvas; used to park a cursor off screen.
		/// </summary>
		public static readonly Vector3 outScreenPos_g = new Vector3(-100000f, -100000f, 0f);

		protected UnitBase owner_;
		protected BattleUnit.TargetBase targetBase_;
		private Action<UILockBase> onDestroyCallback_;

		public UnitBase Owner { get { return owner_; } }
		public BattleUnit.TargetBase Target { get { return targetBase_; } }
		public bool IsActive { get { return gameObject.activeSelf; } }

		protected bool IsTargetAlive {
			// False when the target, its parent unit, or that unit's life is missing.
			get { return targetBase_ != null && targetBase_.parentUnit != null && targetBase_.parentUnit.isAlive; }
		}

		protected bool IsInnerCamera {
			get { return targetBase_ != null && targetBase_.isInnerCamera; }
		}

		public virtual void setup(Action<UILockBase> onDestroyCallback) {
			onDestroyCallback_ = onDestroyCallback;
			gameObject.SetActive(false);
		}

		public virtual void play(UnitBase owner, BattleUnit.TargetBase target) {
			setOwner(owner);
			setTarget(target);
		}

		/// <summary>
		/// 非表示にしてプールへ戻す
		/// </summary>
		public virtual void stop() {
			goOutScreen();
			gameObject.SetActive(false);
			// Invoked last, after the cursor is hidden, so the receiver gets an inactive cursor
			// that it may reuse at once.
			onDestroyCallback_?.Invoke(this);
		}

		protected void setOwner(UnitBase owner) {
			owner_ = owner;
		}

		protected void setTarget(BattleUnit.TargetBase target) {
			targetBase_ = target;
		}

		protected void goOutScreen() {
			rectTransform.localPosition = outScreenPos_g;
		}

		/// <summary>
		/// ターゲットのワールド座標をキャンバス座標へ
		/// </summary>
		public void updatePosition() {
			if (targetBase_ == null) {
				return;
			}
			var pos = BattleUICtrl.worldToCanvas(targetBase_.transform.position);
			// z is forced to 0 to keep the cursor on the canvas plane; with no target the last
			// position stays.
			rectTransform.localPosition = new Vector3(pos.x, pos.y, 0f);
		}
	}
}
