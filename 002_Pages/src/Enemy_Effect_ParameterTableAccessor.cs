using MsgPackTable;

public class Enemy_Effect_ParameterTableAccessor : Enemy_Effect_ParameterTableAccessorBase
{
	/// <summary>
	/// Loads the "enemy_effect_parameter" table, not from Resources.
	/// </summary>
	public Enemy_Effect_ParameterTableAccessor()
		: base("enemy_effect_parameter", false)
	{
	}
}
