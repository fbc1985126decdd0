/*
 * Binds the "item_material" table to its base accessor, adding no members.
 */
using UnityEngine;

public class Item_MaterialTableAccessor : MsgPackTable.Item_MaterialTableAccessorBase
{
	public Item_MaterialTableAccessor() : base( "item_material", false )
	{
	}
}
