namespace Scenario
{
	public partial class ScenarioPlayer
	{
		/// <summary>Whether the player's own layout (message window, footer) is on screen.</summary>
		public bool isUIVisibled()
		{
			return null != layout_.cmpt && layout_.cmpt.gameObject.activeInHierarchy;
		}
	}
}
