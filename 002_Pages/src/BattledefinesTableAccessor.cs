using UnityEngine;
using MsgPackTable;

public class BattledefinesTableAccessor : BattledefinesTableAccessorBase
{
	/// <summary>
	/// Loads the "battleDefines" table, passing false to the base class.
	/// </summary>
	public BattledefinesTableAccessor()
		: base("battleDefines", false)
	{
	}
}
