namespace ResourcesEs
{
	/// <summary>
	/// Where a prefab is loaded from: a name with a registered path prefix ships in an asset bundle,
	/// any other one is in the app's first-version resources.
	/// </summary>
	public static class Root
	{
		/// <summary>
		/// The asset bundle name for the prefab, or an empty string when it loads from the scene resources.
		/// </summary>
		public static string getAbName(string prefabName)
		{
			var conv = Configs.AssetPathConverter;
			return conv.checkAssetPath(prefabName) ? conv.convertAssetBundlePath(prefabName) : string.Empty;
		}
	}
}
