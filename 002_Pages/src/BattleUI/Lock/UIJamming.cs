/*
 * Shows a one-shot jamming marker over a target while its animation plays. The marker stops when
 * the animation finishes, the target is lost or dead, or the target becomes lockable again.
 */
using UnityEngine;

namespace BattleUI.Lock {
	public class UIJamming : UILockBase {
		[SerializeField]
		private Animator anim_;

		private bool isActive_ = false;

		public override void play(UnitBase owner, BattleUnit.TargetBase target) {
			// play ignores a missing target or parent unit, so no marker is shown.
			if (target == null || target.parentUnit == null) {
				return;
			}
			base.play (owner, target);

			gameObject.SetActive (true);
			goOutScreen ();
			isActive_ = true;
		}

		public override void stop() {
			base.stop ();
			isActive_ = false;
		}

		private void Update() {
			if (!isActive_) {
				return;
			}

			var info = anim_.GetCurrentAnimatorStateInfo (0);
			// A normalizedTime of 1 or more on layer 0 means the current state has played through
			// once.
			if (1f <= info.normalizedTime) {
				stop ();
				return;
			}


			if (targetBase_ == null || targetBase_.parentUnit == null || !IsTargetAlive) {
				stop ();
				return;
			}
			if (Common.AppTime.Instance.IsPause) {
				// Hidden off-screen while the game is paused.
				goOutScreen ();
			} else {
				updatePosition ();
			}

			// [Awake]状態を検知するとロックオン失敗にしているので、
			// このタイミングで解除する
			var unit = Target.parentUnit;
			if (unit.EnableLock) {
				stop ();
			}
		}

		private void Reset() {
			anim_ = GetComponentInChildren<Animator>();
		}
	}
}
