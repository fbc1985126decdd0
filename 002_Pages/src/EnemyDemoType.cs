/// <summary>
/// Enemy demo selection with None last, at 3, so default(EnemyDemoType) is Appear.
/// </summary>
public enum EnemyDemoType
{
	Appear,
	Defeat,
	Both,
	None
}
