/*
 * Base for the elements a scroll holder lays out. It tracks the element's length along the scroll
 * direction, whether a finger holds it, and a free action from the holder that can be held back.
 * The generic subclass binds a holder and data on reset, sizes its RectTransform from calcWidth or
 * keeps its current size, and drops the data when freed.
 */
using System;
using UnityEngine;

namespace Sub.UI.FastScrollHolder
{
	/// <summary>
	/// スクロールホルダーに並ぶ要素の基底。スクロール方向の長さ（Width）、押下中か、
	/// 解放の遅延（DontFree の間はホルダーからの解放を保留する）を持つ。
	/// </summary>
	public abstract class ElementBase : ElemBaseInnerTrick
	{
		/// <summary>
		/// Stored by setFreeAction; in this file it runs only when DontFree changes from true to
		/// false.
		/// </summary>
		private Action freeAction_;

		/// <summary>スクロール方向の長さ</summary>
		public float Width { get; protected set; }
		public bool DontFree { get; private set; }
		public bool IsHolded { get; private set; }

		public virtual void update(float dt)
		{
		}

		/// <summary>スクロール方向の長さ。負ならレイアウトの大きさをそのまま使う。</summary>
		protected virtual float calcWidth()
		{
			return -1f;
		}

		/// <summary>false に戻したとき、保留していた解放を実行する</summary>
		protected void setDontFree(bool flag)
		{
			if (DontFree == flag) return;
			// The action runs before DontFree is cleared, so code it calls still sees DontFree as
			// true.
			if (!flag && freeAction_ != null) freeAction_();
			DontFree = flag;
		}

		protected override void onHoldingBegin()
		{
			IsHolded = true;
		}

		protected override void onHolding(InputSystem.FingerInput.DraggedParam param)
		{
		}

		protected override void onHoldingEnd()
		{
			IsHolded = false;
		}

		protected override void onTapped(InputSystem.FingerInput.TappedParam param)
		{
		}

		/// <summary>
		/// An element freed while being held no longer counts as held.
		/// </summary>
		protected override void onFreed()
		{
			IsHolded = false;
		}

		protected override void setFreeAction(Action action)
		{
			freeAction_ = action;
		}

		protected override void setPotisionVisRate(float positionVisRate)
		{
		}
	}

	/// <summary>
	/// ElemInfo を表示する要素。ホルダーから reset で割り当てられ、解放（onFreed）で外れる。
	/// </summary>
	public abstract class ElementBase<ElemInfo> : ElementBase where ElemInfo : class
	{
		protected ElemInfo elemInfo_;

		public HolderBaseT<ElemInfo> Parent { get; private set; }

		/// <summary>The data the element shows, from the last reset.</summary>
		public ElemInfo Info { get { return elemInfo_; } }

		public virtual void reset(HolderBaseT<ElemInfo> parent, ElemInfo elemInfo)
		{
			Parent = parent;
			elemInfo_ = elemInfo;
			var isHorizontal = parent.ScrollDirection == HolderBase.ScrollDirectionType.Horizontal;
			var width = calcWidth();
			// In a horizontal holder, a calcWidth of -1 keeps sizeDelta.x as the length, while 200
			// sets the rect width to 200; Width ends up as that length either way.
			if (width < 0f)
			{
				width = isHorizontal ? rectTransform.sizeDelta.x : rectTransform.sizeDelta.y;
			}
			else if (isHorizontal)
			{
				global::UI.RectTransTransformer.setRectWidth(rectTransform, width);
			}
			else
			{
				global::UI.RectTransTransformer.setRectHeight(rectTransform, width);
			}
			Width = width;
		}

		protected override void onFreed()
		{
			base.onFreed();
			// base.onFreed runs first, so IsHolded is cleared as well.
			elemInfo_ = null;
		}
	}
}
