using MsgPackTable;

public class Performance_AssessmentTableAccessor : Performance_AssessmentTableAccessorBase
{
	/// <summary>
	/// Loads the "performance_assessment" table, not from Resources.
	/// </summary>
	public Performance_AssessmentTableAccessor()
		: base("performance_assessment", false)
	{
	}
}
