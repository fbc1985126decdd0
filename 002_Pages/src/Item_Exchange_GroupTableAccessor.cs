/*
 * Binds the "item_exchange_group" table to its base accessor, adding no members.
 */
using UnityEngine;
public class Item_Exchange_GroupTableAccessor : MsgPackTable.Item_Exchange_GroupTableAccessorBase
{
	public Item_Exchange_GroupTableAccessor() : base( "item_exchange_group", false )
	{
	}
}
