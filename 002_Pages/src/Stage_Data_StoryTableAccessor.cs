/// <summary>
/// Passes the table name "stage_data_story" to the shared stage data accessor.
/// </summary>
public class Stage_Data_StoryTableAccessor : Stage_Data_TableAccessor
{
	public Stage_Data_StoryTableAccessor()
		: base("stage_data_story")
	{
	}
}
