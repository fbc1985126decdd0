/*
 * Stamina gauge that follows the player on the canvas. setRation updates the ratio and the
 * overheat marker while visible, and while hidden it reappears only for a ratio below 1. Update
 * hides it once the ratio has stayed at 1 or more for vanishTime_ seconds, and otherwise
 * repositions it. updatePosition moves the object to the player, offsets the root toward the side
 * opposite the player using limits set from the canvas width in Awake, and turns the gauge to
 * point from the root to the player.
 */
using UnityEngine;

namespace BattleUI
{
	public class UIStaminaBar : MonoBehaviourEx {

		//----- params -----
		[SerializeField]
		BarAnimStage bar_;
		[SerializeField]
		RectTransform root_;
		[SerializeField]
		RectTransform gauge_;
		[SerializeField] float vanishTime_ = 0.7f;	//バーが消えるまでの時間    バーの値が100%になってからの時間.
		[SerializeField]
		GameObject none_;

		//----- field -----

		float moveWide_;
		float ratio_ = 1.0f;       	//現在の比率.
		float maxX_ = 100.0f;      	//最大位置X
		/// <summary>
		/// Starts at infinity, so a bar that first updates at a ratio of 1 hides at once.
		/// </summary>
		float keepMaxTime_ = float.PositiveInfinity;    //比率1.0を維持している時間.

		Quaternion firstLocalRot_ = Quaternion.identity;

		//----- method -----
		public void setRation(float ration, bool isEnableStep, bool isOverHeat) {
			if (gameObject.activeSelf) {
				setRatio(ration);
				if (none_.activeSelf != isOverHeat) {
					none_.SetActive(isOverHeat);
				}
			}
			else {
				if (ration < 1.0f) {
					gameObject.SetActive(true);
					setRatio(ration);
					updatePosition();
				}
			}

			if (bar_ == null) {
				return;
			}
			// Step mode sets the separator ratio to 0, otherwise to 1. This runs whether the bar
			// is visible or not.
			bar_.setSepRatio(isEnableStep ? 0.0f : 1.0f);
		}

		//----- MonoBehaviour method -----
		void Awake() {
			float width = Game.Instance.rectTransform.sizeDelta.x;
			moveWide_ = width * 0.25f;
			// For example, a canvas width of 1080 gives moveWide_ 270 and maxX_ 470.
			maxX_ = width * 0.5f - 70.0f;
			firstLocalRot_ = gauge_.localRotation;
		}

		//----- function -----
		void setRatio(float ratio) {
			ratio_ = ratio;

			if (bar_ != null) {
				bar_.setRatio(ratio);
			}
		}

		void updatePosition() {
			if (UnitManager.Instance == null) {
				return;
			}
			UnitBase playerUnit = UnitManager.Instance.getCurrentPlayer();
			if (playerUnit == null || playerUnit.isAlive == false) {
				gameObject.SetActive(false);
				return;
			}
			// Uses only the first target point, so the player needs at least one.
			TargetBase target = playerUnit.getTargetBase()[0];
			Vector3 playerPos = BattleUICtrl.worldToCanvas(target.transform.position);
			playerPos.z = 0.0f;
			rectTransform.localPosition = playerPos;

			float posX = Mathf.Abs(playerPos.x);
			// With the 1080 width: a player at x=600 gives rate 1 and root 270; the gap of 330 is
			// within 470, and the sign flips the root to -270. A player at x=800 gives a gap of
			// 530, so the root becomes 330 and then -330.
			float rate = Mathf.Clamp01(posX / moveWide_);
			Vector3 rootPos = root_.localPosition;
			rootPos.x = moveWide_ * rate;
			float absX = Mathf.Abs(playerPos.x);
			if (maxX_ < absX - rootPos.x) {
				rootPos.x = absX - maxX_;
			}
			if (0.0f < playerPos.x) {
				rootPos.x *= -1.0f;
			}
			root_.localPosition = rootPos;

			Vector3 diff = playerPos - rootPos;
			Vector3 lookVec = diff.normalized;
			// Turns the up direction toward the root-to-player direction, applied on top of the
			// rotation the gauge had in Awake.
			gauge_.localRotation = Quaternion.FromToRotation(Vector3.up, lookVec) * firstLocalRot_;
		}

		void Update() {
			//最大になってからの時間を計測.
			if (1.0f <= ratio_) {
				// Time spent at full counts up, and any ratio below 1 resets it to zero.
				keepMaxTime_ += Common.AppTime.DeltaTime;
			}
			else {
				keepMaxTime_ = 0.0f;
			}
			//待機時間を過ぎたら隠す.
			if (vanishTime_ <= keepMaxTime_) {
				gameObject.SetActive(false);
				return;
			}
			updatePosition();
		}

	}
}
