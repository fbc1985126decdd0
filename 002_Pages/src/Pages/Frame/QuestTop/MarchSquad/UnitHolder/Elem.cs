/*
 * Scroll-list cell that passes its `ElemInfo` to an `ElemParam` view for drawing and per-frame
 * updates. Its width comes from the view's serialized size. A cell whose info is not tappable
 * reports `NoChange` as its holding mode, so it cannot be slid even in edit mode.
 */
namespace Pages.Frame.QuestTop.MarchSquad.UnitHolder
{
	using TexClusterForImage;
	using Btl;
	using UI;
	using Sub.UI;
	using UnityEngine;
	using Pages.Frame.QuestTop.SubPages.FrontierMap.March;
	using Common.PageLayout.BaseHolders;
	using FastScrollHolder = Sub.UI.FastScrollHolder;
	using PlaceableScrollHolder = Sub.UI.PlaceableScrollHolder;
	
	public sealed class Elem
		: Elem<ElemInfo>
	{
		[SerializeField]
		private RectTransform rect_;
		
		[SerializeField]
		private ElemParam param_;

		public override void reset(FastScrollHolder.HolderBaseT<ElemInfo> parent, ElemInfo elemInfo)
		{
			// The view is refreshed with the new info before the base reset runs.
			refreshUI(parent, elemInfo);
			
			base.reset(parent, elemInfo);
		}
		
		public override void firstInitialize(PlaceableScrollHolder.SlidableDirectionType slidableDirection, ManagerRoot texClusterManager)
		{
			base.firstInitialize(slidableDirection, texClusterManager);
			
			this.param_.setup(texClusterManager);
		}

		public void refreshUI(FastScrollHolder.HolderBaseT<ElemInfo> parent, ElemInfo elemInfo)
		{
			// The parent must be a `ScrollHolder`, because the view reads its target weak
			// attribute.
			ScrollHolder p = (ScrollHolder) parent;
			this.param_.refresh(elemInfo, p);
		}

		public override void update(float deltaT)
		{
			base.update(deltaT);
			this.param_.update(deltaT);
		}

		// 外部から回復モーションを発火する.
		public void playEffect()
		{
			this.param_.playEffect();
		}

		public void setSelectableUI(bool active)
		{
			this.param_.setSelectableUI(active);
		}

		protected override float calcWidth()
		{
			return this.param_.getSize().x;
		}
		
		protected override PlaceableScrollHolder.HoldingModeType HoldingMode
		{
			get
			{
				// Without info, or when tapping is disabled, the base holding mode is ignored.
				if (this.elemInfo_ != null && this.elemInfo_.enableTap)
					return base.HoldingMode;
				else
					return PlaceableScrollHolder.HoldingModeType.NoChange;
			}
		}
	}
}
