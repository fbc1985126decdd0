
/// <summary>
/// Binds the generated table reader to the "skillPassiveMarch" table.
/// </summary>
public class SkillpassivemarchTableAccessor : MsgPackTable.SkillpassivemarchTableAccessorBase
{
	public SkillpassivemarchTableAccessor()
		: base("skillPassiveMarch", false)
	{
	}
}
