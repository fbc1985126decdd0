
/// <summary>
/// Binds the generated table reader to the "scenario_image" table.
/// </summary>
public class Scenario_ImageTableAccessor : global::MsgPackTable.Scenario_ImageTableAccessorBase
{
	public Scenario_ImageTableAccessor()
		: base("scenario_image", false)
	{
	}
}
