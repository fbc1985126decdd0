using System.Collections.Generic;
using UniRx;

namespace IO
{
	/// <summary>
	/// Manifest entries of the installed asset bundles, by hashed file name (Loader.getHashFileName).
	/// </summary>
	public sealed class AssetDataBase
	{
		public sealed class UpdateParam
		{
			public string ManifestPath { get; private set; }
			public int Revision { get; private set; }
			public string FileName { get; private set; }

			public UpdateParam(string manifestPath, int revision, string fileName = null)
			{
				ManifestPath = manifestPath;
				Revision = revision;
				FileName = fileName;
			}
		}

		readonly Dictionary<string, AssetBundleManifestAccessor.Param> params_ = new Dictionary<string, AssetBundleManifestAccessor.Param>();

		public static AssetDataBase Instance
		{
			get { return Singleton<AssetDataBase>.Instance; }
		}

		/// <summary>
		/// True once any manifest entry is known.
		/// </summary>
		public bool IsValid
		{
			get { return params_.Count > 0; }
		}

		/// <summary>
		/// Sets up the entries known before install. This build ships no internal manifest (the updater names
		/// none), so there is nothing to read: the install scene fills the database.
		/// </summary>
		public IObservable<Unit> setupDefaultAsync()
		{
			return Observable.ReturnUnit();
		}

		/// <summary>
		/// Null for a name that no manifest lists.
		/// </summary>
		public AssetBundleManifestAccessor.Param? getParam(string name)
		{
			AssetBundleManifestAccessor.Param param;
			if (name != null && params_.TryGetValue(name, out param))
			{
				return param;
			}
			return null;
		}
	}
}
