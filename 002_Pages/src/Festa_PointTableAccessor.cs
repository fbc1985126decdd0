using MsgPackTable;

public class Festa_PointTableAccessor : Festa_PointTableAccessorBase
{
	/// <summary>
	/// Loads the "festa_point" table, not from Resources.
	/// </summary>
	public Festa_PointTableAccessor()
		: base("festa_point", false)
	{
	}
}
