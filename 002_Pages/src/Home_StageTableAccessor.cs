/*
 * Binds the "home_stage" table to its base accessor, adding no members.
 */
using UnityEngine;

public class Home_StageTableAccessor : MsgPackTable.Home_StageTableAccessorBase
{
	public Home_StageTableAccessor() : base( "home_stage", false )
	{
	}
}
