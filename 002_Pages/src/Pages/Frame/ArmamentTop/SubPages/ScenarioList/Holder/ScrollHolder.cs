/*
 * A vertical scroll list of scenario rows that keeps them ordered by sortPriority as they are
 * inserted. Call setup first with the texture manager and tap callback. After that, add rows only
 * through push, since pushFront and pushBack throw.
 */
using UI;
using UnityEngine;
using Common.PageLayout.BaseHolders;
using Sub.UI.FastScrollHolder;
using System;
using Sub.UI.PlaceableScrollHolder;

namespace Pages.Frame.ArmamentTop.SubPages.ScenarioList.Holder
{
	[AddComponentMenu("Pages/Frame/ArmamentTop/SubPages/ScenarioList/Holder/ScrollHolder")]
	public class ScrollHolder : ScrollHolderSingle<ElemInfo>
	{
		[SerializeField]
		private Elem elementPrefab_ = null;

		public void setup(
			TexClusterForImage.ManagerRoot texManager,
			Action<ElemInfo> onTapped )
		{
			setupCore(
				texManager,
				elementPrefab_,
				HolderBase.ScrollDirectionType.Vertical,
				HolderBase.PivotType.Top,
				HolderBase.BlanckElementAlignType.BottomXBottomY,
				1.0f, -1.0f, 1, 0, 999,
				HoldingModeType.Select, SlidableDirectionType.BothUpDown,
				null, null, onTapped, null );
		}
		public void push( ElemInfo info )
		{
			// Inserts before the first row whose sortPriority exceeds the new one by at least 1.
			// For example, with priorities 1 and 3, a new 2 goes after 1. Equal priorities go
			// after the rows already present.
			for( var p = this.elemDatasFirst_; p != null; p = p.NextElem ) {
				if( 0 < this.sort( info, p.Info ) ) {
					pushAfterCore( p.PrevElem, info );
					return;
				}
			}
			// Calls the base pushBack, bypassing the throwing override below.
			base.pushBack( info );
		}
		public override void pushFront( ElemInfo info ) { throw new InvalidOperationException(); }
		public override void pushBack( ElemInfo info ) { throw new InvalidOperationException(); }
		
		// ElemHeight定義用 ---------------------------------------.
		public override float ElemHeight
		{
			get
			{
				// Row height is read from the prefab's rect, so every row has the same height.
				return this.elementPrefab_.rectTransform.rect.height;
			}
		}

		/// <summary>
		/// FloorToInt treats a difference under 1 as zero. For example, 2.5 against 2.0 counts as
		/// equal and does not cause an insert before.
		/// </summary>
		private int sort( ElemInfo a, ElemInfo b ) { return Mathf.FloorToInt( b.sortPriority - a.sortPriority ); }
	}
}
