using MsgPackTable;

public class Avatar_WritedefaultTableAccessor : Avatar_WritedefaultTableAccessorBase
{
	/// <summary>
	/// Loads the "avatar_writedefault" table, not from Resources.
	/// </summary>
	public Avatar_WritedefaultTableAccessor()
		: base("avatar_writedefault", false)
	{
	}
}
