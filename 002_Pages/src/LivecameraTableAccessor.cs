/*
 * Binds the "liveCamera" table to its base accessor, adding no members.
 */
using UnityEngine;
public class LivecameraTableAccessor : MsgPackTable.LivecameraTableAccessorBase
{
	public LivecameraTableAccessor() : base( "liveCamera", false )
	{
	}
}
