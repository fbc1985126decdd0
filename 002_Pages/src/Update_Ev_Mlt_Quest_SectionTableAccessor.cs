/// <summary>
/// Section accessor bound to the update_ev_mlt_quest_section table alone.
/// </summary>
public class Update_Ev_Mlt_Quest_SectionTableAccessor : Quest_SectionTableAccessor
{
	public Update_Ev_Mlt_Quest_SectionTableAccessor()
		: base("update_ev_mlt_quest_section")
	{}
}
