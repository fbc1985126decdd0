/// <summary>
/// Which boss demos (appear / defeat) an enemy plays.
/// </summary>
public static class EnemyDemoTypeHelper
{
	public static bool hasAppear(EnemyDemoType type)
	{
		return type == EnemyDemoType.Appear || type == EnemyDemoType.Both;
	}

	public static bool hasDefeat(EnemyDemoType type)
	{
		return type == EnemyDemoType.Defeat || type == EnemyDemoType.Both;
	}

	public static bool hasAny(EnemyDemoType type)
	{
		return type != EnemyDemoType.None;
	}

	/// <summary>
	/// The wave table's warning column: empty for none, else a demo type's name; any other
	/// warning is shown as the enemy appears.
	/// </summary>
	public static EnemyDemoType fromWarning(string warning)
	{
		if (string.IsNullOrEmpty(warning)) {
			return EnemyDemoType.None;
		}
		EnemyDemoType type;
		if (EnumHelper<EnemyDemoType>.tryParse(warning, true, out type)) {
			return type;
		}
		return EnemyDemoType.Appear;
	}
}
