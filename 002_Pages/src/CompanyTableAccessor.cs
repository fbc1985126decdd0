using MsgPackTable;

public class CompanyTableAccessor : CompanyTableAccessorBase
{
	/// <summary>
	/// Loads the "company" table, not from Resources.
	/// </summary>
	public CompanyTableAccessor()
		: base("company", false)
	{
	}
}
