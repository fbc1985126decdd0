/// <summary>
/// Accessor over the update_quest_part table, with a shared instance available through Singleton.
/// </summary>
public class Update_Quest_PartTableAccessor : MsgPackTable.Update_Quest_PartTableAccessorBase
{
	public static Update_Quest_PartTableAccessor Instance { get { return Singleton<Update_Quest_PartTableAccessor>.Instance; } }
	public Update_Quest_PartTableAccessor()
		: base("update_quest_part", false)
	{
	}
}
