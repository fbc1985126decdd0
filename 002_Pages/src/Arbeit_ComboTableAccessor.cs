using MsgPackTable;

public class Arbeit_ComboTableAccessor : Arbeit_ComboTableAccessorBase
{
	/// <summary>
	/// Loads the "arbeit_combo" table, not from Resources.
	/// </summary>
	public Arbeit_ComboTableAccessor()
		: base("arbeit_combo", false)
	{
	}
}
