/*
 * Quest top sub-page contract that exposes a COPView.Root.Info and a story background visibility
 * flag.
 */
namespace Pages.Frame.QuestTop.SubPages
{
	public interface ISubPageBase
	{
		COPView.Root.Info COPVInfo { get; }

		bool VisStoryBG { get; }
	}
}
