/// <summary>
/// Accessor over the story_quest_part table, with a shared instance available through Singleton.
/// </summary>
public class Story_Quest_PartTableAccessor : MsgPackTable.Story_Quest_PartTableAccessorBase
{
	public static Story_Quest_PartTableAccessor Instance { get { return Singleton<Story_Quest_PartTableAccessor>.Instance; } }
	public Story_Quest_PartTableAccessor()
		: base("story_quest_part", false)
	{
	}
}
