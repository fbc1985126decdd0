/*
 * Binds the base table accessor to the "battleDivisionSetting" table.
 */
using UnityEngine;
using MsgPackTable;

public class BattledivisionsettingTableAccessor : BattledivisionsettingTableAccessorBase
{
	public BattledivisionsettingTableAccessor()
		: base("battleDivisionSetting", false)
	{
	}
}
