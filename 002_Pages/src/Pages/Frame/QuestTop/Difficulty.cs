/*
 * Quest difficulty levels Normal (0) and Hard (1).
 */
namespace Pages.Frame.QuestTop
{
	public enum Difficulty
	{
		Normal,
		Hard
	}
}
