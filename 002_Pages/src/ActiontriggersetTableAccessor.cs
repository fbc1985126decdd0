/*
 * Binds the base table accessor to the "actiontriggerset" table, passing false as the second base
 * argument.
 */
using MsgPackTable;

public class ActiontriggersetTableAccessor : ActiontriggersetTableAccessorBase
{
	public ActiontriggersetTableAccessor()
		: base("actiontriggerset", false)
	{
	}
}
