/*
 * A footer whose back and home buttons call the handlers passed to setup. The Awake listeners read
 * those fields at click time, so setup may run before or after Awake. It slides along y by
 * fadeLength_, moving AnimRoot when one is assigned and its own RectTransform otherwise, and it
 * stays opaque while sliding because UseMask is false.
 */
using System;
using UnityEngine;

namespace Common.PageLayout
{
	/// <summary>
	/// ページ下部の戻る・ホームボタン。下へずれながら出入りする。
	/// </summary>
	[AddComponentMenu("Common/PageLayout/PageFooter")]
	public class PageFooter : FadeIORootBase
	{
		[SerializeField] private global::UI.UIButtonEx backBtn_ = null;
		[SerializeField] private global::UI.UIButtonEx homeBtn_ = null;
		[SerializeField] private RectTransform animRoot_ = null;
		[SerializeField] private float fadeLength_ = 100f;
		[SerializeField] private float fadeTimeLength_ = 0.2f;

		private Action onBack_;
		private Action onHome_;

		protected override RectTransform AnimRoot { get { return animRoot_ != null ? animRoot_ : rectTransform; } }
		protected override float FadeInLength { get { return fadeLength_; } }
		protected override float FadeOutLength { get { return fadeLength_; } }
		protected override float FadeInTimeLength { get { return fadeTimeLength_; } }
		protected override float FadeOutTimeLength { get { return fadeTimeLength_; } }
		protected override Vector2 FadeDirection { get { return new Vector2(0f, 1f); } }
		protected override bool UseMask { get { return false; } }
		protected override bool DestroyWhenHidden { get { return false; } }

		public bool visible
		{
			// A fade-in counts as visible, so setting visible to true during a fade-in does
			// nothing.
			get { return CurrentFadingState == FadingState.Shown || CurrentFadingState == FadingState.FadeIn; }
			set
			{
				// With fadeDirSign false and a direction of (0,1), showing starts at base y −
				// fadeLength_ (−100 by default), and hiding ends at base y + 100.
				if (value) showCore(false, false);
				else hideCore(false, false);
			}
		}

		public void setVisImmediate(bool vis)
		{
			if (vis) showCore(true, false);
			else hideCore(true, false);
		}

		public void setup(Action onBack, Action onHome)
		{
			onBack_ = onBack;
			onHome_ = onHome;
		}

		private void Awake()
		{
			if (backBtn_ != null) backBtn_.onClick.AddListener(() => { if (onBack_ != null) onBack_(); });
			if (homeBtn_ != null) homeBtn_.onClick.AddListener(() => { if (onHome_ != null) onHome_(); });
		}
	}
}
