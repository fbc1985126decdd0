using MsgPackTable;

public class EnemyattributesetTableAccessor : EnemyattributesetTableAccessorBase
{
	/// <summary>
	/// Loads the "enemyattributeset" table, not from Resources.
	/// </summary>
	public EnemyattributesetTableAccessor()
		: base("enemyattributeset", false)
	{
	}
}
