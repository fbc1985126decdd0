/*
 * Shows one drop item: the icon handler is set up on first use with the shared texture manager,
 * then loaded with the catalog ID and amount, and the optional mask follows IsMask.
 */
using UnityEngine;

namespace BattleUI.DropItem
{
	/// <summary>
	/// ドロップアイテム一つ：アイコンと個数（宝箱は中身を伏せる）
	/// </summary>
	public class Elem : MonoBehaviourEx
	{
		[SerializeField]
		Common.CatalogIcon.AutoHandler icon_ = null;

		[SerializeField]
		GameObject mask_ = null;

		public void set( TexClusterForImage.ManagerRoot texMngr, Holder.ElemInfo info )
		{
			if ( !icon_.IsInitialized ) {
				icon_.setup( texMngr );
			}
			icon_.load( info.catId, info.amount );
			if ( mask_ != null ) {
				mask_.SetActive( info.IsMask );
			}
		}

		public void release()
		{
			icon_.release();
		}
	}
}
