/// <summary>
/// Unit action refer kinds, from Lock (0) through DiffR (5).
/// </summary>
public enum UnitActionReferType
{
	Lock,
	Self,
	Diff,
	Form,
	Ship,
	DiffR
}
