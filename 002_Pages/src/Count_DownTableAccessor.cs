using MsgPackTable;

public class Count_DownTableAccessor : Count_DownTableAccessorBase
{
	/// <summary>
	/// Loads the "count_down" table, not from Resources.
	/// </summary>
	public Count_DownTableAccessor()
		: base("count_down", false)
	{
	}
}
