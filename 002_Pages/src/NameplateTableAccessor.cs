using MsgPackTable;

public class NameplateTableAccessor : NameplateTableAccessorBase
{
	/// <summary>
	/// Loads the "nameplate" table, not from Resources.
	/// </summary>
	public NameplateTableAccessor()
		: base("nameplate", false)
	{
	}
}
