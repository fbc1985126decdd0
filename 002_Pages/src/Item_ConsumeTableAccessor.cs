/*
 * Binds the "item_consume" table to its base accessor, adding no members.
 */
using UnityEngine;
public class Item_ConsumeTableAccessor : MsgPackTable.Item_ConsumeTableAccessorBase
{
	public Item_ConsumeTableAccessor() : base( "item_consume", false )
	{
	}
}
