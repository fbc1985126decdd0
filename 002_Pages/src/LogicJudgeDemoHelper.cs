/// <summary>
/// Reads a demo state from an action's numeric parameter (its ordinal).
/// </summary>
public static class LogicJudgeDemoHelper
{
	public static LogicJudgeDemo parse(float value)
	{
		return (LogicJudgeDemo)(int)value;
	}
}
