/*
 * Handles a tap on a listed entry by finding its element, playing a click sound and opening that
 * element's detail window.
 */
namespace Common.ItemWin
{
	[UnityEngine.AddComponentMenu("Common/ItemWin/ScrollHolder")]
	public class ScrollHolder : Common.CatalogHolder.ScrollHolder_Old
	{
		/// <param name="info">アイテム情報</param>
		public void onTapped(Common.CatalogHolder.ElemInfo info)
		{
			for(var elemData = elemDatasFirst_; elemData != null; elemData = elemData.NextElem)
			{
				// Entries are matched by reference, not by value.
				if (ReferenceEquals(elemData.Info, info))
				{
					Sound.Player.playSE("button_positive");
					showElemDetailWin(elemData);
					break;
				}
			}
		}
	}
}
