/*
 * Binds the base table accessor to the "battle_lockon_interest" table.
 */
using UnityEngine;
using MsgPackTable;

public class Battle_Lockon_InterestTableAccessor : Battle_Lockon_InterestTableAccessorBase
{
	public Battle_Lockon_InterestTableAccessor()
		: base("battle_lockon_interest", false)
	{
	}
}
