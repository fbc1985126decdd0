using MsgPackTable;

public class EnemyparameterTableAccessor : EnemyparameterTableAccessorBase
{
	/// <summary>
	/// Loads the "enemyparameter" table, not from Resources.
	/// </summary>
	public EnemyparameterTableAccessor()
		: base("enemyparameter", false)
	{
	}
}
