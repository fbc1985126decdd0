/*
 * Binds the "item_shop" table to its base accessor, adding no members.
 */
using UnityEngine;
public class Item_ShopTableAccessor : MsgPackTable.Item_ShopTableAccessorBase
{
	public Item_ShopTableAccessor() : base( "item_shop", false )
	{
	}
}
