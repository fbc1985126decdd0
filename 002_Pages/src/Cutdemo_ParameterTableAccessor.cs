using MsgPackTable;

public class Cutdemo_ParameterTableAccessor : Cutdemo_ParameterTableAccessorBase
{
	/// <summary>
	/// Loads the "cutdemo_parameter" table, not from Resources.
	/// </summary>
	public Cutdemo_ParameterTableAccessor()
		: base("cutdemo_parameter", false)
	{
	}
}
