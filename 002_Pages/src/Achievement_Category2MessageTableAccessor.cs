using MsgPackTable;

public class Achievement_Category2MessageTableAccessor : Achievement_Category2MessageTableAccessorBase
{
	/// <summary>
	/// Loads the "achievement_category2message" table, not from Resources.
	/// </summary>
	public Achievement_Category2MessageTableAccessor()
		: base("achievement_category2message", false)
	{
	}
}
