/*
 * A single row of the squad unit list. It picks one of two ElemParam layouts from the parent
 * list's mode: min_ in Edit mode and max_ otherwise. It fills the chosen layout from the row's
 * ElemInfo. In Edit mode it also resizes the row to that layout's size. The row width reported to
 * the list comes from the chosen layout. In Select mode, rows that cannot be tapped are held
 * fixed.
 */
using Common;
using Common.PageLayout;
using Sub.UI;
using Sub.UI.FastScrollHolder;
using Sub.UI.PlaceableScrollHolder;
using PlaceableScrollHolder = Sub.UI.PlaceableScrollHolder;
using TexClusterForImage;
using UI;
using UI.NumericText;
using UnityEngine;
using static Pages.Frame.QuestTop.SubPages.FrontierMap.Windows.SquadWin.UnitHolder.ScrollHolder;

namespace Pages.Frame.QuestTop.SubPages.FrontierMap.Windows.SquadWin.UnitHolder {
	public sealed class Elem : global::Common.PageLayout.BaseHolders.Elem<ElemInfo> {
		[SerializeField] private RectTransform rect_ = null;
		[SerializeField] private GameObject unitRoot_ = null;
		[SerializeField] private GameObject emptyRoot_ = null;
		[SerializeField] private ElemParam min_ = null;
		[SerializeField] private ElemParam max_ = null;

		private ScrollHolder parent_;
		private ElemParam param_;

		private static int healAnimHandle_g = 0;

		private ScrollHolder GetParent {
			// The cast parent is cached on first access.
			get { return parent_ ?? (parent_ = (ScrollHolder) Parent); }
		}
		protected override HoldingModeType HoldingMode {
			get {
				if (Mode.Select == GetParent.GetMode)
				{
					if (elemInfo_ != null && elemInfo_.enableTap)
					{
						return base.HoldingMode;
					}
					else
					{
						// In Select mode, rows whose tap is disabled report NoChange. All other
						// rows keep the base holding behaviour.
						return PlaceableScrollHolder.HoldingModeType.NoChange;
					}
				}
				else
				{
					return base.HoldingMode;
				}
			}
		}

		public override void reset(HolderBaseT<ElemInfo> parent, ElemInfo elemInfo)
		{
			// refreshUI sets param_, which calcWidth reads, so it runs before the base reset.
			refreshUI(parent, elemInfo);
			base.reset(parent, elemInfo);
		}
		public override void firstInitialize(PlaceableScrollHolder.SlidableDirectionType slidableDirection, TexClusterForImage.ManagerRoot texClusterManager)
		{
			base.firstInitialize(slidableDirection, texClusterManager);
			min_.setup(texClusterManager);
			max_.setup(texClusterManager);
		}
		public void refreshUI(HolderBaseT<ElemInfo> parent, ElemInfo elemInfo)
		{
			ScrollHolder p = (ScrollHolder) parent;
			bool isEditMode = p.GetMode == Mode.Edit;
			// Only the layout for the current mode is active.
			min_.gameObject.SetActive(isEditMode);
			max_.gameObject.SetActive(!isEditMode);
			param_ = isEditMode ? min_ : max_;
			param_.refresh(elemInfo, isEditMode);

			if(isEditMode)
			{
				rect_.sizeDelta = param_.getSize();
			}
		}
		public void playEffect()
		{
			// Both layouts are asked to play the effect. Each one only plays it for a living unit
			// it holds.
			min_.playEffect();
			max_.playEffect();
		}
		protected override float calcWidth()
		{
			return param_.getSize().x;
		}
	}
}
