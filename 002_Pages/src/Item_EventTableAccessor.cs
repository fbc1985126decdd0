/*
 * Binds the "item_event" table to its base accessor, adding no members.
 */
using UnityEngine;

public class Item_EventTableAccessor : MsgPackTable.Item_EventTableAccessorBase
{
	public Item_EventTableAccessor() : base( "item_event", false )
	{
	}
}
