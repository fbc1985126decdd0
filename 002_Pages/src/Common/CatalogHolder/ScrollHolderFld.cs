/*
 * Catalog holder over ElemInfoFld and ElemFld elements with a fixed element width of 138. It takes
 * only a tap callback and keeps the base hold handling.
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
	/// Holder of ScrollHolderFld.
	/// </summary>
	[AddComponentMenu("Common/CatalogHolder/ScrollHolderFld")]
	public class ScrollHolderFld : ScrollHolderBase<ElemInfoFld, ElemFld>
	{
		public void setup
	(
		TexClusterForImage.ManagerRoot	texMngr			,
		HolderBodyInfo<ElemInfoFld, ElemFld>	holderBodyInfo
,
		Action<ElemInfoFld>		onTapped			,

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
		// 138 becomes the stored width that DefaultElementWidth returns.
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
			138f					,
			saveName			,
			scrollDirection		,
			pivot				,
			blankElementAlign
		);
	}
	}
}
