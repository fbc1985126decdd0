using MsgPackTable;

public class Daily_MissionTableAccessor : Daily_MissionTableAccessorBase
{
	/// <summary>
	/// Loads the "daily_mission" table, not from Resources.
	/// </summary>
	public Daily_MissionTableAccessor()
		: base("daily_mission", false)
	{
	}
}
