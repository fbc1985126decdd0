/*
 * Fades a glitch overlay toward 1 or 0 each frame, following visible, at a speed set by fadeTime_.
 */
using UnityEngine;

namespace Common.Fx.GlitchMonitor.FadeIO
{
	/// <summary>
	/// 表示切り替えでフェードイン・アウトするグリッチ
	/// </summary>
	public class Handler : HandlerBase
	{
		[SerializeField]
		float fadeTime_ = 0.3f;

		[SerializeField]
		bool visible_ = false;

		public bool visible {
			get { return visible_; }
			set { visible_ = value; }
		}

		protected virtual void Awake()
		{
			setRate(visible_ ? 1f : 0f);
		}

		protected virtual void Update()
		{
			var target = visible_ ? 1f : 0f;
			if (Rate != target) {
				// A fadeTime_ of zero or less jumps straight to the target. With 0.3 s, a 1/60 s
				// frame moves the rate about 0.056.
				var step = 0f < fadeTime_ ? Time.deltaTime / fadeTime_ : 1f;
				setRate(Mathf.MoveTowards(Rate, target, step));
			}
		}
	}
}
