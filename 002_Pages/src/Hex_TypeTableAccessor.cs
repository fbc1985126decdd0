/*
 * Binds the "hex_type" table to its base accessor, adding no members.
 */
using UnityEngine;

public class Hex_TypeTableAccessor : MsgPackTable.Hex_TypeTableAccessorBase
{
	public Hex_TypeTableAccessor() : base( "hex_type", false )
	{
	}
}
