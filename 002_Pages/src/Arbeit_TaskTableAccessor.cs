using MsgPackTable;

public class Arbeit_TaskTableAccessor : Arbeit_TaskTableAccessorBase
{
	/// <summary>
	/// Loads the "arbeit_task" table, not from Resources.
	/// </summary>
	public Arbeit_TaskTableAccessor()
		: base("arbeit_task", false)
	{
	}
}
