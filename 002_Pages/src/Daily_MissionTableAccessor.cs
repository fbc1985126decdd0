using MsgPackTable;

public class Daily_MissionTableAccessor : Daily_MissionTableAccessorBase
{
	public static Daily_MissionTableAccessor Instance { get { return Singleton<Daily_MissionTableAccessor>.Instance; } }
	/// <summary>
	/// Loads the "daily_mission" table, not from Resources.
	/// </summary>
	public Daily_MissionTableAccessor()
		: base("daily_mission", false)
	{
	}
}
