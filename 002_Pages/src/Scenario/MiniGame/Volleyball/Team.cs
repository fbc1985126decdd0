/*
 * Volleyball teams Self (0) and Opponent (1).
 */
namespace Scenario.MiniGame.Volleyball
{
	public enum Team
	{
		Self,
		Opponent
	}
}
