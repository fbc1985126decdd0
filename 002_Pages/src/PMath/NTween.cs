using UniRx;
using UnityEngine;

namespace PMath
{
	/// <summary>
	/// Tweens as streams: one value a frame along the easing curve from "from" to "to" over duration
	/// seconds of frame time; the last value is "to", then the stream completes.
	/// </summary>
	public static class NTween
	{
		public static UniRx.IObservable<float> tweenAsObservable(this float duration, float from, float to, NTweener.TweenerFunc func)
		{
			return rateAsObservable(duration).Select(r => func(from, to, r));
		}

		public static UniRx.IObservable<Vector2> tweenVector2AsObservable(float duration, Vector2 from, Vector2 to, NTweener.TweenerFunc func)
		{
			return rateAsObservable(duration).Select(r => new Vector2(func(from.x, to.x, r), func(from.y, to.y, r)));
		}

		public static UniRx.IObservable<Color> tweenColorAsObservable(float duration, Color from, Color to, NTweener.TweenerFunc func)
		{
			return rateAsObservable(duration).Select(r => new Color(func(from.r, to.r, r), func(from.g, to.g, r), func(from.b, to.b, r), func(from.a, to.a, r)));
		}

		// 0..1 of the duration passed, once a frame, ending with 1.
		static UniRx.IObservable<float> rateAsObservable(float duration)
		{
			return Observable.Create<float>(obs =>
			{
				float elapsed = 0f;
				var frames = new SingleAssignmentDisposable();
				frames.Disposable = Observable.EveryUpdate().Subscribe(_ =>
				{
					elapsed += Time.deltaTime;
					float rate = duration <= 0f ? 1f : Mathf.Min(1f, elapsed / duration);
					obs.OnNext(rate);
					if (rate >= 1f)
					{
						obs.OnCompleted();
						frames.Dispose();
					}
				});
				return frames;
			});
		}
	}
}
