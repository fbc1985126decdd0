/// <summary>
/// Accessor over the stage_mission table, also reachable as a shared Singleton instance.
/// </summary>
public class Stage_MissionTableAccessor : MsgPackTable.Stage_MissionTableAccessorBase
{
	public static Stage_MissionTableAccessor Instance { get { return Singleton<Stage_MissionTableAccessor>.Instance; } }
	public Stage_MissionTableAccessor()
		: base("stage_mission", false)
	{
	}
}
