using MsgPackTable;

public class Actress_Point_RewardTableAccessor : Actress_Point_RewardTableAccessorBase
{
	/// <summary>
	/// Loads the "actress_point_reward" table, not from Resources.
	/// </summary>
	public Actress_Point_RewardTableAccessor()
		: base("actress_point_reward", false)
	{
	}
}
