/// <summary>
/// Story variant; reads the story_quest_section file.
/// </summary>
public class Story_Quest_SectionTableAccessor : Quest_SectionTableAccessor
{
	public Story_Quest_SectionTableAccessor()
		: base("story_quest_section")
	{}
}
