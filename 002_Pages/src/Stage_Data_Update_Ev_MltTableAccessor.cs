/// <summary>
/// Stage lookup limited to the stage_data_update_ev_mlt table alone.
/// </summary>
public class Stage_Data_Update_Ev_MltTableAccessor : Stage_Data_TableAccessor 
{
	public Stage_Data_Update_Ev_MltTableAccessor()
		: base("stage_data_update_ev_mlt")
	{}
}
