using MsgPackTable;

public class Analyze_Switch_TimeTableAccessor : Analyze_Switch_TimeTableAccessorBase
{
	public static Analyze_Switch_TimeTableAccessor Instance { get { return Singleton<Analyze_Switch_TimeTableAccessor>.Instance; } }
	/// <summary>
	/// Loads the "analyze_switch_time" table, not from Resources.
	/// </summary>
	public Analyze_Switch_TimeTableAccessor()
		: base("analyze_switch_time", false)
	{
	}
}
