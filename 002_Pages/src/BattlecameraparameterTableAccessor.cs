using UnityEngine;
using MsgPackTable;

public class BattlecameraparameterTableAccessor : BattlecameraparameterTableAccessorBase
{
	/// <summary>
	/// Loads the "battleCameraParameter" table, passing false to the base class.
	/// </summary>
	public BattlecameraparameterTableAccessor()
		: base("battleCameraParameter", false)
	{
	}
}
