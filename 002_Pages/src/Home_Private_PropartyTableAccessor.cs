/*
 * Binds the "home_private_proparty" table to its base accessor, adding no members.
 */
using UnityEngine;
public class Home_Private_PropartyTableAccessor : MsgPackTable.Home_Private_PropartyTableAccessorBase
{
	public Home_Private_PropartyTableAccessor() : base( "home_private_proparty", false )
	{
	}
}
