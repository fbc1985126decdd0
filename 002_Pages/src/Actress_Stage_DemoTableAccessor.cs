using MsgPackTable;

public class Actress_Stage_DemoTableAccessor : Actress_Stage_DemoTableAccessorBase
{
	/// <summary>
	/// Loads the "actress_stage_demo" table, not from Resources.
	/// </summary>
	public Actress_Stage_DemoTableAccessor()
		: base("actress_stage_demo", false)
	{
	}
}
