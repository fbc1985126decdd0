/*
 * Binds the "map" table to its base accessor, adding no members.
 */
using UnityEngine;

public class MapTableAccessor : MsgPackTable.MapTableAccessorBase
{
	public MapTableAccessor() : base( "map", false )
	{
	}
}
