using MsgPackTable;

public class Gradeup_ItemTableAccessor : Gradeup_ItemTableAccessorBase
{
	/// <summary>
	/// Loads the "gradeup_item" table, not from Resources.
	/// </summary>
	public Gradeup_ItemTableAccessor()
		: base("gradeup_item", false)
	{
	}
}
