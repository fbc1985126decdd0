/// <summary>
/// Logic judge target kinds: None (0), followed by four unit categories.
/// </summary>
public enum LogicJudgeTargetType
{
	None,
	PlayerUnit,
	LocalPlayer,
	Enemy,
	Defense
}
