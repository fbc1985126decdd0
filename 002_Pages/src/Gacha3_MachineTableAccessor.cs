using MsgPackTable;

public class Gacha3_MachineTableAccessor : Gacha3_MachineTableAccessorBase
{
	/// <summary>
	/// Loads the "gacha3_machine" table, not from Resources.
	/// </summary>
	public Gacha3_MachineTableAccessor()
		: base("gacha3_machine", false)
	{
	}
}
