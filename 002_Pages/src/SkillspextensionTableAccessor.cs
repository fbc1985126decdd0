
/// <summary>
/// Binds the generated table reader to the "skillSpExtension" table.
/// </summary>
public class SkillspextensionTableAccessor : MsgPackTable.SkillspextensionTableAccessorBase
{
	public SkillspextensionTableAccessor()
		: base("skillSpExtension", false)
	{
	}
}
