/*
 * Row data for one buff element, holding the element and a copy of its name.
 */
using UnityEngine;

using Sub.UI.FastScrollHolder;
using WebApi.Decoder.Api.Frontier;
using Common.CatalogIcon;

namespace Pages.Frame.QuestTop.SubPages.FrontierMap.Windows.BuffDetailWin.Holder
{
	public sealed class ElemInfo : global::Common.PageLayout.BaseHolders.ElemInfo
	{
		public readonly BuffData.Elem buff;

		public readonly string name;

		public readonly float sortPriority;

		public ElemInfo(
			BuffData.Elem buff)
		{
			this.buff = buff;

			name = buff.Name;
		}

		public override uint CatId
		{
			get
			{
				// Rows refer to no catalog entry, so this ID is always 0.
				return 0;
			}
		}
	}
}
