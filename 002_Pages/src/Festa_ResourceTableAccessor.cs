using MsgPackTable;

public class Festa_ResourceTableAccessor : Festa_ResourceTableAccessorBase
{
	/// <summary>
	/// Loads the "festa_resource" table, not from Resources.
	/// </summary>
	public Festa_ResourceTableAccessor()
		: base("festa_resource", false)
	{
	}
}
