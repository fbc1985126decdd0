/*
 * Opens the base accessor on whatever table name the caller passes in.
 */
using UnityEngine;
using MsgPackTable;

public class Bingo_Card_MissionTableAccessor : Bingo_Card_MissionTableAccessorBase
{
	public Bingo_Card_MissionTableAccessor(string name)
		: base(name, false)
	{
	}
}
