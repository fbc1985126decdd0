/*
 * Fades a CanvasGroup in or out over ten Update frames with a UniRx subscription, blocking
 * raycasts only once fully shown. An immediate fade sets alpha and raycasts directly.
 */
using UI;
using UniRx;
using UnityEngine;

namespace Common.UI {
	[RequireComponent(typeof(CanvasGroup))]
	public sealed class CrossFadeObj : MonoBehaviourEx {
		const int FRAME_COUNT = 10;

		System.IDisposable rxHandle_;

		CanvasGroup group_;
		
		void Awake() {
			group_ = GetComponent<CanvasGroup>();
		}
		
		public void fade(bool view, bool isImidiate = false) {
			// Any running fade is disposed first, so two subscriptions never change alpha at once.
			if(rxHandle_ != null) { rxHandle_.Dispose(); rxHandle_ = null; }
			if(isImidiate) {
				group_.alpha = view ? 1 : 0;
				group_.blocksRaycasts = view;
			} else {
				if(view && group_.alpha == 1f) { return; }
				if(!view && group_.alpha == 0f) { return; }

				group_.blocksRaycasts = false;

				var count = FRAME_COUNT;
				// Each frame adds or subtracts 0.1; completion then sets the exact end value so
				// float drift is removed.
				var addalpha = 1f / count;
				if(view) {
					group_.alpha = 0;
				} else {
					group_.alpha = 1f;
					addalpha *= -1f;
				}
				rxHandle_ =
					UpdateAsObservable().
					Take(count).
					Subscribe(
						(_) => {
							group_.alpha += addalpha;
						},
						() => {
							group_.blocksRaycasts = view;
							group_.alpha = view ? 1 : 0;
							rxHandle_ = null;
						}
					);
			}
		}
		/// <summary>
		/// True only when almost fully visible.
		/// </summary>
		public bool IsActive { get { return group_.alpha > 0.99f; } }
	}
}
