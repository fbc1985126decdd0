/// <summary>
/// Level accessor bound to the update_quest_level table alone.
/// </summary>
public class Update_Quest_LevelTableAccessor : Quest_LevelTableAccessor
{
	public Update_Quest_LevelTableAccessor()
		: base("update_quest_level")
	{}
}
