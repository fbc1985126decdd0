using MsgPackTable;

public class Actress_ScenarioTableAccessor : Actress_ScenarioTableAccessorBase
{
	public static Actress_ScenarioTableAccessor Instance { get { return Singleton<Actress_ScenarioTableAccessor>.Instance; } }
	/// <summary>
	/// Loads the "actress_scenario" table, not from Resources.
	/// </summary>
	public Actress_ScenarioTableAccessor()
		: base("actress_scenario", false)
	{
	}
}
