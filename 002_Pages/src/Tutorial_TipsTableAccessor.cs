/// <summary>
/// Loads the tutorial_tips table through the base class.
/// </summary>
public class Tutorial_TipsTableAccessor : MsgPackTable.Tutorial_TipsTableAccessorBase
{
	public Tutorial_TipsTableAccessor()
		: base("tutorial_tips", false)
	{
	}
}
