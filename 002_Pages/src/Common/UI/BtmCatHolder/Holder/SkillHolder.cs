/*
 * Horizontal scroll list of skills built from ElemSmpl rows, wired to the root, scrollbar and
 * pointer checker assigned in the inspector.
 */
using System;
using UnityEngine;
using Common.CatalogHolder;
using Sub.UI.FastScrollHolder;

namespace Common.UI.BtmCatHolder.Holder
{
	/// <summary>
	/// 特殊技の一覧: one simple row a skill, side by side.
	/// </summary>
	[AddComponentMenu("Common/UI/BtmCatHolder/Holder/SkillHolder")]
	public sealed class SkillHolder : ScrollHolderSmpl
	{
		[SerializeField] ElemSmpl elemPrefab_ = null;
		[SerializeField] ScrollHoldersRoot root_ = null;
		[SerializeField] ScrollbarBase skillScrollbar_ = null;
		[SerializeField] global::UI.UIGraphicPointerInsideChecker ptrInChkr_ = null;

		public void setup(TexClusterForImage.ManagerRoot texMngr, Action<Common.CatalogHolder.ElemInfo> onTapped)
		{
			// Scrolls horizontally with a centre pivot and BottomXBottomY blank alignment;
			// onTapped receives the tapped element's info.
			setup(texMngr, new HolderBodyInfo<Common.CatalogHolder.ElemInfo, ElemSmpl>(elemPrefab_, 1f, 1, 0, 999), onTapped, null,
				root_, skillScrollbar_, true, ptrInChkr_, null, "BtmCatSkill",
				HolderBase.ScrollDirectionType.Horizontal, HolderBase.PivotType.Center, HolderBase.BlanckElementAlignType.BottomXBottomY);
		}
	}
}
