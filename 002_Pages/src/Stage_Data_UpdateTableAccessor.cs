/// <summary>
/// Stage lookup limited to the stage_data_update table alone.
/// </summary>
public class Stage_Data_UpdateTableAccessor : Stage_Data_TableAccessor
{
	public Stage_Data_UpdateTableAccessor()
		: base("stage_data_update")
	{}
}
