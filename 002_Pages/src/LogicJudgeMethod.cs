/// <summary>
/// Two logic judge methods: Value (0) and Persent (1).
/// </summary>
public enum LogicJudgeMethod
{
	Value,
	Persent
}
