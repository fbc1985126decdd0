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
	public abstract class OrderAllocScrollHolder<T> : Placeable.HolderBase<T> where T : ElemInfo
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

		ElementBase<T> elemPrefab_;
		ScrollDirectionType scrollDirection_;
		PivotType pivot_;
		BlanckElementAlignType blankElementAlign_;
		float defaultScale_ = 1f;
		float elementWidth_ = -1f;
		float lineCount_ = 1f;
		float maxLineCount_;
		float minLineCount_ = 1f;
		SlidableDirectionType slidableDirection_;
		Action<InputSystem.FingerInput.DraggedParam, InnerElemData> onHolding_;
		Action<InputSystem.FingerInput.DraggedParam, InnerElemData> onHoldCompleted_;
		Action<T> onTapped_;
		global::UI.UIGraphicPointerInsideChecker ptrInChkr_;
		bool isScaleRestored_;
		float savedScale_;

		public override ScrollDirectionType ScrollDirection { get { return scrollDirection_; } }
		public override PivotType Pivot { get { return pivot_; } }
		public override BlanckElementAlignType BlankElementAlign { get { return blankElementAlign_; } }

		protected override ElementBase<T> ElemObjPrefab { get { return elemPrefab_; } }
		protected override float DefaultElemLocalScale { get { return defaultScale_; } }
		protected override float DefaultElementWidth { get { return elementWidth_; } }
		protected override float DefaultLineCount { get { return lineCount_; } }
		protected override float MaxLineCount { get { return maxLineCount_; } }
		protected override float MinLineCount { get { return minLineCount_; } }
		protected override global::UI.UIGraphicPointerInsideChecker PtrInChkr { get { return ptrInChkr_ ?? base.PtrInChkr; } }

		/// <summary>Key of the kept scale; null or empty keeps none.</summary>
		protected virtual string SaveName { get { return null; } }

		/// <summary>
		/// maxLineCount is how many lines a pinch may zoom out to and minLineCount how few it may zoom in
		/// to (equal to lineCount, or max 0 and min above it: no pinch). onTapped is called on a short tap.
		/// holderChainNext is the holder that takes over when this one is zoomed out past its lines.
		/// </summary>
		protected void setupCore(
			TexClusterForImage.ManagerRoot texMngr,
			ElementBase<T> elemPrefab,
			ScrollDirectionType scrollDirection,
			PivotType pivot,
			BlanckElementAlignType blankElementAlign,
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
			elemPrefab_ = elemPrefab;
			scrollDirection_ = scrollDirection;
			pivot_ = pivot;
			blankElementAlign_ = blankElementAlign;
			defaultScale_ = defaultScale;
			elementWidth_ = elementWidth;
			lineCount_ = lineCount;
			maxLineCount_ = maxLineCount;
			minLineCount_ = minLineCount;
			slidableDirection_ = slidableDirection;
			onHolding_ = onHolding;
			onHoldCompleted_ = onHoldCompleted;
			onTapped_ = onTapped;
			ptrInChkr_ = ptrInChkr;
			setHolderChainNext(holderChainNext);
			setHoldingMode(holdingMode == HoldingModeType.DragAndOrder ? Placeable.HoldingModeType.Slide : Placeable.HoldingModeType.NoChange);
		}

		protected override void elementFirstInitializerBody(ElementBase<T> elem)
		{
			base.elementFirstInitializerBody(elem);
			var e = elem as Elem<T>;
			if (e != null) e.firstInitialize((Placeable.SlidableDirectionType)slidableDirection_, texMngr_);
		}

		protected override void onHolding(InputSystem.FingerInput.DraggedParam param, InnerElemData elemData)
		{
			base.onHolding(param, elemData);
			if (onHolding_ != null) onHolding_(param, elemData);
			if (onHoldCompleted_ != null && param.isCompHoldFirst) onHoldCompleted_(param, elemData);
		}

		protected override void onTapped(InputSystem.FingerInput.TappedParam param, InnerElemData elemData)
		{
			base.onTapped(param, elemData);
			if (onTapped_ != null && elemData != null && param.isShortTap) onTapped_(elemData.Info);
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
