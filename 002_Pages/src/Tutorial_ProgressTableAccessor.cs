/// <summary>
/// Loads the tutorial_progress table through the base class.
/// </summary>
public class Tutorial_ProgressTableAccessor : MsgPackTable.Tutorial_ProgressTableAccessorBase
{
	public Tutorial_ProgressTableAccessor()
		: base("tutorial_progress", false)
	{
	}
}
