
/// <summary>
/// Binds the generated table reader to the "skillSpDeriveTrigger" table.
/// </summary>
public class SkillspderivetriggerTableAccessor : MsgPackTable.SkillspderivetriggerTableAccessorBase
{
	public SkillspderivetriggerTableAccessor()
		: base("skillSpDeriveTrigger", false)
	{
	}
}
