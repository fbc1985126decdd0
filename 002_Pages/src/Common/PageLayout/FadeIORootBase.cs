/*
 * Shows and hides through a coroutine that moves AnimRoot between its rest position and a point
 * offset along FadeDirection, while lerping a CanvasGroup's alpha. The rest position is captured
 * the first time BasePos is read and never updated, so AnimRoot must be at rest at that moment.
 * showCore and hideCore stop any running fade first, so reversing direction mid-fade continues
 * from the current position and alpha. The state runs Hidden, FadeIn, Shown, FadeOut, and input
 * reaches the object only while it is Shown.
 */
using System.Collections;
using UnityEngine;

namespace Common.PageLayout
{
	/// <summary>
	/// 表示・非表示を、AnimRoot を FadeDirection の向きにずらしながら透明度を変えるフェードで切り替える。
	/// フェードは Timer.Statics.fixedDeltaT でフレームごとに進む。
	/// </summary>
	[RequireComponent(typeof(RectTransform))]
	public abstract class FadeIORootBase : MonoBehaviourEx
	{
		public enum FadingState
		{
			Hidden,
			FadeIn,
			Shown,
			FadeOut,
		}

		protected abstract RectTransform AnimRoot { get; }
		/// <summary>表示開始時にずらしておく距離</summary>
		protected abstract float FadeInLength { get; }
		/// <summary>非表示にする時にずらす距離</summary>
		protected abstract float FadeOutLength { get; }
		protected abstract float FadeInTimeLength { get; }
		protected abstract float FadeOutTimeLength { get; }
		protected abstract Vector2 FadeDirection { get; }
		/// <summary>フェード中に透明度も変えるか（false ならずらすだけ）</summary>
		protected abstract bool UseMask { get; }
		protected abstract bool DestroyWhenHidden { get; }

		public FadingState CurrentFadingState { get { return state_; } }

		/// <summary>
		/// Because the state starts as Shown, a non-immediate show before any hide does nothing.
		/// </summary>
		private FadingState state_ = FadingState.Shown;
		private Vector2? basePos_;
		private IEnumerator fading_;
		private CanvasGroup group_;

		public virtual void hide(bool isImmediate, bool fadeDirSign = true)
		{
			hideCore(isImmediate, fadeDirSign);
		}

		/// <summary>
		/// delay 秒待ってから表示する。表示中・表示フェード中は何もしない（isImmediate なら表示し終える）。
		/// fadeDirSign で FadeDirection の向きを反転する。
		/// </summary>
		protected void showCore(bool isImmediate, bool fadeDirSign, float delay = 0f)
		{
			if (!isImmediate && (state_ == FadingState.Shown || state_ == FadingState.FadeIn)) return;
			stopFading();
			// Nothing in this class deactivates the object; this line turns it on in case it was
			// made inactive elsewhere.
			gameObject.SetActive(true);
			var to = BasePos;
			if (isImmediate)
			{
				apply(to, 1f, FadingState.Shown);
				return;
			}
			// From Hidden, the fade starts FadeInLength away along FadeDirection. For example, a
			// base of (0,0), a direction of (1,0) and a length of 100 give a start of (100,0), or
			// (-100,0) when fadeDirSign is false.
			var from = (state_ == FadingState.Hidden) ? to + FadeDirection * (fadeDirSign ? FadeInLength : -FadeInLength) : AnimRoot.anchoredPosition;
			fading_ = fading(from, to, (state_ == FadingState.Hidden) ? 0f : Group.alpha, 1f, FadeInTimeLength, delay, FadingState.FadeIn, FadingState.Shown);
			StartCoroutine(fading_);
		}

		/// <summary>非表示にする。非表示中・非表示フェード中は何もしない（isImmediate なら非表示にし終える）。</summary>
		protected void hideCore(bool isImmediate, bool fadeDirSign)
		{
			if (!isImmediate && (state_ == FadingState.Hidden || state_ == FadingState.FadeOut)) return;
			stopFading();
			// Hiding moves the other way: with the same numbers the target is (-100,0), so the
			// object enters from one side and leaves by the other.
			var to = BasePos - FadeDirection * (fadeDirSign ? FadeOutLength : -FadeOutLength);
			if (isImmediate)
			{
				apply(to, 0f, FadingState.Hidden);
				// When DestroyWhenHidden is true, the object is destroyed right here.
				onHidden();
				return;
			}
			fading_ = fading(AnimRoot.anchoredPosition, to, Group.alpha, 0f, FadeOutTimeLength, 0f, FadingState.FadeOut, FadingState.Hidden);
			StartCoroutine(fading_);
		}

		/// <summary>フェードせず隠れた状態にだけする（DestroyWhenHidden でも消えない）。出し始める前に使う。</summary>
		protected void resetToHidden()
		{
			stopFading();
			// Goes to the rest position itself, not the hidden offset.
			apply(BasePos, 0f, FadingState.Hidden);
		}

		protected virtual void Update()
		{
		}

		private Vector2 BasePos
		{
			get
			{
				if (!basePos_.HasValue) basePos_ = AnimRoot.anchoredPosition;
				return basePos_.Value;
			}
		}

		private CanvasGroup Group
		{
			get
			{
				if (group_ == null)
				{
					group_ = AnimRoot.GetComponent<CanvasGroup>();
					// A CanvasGroup is added when AnimRoot lacks one, so subclasses do not have to
					// supply it.
					if (group_ == null) group_ = AnimRoot.gameObject.AddComponent<CanvasGroup>();
				}
				return group_;
			}
		}

		private IEnumerator fading(Vector2 fromPos, Vector2 toPos, float fromAlpha, float toAlpha, float time, float delay, FadingState during, FadingState end)
		{
			state_ = during;
			// Input is blocked for the whole fade, including the delay.
			Group.blocksRaycasts = false;
			for (var t = 0f; t < delay; t += Timer.Statics.fixedDeltaT())
			{
				yield return null;
			}
			for (var t = 0f; t < time; )
			{
				// The first frame applies r = 0, and t grows after each yield. For example, a time
				// of 0.2 with steps of 0.05 gives ratios of 0, 0.25, 0.5 and 0.75, after which the
				// exact target is applied.
				var r = t / time;
				apply(Vector2.Lerp(fromPos, toPos, r), Mathf.Lerp(fromAlpha, toAlpha, r), during);
				yield return null;
				t += Timer.Statics.fixedDeltaT();
			}
			// Cleared first, so a stopFading call made during or after onHidden finds nothing
			// running.
			fading_ = null;
			apply(toPos, toAlpha, end);
			if (end == FadingState.Hidden) onHidden();
		}

		private void apply(Vector2 pos, float alpha, FadingState state)
		{
			state_ = state;
			AnimRoot.anchoredPosition = pos;
			// With UseMask false, alpha stays at 1 while the object slides and drops to 0 only
			// once it is Hidden.
			Group.alpha = (UseMask || state == FadingState.Hidden) ? alpha : 1f;
			Group.blocksRaycasts = state == FadingState.Shown;
		}

		private void onHidden()
		{
			if (DestroyWhenHidden) Destroy(gameObject);
		}

		private void stopFading()
		{
			if (fading_ == null) return;
			StopCoroutine(fading_);
			fading_ = null;
		}
	}
}
