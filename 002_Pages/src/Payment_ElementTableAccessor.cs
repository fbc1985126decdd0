using MsgPackTable;

public class Payment_ElementTableAccessor : Payment_ElementTableAccessorBase
{
	/// <summary>
	/// Loads the "payment_element" table, not from Resources.
	/// </summary>
	public Payment_ElementTableAccessor()
		: base("payment_element", false)
	{
	}
}
