/*
 * Binds the "item_expiration" table to its base accessor, adding no members.
 */
using UnityEngine;
public class Item_ExpirationTableAccessor : MsgPackTable.Item_ExpirationTableAccessorBase
{
	public Item_ExpirationTableAccessor() : base( "item_expiration", false )
	{
	}
}
