/*
 * Binds the base table accessor to the "boss_drop_reward" table.
 */
using UnityEngine;
using MsgPackTable;

public class Boss_Drop_RewardTableAccessor : Boss_Drop_RewardTableAccessorBase
{
	public Boss_Drop_RewardTableAccessor()
		: base("boss_drop_reward", false)
	{
	}
}
