/*
 * Animates a cover amount between 0 (clear) and 1 (full) on a UniversalFadeCtrl, one step per
 * frame in a coroutine. Each value is passed on as Cutoff = 1 - alpha, and drawing is switched off
 * when the amount is near zero. Only one fade runs at a time: play stops any running fade, and
 * that fade's callback is never called. The IFader implementation and playAsStream are thin front
 * ends to play.
 */
using System;
using System.Collections;
using UnityEngine;
using UniRx;

namespace Common.UniversalFader
{
	/// <summary>
	/// UniversalFadeCtrl の画面を覆う量（alpha、0 で透明、1 で全面）を時間をかけて変える。
	/// alpha は Cutoff の反転として渡す。
	/// </summary>
	public class UniversalFader : MonoBehaviourEx, global::Fx.IFader
	{
		public const float DEFAULT_SEC = 0.25f;
		private const float THRESHOLD = 0.0001f;

		[SerializeField]
		private UniversalFadeCtrl universalFadeCtrl_ = null;

		private float alpha_;
		private IEnumerator fading_;

		public UniversalFadeCtrl UniversalFadeCtrl
		{
			get
			{
				// The search includes inactive children, and the first control found is cached.
				if (universalFadeCtrl_ == null) universalFadeCtrl_ = GetComponentInChildren<UniversalFadeCtrl>(true);
				return universalFadeCtrl_;
			}
		}

		/// <summary>フェード中か</summary>
		public bool IsRunning
		{
			get { return fading_ != null; }
		}

		/// <summary>フェード中か画面を覆っている間はフェードの対象、そうでなければ null</summary>
		public UniversalFadeCtrl CurrentTarget
		{
			get { return (IsRunning || alpha_ > THRESHOLD) ? UniversalFadeCtrl : null; }
		}

		/// <summary>
		/// alpha を targetAlpha まで seconds 秒で変え、終わると callback を呼ぶ。
		/// 実行中のフェードは止め、その callback は呼ばない。時間が 0 ならすぐに終える。
		/// </summary>
		public Coroutine play(float targetAlpha, float seconds, Action callback = null, bool isRealTime = false, bool addToFrontForeground = false)
		{
			stop();
			if (addToFrontForeground)
			{
				// Moves this object last among its siblings, so it draws above them.
				transform.SetAsLastSibling();
			}
			// E.g. play(1, 0.25) when alpha_ is already 1 sets the value, calls back at once and
			// returns null, so callers may get no Coroutine.
			if (seconds <= 0f || Mathf.Abs(targetAlpha - alpha_) < THRESHOLD)
			{
				setAlpha(targetAlpha);
				if (callback != null) callback();
				return null;
			}
			// Kept so that stop can halt this coroutine and IsRunning can report it.
			fading_ = fading(alpha_, targetAlpha, seconds, isRealTime, callback);
			return StartCoroutine(fading_);
		}

		void global::Fx.IFader.play(bool tgtFaderVis, float seconds, Action onComplete)
		{
			play(tgtFaderVis ? 1f : 0f, seconds, onComplete);
		}

		/// <summary>isFadeOut なら画面を覆い、そうでなければ晴らす。終わると一度流れて完了する。</summary>
		public UniRx.IObservable<Unit> playAsStream(bool isFadeOut, bool isRealTime = false)
		{
			return Observable.Create<Unit>(obs =>
			{
				play(isFadeOut ? 1f : 0f, DEFAULT_SEC, () =>
				{
					obs.OnNext(Unit.Default);
					obs.OnCompleted();
				}, isRealTime, true);
				// Disposing does not stop the fade; completion comes only through the callback.
				return Disposable.Empty;
			});
		}

		private void stop()
		{
			if (fading_ == null) return;
			StopCoroutine(fading_);
			fading_ = null;
		}

		private IEnumerator fading(float from, float to, float seconds, bool isRealTime, Action callback)
		{
			var t = 0f;
			while (t < seconds)
			{
				yield return null;
				// Advances by Timer.Statics' fixed step each frame, not by the frame's own delta.
				// Lerp clamps its factor, so the last step never passes the target.
				t += isRealTime ? Timer.Statics.unscaledFixedDeltaT() : Timer.Statics.fixedDeltaT();
				setAlpha(Mathf.Lerp(from, to, t / seconds));
			}
			// Cleared before the callback, so the callback sees IsRunning false and a play it
			// starts does not stop this coroutine.
			fading_ = null;
			setAlpha(to);
			if (callback != null) callback();
		}

		private void setAlpha(float alpha)
		{
			alpha_ = alpha;
			var ctrl = UniversalFadeCtrl;
			ctrl.Cutoff = 1f - alpha;
			// Anything at or below THRESHOLD counts as fully clear, so the control stops drawing.
			ctrl.setDrawEnabled(alpha > THRESHOLD);
		}
	}
}
