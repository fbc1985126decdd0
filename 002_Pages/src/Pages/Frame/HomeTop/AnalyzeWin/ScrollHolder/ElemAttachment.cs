/*
 * Updates one analysis list element's overlay to show either a numbered dealer badge or a plain
 * selection marker, with separate object sets for the parent holder's Normal mode and its other
 * show mode. reset and refreshShowMode force a redraw. update redraws only when the selection flag
 * or Num changed since the last pass; both are cached in lastSelected_ and num_.
 */
using Common.CatalogHolder;
using UnityEngine;
using UI;

namespace Pages.Frame.HomeTop.AnalyzeWin.ScrollHolder
{
	[AddComponentMenu("Pages/Frame/HomeTop/AnalyzeWin/ScrollHolder/ElemAttachment")]
	public sealed class ElemAttachment : Common.CatalogHolder.ElemAttachment
	{
		[SerializeField]
		private GameObject normalDealerFrame_;

		[SerializeField]
		private UIImageEx normalDealerNum_;

		[SerializeField]
		private GameObject normalSelector_;

		[SerializeField]
		private GameObject detailDealerFrame_;

		[SerializeField]
		private UIImageEx detailDealerNum_;

		[SerializeField]
		private GameObject detailSelector_;

		/// <summary>
		/// Indexed directly by ElemInfo.Num, so every Num other than -1 must be a valid index into
		/// this array.
		/// </summary>
		[SerializeField]
		private Sprite[] dealerSprite_;

		private bool lastSelected_;

		private int num_;

		public override void reset(Common.CatalogHolder.Elem parent, Common.CatalogHolder.ElemInfo info)
		{
			base.reset(parent, info);
			this.refreshShowModeCore(true);
		}

		public override void update(float dt, Common.CatalogHolder.ScrollHolder_Old.ShowMode showMode)
		{
			base.update(dt, showMode);
			this.refreshShowModeCore(false);
		}

		public override void refreshShowMode(Common.CatalogHolder.ScrollHolder_Old.ShowMode showMode)
		{
			base.refreshShowMode(showMode);
			this.refreshShowModeCore(true);
		}

		private void refreshShowModeCore(bool force)
		{
			// Assumes the element sits in the AnalyzeWin ScrollHolder and carries this namespace's
			// ElemInfo. Otherwise the as-casts yield null and the next lines throw.
			ScrollHolder scrollHolder = this.parent_.Parent as ScrollHolder;
			ElemInfo elemInfo = this.info_ as ElemInfo;
			Common.CatalogHolder.ScrollHolder_Old.ShowMode curShowMode = scrollHolder.CurShowMode;
			if (!force && this.lastSelected_ == elemInfo.isSelected && this.num_ == elemInfo.Num)
			{
				return;
			}
			this.lastSelected_ = elemInfo.isSelected;
			this.num_ = elemInfo.Num;
			if (curShowMode == Common.CatalogHolder.ScrollHolder_Old.ShowMode.Normal)
			{
				this.detailDealerFrame_.gameObject.SetActive(false);
				this.detailSelector_.gameObject.SetActive(false);
				if (this.info_.isSelected)
				{
					// A Num of -1 means selected without a number, which shows the plain selector
					// instead of the badge.
					if (elemInfo.Num != -1)
					{
						this.normalDealerFrame_.gameObject.SetActive(true);
						this.normalDealerNum_.sprite = this.dealerSprite_[elemInfo.Num];
						this.normalSelector_.SetActive(false);
						this.rectTransform.anchoredPosition = Vector2.zero;
					}
					else
					{
						this.normalDealerFrame_.gameObject.SetActive(false);
						this.normalSelector_.SetActive(true);
					}
				}
				else
				{
					this.normalDealerFrame_.gameObject.SetActive(false);
					this.normalSelector_.SetActive(false);
				}
			}
			else
			{
				this.normalDealerFrame_.gameObject.SetActive(false);
				this.normalSelector_.gameObject.SetActive(false);
				// Moving both detail overlays to the end of the sibling list makes Unity UI draw
				// them above the element's other children.
				this.detailSelector_.transform.SetAsLastSibling();
				this.detailDealerFrame_.transform.SetAsLastSibling();
				if (elemInfo.isSelected)
				{
					if (elemInfo.Num != -1)
					{
						this.detailDealerFrame_.gameObject.SetActive(true);
						this.detailDealerNum_.sprite = this.dealerSprite_[elemInfo.Num];
						this.detailSelector_.SetActive(false);
						// With a badge, the whole attachment is shifted down 6.5 units; the
						// plain-selector case resets it to zero.
						this.rectTransform.anchoredPosition = new Vector2(0f, -6.5f);
					}
					else
					{
						this.detailDealerFrame_.gameObject.SetActive(false);
						this.detailSelector_.SetActive(true);
						this.rectTransform.anchoredPosition = Vector2.zero;
					}
				}
				else
				{
					this.detailDealerFrame_.gameObject.SetActive(false);
					this.detailSelector_.SetActive(false);
				}
			}
		}
	}
}
