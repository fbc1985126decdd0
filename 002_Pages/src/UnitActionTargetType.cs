/// <summary>
/// Unit action target kinds Both, Look and Move, with Lock as an alias of Look (1).
/// </summary>
public enum UnitActionTargetType
{
	Both,
	Look,
	Move,
	Lock = Look
}
