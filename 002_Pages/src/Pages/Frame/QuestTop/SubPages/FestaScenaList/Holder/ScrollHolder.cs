/*
 * Sets up a vertical festival episode list whose taps go to onTapped, and can redraw its rows in
 * place.
 */
namespace Pages.Frame.QuestTop.SubPages.FestaScenaList.Holder
{
	using System;
	using Common.PageLayout.BaseHolders;
	using UnityEngine;

	/// <summary>祭のエピソード一覧のホルダー, in the episodes' order.</summary>
	[AddComponentMenu("Pages/Frame/QuestTop/SubPages/FestaScenaList/Holder/ScrollHolder")]
	public sealed class ScrollHolder : ScrollHolderSingle<ElemInfo>
	{
		[SerializeField]
		private Elem elementPrefab_ = null;

		public void setup(TexClusterForImage.ManagerRoot texManager, Action<ElemInfo> onTapped)
		{
			this.setupCore(
				texManager,
				this.elementPrefab_,
				Sub.UI.FastScrollHolder.HolderBase.ScrollDirectionType.Vertical,
				Sub.UI.FastScrollHolder.HolderBase.PivotType.Top,
				Sub.UI.FastScrollHolder.HolderBase.BlanckElementAlignType.BottomXBottomY,
				1.0f,
				-1.0f,
				1,
				0.0f,
				999,
				Sub.UI.PlaceableScrollHolder.HoldingModeType.Select,
				Sub.UI.PlaceableScrollHolder.SlidableDirectionType.BothUpDown,
				null,
				null,
				onTapped,
				null,
				null);
		}

		/// <summary>Redraws the shown elements after an episode's state changed.</summary>
		public void refreshShown()
		{
			// Only rows on active objects are found, because GetComponentsInChildren skips
			// inactive ones by default. Each row redraws from its current info, and refresh
			// returns early for a row with no info.
			foreach (var e in GetComponentsInChildren<Elem>()) { e.refresh(); }
		}
	}
}
