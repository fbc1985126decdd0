/// <summary>
/// Exterminate scopes from Self (0) through Legion, Group, Parts and Crues to All (5).
/// </summary>
public enum UnitActionExterminateType
{
	Self,
	Legion,
	Group,
	Parts,
	Crues,
	All
}
