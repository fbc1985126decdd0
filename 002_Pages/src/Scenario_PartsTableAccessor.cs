
/// <summary>
/// Binds the generated table reader to the "scenario_parts" table.
/// </summary>
public class Scenario_PartsTableAccessor : global::MsgPackTable.Scenario_PartsTableAccessorBase
{
	public Scenario_PartsTableAccessor()
		: base("scenario_parts", false)
	{ }
}
