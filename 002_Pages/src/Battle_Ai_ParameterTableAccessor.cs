/*
 * Binds the base table accessor to the "battle_AI_Parameter" table.
 */
using UnityEngine;
using MsgPackTable;

public class Battle_Ai_ParameterTableAccessor : Battle_Ai_ParameterTableAccessorBase
{
	public Battle_Ai_ParameterTableAccessor()
		: base("battle_AI_Parameter", false)
	{
	}
}
