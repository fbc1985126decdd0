/*
 * Binds the base table accessor to the "battleNavigatorSituation" table.
 */
using UnityEngine;
using MsgPackTable;

public class BattlenavigatorsituationTableAccessor : BattlenavigatorsituationTableAccessorBase
{
	public BattlenavigatorsituationTableAccessor()
		: base("battleNavigatorSituation", false)
	{
	}
}
