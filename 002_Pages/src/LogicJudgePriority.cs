/// <summary>
/// Logic judge combination priority: And (0) or Or (1).
/// </summary>
public enum LogicJudgePriority
{
	And,
	Or
}
