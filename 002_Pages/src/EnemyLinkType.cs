/// <summary>
/// Byte-backed enemy link modes: None (0), followed by four link variants.
/// </summary>
public enum EnemyLinkType : byte
{
	None,
	LinkUseRootBattleParam,
	Link,
	LinkSingleDamage,
	LinkDecreaseDamage
}
