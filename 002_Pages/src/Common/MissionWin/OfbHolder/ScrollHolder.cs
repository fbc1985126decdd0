/*
 * Shows mission rows in a vertical scroll list, keeps them ordered by sortPriority as they are
 * added, and forwards row taps to the handlers given in setup. Call setup before pushing rows;
 * OnDestroy drops both handlers, so taps after that do nothing.
 */
using UnityEngine;

namespace Common.MissionWin.OfbHolder
{
	[AddComponentMenu("Common/MissionWin/OfbHolder/ScrollHolder")]
	public class ScrollHolder : PageLayout.BaseHolders.ScrollHolderSingle< ElemInfo>
	{
		[SerializeField] Elem elementPrefab_;
		[SerializeField] RectTransform root_;
		[SerializeField] global::UI.UITextEx nothing_;

		System.Action< ElemInfo> onTappedRecieve_;
		System.Action< ElemInfo> onTappedForceEndMission_;

		public void setup( TexClusterForImage.ManagerRoot texManager, System.Action< ElemInfo> onTappedRecieve, System.Action< ElemInfo> onTappedForceEndMission = null)
		{
			// The receive handler goes to the base list as its tap callback and is also stored for
			// onTappedRecieve.
			this.setupCore( texManager, this.elementPrefab_, Sub.UI.FastScrollHolder.HolderBase.ScrollDirectionType.Vertical, Sub.UI.FastScrollHolder.HolderBase.PivotType.Top, Sub.UI.FastScrollHolder.HolderBase.BlanckElementAlignType.BottomXBottomY, 1.0f, -1.0f, 1, 0.0f, 999.0f, Sub.UI.PlaceableScrollHolder.HoldingModeType.Select, Sub.UI.PlaceableScrollHolder.SlidableDirectionType.BothUpDown, null, null, onTappedRecieve);
			this.onTappedRecieve_ = onTappedRecieve;
			this.onTappedForceEndMission_ = onTappedForceEndMission;
		}

		public override void pushBack( ElemInfo info)
		{
			// Inserts the new row just before the first row whose priority is equal or higher;
			// e.g. priorities 1, 3, 5 plus a new 3 give 1, new 3, 3, 5. With no such row the new
			// row is appended.
			for( Sub.UI.FastScrollHolder.HolderBaseT<ElemInfo>.InnerElemData d = this.elemDatasFirst_; d != null; d = d.NextElem )
			{
				if ( d.Info.sortPriority >= info.sortPriority) {
					this.pushAfterCore( d.PrevElem, info);
					return;
				}
			}
			base.pushBack( info);
		}

		public void onTappedRecieve( ElemInfo elemInfo)
		{
			if( this.onTappedRecieve_ != null) {
				this.onTappedRecieve_( elemInfo);
			}
		}

		public void onTappedForceEndMission( ElemInfo elemInfo)
		{
			if( this.onTappedForceEndMission_ != null) {
				this.onTappedForceEndMission_( elemInfo);
			}
		}

		public void setNothingView( bool f)
		{
			this.nothing_.gameObject.SetActive( f);
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			this.onTappedRecieve_ = null;
			this.onTappedForceEndMission_ = null;
		}
	}
}
