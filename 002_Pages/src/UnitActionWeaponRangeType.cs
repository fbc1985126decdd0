/// <summary>
/// Weapon range kinds Undef (0) and AltSpFinish (1).
/// </summary>
public enum UnitActionWeaponRangeType
{
	Undef,
	AltSpFinish
}
