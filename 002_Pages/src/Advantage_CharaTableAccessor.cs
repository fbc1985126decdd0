using MsgPackTable;

public class Advantage_CharaTableAccessor : Advantage_CharaTableAccessorBase
{
	/// <summary>
	/// Loads the "advantage_chara" table, not from Resources.
	/// </summary>
	public Advantage_CharaTableAccessor()
		: base("advantage_chara", false)
	{
	}
}
