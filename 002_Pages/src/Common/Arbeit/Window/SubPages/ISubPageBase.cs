/*
 * Sub-page contract that exposes only whether the back button is visible.
 */
namespace Common.Arbeit.Window.SubPages
{
	public interface ISubPageBase
	{
		bool IsVisibleBackBtn { get; }
	}
}
