using MsgPackTable;

public class Avatar_State_Set_ListTableAccessor : Avatar_State_Set_ListTableAccessorBase
{
	public static Avatar_State_Set_ListTableAccessor Instance { get { return Singleton<Avatar_State_Set_ListTableAccessor>.Instance; } }
	/// <summary>
	/// Loads the "avatar_state_set_list" table, not from Resources.
	/// </summary>
	public Avatar_State_Set_ListTableAccessor()
		: base("avatar_state_set_list", false)
	{
	}
}
