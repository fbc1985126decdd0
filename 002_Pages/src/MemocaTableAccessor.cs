/*
 * Binds the "memoca" table to its base accessor and exposes a shared Singleton instance.
 */
using UnityEngine;

public class MemocaTableAccessor : MsgPackTable.MemocaTableAccessorBase
{
	public static MemocaTableAccessor Instance { get { return Singleton<MemocaTableAccessor>.Instance; } }
	//--------------------------------------
	public MemocaTableAccessor() : base( "memoca", false )
	{
	}
}
