/// <summary>
/// Section accessor bound to story_quest_section, also reachable as a shared Singleton instance.
/// </summary>
public class Story_Quest_SectionTableAccessor : Quest_SectionTableAccessor
{
	public static Story_Quest_SectionTableAccessor Instance { get { return Singleton<Story_Quest_SectionTableAccessor>.Instance; } }
	public Story_Quest_SectionTableAccessor()
		: base("story_quest_section")
	{}
}
