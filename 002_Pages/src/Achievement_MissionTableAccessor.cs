using MsgPackTable;

public class Achievement_MissionTableAccessor : Achievement_MissionTableAccessorBase
{
	/// <summary>
	/// Loads the "achievement_mission" table, not from Resources.
	/// </summary>
	public Achievement_MissionTableAccessor()
		: base("achievement_mission", false)
	{
	}
}
