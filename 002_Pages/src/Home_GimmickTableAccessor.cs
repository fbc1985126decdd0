/*
 * Binds the "home_gimmick" table to its base accessor, adding no members.
 */
using UnityEngine;
public class Home_GimmickTableAccessor : MsgPackTable.Home_GimmickTableAccessorBase
{
	public Home_GimmickTableAccessor() : base( "home_gimmick", false )
	{
	}
}
