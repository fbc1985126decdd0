/*
 * Drives a lock-on marker for a battle target that the current player could switch to, showing it
 * over the target or as an edge arrow when off-camera. Each frame Update checks the target and
 * passes a visibility flag to update_, which is one of three state handlers (invisible, in-camera,
 * out-of-camera). transition runs the new state's enter method and then swaps update_. The marker
 * starts in the invisible state from Awake. Tapping the button retargets the current player only
 * while isActive_ is set, and the tap-target option controls whether the button is shown.
 */
using System;
using static BattleUI.BattleInput;
using UI;
using UniRx;
using UnityEngine;

namespace BattleUI.Lock {
	public class UIEnableLock : UILockBase {
		[SerializeField]
		private GameObject inImg_;
		[SerializeField]
		private RectTransform imgRect_;
		[SerializeField]
		private UIButtonEx btn_;

		/// <summary>
		/// Shared by all instances; -1 means the screen extents are not yet computed, and the first
		/// Start fills them in.
		/// </summary>
		private static float screenSide_g = -1f;
		private static float screenUpDown_g = -1f;
		private static readonly Quaternion upRot_g = Quaternion.Euler (0f, 0f, 180f);
		private static readonly Quaternion leftRot_g = Quaternion.Euler (0f, 0f, 90f);
		private static readonly Quaternion rightRot_g = Quaternion.Euler (0f, 0f, -90f);

		private Action<bool> update_;
		/// <summary>
		/// Gates onPressed; set by play and inEnter, cleared by invisibleEnter and outEnter.
		/// </summary>
		private bool isActive_ = false;

		/// <summary>
		/// Last applied tap-target option value, so refreshOption only toggles the button when the
		/// option changes.
		/// </summary>
		private bool tapEnabled_ = false;

		private Vector3 localPosition {
			set {
				rectTransform.localPosition = value;
			}
		}

		private Quaternion localRotation {
			set {
				imgRect_.localRotation = value;
			}
		}

		public override void setup(Action<UILockBase> onDestroyCallback) {
			base.setup (onDestroyCallback);
		}

		public override void play(UnitBase owner, BattleUnit.TargetBase target) {
			setTarget (target);
			isActive_ = true;
			gameObject.SetActive (true);
			// play sets isActive_ without a transition, so the state machine keeps whatever state
			// it was already in.
			goOutScreen ();

			refreshOption (true);
		}

		public override void stop() {
			base.stop ();
			setTarget (null);
			setOwner (null);
		}

		private void onPressed() {
			if (isActive_) {
				var current = UnitManager.Instance.getCurrentPlayer ();
				var main = current?.MainCtrl;
				main.changeTarget (targetBase_, true);
			}
		}

		private void Awake() {
			transition (invisibleUpdate, invisibleEnter);
			BattleButtonSetupUtility.setupButton (btn_ , onPressed , ButtonType.Lock);
			var param = Config.OptionParameters.Instance;
			// The button's interactable flag follows the option, but inEnter and outEnter
			// overwrite it on each state change.
			param.IsTapTargetChange
				.Subscribe (r => {
					btn_.interactable = r;
				})
				.AddTo(this.gameObject);
		}

		private void Start() {
			// Example with a 1280x720 sizeDelta: screenSide_g = 640 - 35 = 605 and screenUpDown_g
			// = 360 - 160 - 105 = 95.
			if (screenSide_g < 0f || screenUpDown_g < 0f) {
				Vector2 size = Game.Instance.rectTransform.sizeDelta;
				float baseX = size.x * 0.5f;
				screenSide_g = baseX - 35f;
				float baseY = size.y * 0.5f;
				screenUpDown_g = baseY - 160f - 105f;
			}
		}

		private void Update() {
			if (targetBase_?.parentUnit == null || !targetBase_.parentUnit.isAlive) {
				stop ();
				return;
			}
			if (targetBase_.parentUnit.isFunnel() && !targetBase_.parentUnit.gameObject.activeSelf) {
				stop();
				return;
			}
			// Passing false sends the in and out states back to invisible while the battle UI is
			// hidden.
			if (!BattleUICtrl.Instance.IsVisible) {
				update_ (false);
				return;
			}

			refreshOption (false);
			var tgt = getCurrentTarget ();
			// The marker is wanted only if the unit can be locked and is not already the player's
			// lock target.
			bool isActive = targetBase_.parentUnit.EnableLock && (tgt != targetBase_);
			update_ (isActive);
		}

		private void refreshOption(bool force = false) {
			bool isEnabled = Config.OptionParameters.Instance.IsTapTargetChange.Value;
			// play passes force so the button's active state is applied even when the cached value
			// already matches.
			if ( !force && tapEnabled_ == isEnabled ) {
				return;
			}

			tapEnabled_ = isEnabled;
			btn_.gameObject.SetActive (isEnabled);
		}

		private BattleUnit.TargetBase getCurrentTarget() {
			var player = UnitManager.Instance.getCurrentPlayer();
			return player?.LockCtrl.getLockTarget();
		}

		private void none(bool isActive) {

		}

		private void transition(Action<bool> update, Action enter) {
			// The enter method runs before update_ is replaced, so the new handler first runs on
			// the next Update.
			enter?.Invoke ();
			update_ = update;
		}

		private void invisibleEnter() {
			isActive_ = false;
			goOutScreen ();
		}

		private void invisibleUpdate(bool isActive) {
			// Stays invisible until the target becomes wanted, then enters the in or out state
			// depending on IsInnerCamera.
			if ( !isActive) {
				return;
			}
			if (IsInnerCamera) {
				transition (inUpdate, inEnter);
			} else {
				transition (outUpdate, outEnter);
			}
		}

		private void inEnter() {
			btn_.interactable = true;
			isActive_ = true;
			inImg_.SetActive (true);
			imgRect_.gameObject.SetActive (false);
			if (Target.isHide) {
				goOutScreen ();
			} else {
				updatePosition();
			}
		}

		private void inUpdate(bool isActive) {
			if ( !isActive) {
				transition (invisibleUpdate, invisibleEnter);
				return;
			}

			if ( !IsInnerCamera) {
				transition (outUpdate, outEnter);
			} else if (Target.isHide) {
				goOutScreen ();
			} else {
				updatePosition ();
			}
		}

		private void outEnter() {
			btn_.interactable = false;
			isActive_ = false;
			imgRect_.gameObject.SetActive (true);
			inImg_.SetActive (false);
		}

		private void outUpdate(bool isActive) {
			if ( !isActive) {
				transition (invisibleUpdate, invisibleEnter);
				return;
			}
			if (IsInnerCamera) {
				transition(inUpdate, inEnter);
				return;
			}

			float sin, cos;
			var cam = BattleCameraCtrl.Instance.getCameraComponent ();
			var pos = targetBase_.transform.position;
			Util.getSinCos (cam, pos, out sin, out cos);

			// With a negative cos, the marker sits on an ellipse around the screen centre, turned
			// by acos(cos) in degrees. For cos = -1 that angle is 180, so the rotation is 0.
			if (cos < 0f) {
				var radian = Mathf.Acos (cos) * Mathf.Rad2Deg;
				localPosition = new Vector3 (sin * screenSide_g, cos * screenUpDown_g - 100f, 0f);
				localRotation = Quaternion.Euler(0f, 0f, 0f < sin ? 180f - radian : radian - 180f);
			} else {
				if (1f < Target.viewportPoint.y) {
					localRotation = upRot_g;
					localPosition = Rect.NormalizedToPoint(Game.Instance.rectTransform.rect, new Vector2(Mathf.Clamp01(Target.viewportPoint.x), Mathf.Clamp01(Target.viewportPoint.y)));
				} else {
					float baseValue;
					{
						var size = Game.Instance.rectTransform.sizeDelta;
						baseValue = size.y;
					}
					// The lerp weight is (cos - 0.2) * 1.2 clamped to 0..1, so the weight is 0 at
					// cos 0.2 and 0.6 at cos 0.7. The height moves from the ellipse value toward
					// the target's own viewport height.
					var height = Mathf.Lerp(cos * screenUpDown_g - 100f, baseValue * Target.viewportPoint.y - baseValue * 0.5f, Mathf.Clamp01((cos - 0.2f) * 1.2f));
					localPosition = new Vector3(0f < sin ? screenSide_g : -screenSide_g, height, 0f);
					localRotation = 0f < sin ? leftRot_g : rightRot_g;
				}
			}
		}
	}
}
