/// <summary>
/// Passes the table name "stage_data_frontier" to the shared stage data accessor.
/// </summary>
public class Stage_Data_FrontierTableAccessor : Stage_Data_TableAccessor
{
	public Stage_Data_FrontierTableAccessor()
		: base("stage_data_frontier")
	{
	}
}
