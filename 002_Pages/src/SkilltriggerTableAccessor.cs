
/// <summary>
/// Binds the generated table reader to the "skillTrigger" table.
/// </summary>
public class SkilltriggerTableAccessor : MsgPackTable.SkilltriggerTableAccessorBase
{
	public SkilltriggerTableAccessor()
		: base("skillTrigger", false)
	{
	}
}
