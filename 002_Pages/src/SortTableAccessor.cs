
/// <summary>
/// Binds the generated table reader to the table named "sort".
/// </summary>
public class SortTableAccessor : global::MsgPackTable.SortTableAccessorBase
{
	public SortTableAccessor()
		:base("sort", false)
	{
	}
}
