/*
 * Binds the "list_capacity" table to its base accessor, adding no members.
 */
using UnityEngine;

public class List_CapacityTableAccessor : MsgPackTable.List_CapacityTableAccessorBase
{
	public List_CapacityTableAccessor() : base( "list_capacity", false )
	{
	}
}
