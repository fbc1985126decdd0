/*
 * Binds the "item_ticket" table to its base accessor, adding no members.
 */
using UnityEngine;
public class Item_TicketTableAccessor : MsgPackTable.Item_TicketTableAccessorBase
{
	public Item_TicketTableAccessor() : base( "item_ticket", false )
	{
	}
}
