/// <summary>
/// Accessor opening the stage_reward_perfect_add_bonus table through its MsgPackTable base.
/// </summary>
public class Stage_Reward_Perfect_Add_BonusTableAccessor : MsgPackTable.Stage_Reward_Perfect_Add_BonusTableAccessorBase
{
	public Stage_Reward_Perfect_Add_BonusTableAccessor()
		: base("stage_reward_perfect_add_bonus", false)
	{
	}
}
