using MsgPackTable;

public class Festa_ScenarioTableAccessor : Festa_ScenarioTableAccessorBase
{
	/// <summary>
	/// Loads the "festa_scenario" table, not from Resources.
	/// </summary>
	public Festa_ScenarioTableAccessor()
		: base("festa_scenario", false)
	{
	}
}
