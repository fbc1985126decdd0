using MsgPackTable;

public class Evo_CompareTableAccessor : Evo_CompareTableAccessorBase
{
	/// <summary>
	/// Loads the "evo_compare" table, not from Resources.
	/// </summary>
	public Evo_CompareTableAccessor()
		: base("evo_compare", false)
	{
	}
}
