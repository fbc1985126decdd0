using System;
using System.Linq;
using Common.PageLayout.BaseHolders;
using UnityEngine;

namespace Pages.Frame.GachaTop.SubPages.Menu.Holder
{
	/// <summary>
	/// ガチャメニューのホルダー: rows in the order pushed; a tap on a begun banner selects it.
	/// </summary>
	[AddComponentMenu("Pages/Frame/GachaTop/SubPages/Menu/Holder/ScrollHolder")]
	public sealed class ScrollHolder : ScrollHolderSingle<ElemInfoBase>
	{
		[SerializeField]
		private Elem elementPrefab_ = null;

		private ElemInfoBannerBase selInfo_;

		public GachaManager GachaMngr { get; private set; }

		/// <summary>The selected banner: the last tapped, else the one pushed as selected.</summary>
		public ElemInfoBannerBase SelInfo
		{
			get { return selInfo_ ?? Elements.OfType<ElemInfoBannerBase>().FirstOrDefault(i => i.isSelected); }
		}

		/// <summary>onTapped gets the banner and whether the selection changed with it.</summary>
		public void setup(TexClusterForImage.ManagerRoot texManager, Action<ElemInfoBannerBase, bool> onTapped, GachaManager gachaMngr)
		{
			GachaMngr = gachaMngr;
			setupCore(
				texManager,
				elementPrefab_,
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
				(ElemInfoBase info) => {
					var banner = info as ElemInfoBannerBase;
					if (banner == null || !banner.IsBegun) { return; }
					var prev = SelInfo;
					var changed = banner != prev;
					if (changed) {
						if (prev != null) { prev.isSelected = false; }
						banner.isSelected = true;
						selInfo_ = banner;
					}
					onTapped(banner, changed);
				},
				null,
				null);
		}

		public void push(ElemInfoBase info)
		{
			pushBack(info);
		}
	}
}
