/*
 * Binds the "item_promo_ticket" table to its base accessor, adding no members.
 */
using UnityEngine;

public class Item_Promo_TicketTableAccessor : MsgPackTable.Item_Promo_TicketTableAccessorBase
{
	public Item_Promo_TicketTableAccessor() : base( "item_promo_ticket", false )
	{
	}
}
