/*
 * Binds the base table accessor to the "bingo_mission_category" table.
 */
using UnityEngine;
using MsgPackTable;

public class Bingo_Mission_CategoryTableAccessor : Bingo_Mission_CategoryTableAccessorBase
{
	public Bingo_Mission_CategoryTableAccessor()
		: base("bingo_mission_category", false)
	{
	}
}
