using MsgPackTable;

public class Chara_SkillsTableAccessor : Chara_SkillsTableAccessorBase
{
	/// <summary>
	/// Loads the "chara_skills" table, not from Resources.
	/// </summary>
	public Chara_SkillsTableAccessor()
		: base("chara_skills", false)
	{
	}
}
