using System;
using Sub.UI.FastScrollHolder;
using UnityEngine;
using Placeable = Sub.UI.PlaceableScrollHolder;

namespace Common.PageLayout.BaseHolders
{
	/// <summary>
	/// A list that keeps its elements in the order they are put in (subclasses pick the place through
	/// pushAfterCore). Holding an element only scrolls (Drag) or also lets it be slid out of the list to
	/// be placed elsewhere (DragAndOrder). The pinched scale is kept in PlayerPrefs under SaveName.
	/// </summary>
	public abstract class OrderAllocScrollHolder<T> : ScrollHolderSingle<T> where T : ElemInfo
	{
		public enum HoldingModeType
		{
			DragAndOrder,
			Drag,
		}

		/// <summary>Same values as Sub.UI.PlaceableScrollHolder.SlidableDirectionType, which the elements take.</summary>
		public enum SlidableDirectionType
		{
			OnlyUp,
			OnlyDown,
			BothUpDown,
		}

		protected TexClusterForImage.ManagerRoot texMngr_;

		global::UI.UIGraphicPointerInsideChecker ptrInChkr_;
		Action<T> onTapped_;
		bool isScaleRestored_;
		float savedScale_;

		protected override global::UI.UIGraphicPointerInsideChecker PtrInChkr { get { return ptrInChkr_ ?? base.PtrInChkr; } }

		/// <summary>Key of the kept scale; null or empty keeps none.</summary>
		protected virtual string SaveName { get { return null; } }

		/// <summary>
		/// maxLineCount is how many lines a pinch may zoom out to and minLineCount how few it may zoom in
		/// to (max 0 and min above lineCount: no pinch). onTapped is called on a short tap.
		/// holderChainNext is the holder that takes over when this one is zoomed out past its lines.
		/// </summary>
		protected void setupCore(
			TexClusterForImage.ManagerRoot texMngr,
			ElementBase<T> elemPrefab,
			HolderBase.ScrollDirectionType scrollDirection,
			HolderBase.PivotType pivot,
			HolderBase.BlanckElementAlignType blankElementAlign,
			float defaultScale,
			float elementWidth,
			float lineCount,
			float maxLineCount,
			float minLineCount,
			HoldingModeType holdingMode,
			SlidableDirectionType slidableDirection,
			Action<InputSystem.FingerInput.DraggedParam, InnerElemData> onHolding,
			Action<InputSystem.FingerInput.DraggedParam, InnerElemData> onHoldCompleted,
			Action<T> onTapped,
			global::UI.UIGraphicPointerInsideChecker ptrInChkr,
			HolderBase holderChainNext)
		{
			texMngr_ = texMngr;
			ptrInChkr_ = ptrInChkr;
			onTapped_ = onTapped;
			setHolderChainNext(holderChainNext);
			setupCore(texMngr, elemPrefab, scrollDirection, pivot, blankElementAlign, defaultScale, elementWidth, lineCount,
				minLineCount: minLineCount, maxLineCount: maxLineCount,
				holdingMode: holdingMode == HoldingModeType.DragAndOrder ? Placeable.HoldingModeType.Slide : Placeable.HoldingModeType.NoChange,
				slidableDirection: (Placeable.SlidableDirectionType)slidableDirection,
				onHolding: onHolding, onHoldCompleted: onHoldCompleted, onElementSelected: onTapped);
		}

		/// <summary>Width of the element of this info; a list of fixed width lays out by DefaultElementWidth, which must agree.</summary>
		protected virtual float getElemWidth(T info)
		{
			return DefaultElementWidth;
		}

		/// <summary>Acts as a short tap on the element of this info (the tutorial taps through it).</summary>
		public void forceTap(T info)
		{
			if (onTapped_ != null) onTapped_(info);
		}

		protected override void Update()
		{
			base.Update();
			if (this == null || string.IsNullOrEmpty(SaveName)) return;

			var key = "OrderAllocScrollHolder." + SaveName;
			if (!isScaleRestored_) {
				isScaleRestored_ = true;
				if (PlayerPrefs.HasKey(key)) setScale(PlayerPrefs.GetFloat(key));
			} else if (savedScale_ != Scale) {
				PlayerPrefs.SetFloat(key, Scale);
			}
			savedScale_ = Scale;
		}
	}
}
