using MsgPackTable;

public class Gacha3_MachineTableAccessor : Gacha3_MachineTableAccessorBase
{
	/// <summary>
	/// Table name comes from the caller (one table per gacha group).
	/// </summary>
	public Gacha3_MachineTableAccessor(string name)
		: base(name, false)
	{
	}
}
