namespace Script
{
	/// <summary>
	/// Helpers shared by the script bindings.
	/// </summary>
	public static class StanderdLibrary
	{
		/// <summary>Archive names are relative to the streaming assets folder.</summary>
		public static string getFullPathName(string name)
		{
			return UnityEngine.Application.streamingAssetsPath + "/" + name;
		}
	}
}
