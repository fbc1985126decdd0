/// <summary>
/// Section accessor bound to the update_quest_section table alone.
/// </summary>
public class Update_Quest_SectionTableAccessor : Quest_SectionTableAccessor
{
	public Update_Quest_SectionTableAccessor()
		: base("update_quest_section")
	{}
}
