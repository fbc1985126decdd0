/// <summary>
/// Level accessor bound to the update_ev_sgl_quest_level table alone.
/// </summary>
public class Update_Ev_Sgl_Quest_LevelTableAccessor : Quest_LevelTableAccessor
{
	public Update_Ev_Sgl_Quest_LevelTableAccessor()
		: base("update_ev_sgl_quest_level")
	{}
}
