
/// <summary>
/// Opens the "skillPassive" table and shares one instance through Singleton.
/// </summary>
public class SkillpassiveTableAccessor : MsgPackTable.SkillpassiveTableAccessorBase
{
	public static SkillpassiveTableAccessor Instance { get { return Singleton<SkillpassiveTableAccessor>.Instance; } }
	public SkillpassiveTableAccessor()
		: base("skillPassive", false)
	{
	}
}
