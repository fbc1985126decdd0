/*
 * Binds the base accessor to "battleDefines"; Instance returns
 * Singleton<BattledefinesTableAccessor>.Instance.
 */
using UnityEngine;
using MsgPackTable;

public class BattledefinesTableAccessor : BattledefinesTableAccessorBase
{
	public static BattledefinesTableAccessor Instance { get { return Singleton<BattledefinesTableAccessor>.Instance; } }
	public BattledefinesTableAccessor()
		: base("battleDefines", false)
	{
	}
}
