/*
 * Holds a one-shot UI effect whose animator is hidden by a short tap on its graphic. An animation
 * event then runs the stored completion callback once and destroys the effect object. Input is
 * polled only when the owner calls update, not by the engine.
 */
using System;
using UnityEngine;

using InputSystem;

namespace Pages.Frame.QuestTop.SubPages.FestaTop.OneShotUIFx {
	[AddComponentMenu("Pages/Frame/QuestTop/SubPages/FestaTop/OneShotUIFx/Body")]
	public sealed class Body : MonoBehaviourEx {
		//////////////////////////////////////////////////////////////////////////////////////////
		// public class members.
		//////////////////////////////////////////////////////////////////////////////////////////
		// public class members.

		//////////////////////////////////////////////////////////////////////////////////////////
		// public instance members.
		//////////////////////////////////////////////////////////////////////////////////////////
		// public instance members.

		public void setup(Action onComplete)
		{
			onComplete_ = onComplete;
		}

		public void update()
		{
			if(mainPIC_ != null) {
				// Tap detection depends on the pointer being inside mainPIC_; without that checker
				// no input is polled.
				fingerInput_.update(mainPIC_.IsPointerInside);

				if(fingerInput_.IsLastTapped) {
					if(fingerInput_.LastTappedParam.isShortTap) {
						// Setting Visible to false starts the closing animation, which later
						// raises _AnimEv_EndFx.
						mainAnim_.SetBool(Common.AnimNHash.Visible, false);
					}
				}
			}
		}

		//////////////////////////////////////////////////////////////////////////////////////////
		// protected instance members.
		//////////////////////////////////////////////////////////////////////////////////////////
		// protected instance members.

		//////////////////////////////////////////////////////////////////////////////////////////
		// private class members.
		//////////////////////////////////////////////////////////////////////////////////////////
		// private class members.

		//////////////////////////////////////////////////////////////////////////////////////////
		// private instance members.
		//////////////////////////////////////////////////////////////////////////////////////////
		[SerializeField]
		private Animator mainAnim_;
		[SerializeField]
		private UI.UIGraphicPointerInsideChecker mainPIC_;
		private Action onComplete_;
		private FingerInput fingerInput_ = new FingerInput(false);
		// Animation event handler.
		public void _AnimEv_EndFx()
		{
			// The callback is cleared after use, so a repeated event cannot run it twice.
			if(onComplete_ != null) {
				onComplete_();
			}
			onComplete_ = null;

			UnityEngine.Object.Destroy(gameObject);
		}

	}
}
