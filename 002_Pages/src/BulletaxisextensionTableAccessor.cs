/*
 * Binds the base table accessor to the "bulletAxisExtension" table.
 */
using UnityEngine;
using MsgPackTable;

public class BulletaxisextensionTableAccessor : BulletaxisextensionTableAccessorBase
{
	public BulletaxisextensionTableAccessor()
		: base("bulletAxisExtension", false)
	{
	}
}
