/*
 * Story section list display modes Normal, Reward and Mission, valued 0 to 2.
 */
namespace Pages.Frame.QuestTop.SubPages.StorySecList
{
	public enum VisMode
	{
		Normal,
		Reward,
		Mission
	}
}
