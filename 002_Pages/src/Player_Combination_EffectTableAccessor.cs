using MsgPackTable;

public class Player_Combination_EffectTableAccessor : Player_Combination_EffectTableAccessorBase
{
	/// <summary>
	/// Loads the "player_combination_effect" table, not from Resources.
	/// </summary>
	public Player_Combination_EffectTableAccessor()
		: base("player_combination_effect", false)
	{
	}
}
