using MsgPackTable;

public class Dictio_DataTableAccessor : Dictio_DataTableAccessorBase
{
	/// <summary>
	/// Loads the "dictio_data" table, not from Resources.
	/// </summary>
	public Dictio_DataTableAccessor()
		: base("dictio_data", false)
	{
	}
}
