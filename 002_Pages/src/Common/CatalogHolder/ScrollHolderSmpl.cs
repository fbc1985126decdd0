/*
 * Simple-style catalog holder over ElemSmpl elements with a fixed element width of 132. Besides
 * the tap callback, it takes a hold callback that fires on a completed hold in place of the base
 * hold handling.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Sub.UI;
using InputSystem;
using UI;
using Sub.UI.FastScrollHolder;

namespace Common.CatalogHolder
{
	/// <summary>
	/// Holder of ScrollHolderSmpl.
	/// </summary>
	[AddComponentMenu("Common/CatalogHolder/ScrollHolderSmpl")]
	public class ScrollHolderSmpl : ScrollHolderBase<ElemInfo, ElemSmpl>
	{
		Action<ElemInfo>	onHolded_;

	public void setup
	(
		TexClusterForImage.ManagerRoot	texMngr			,
		HolderBodyInfo<ElemInfo, ElemSmpl>	holderBodyInfo
,
		Action<ElemInfo>		onTapped			,
		Action<ElemInfo>		onHolded	,

		ScrollHoldersRoot							parent	,
		ScrollbarBase								scrollbar,
		bool										isToggleVisScrollbarHandleOnly,

		UIGraphicPointerInsideChecker		ptrInChkr	,
		HolderBase							holderChainNext		,
		string								saveName			,
		ScrollDirectionType					scrollDirection		,
		PivotType							pivot				,
		BlanckElementAlignType				blankElementAlign
	)
	{
		// onHolding invokes this without a null check, so setup needs a callback whenever a hold
		// can reach an element.
		onHolded_ = onHolded;

		setupCore
		(
			texMngr			,
			holderBodyInfo	,
			onTapped		,

			parent	,
			scrollbar,
			isToggleVisScrollbarHandleOnly,

			ptrInChkr		,
			holderChainNext		,
			132f					,
			saveName			,
			scrollDirection		,
			pivot				,
			blankElementAlign
		);
	}

	protected override void onHolding(InputSystem.FingerInput.DraggedParam param, InnerElemData elemData)
	{
		// The first completed hold over an element halts scrolling and runs the callback. If new
		// marks are shown and setOld reports a change, the element refreshes to drop its mark.
		// Other holds go to the base.
		if (elemData!=null && param.isCompHoldFirst)
		{
			haltControl();
			onHolded_(elemData.Info);
			if (ShowNewMark && UserStatus.Instance.newMarkData.setOld(elemData.Info.CatId))
			{
				var elem = (ElemSmpl)elemData.GameObject;
				elem?.refreshParam();
			}
		}
		else
		{
			base.onHolding(param, elemData);
		}

	}
	}
}
