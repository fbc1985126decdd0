/// <summary>
/// How the linked parts of an enemy take damage.
/// </summary>
public static class EnemyLinkTypeHelepr
{
	/// <summary>The whole group is hit as one target (one hit log for the group).</summary>
	public static bool isSingleDamage(EnemyLinkType type)
	{
		return type == EnemyLinkType.LinkSingleDamage;
	}

	/// <summary>Later members of a group hit by one bullet take less damage.</summary>
	public static bool hasLinkDamageRatio(EnemyLinkType type)
	{
		return type == EnemyLinkType.LinkDecreaseDamage;
	}

	/// <summary>A linked part uses its own battle parameters, unless it uses the root's.</summary>
	public static bool isGetBattleParamFromChild(EnemyLinkType type)
	{
		return type != EnemyLinkType.None && type != EnemyLinkType.LinkUseRootBattleParam;
	}
}
