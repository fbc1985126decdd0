/*
 * Binds the "march_map" table to its base accessor, adding no members.
 */
using UnityEngine;
public class March_MapTableAccessor : MsgPackTable.March_MapTableAccessorBase
{
	public March_MapTableAccessor() : base( "march_map", false )
	{
	}
}
