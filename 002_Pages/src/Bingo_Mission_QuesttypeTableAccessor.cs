/*
 * Binds the base table accessor to the "bingo_mission_questtype" table.
 */
using UnityEngine;
using MsgPackTable;

public class Bingo_Mission_QuesttypeTableAccessor : Bingo_Mission_QuesttypeTableAccessorBase
{
	public Bingo_Mission_QuesttypeTableAccessor()
		: base("bingo_mission_questtype", false)
	{
	}
}
