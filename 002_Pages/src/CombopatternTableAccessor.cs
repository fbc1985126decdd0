using MsgPackTable;

public class CombopatternTableAccessor : CombopatternTableAccessorBase
{
	/// <summary>
	/// Loads the "combopattern" table, not from Resources.
	/// </summary>
	public CombopatternTableAccessor()
		: base("combopattern", false)
	{
	}
}
