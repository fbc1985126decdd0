/*
 * Base for page lists of one element type. setupCore stores layout values and optional input
 * callbacks in fields, and the HolderBase overrides answer from those fields, so setupCore must
 * run before the holder lays anything out. Elements built by the pool are initialised once through
 * elementFirstInitializerBody with the texture manager and slide direction saved earlier. Hold,
 * tap and hold-end events go to the base class first and then to whichever callbacks were given.
 * beginFadeIn adds a shrinking offset to the shown elements for FADE_IN_TIME seconds.
 */
using System;
using Sub.UI.FastScrollHolder;
using Sub.UI.PlaceableScrollHolder;
using UnityEngine;

namespace Common.PageLayout.BaseHolders
{
	/// <summary>
	/// 一種類の要素（Elem）を並べるページ内のリスト。並べ方と操作の応え方は setupCore で決める。
	/// </summary>
	public abstract class ScrollHolderSingle<T> : HolderBase<T> where T : ElemInfo
	{
		[SerializeField] private ScrollbarBase scrollbar_ = null;

		private TexClusterForImage.ManagerRoot texManager_;
		private Sub.UI.FastScrollHolder.ElementBase<T> elementPrefab_;
		private HolderBase.ScrollDirectionType scrollDirection_;
		private HolderBase.PivotType pivot_;
		private HolderBase.BlanckElementAlignType blankElementAlign_;
		private float defaultElemLocalScale_ = 1f;
		private float defaultElementWidth_ = -1f;
		private float defaultLineCount_ = 1f;
		private float minLineCount_ = 1f;
		private float maxLineCount_ = 0f;
		private SlidableDirectionType slidableDirection_;
		private Action<InputSystem.FingerInput.DraggedParam, InnerElemData> onHolding_;
		private Action<InputSystem.FingerInput.DraggedParam, InnerElemData> onHoldCompleted_;
		private Action<T> onElementSelected_;
		private Action<InnerElemData> onHoldingBegin_;
		private Action<InnerElemData> onHoldingEnd_;

		public override HolderBase.ScrollDirectionType ScrollDirection { get { return scrollDirection_; } }
		public override HolderBase.PivotType Pivot { get { return pivot_; } }
		public override HolderBase.BlanckElementAlignType BlankElementAlign { get { return blankElementAlign_; } }
		public override ScrollbarBase Scrollbar { get { return scrollbar_; } }

		/// <summary>選択を要素のカタログアイコンに映すか</summary>
		public virtual bool LinkSel2CatIcon { get { return true; } }

		protected override Sub.UI.FastScrollHolder.ElementBase<T> ElemObjPrefab { get { return elementPrefab_; } }
		protected override float DefaultElemLocalScale { get { return defaultElemLocalScale_; } }
		protected override float DefaultElementWidth { get { return defaultElementWidth_; } }
		protected override float DefaultLineCount { get { return defaultLineCount_; } }
		protected override float MinLineCount { get { return minLineCount_; } }
		protected override float MaxLineCount { get { return maxLineCount_; } }

		/// <summary>
		/// elementWidth が 0 以下なら要素ごとの幅で並べる。lineCount は列（横スクロールなら行）の数、
		/// min/maxLineCount はピンチで変えられる列数の幅（同じなら変えられない）。
		/// onElementSelected は要素が短くタップされた時に呼ばれる。
		/// </summary>
		protected void setupCore(
			TexClusterForImage.ManagerRoot texManager,
			Sub.UI.FastScrollHolder.ElementBase elementPrefab,
			HolderBase.ScrollDirectionType scrollDirection,
			HolderBase.PivotType pivot,
			HolderBase.BlanckElementAlignType blankElementAlign,
			float elemLocalScale,
			float elementWidth,
			float lineCount,
			float minLineCount = 1f,
			float maxLineCount = 0f,
			HoldingModeType holdingMode = HoldingModeType.Select,
			SlidableDirectionType slidableDirection = SlidableDirectionType.BothUpDown,
			Action<InputSystem.FingerInput.DraggedParam, InnerElemData> onHolding = null,
			Action<InputSystem.FingerInput.DraggedParam, InnerElemData> onHoldCompleted = null,
			Action<T> onElementSelected = null,
			Action<InnerElemData> onHoldingBegin = null,
			Action<InnerElemData> onHoldingEnd = null)
		{
			texManager_ = texManager;
			// The prefab must derive from ElementBase<T>; any other type makes this cast throw.
			elementPrefab_ = (Sub.UI.FastScrollHolder.ElementBase<T>)elementPrefab;
			scrollDirection_ = scrollDirection;
			pivot_ = pivot;
			blankElementAlign_ = blankElementAlign;
			defaultElemLocalScale_ = elemLocalScale;
			defaultElementWidth_ = elementWidth;
			defaultLineCount_ = lineCount;
			minLineCount_ = minLineCount;
			maxLineCount_ = maxLineCount;
			slidableDirection_ = slidableDirection;
			onHolding_ = onHolding;
			onHoldCompleted_ = onHoldCompleted;
			onElementSelected_ = onElementSelected;
			onHoldingBegin_ = onHoldingBegin;
			onHoldingEnd_ = onHoldingEnd;
			setHoldingMode(holdingMode);
		}

		/// <summary>ピンチで変えた拡大を初めの 1 に戻す</summary>
		public void setScale()
		{
			setScale(1f);
		}

		protected override void elementFirstInitializerBody(Sub.UI.FastScrollHolder.ElementBase<T> elem)
		{
			base.elementFirstInitializerBody(elem);
			var e = elem as Elem<T>;
			// Only Elem<T> elements receive the texture manager and slide direction; other element
			// types keep their defaults.
			if (e != null) e.firstInitialize(slidableDirection_, texManager_);
		}

		protected override void onHoldingBegin(InnerElemData elemData)
		{
			base.onHoldingBegin(elemData);
			if (onHoldingBegin_ != null) onHoldingBegin_(elemData);
		}

		protected override void onHolding(InputSystem.FingerInput.DraggedParam param, InnerElemData elemData)
		{
			base.onHolding(param, elemData);
			if (onHolding_ != null) onHolding_(param, elemData);
			// onHoldCompleted fires only on the event where isCompHoldFirst is set, after
			// onHolding has already run for that event.
			if (onHoldCompleted_ != null && param.isCompHoldFirst) onHoldCompleted_(param, elemData);
		}

		protected override void onHoldingEnd(InnerElemData elemData)
		{
			base.onHoldingEnd(elemData);
			if (onHoldingEnd_ != null) onHoldingEnd_(elemData);
		}

		protected override void onTapped(InputSystem.FingerInput.TappedParam param, InnerElemData elemData)
		{
			base.onTapped(param, elemData);
			// Only a short tap on an actual element counts as a selection; long presses and taps
			// with no element are ignored.
			if (onElementSelected_ != null && elemData != null && param.isShortTap) onElementSelected_(elemData.Info);
		}

		private const float FADE_IN_POS = 200f;
		private const float FADE_IN_TIME = 0.3f;
		/// <summary>
		/// A negative value means no fade is running; otherwise it holds the seconds elapsed since
		/// beginFadeIn.
		/// </summary>
		private float fadeInTime_ = -1f;

		/// <summary>
		/// With no fade running the offset is 0. During a fade, easeOutQuint is given FADE_IN_POS,
		/// 0 and the elapsed fraction, so at 0 s the offset is 200 and at 0.3 s it has reached 0.
		/// </summary>
		protected override float AdditionalOffsetPos { get { return fadeInTime_ < 0f ? 0f : PMath.NTweener.easeOutQuint(FADE_IN_POS, 0f, fadeInTime_ / FADE_IN_TIME); } }

		/// <summary>並べ直した要素をずらした所から元の位置へ滑り込ませる</summary>
		public void beginFadeIn()
		{
			fadeInTime_ = 0f;
			// Redraws immediately so the starting offset appears on this frame.
			refreshShowElem();
		}

		protected override void Update()
		{
			base.Update();
			if (fadeInTime_ < 0f) return;
			// Advances with Time.deltaTime, not the Timer.Statics step that FadeIORootBase uses.
			fadeInTime_ += Time.deltaTime;
			// After 0.3 s the fade ends, and the redraw below still runs once more with the offset
			// back at 0.
			if (FADE_IN_TIME <= fadeInTime_) fadeInTime_ = -1f;
			refreshShowElem();
		}

		/// <summary>
		/// Empty so that subclasses can override it and call base.
		/// </summary>
		protected virtual void OnDestroy()
		{
		}
	}
}
