/// <summary>
/// Level accessor bound to story_quest_level, also reachable as a shared Singleton instance.
/// </summary>
public class Story_Quest_LevelTableAccessor : Quest_LevelTableAccessor
{
	public static Story_Quest_LevelTableAccessor Instance { get { return Singleton<Story_Quest_LevelTableAccessor>.Instance; } }
	public Story_Quest_LevelTableAccessor()
		: base("story_quest_level")
	{}
}
