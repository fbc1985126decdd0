/*
 * Draws the selection markers on an inheritance list element. It picks one of four selector
 * objects from three things: the scroll holder's show mode (Normal, or any other mode treated as
 * detail), whether the element is selected, and whether it was selected as base or material. reset
 * and refreshShowMode redraw every time. The per-frame update redraws only when the selected flag
 * has changed since the last redraw.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Pages.Frame.Laboratory.SubPages.Inheritance
{
	[AddComponentMenu("Pages/Frame/Laboratory/SubPages/Inheritance/ElemAttachment")]
	public class ElemAttachment : Common.CatalogHolder.ElemAttachment
	{
		[SerializeField]
		private GameObject normalBaseSelector_;

		[SerializeField]
		private GameObject normalMaterialSelector_;
		
		[SerializeField]
		private GameObject detailBaseSelector_;

		[SerializeField]
		private GameObject detailMaterialSelector_;

		/// <summary>
		/// Selected state at the last redraw; update compares against it to skip frames where
		/// nothing changed.
		/// </summary>
		private bool lastSelected_ = false;

		public override void reset( Common.CatalogHolder.Elem parent ,  Common.CatalogHolder.ElemInfo info)
		{
			base.reset( parent , info );
			this.refreshShowModeCore( true );
		}
		public override void update(float dt, Common.CatalogHolder.ScrollHolder_Old.ShowMode showMode)
		{
			base.update( dt , showMode );
			// Not forced, so a change of show mode alone is applied only through refreshShowMode.
			this.refreshShowModeCore( false );
		}


		public override void refreshShowMode(Common.CatalogHolder.ScrollHolder_Old.ShowMode showMode)
		{
			base.refreshShowMode( showMode );
			this.refreshShowModeCore( true );
		}

		private void refreshShowModeCore( bool force )
		{
			// Precondition: the parent's holder is a ScrollHolder_Old and info_ is an Inheritance
			// ElemInfo, because both results of the as casts are used directly.
			var sh = this.parent_.Parent as Common.CatalogHolder.ScrollHolder_Old;
			var eInfo = this.info_ as ElemInfo;
			var crtSM = sh.CurShowMode;
			
			// The cache is updated on forced calls too, so the next update compares against the
			// state just drawn.
			if( !force && this.lastSelected_ == eInfo.IsSelected ) return;
			this.lastSelected_ = eInfo.IsSelected;

			// Normal mode hides both detail markers and shows at most one normal marker. A
			// selected element with any select mode other than Base gets the material marker.
			if( crtSM == Common.CatalogHolder.ScrollHolder_Old.ShowMode.Normal )
			{
				this.detailBaseSelector_.gameObject.SetActive( false );
				this.detailMaterialSelector_.gameObject.SetActive( false );

				if( eInfo.IsSelected )
				{
					if( eInfo.SelectMode == Main.SelectMode.Base )
					{
						this.normalBaseSelector_.SetActive( true );
						this.normalMaterialSelector_.SetActive( false );
					}
					else
					{
						this.normalBaseSelector_.SetActive( false );
						this.normalMaterialSelector_.SetActive( true );
					}
				}
				else
				{
					this.normalBaseSelector_.SetActive( false );
					this.normalMaterialSelector_.SetActive( false );
				}
			}
			else
			{
				this.normalBaseSelector_.gameObject.SetActive( false );
				this.normalMaterialSelector_.gameObject.SetActive( false );

				// In detail mode the base marker is moved to the last sibling, which draws it
				// above the element's other children, before the code picks which detail marker to
				// show.
				this.detailBaseSelector_.transform.SetAsLastSibling();
				if( eInfo.IsSelected )
				{
					if( eInfo.SelectMode == Main.SelectMode.Base )
					{
						this.detailBaseSelector_.SetActive( true );
						this.detailMaterialSelector_.SetActive( false );
					}
					else
					{
						this.detailBaseSelector_.SetActive( false );
						this.detailMaterialSelector_.SetActive( true );
					}
				}
				else
				{
					this.detailBaseSelector_.SetActive( false );
					this.detailMaterialSelector_.SetActive( false );
				}
			}
		}

	}
}
