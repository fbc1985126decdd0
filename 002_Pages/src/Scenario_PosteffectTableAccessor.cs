
/// <summary>
/// Binds the generated table reader to the "scenario_posteffect" table.
/// </summary>
public class Scenario_PosteffectTableAccessor : global::MsgPackTable.Scenario_PosteffectTableAccessorBase
{
	public Scenario_PosteffectTableAccessor()
		: base("scenario_posteffect", false)
	{ }
}
