namespace IO
{
	/// <summary>
	/// A loaded asset bundle as the caches and async loaders hand it around.
	/// </summary>
	public sealed class AssetBundleAccessor
	{
	}
}
