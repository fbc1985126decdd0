/*
 * Binds the base table accessor to the "battleNavigatorVoice001" table.
 */
using UnityEngine;
using MsgPackTable;

public class Battlenavigatorvoice001TableAccessor : Battlenavigatorvoice001TableAccessorBase
{
	public Battlenavigatorvoice001TableAccessor()
		: base("battleNavigatorVoice001", false)
	{
	}
}
