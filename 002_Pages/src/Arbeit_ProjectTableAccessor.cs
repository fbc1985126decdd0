using MsgPackTable;

public class Arbeit_ProjectTableAccessor : Arbeit_ProjectTableAccessorBase
{
	/// <summary>
	/// Loads the "arbeit_project" table, not from Resources.
	/// </summary>
	public Arbeit_ProjectTableAccessor()
		: base("arbeit_project", false)
	{
	}
}
