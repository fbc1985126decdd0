
/// <summary>
/// Binds the generated table reader to the "skillActiveExtension" table.
/// </summary>
public class SkillactiveextensionTableAccessor : MsgPackTable.SkillactiveextensionTableAccessorBase
{
	public SkillactiveextensionTableAccessor()
		: base("skillActiveExtension", false)
	{
	}
}
