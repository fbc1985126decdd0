/*
 * Stamp holder holding modes Select, NoChange and Parallel, valued 0 to 2.
 */
namespace Pages.Frame.BattleRoom.Chat.StampChat.StampHolder
{
	public enum HoldingModeType
	{
		Select,
		NoChange,
		Parallel
	}
}
