namespace IO
{
	/// <summary>
	/// Reads asset bundle entries of a manifest: per bundle its revision, content hash, size and CRC.
	/// </summary>
	public static class AssetBundleManifestAccessor
	{
		public struct Param
		{
			public int Revision;
			public string HashString;
			public long FileSize;
			public uint CRC;

			public Param(int revision, string hashString, long fileSize, uint crc)
			{
				Revision = revision;
				HashString = hashString;
				FileSize = fileSize;
				CRC = crc;
			}

			/// <summary>
			/// An entry without a hash names no bundle file; callers then load by plain name.
			/// </summary>
			public bool IsValid
			{
				get { return !string.IsNullOrEmpty(HashString); }
			}
		}
	}
}
