/// <summary>
/// Accessor opening the stage_reward table through its MsgPackTable base.
/// </summary>
public class Stage_RewardTableAccessor : MsgPackTable.Stage_RewardTableAccessorBase
{
	public Stage_RewardTableAccessor()
		: base("stage_reward", false)
	{
	}
}
