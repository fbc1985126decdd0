
public class SkillpassiveTableAccessor : MsgPackTable.SkillpassiveTableAccessorBase
{
	/// <summary>
	/// Binds the fixed table name "skillPassive".
	/// </summary>
	public SkillpassiveTableAccessor()
		: base("skillPassive", false)
	{
	}
}
