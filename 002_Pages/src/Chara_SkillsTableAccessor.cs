using MsgPackTable;

public class Chara_SkillsTableAccessor : Chara_SkillsTableAccessorBase
{
	public static Chara_SkillsTableAccessor Instance { get { return Singleton<Chara_SkillsTableAccessor>.Instance; } }
	/// <summary>
	/// Loads the "chara_skills" table, not from Resources.
	/// </summary>
	public Chara_SkillsTableAccessor()
		: base("chara_skills", false)
	{
	}
}
