/// <summary>
/// Accessor opening the story_drop_reward table through its MsgPackTable base.
/// </summary>
public class Story_Drop_RewardTableAccessor : MsgPackTable.Story_Drop_RewardTableAccessorBase
{
	public Story_Drop_RewardTableAccessor()
		: base("story_drop_reward", false)
	{
	}
}
