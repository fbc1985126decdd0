/*
 * Binds the base table accessor to the "bingo_card" table.
 */
using UnityEngine;
using MsgPackTable;

public class Bingo_CardTableAccessor : Bingo_CardTableAccessorBase
{
	public Bingo_CardTableAccessor()
		: base("bingo_card", false)
	{
	}
}
