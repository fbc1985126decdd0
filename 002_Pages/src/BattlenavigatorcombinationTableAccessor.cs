/*
 * Binds the base table accessor to the "battleNavigatorCombination" table.
 */
using UnityEngine;
using MsgPackTable;

public class BattlenavigatorcombinationTableAccessor : BattlenavigatorcombinationTableAccessorBase
{
	public BattlenavigatorcombinationTableAccessor()
		: base("battleNavigatorCombination", false)
	{
	}
}
