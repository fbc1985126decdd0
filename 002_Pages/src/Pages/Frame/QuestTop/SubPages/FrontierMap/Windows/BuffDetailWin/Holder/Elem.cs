/*
 * List row for the buff detail window. reset lets the base holder bind the row to its ElemInfo and
 * then shows that entry's name, and firstInitialize adds nothing to the base setup.
 */
using UnityEngine;
using UnityEngine.UI;

using Sub.UI.PlaceableScrollHolder;
using Sub.UI.FastScrollHolder;
using Common.CatalogIcon;
using UI;

namespace Pages.Frame.QuestTop.SubPages.FrontierMap.Windows.BuffDetailWin.Holder
{
	[AddComponentMenu("Pages/Frame/QuestTop/SubPages/FrontierMap/Windows/HexDetail/Holder/Elem")]
	public sealed class Elem : global::Common.PageLayout.BaseHolders.Elem<ElemInfo>
	{
		#region serialize field

		[SerializeField]
		UITextEx text_;

		#endregion

		public override void reset(
			HolderBaseT<ElemInfo> parent,
			ElemInfo elemInfo)
		{
			base.reset(
				parent,
				elemInfo);

			text_.text = elemInfo.name;
		}

		public override void firstInitialize(
			SlidableDirectionType slidableDirection,
			TexClusterForImage.ManagerRoot texManager)
		{
			base.firstInitialize(
				slidableDirection,
				texManager);
		}
	}
}
