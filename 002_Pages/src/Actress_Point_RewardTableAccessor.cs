using MsgPackTable;

public class Actress_Point_RewardTableAccessor : Actress_Point_RewardTableAccessorBase
{
	public static Actress_Point_RewardTableAccessor Instance { get { return Singleton<Actress_Point_RewardTableAccessor>.Instance; } }
	/// <summary>
	/// Loads the "actress_point_reward" table, not from Resources.
	/// </summary>
	public Actress_Point_RewardTableAccessor()
		: base("actress_point_reward", false)
	{
	}
}
