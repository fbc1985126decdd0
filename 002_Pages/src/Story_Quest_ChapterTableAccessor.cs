/// <summary>
/// Chapter accessor bound to the story_quest_chapter table through Quest_ChapterTableAccessor.
/// </summary>
public class Story_Quest_ChapterTableAccessor : Quest_ChapterTableAccessor
{
	public Story_Quest_ChapterTableAccessor()
		: base("story_quest_chapter")
	{}
}
