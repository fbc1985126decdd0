/*
 * Creates one-shot effect bodies from a prefab under the shared window root and forwards per-frame
 * updates to the live one. The callback given to show clears the stored body before calling the
 * caller's callback, so update stops once the body has finished.
 */
using System;
using UnityEngine;

namespace Pages.Frame.QuestTop.SubPages.FestaTop.OneShotUIFx {
	[AddComponentMenu("Pages/Frame/QuestTop/SubPages/FestaTop/OneShotUIFx/Handler")]
	public sealed class Handler : MonoBehaviourEx {
		//////////////////////////////////////////////////////////////////////////////////////////
		// public class members.
		//////////////////////////////////////////////////////////////////////////////////////////
		// public class members.

		//////////////////////////////////////////////////////////////////////////////////////////
		// public instance members.
		//////////////////////////////////////////////////////////////////////////////////////////
		// public instance members.

		public void show(Action onComplete)
		{
			// A body still showing triggers Diagnostics.Error.stop before a new one is created.
			if(body_ != null) {
				Diagnostics.Error.stop();
			}

			body_ = GameObject.Instantiate(bodyPrefab_, FramePageController.WindowRoot, false);
			body_.setup(
				() => {
					// Cleared first, so update stops forwarding to the body, which is about to
					// destroy itself.
					body_ = null;
					if(onComplete != null) {
						onComplete();
					}
				});
		}

		public void update()
		{
			if(body_ == null) {
				return;
			}

			body_.update();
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
		private Body bodyPrefab_;
		private Body body_;
		void OnDestroy()
		{
			// Destroys any body still showing, so it does not outlive the handler.
			GameObject.DestroyImmediate(ReferenceEquals(body_, null) ? null : body_.gameObject);
			body_ = null;
		}

	}
}
