/*
 * Binds the "march_defines" table to its base accessor, adding no members.
 */
using UnityEngine;
public class March_DefinesTableAccessor : MsgPackTable.March_DefinesTableAccessorBase
{
	public March_DefinesTableAccessor() : base( "march_defines", false )
	{
	}
}
