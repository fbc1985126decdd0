/// <summary>
/// Accessor opening the tutorial_hitokoe table through its MsgPackTable base.
/// </summary>
public class Tutorial_HitokoeTableAccessor : MsgPackTable.Tutorial_HitokoeTableAccessorBase
{
	public Tutorial_HitokoeTableAccessor()
		: base("tutorial_hitokoe", false)
	{
	}
}
