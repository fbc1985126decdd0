/// <summary>
/// Unit action part kinds Part, Crue and Self, valued 0 to 2.
/// </summary>
public enum UnitActionPartType
{
	Part,
	Crue,
	Self
}
