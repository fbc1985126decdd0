/*
 * Volleyball positions Recever, Attaker and Setter; Max, valued 3, equals their count.
 */
namespace Scenario.MiniGame.Volleyball
{
	public enum Position
	{
		Recever,
		Attaker,
		Setter,
		Max
	}
}
