/*
 * A button that fades in and out while sliding along y by fadeLength_ over fadeTimeLength_
 * seconds. The click listener is added once in Awake and reads onTapped_ at click time, so show
 * can swap the handler and reshow keeps the last one.
 */
using System;
using UnityEngine;

namespace Common.PageLayout
{
	/// <summary>
	/// フェードで出入りするボタン。show で押した時の処理を受け取り、reshow はそれを保ったまま出し直す。
	/// </summary>
	[AddComponentMenu("Common/PageLayout/FadingButtonRoot")]
	public class FadingButtonRoot : FadeIORootBase
	{
		[SerializeField] private global::UI.UIButtonEx button_ = null;
		[SerializeField] private float fadeLength_ = 50f;
		[SerializeField] private float fadeTimeLength_ = 0.2f;

		private Action onTapped_;

		protected override RectTransform AnimRoot { get { return rectTransform; } }
		protected override float FadeInLength { get { return fadeLength_; } }
		protected override float FadeOutLength { get { return fadeLength_; } }
		protected override float FadeInTimeLength { get { return fadeTimeLength_; } }
		protected override float FadeOutTimeLength { get { return fadeTimeLength_; } }
		protected override Vector2 FadeDirection { get { return new Vector2(0f, 1f); } }
		protected override bool UseMask { get { return true; } }
		protected override bool DestroyWhenHidden { get { return false; } }

		private void Awake()
		{
			if (button_ != null) button_.onClick.AddListener(() => { if (onTapped_ != null) onTapped_(); });
		}

		public void show(Action onTapped, bool isImmediate, bool fadeDirSign)
		{
			onTapped_ = onTapped;
			showCore(isImmediate, fadeDirSign);
		}

		public void reshow(bool isImmediate, bool fadeDirSign)
		{
			// Reuses the handler from the last show, which is null if show was never called.
			showCore(isImmediate, fadeDirSign);
		}
	}
}
