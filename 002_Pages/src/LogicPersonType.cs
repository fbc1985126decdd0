/// <summary>
/// Two logic person kinds: Alice (0) and Enemy (1).
/// </summary>
public enum LogicPersonType
{
	Alice,
	Enemy
}
