/*
 * Binds the base table accessor to the "battle_buff_object" table.
 */
using UnityEngine;
using MsgPackTable;

public class Battle_Buff_ObjectTableAccessor : Battle_Buff_ObjectTableAccessorBase
{
	public Battle_Buff_ObjectTableAccessor()
		: base("battle_buff_object", false)
	{
	}
}
