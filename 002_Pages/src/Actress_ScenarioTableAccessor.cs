using MsgPackTable;

public class Actress_ScenarioTableAccessor : Actress_ScenarioTableAccessorBase
{
	/// <summary>
	/// Loads the "actress_scenario" table, not from Resources.
	/// </summary>
	public Actress_ScenarioTableAccessor()
		: base("actress_scenario", false)
	{
	}
}
