/// <summary>
/// Invincible effect setting with Undef (0) separate from Disable and Enable.
/// </summary>
public enum UnitActionInvincibleEffectType
{
	Undef,
	Disable,
	Enable
}
