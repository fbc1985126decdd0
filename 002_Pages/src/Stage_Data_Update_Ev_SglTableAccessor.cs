/// <summary>
/// Stage lookup limited to the stage_data_update_ev_sgl table alone.
/// </summary>
public class Stage_Data_Update_Ev_SglTableAccessor : Stage_Data_TableAccessor
{
	public Stage_Data_Update_Ev_SglTableAccessor()
		: base("stage_data_update_ev_sgl")
	{}
}
