/*
 * Binds the "home_scenario" table to its base accessor, adding no members.
 */
using UnityEngine;

public class Home_ScenarioTableAccessor : MsgPackTable.Home_ScenarioTableAccessorBase
{
	public Home_ScenarioTableAccessor() : base( "home_scenario", false )
	{
	}
}
