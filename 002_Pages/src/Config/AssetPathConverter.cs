namespace Config
{
	/// <summary>
	/// The game's asset path converter: asset bundles lie flat under the asset host, with no prefix folders.
	/// </summary>
	public sealed class AssetPathConverter : IO.AssetPathConverterBase
	{
	}
}
