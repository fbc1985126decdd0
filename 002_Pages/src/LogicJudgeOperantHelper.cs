/// <summary>
/// Compares a value with a border by a judge's operator.
/// </summary>
public static class LogicJudgeOperantHelper
{
	/// <summary>Above: value &gt;= border (以上), Under: value &lt;= border (以下), LessThan: value &lt; border (未満).</summary>
	public static bool compareByOperant(LogicJudgeOperant operant, float value, float border)
	{
		switch (operant) {
		case LogicJudgeOperant.Above:
			return value >= border;
		case LogicJudgeOperant.Under:
			return value <= border;
		case LogicJudgeOperant.LessThan:
			return value < border;
		}
		return false;
	}
}
