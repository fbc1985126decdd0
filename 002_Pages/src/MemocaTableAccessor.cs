using UnityEngine;

/// <summary>
/// Accessor for the "memoca" master table; all lookups come from the base class.
/// </summary>
public class MemocaTableAccessor : MsgPackTable.MemocaTableAccessorBase
{
	//--------------------------------------
	public MemocaTableAccessor() : base( "memoca", false )
	{
	}
}
