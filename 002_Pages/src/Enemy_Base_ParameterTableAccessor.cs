using MsgPackTable;

public class Enemy_Base_ParameterTableAccessor : Enemy_Base_ParameterTableAccessorBase
{
	/// <summary>
	/// Loads the "enemy_base_parameter" table, not from Resources.
	/// </summary>
	public Enemy_Base_ParameterTableAccessor()
		: base("enemy_base_parameter", false)
	{
	}
}
