/// <summary>
/// Chapter accessor bound to the update_quest_chapter table alone.
/// </summary>
public class Update_Quest_ChapterTableAccessor : Quest_ChapterTableAccessor
{
	public Update_Quest_ChapterTableAccessor()
		: base("update_quest_chapter")
	{}
}
