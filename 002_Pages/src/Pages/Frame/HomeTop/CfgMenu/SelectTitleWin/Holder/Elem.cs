/*
 * Defines the row, its data and the scroll list for the title picker. ElemInfo turns each owned
 * title into row data, holding an image name and catalog info for sorting and filtering. Elem
 * binds a row and opens the title detail on long tap. ScrollHolder configures the vertical list
 * and forwards selection and preview requests to its Body. Callers add entries through push, since
 * the public pushFront and pushBack overrides throw.
 */
using System;
using UnityEngine;
using P = Pages.Frame.HomeTop.CfgMenu.SelectTitleWin.Holder;

namespace Pages.Frame.HomeTop.CfgMenu.SelectTitleWin.Holder
{
	[AddComponentMenu("Pages/Frame/HomeTop/CfgMenu/SelectTitleWin/Holder/Elem")]
	public sealed class Elem : Common.PageLayout.BaseHolders.Elem<ElemInfo> {
		
		[SerializeField]
		private GameObject newMark_ = null;

		[SerializeField]
		private Common.DetailWin.LongTapDetail detail_ = null;
		
		public override void reset(Sub.UI.FastScrollHolder.HolderBaseT<ElemInfo> parent, ElemInfo elemInfo)
		{
			base.reset(parent, elemInfo);

			// isNew is set false in the ElemInfo constructor, so this mark stays hidden.
			newMark_.SetActive(elemInfo.isNew);
			detail_.setup(() => {
				// Scroll control is halted before the detail window opens. Deciding in that window
				// selects this row and previews its title through the parent, which is cast to
				// ScrollHolder.
				parent.haltControl();
				elemInfo_.showDetail((uint _) => {
					((ScrollHolder)parent).selectInfo(elemInfo);
					((ScrollHolder)parent).changeTitleIcon(elemInfo.id);
				});
			});
		}
	}

	public sealed class ElemInfo : Common.PageLayout.BaseHolders.ElemInfo {
		public readonly uint id;
		public readonly bool isNew;
		public readonly double sortPriority;
		public readonly Common.CatalogHolder.ElemInfo catalogElemInfo;

		private string spriteName_;

		public ElemInfo(UserData.Title ttl)
		{
			var tbl = Singleton<Title_BaseTableAccessor>.Instance;

			// Catalog info is built from the title id, and sortPriority copies its priority for
			// sorting.
			catalogElemInfo = new Common.CatalogHolder.ElemInfo(ttl.id, -1, -1);
			id = ttl.id;
			isNew = false;
			sortPriority = catalogElemInfo.sortPriority;
			spriteName_ = tbl.getImage(ttl.id);
		}

		public override string SpriteName { get { return spriteName_; } }
		public override string SpriteABName { get { return spriteName_; } }

		/// <summary>
		/// Title rows always report CatId 0.
		/// </summary>
		public override uint CatId { get { return 0; } }

		public void showDetail(Action<uint> onDecide) {
			var tbl = Singleton<Title_BaseTableAccessor>.Instance;

			Common.DetailWin.Title.Body.create(
				FramePageController.WindowRoot,
				id,
				onDecide
			);
		}
	}

	[AddComponentMenu("Pages/Frame/HomeTop/CfgMenu/SelectTitleWin/Holder/ScrollHolder")]
	public class ScrollHolder : Common.PageLayout.BaseHolders.ScrollHolderSingle<ElemInfo> {
		// エレメントのプレファブ
		[SerializeField]
		private Elem elementPrefab_ = null;

		[SerializeField]
        private Body body_ = null;

		public void setup(
			TexClusterForImage.ManagerRoot texManager,
			Action<ElemInfo> onTapped
		) {
			setupCore(
				texManager,
				elementPrefab_,
				Sub.UI.FastScrollHolder.HolderBase.ScrollDirectionType.Vertical,
				Sub.UI.FastScrollHolder.HolderBase.PivotType.Top,
				Sub.UI.FastScrollHolder.HolderBase.BlanckElementAlignType.BottomXBottomY,
				1.0f,
				-1.0f,
				1,
				0,
				999f,
				Sub.UI.PlaceableScrollHolder.HoldingModeType.Select,
				Sub.UI.PlaceableScrollHolder.SlidableDirectionType.BothUpDown,
				null, null,
				onTapped,
				null, null
			);
		}

		public void push(ElemInfo info) {
        	base.pushBack(info);
		}

		public void push(
			ElemInfo pushInfo,
			bool asc, Func<Common.CatalogHolder.ElemInfo, Common.CatalogHolder.ElemInfo, bool, int> sort
		) {
            // Inserts pushInfo just ahead of the first entry it compares greater than, by calling
            // pushAfterCore on that entry's predecessor. With rows A, B, C where sort(new, A) ≤ 0
            // and sort(new, B) > 0, the new row lands between A and B. If no entry qualifies, the
            // row is appended.
            for (var e = elemDatasFirst_; e != null; e = e.NextElem) {
            	int n = sort(pushInfo.catalogElemInfo, e.Info.catalogElemInfo, asc);
            	if(n > 0) {
            		// pushInfo > e.Info
            		pushAfterCore(e.PrevElem, pushInfo);
            		return;
            	}
            }
            // どこまで行っても当てはまらなかった
            push(pushInfo);
        }

        /// <summary>
        /// Both overrides throw InvalidOperationException, so external callers must use push.
        /// </summary>
        public override void pushFront(ElemInfo info)
        { throw new InvalidOperationException(); }
        public override void pushBack(ElemInfo info)
        { throw new InvalidOperationException(); }
        
        /// <summary>
        /// Forwards to the serialized Body so row taps and long-tap decisions update the same
        /// selection state.
        /// </summary>
        public void selectInfo(ElemInfo info) {
        	body_.selectInfo(info);
        }

		public void changeTitleIcon(uint id) {
			body_.changeTitleIcon(id);
		}
	}
}
