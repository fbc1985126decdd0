/*
 * Binds the "item_exchange_resource" table to its base accessor, adding no members.
 */
using UnityEngine;
public class Item_Exchange_ResourceTableAccessor : MsgPackTable.Item_Exchange_ResourceTableAccessorBase
{
	public Item_Exchange_ResourceTableAccessor() : base( "item_exchange_resource", false )
	{
	}
}
