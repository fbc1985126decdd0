using MsgPackTable;

public class Equipment_SkillsTableAccessor : Equipment_SkillsTableAccessorBase
{
	public static Equipment_SkillsTableAccessor Instance { get { return Singleton<Equipment_SkillsTableAccessor>.Instance; } }
	/// <summary>
	/// Loads the "equipment_skills" table, not from Resources.
	/// </summary>
	public Equipment_SkillsTableAccessor()
		: base("equipment_skills", false)
	{
	}
}
