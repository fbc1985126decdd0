/*
 * Binds the "maintenance" table to its base accessor, adding no members.
 */
using UnityEngine;
public class MaintenanceTableAccessor : MsgPackTable.MaintenanceTableAccessorBase
{
	public MaintenanceTableAccessor() : base( "maintenance", false )
	{
	}
}
