/*
 * Base for catalog scroll holders that keep their elements in sorted order on top of
 * OrderAllocScrollHolder. A subclass calls setupCore once with a body info and its own element
 * width. setupCore stores the parent, scrollbar, width and save name, then passes the prefab, line
 * counts and hold mode to the base setup. New-mark, fade and attachment settings are read from the
 * shared ScrollHoldersRoot parent, and elements are added through push, which walks the list from
 * its head to find the insertion point.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Sub.UI;
using UI;
using Sub.UI.FastScrollHolder;
using InputSystem;
using Common.PageLayout.BaseHolders;

namespace Common.CatalogHolder
{
	public abstract class ScrollHolderBase<ElemInfoImpl, ElemImpl> : OrderAllocScrollHolder<ElemInfoImpl>
		where ElemInfoImpl : ElemInfoBase
		where ElemImpl : ElemBase<ElemInfoImpl, ElemImpl>
	{
		protected ScrollHoldersRoot parent_;

		float elementWidth_;
		string saveName_;
		ScrollbarBase scrollbar_;
		bool isToggleVisScrollbarHandleOnly_;

		protected ScrollHolderBase() { }

		/// <summary>
		/// With no parent set, ShowNewMark and FadeEdge read false and ElemAttachment reads null.
		/// </summary>
		public bool ShowNewMark { get { return parent_?.ShowNewMark ?? false; } }
		public bool FadeEdge { get { return parent_?.FadeEdge ?? false; } }
		public ElemAttachment ElemAttachment { get { return parent_?.ElemAttachment; } }

		public override ScrollbarBase Scrollbar { get { return scrollbar_; } } 
		public override bool IsToggleVisScrollbarHandleOnly { get { return isToggleVisScrollbarHandleOnly_; } }

		public void refreshParam()
		{
			// Walks from the first shown element and stops at the first one that is not visible,
			// so only on-screen elements refresh.
			for (InnerElemData currentElem=currentShowElem_ ; currentElem!=null ; currentElem=currentElem.NextElem)
			{
				if (!currentElem.IsVisible)
					break;

				ElemImpl elem = (ElemImpl)currentElem.GameObject;
				elem.refreshParam();
			}

		}

		/// <summary>
		/// Pushing at either end is blocked, so callers go through push, which keeps the order.
		/// </summary>
		public override void pushFront(ElemInfoImpl info)
		{
			throw new InvalidOperationException();
		}

		public override void pushBack(ElemInfoImpl info)
		{
			throw new InvalidOperationException();
		}

		public void push(ElemInfoImpl info)
		{
			// Keeps descending sortPriority. The new info goes just before the first element with
			// a lower priority, after any equal ones. With 5,3,1 and a new 4, it lands before 3,
			// giving 5,4,3,1; a new 0 finds no lower element and is appended.
			for (InnerElemData elemData=elemDatasFirst_ ; elemData!=null ; elemData=elemData.NextElem)
			{
				if (elemData.Info.sortPriority < info.sortPriority)
				{
					pushAfterCore(elemData.PrevElem, info);
					return;
				}
			}

			base.pushBack(info);
		}

		public void push(ElemInfoImpl info, bool asc, Func<ElemInfoImpl, ElemInfoImpl, bool, int> sort)

		{
			for (InnerElemData elemData=elemDatasFirst_ ; elemData!=null ; elemData=elemData.NextElem)
			{
				// Same walk with a caller-supplied comparison: the info goes before the first
				// element for which sort returns a positive value, or is appended when none does.
				int comp = sort(info, elemData.Info, asc);
				if (0 < comp)
				{
					pushAfterCore(elemData.PrevElem, info);
					return;
				}
			}

			base.pushBack(info);
		}

		protected virtual bool IsEnableToPush { get { return true; } }

		protected override float DefaultElementWidth { get { return elementWidth_; } } 
		protected override string SaveName { get { return saveName_; } } 

		protected void setupCore
(
	TexClusterForImage.ManagerRoot	texMngr			,
	HolderBodyInfo<ElemInfoImpl, ElemImpl>	holderBodyInfo
,
	Action<ElemInfoImpl>		onTapped			,

	ScrollHoldersRoot							parent	,
	ScrollbarBase								scrollbar,
	bool										isToggleVisScrollbarHandleOnly,

	UIGraphicPointerInsideChecker		ptrInChkr	,
	HolderBase							holderChainNext		,
	float								elementWidth		,
	string								saveName			,
	ScrollDirectionType					scrollDirection		,
	PivotType							pivot				,
	BlanckElementAlignType				blankElementAlign
)
{
	// Stored before the base setup call, so the overrides already return these values if that call
	// reads them.
	parent_	= parent	;
	
	scrollbar_ = scrollbar;
	isToggleVisScrollbarHandleOnly_ = isToggleVisScrollbarHandleOnly;
	elementWidth_ = elementWidth;
	saveName_ = saveName;

	// The maximum line count grows by one when another holder is chained after this one, and
	// reordering by hold is allowed only when IsEnableToPush is true.
	setupCore
	(
		texMngr		,
		holderBodyInfo.elemPrefab		,

		scrollDirection		,
		pivot				,
		blankElementAlign	,

		holderBodyInfo.defaultScale	,
		0f							,
		holderBodyInfo.defaultLC	,
		holderBodyInfo.maxLC + ( (holderChainNext!=null) ? 1 : 0 ) ,
		holderBodyInfo.minLC	,


		IsEnableToPush ?	HoldingModeType.DragAndOrder	:	HoldingModeType.Drag		,	
		SlidableDirectionType.BothUpDown,


		null	,
		null	,

		onTapped,

		ptrInChkr		,
		holderChainNext
	);
}
	}
}
