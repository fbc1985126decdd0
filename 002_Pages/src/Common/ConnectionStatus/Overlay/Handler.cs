/*
 * A singleton overlay that moves a canvas group's alpha toward a target each frame and deactivates
 * itself once it has faded fully out.
 */
using UnityEngine;

namespace Common
{
	public static partial class ConnectionStatus
	{
		public static class Overlay
		{
			/// <summary>
			/// The connection display laid over the screen in online play; fades in on show and out on hide.
			/// </summary>
			public sealed class Handler : MonoBehaviour
			{
				[SerializeField] CanvasGroup group_ = null;
				[SerializeField] float fadeSec_ = 0.2f;

				public static Handler Instance { get; private set; }

				float alpha_;
				float target_;

				void Awake()
				{
					Instance = this;
					// It starts hidden; only show activates it.
					gameObject.SetActive(false);
				}

				void OnDestroy()
				{
					if (Instance == this) Instance = null;
				}

				public void show(bool isImmediate = false)
				{
					gameObject.SetActive(true);
					fade(1f, isImmediate);
				}

				public void hide(bool isImmediate = false)
				{
					fade(0f, isImmediate);
				}

				void fade(float target, bool isImmediate)
				{
					target_ = target;
					// A zero or negative fade time applies the target at once.
					if (isImmediate || fadeSec_ <= 0f) apply(target);
				}

				void Update()
				{
					// Unscaled time keeps the fade going while the game is paused. The step makes
					// a full fade last fadeSec_; e.g. 0.2 s at 0.05 s a frame moves alpha by 0.25
					// per frame.
					apply(Mathf.MoveTowards(alpha_, target_, Time.unscaledDeltaTime / fadeSec_));
				}

				void apply(float alpha)
				{
					alpha_ = alpha;
					if (group_ != null) group_.alpha = alpha;
					// Deactivating stops Update. A show during a fade-out sets the target to 1
					// first, so the object stays active.
					if (alpha <= 0f && target_ <= 0f) gameObject.SetActive(false);
				}
			}
		}
	}
}
