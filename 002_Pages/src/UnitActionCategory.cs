/// <summary>
/// Short-backed unit action categories; Max, valued 4, equals the number of members before it.
/// </summary>
public enum UnitActionCategory : short
{
	Spawn,
	Leave,
	Main,
	Path,
	Max
}
