using MsgPackTable;

public class Equipment_SkillsTableAccessor : Equipment_SkillsTableAccessorBase
{
	/// <summary>
	/// Loads the "equipment_skills" table, not from Resources.
	/// </summary>
	public Equipment_SkillsTableAccessor()
		: base("equipment_skills", false)
	{
	}
}
