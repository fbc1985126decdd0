/*
 * Binds the "inbox_reason" table to its base accessor, adding no members.
 */
using UnityEngine;
public class Inbox_ReasonTableAccessor : MsgPackTable.Inbox_ReasonTableAccessorBase
{
	public Inbox_ReasonTableAccessor() : base( "inbox_reason", false )
	{
	}
}
