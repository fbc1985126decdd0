using MsgPackTable;

public class DefinesTableAccessor : DefinesTableAccessorBase
{
	/// <summary>
	/// Loads the "defines" table, not from Resources.
	/// </summary>
	public DefinesTableAccessor()
		: base("defines", false)
	{
	}
}
