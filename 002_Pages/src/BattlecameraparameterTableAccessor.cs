/*
 * Binds the base accessor to "battleCameraParameter"; Instance reads
 * Singleton<BattlecameraparameterTableAccessor>.Instance instead of constructing one.
 */
using UnityEngine;
using MsgPackTable;

public class BattlecameraparameterTableAccessor : BattlecameraparameterTableAccessorBase
{
	public static BattlecameraparameterTableAccessor Instance { get { return Singleton<BattlecameraparameterTableAccessor>.Instance; } }
	public BattlecameraparameterTableAccessor()
		: base("battleCameraParameter", false)
	{
	}
}
