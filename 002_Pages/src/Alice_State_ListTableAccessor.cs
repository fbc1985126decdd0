using MsgPackTable;

public class Alice_State_ListTableAccessor : Alice_State_ListTableAccessorBase
{
	/// <summary>
	/// Loads the "alice_state_list" table, not from Resources.
	/// </summary>
	public Alice_State_ListTableAccessor()
		: base("alice_state_list", false)
	{
	}
}
