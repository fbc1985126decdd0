using MsgPackTable;

public class FestaTableAccessor : FestaTableAccessorBase
{
	/// <summary>
	/// Loads the "festa" table, not from Resources.
	/// </summary>
	public FestaTableAccessor()
		: base("festa", false)
	{
	}
}
