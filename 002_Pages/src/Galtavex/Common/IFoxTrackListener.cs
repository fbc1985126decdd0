/*
 * Listener contract with a single LoadTrackComplete callback that takes no arguments.
 */
namespace Galtavex.Common
{
	public interface IFoxTrackListener
	{
		void LoadTrackComplete();
	}
}
