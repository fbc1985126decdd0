/*
 * A press-and-hold button that calls onProcess once on press and then repeatedly while held,
 * faster the longer it is held. Awake clones img_ into a sibling subImg_, used only for the
 * release animation, in which both images grow back from the pressed scale while the copy fades
 * out. Update polls updateIntera, feeds pointer state into FingerInput and either handles the
 * press and hold or animates the release. setIsInteractive may run before Awake and calls it
 * itself, guarded by isInitialized_.
 */
using System;
using UI;
using UnityEngine;
using UnityEngine.UI;
using Fx;

namespace Common.UI {
	[RequireComponent(typeof(RectTransform), typeof(UIGraphicPointerInsideChecker))]
	public sealed class CountUpButton : MonoBehaviourEx {
		[SerializeField]
		UIImageEx img_;
		[SerializeField]
		Sprite normalSprite_;
		[SerializeField]
		Sprite pressedSprite_;
		[SerializeField]
		Sprite disabledSprite_;

		public Action onProcess;
		public Func<bool> updateIntera;

		const float PRESSED_SCALE = 0.8f;
		const float PRESSED_FADEOUT_TIMELENGTH = 0.38f;

		const float PRESSING_SPRINT_MAX_TIMELENGTH = 1.7f;
		const float PRESSING_SPRINT_MAX_SPD = 50f;

		UIGraphicPointerInsideChecker pic_;
		
		UIImageEx subImg_;

		bool isPressedLast_;
		float timecount_;
		float lastSprintPressTime_;

		public bool IsPressedLast { get { return isPressedLast_; } }

		bool isInitialized_;
		InputSystem.FingerInput fingerInput_ = new InputSystem.FingerInput();
		public string processSeName = "common_slider_tick";
		string disableSeName_ = "button_disable";
		bool isDisableSe_;
		public void setIsInteractive(bool interactive) {
			if(!isInitialized_) {
				Awake();
			}
			if(interactive_ == interactive) {
				return;
			}
			interactive_ = interactive;
			// A large timecount_ sends the release branch straight to its finished state, since it
			// exceeds the 0.38 second fade.
			timecount_ = 10000f;
			isPressedLast_ = false;
			img_.sprite = interactive ? normalSprite_ : disabledSprite_;
			setScale(img_, 1f);
			subImg_.gameObject.SetActive(false);
		}

		bool interactive_ = true;

		void Awake() {
			if(isInitialized_) {
				return;
			}
			pic_ = GetComponent<UIGraphicPointerInsideChecker>();
			img_.sprite = normalSprite_;
			subImg_ = Instantiate(img_);
			subImg_.rectTransform.SetParent(img_.rectTransform.parent, false);
			subImg_.gameObject.SetActive(false);
			
			isInitialized_ = true;
		}

		void Update() {
			if(updateIntera != null) {
				setIsInteractive(updateIntera());
			}
			float deltaTime = Timer.Statics.fixedDeltaT();
			timecount_ += deltaTime;

			fingerInput_.update(pic_.IsPointerInside);
			if(fingerInput_.IsLastDragged && pic_.IsPointerInside) {
				if(interactive_) {
					if(!isPressedLast_) {
						timecount_ = 0f;
						isPressedLast_ = true;
						img_.sprite = pressedSprite_;
						setScale(img_, PRESSED_SCALE);
						subImg_.gameObject.SetActive(false);

						// Repeat intervals are measured from the initial press.
						lastSprintPressTime_ = 0f;

						ButtonParticleManager.tryPlay(ButtonParticleManager.ParticleType.Default, fingerInput_.LastDraggedParam.srcPos);

						callProcess();
					} else {
						// sprintRate ramps from 0 to 1 over 1.7 seconds held; a call fires once
						// more than 1 / sprintSpd seconds have passed since the last one, so a
						// speed of 50 means one call every 0.02 seconds.
						float sprintRate = Mathf.Clamp01(timecount_ / PRESSING_SPRINT_MAX_TIMELENGTH);
						float sprintSpd = PMath.NTweener.easeInQuad(0, PRESSING_SPRINT_MAX_SPD, sprintRate);
						if(1f / sprintSpd < timecount_ - lastSprintPressTime_) {
							lastSprintPressTime_ = timecount_;
							callProcess();
						}
					}
				} else {
					// A press on a disabled button plays the disable sound once; the flag clears
					// when the pointer is released or leaves.
					if(!isDisableSe_ && !isPressedLast_) {
						Sound.Player.playSE(disableSeName_);
						isDisableSe_ = true;
					}
				}
			} else {
				if(!interactive_) {
					isDisableSe_ = false;
					return;
				}
				// On release img_ takes the normal sprite at the pressed scale while subImg_
				// carries the pressed sprite, both growing back to 1 over 0.38 seconds.
				if(isPressedLast_) {
					timecount_ = 0f;
					isPressedLast_ = false;
					img_.sprite = normalSprite_;
					setScale(img_, PRESSED_SCALE);
					subImg_.sprite = pressedSprite_;
				}
				if(timecount_ < PRESSED_FADEOUT_TIMELENGTH) {
					// At 0.19 seconds val is 0.5, so the copy's alpha is 0.5.
					float val = timecount_ / PRESSED_FADEOUT_TIMELENGTH;
					subImg_.gameObject.SetActive(true);
					subImg_.color = new Color(1, 1, 1, 1 - val);
					var normScale = PMath.NTweener.easeOutCirc(PRESSED_SCALE, 1f, val);
					setScale(img_, normScale);
					setScale(subImg_, normScale);
				} else {
					subImg_.gameObject.SetActive(false);
					setScale(img_, 1f);
				}
			}
		}
		void callProcess() {
			if(!string.IsNullOrEmpty(processSeName)) {
				Sound.Player.playSE(processSeName);
			}
			if(onProcess != null) {
				onProcess();
			}
		}

		/// <summary>
		/// Keeps the sign of x and y so a mirrored image stays mirrored; z takes the unsigned
		/// scale.
		/// </summary>
		void setScale(UIImageEx img, float scale) {
			var lastScale = img.rectTransform.localScale;
			img.rectTransform.localScale = new Vector3(
				lastScale.x < 0f ? -scale : scale,
				lastScale.y < 0f ? -scale : scale,
				scale
			);
		}
	}
}
