/// <summary>
/// Axis selections from Undef (0) to Z (6), with None as an alias of Undef.
/// </summary>
public enum UnitActionAxisType
{
	Undef,
	XYZ,
	XY,
	XZ,
	X,
	Y,
	Z,
	None = Undef
}
