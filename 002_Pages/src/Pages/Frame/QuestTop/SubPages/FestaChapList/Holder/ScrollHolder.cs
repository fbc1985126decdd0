/*
 * Vertical chapter-list scroller that keeps its elements ordered by category, then by sort
 * priority. push is the only way in, since pushFront and pushBack throw. getCatSortIdx ranks each
 * section header just before its items: story 0/1, single 2/3, frontier 5/6, multi 10/11.
 */
using System;
using UnityEngine;


namespace Pages {
namespace Frame {
namespace QuestTop.SubPages.FestaChapList.Holder {
[AddComponentMenu( "Pages/Frame/QuestTop/SubPages/FestaChapList/Holder/ScrollHolder" )]
public class ScrollHolder
	:
	Common.PageLayout.BaseHolders.ScrollHolderSingle<ElemInfo>
{
	[UnityEngine.SerializeField]
	private Elem		elementPrefab_		= null;



	public void setup(
			TexClusterForImage.ManagerRoot	texManager,
			Action<ElemInfo>				onTapped
	){
		setupCore(
				texManager,
				elementPrefab_,

				ScrollDirectionType.Vertical,
				PivotType.Top,
				BlanckElementAlignType.BottomXBottomY,
				1.0f,	// scaleX
				-1.0f,	// scaleY

				1,
				0,
				999.0f,

				Sub.UI.PlaceableScrollHolder.HoldingModeType.Select,
				Sub.UI.PlaceableScrollHolder.SlidableDirectionType.BothUpDown,

				null,
				null,
				onTapped
		);
	}


	public void push( ElemInfo info ) {
		for( var e = elemDatasFirst_; e != null; e = e.NextElem ){
			int a = getCatSortIdx( info );
			int b = getCatSortIdx( e.Info );
			// Inserts before the first element that ranks strictly later, so equal keys keep push
			// order; e.g. two items with index 3 and priority 1.0 stay in the order they were
			// pushed.
			if( a < b || a == b && info.sortPriority < e.Info.sortPriority ){
				pushAfterCore( e.PrevElem, info );
				return;
			}
		}		
		// Calls the base pushBack directly because this class's override throws; it is reached on
		// an empty list or when nothing ranks later.
		base.pushBack( info );
	}

	public override void pushFront( ElemInfo info )
	{
		throw new InvalidOperationException();
	}

	public override void pushBack( ElemInfo info )
	{
		throw new InvalidOperationException();
	}


	private int getCatSortIdx( ElemInfo info )
	{
		if( info.headerType == ElemInfo.HeaderType.Story )
			return 0;
		if( info.headerType == ElemInfo.HeaderType.Single )
			return 2;
		if( info.headerType == ElemInfo.HeaderType.Frontier )
			return 5;
		if( info.headerType == ElemInfo.HeaderType.Multi )
			return 10;

		if( info.isMulti )
			return 11;
		if( info.isFrontire )
			return 6;
		if( info.isStory )
			return 1;
		// Items that are not multi, frontier or story share index 3, right after the single
		// header.
		return 3;
	}


}

}
}
}
