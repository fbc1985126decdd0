/*
 * Turns asset names into bundle file paths or load URLs. Each name is checked against a prefix
 * table that a subclass supplies. A matching prefix selects a folder for the current quality
 * level, and a name with no matching prefix falls back to the default path. Many results are then
 * checked against the language file database and the local files to decide whether a base URL is
 * prepended. Bundle paths are kept in a shared, locked cache keyed by a hash of the name and the
 * full-path flag, so repeat lookups skip the conversion.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using IO;
using UnityEngine;
using UniRx;

namespace IO
{
	public abstract class AssetPathConverterBase
	{
		const string EXTENSION_NAME = ".unity3d";

		/// <summary>
		/// Read once from the virtual properties in the constructor, so subclass overrides take
		/// effect on construction and later changes to those properties are not seen.
		/// </summary>
		Dictionary<string, KeyValuePair<string,string[]>> prefixNames_;
		string deafultFilePathName_ = string.Empty;

		public AssetPathConverterBase()
		{
			deafultFilePathName_ = DeafultFilePathName;
			prefixNames_ = PrefixNames;
		}

		/// <summary>
		/// Dictionary<接頭辞, Pair<フォルダ名, フォルダ名配列(レベル別)>>
		/// </summary>
		protected virtual Dictionary<string, KeyValuePair<string, string[]>> PrefixNames {
			get {return new Dictionary<string, KeyValuePair<string, string[]>>();}
		}
		
		protected virtual string DeafultFilePathName {
			get {return string.Empty;}
		}

		/// <summary>
		/// Picks the index into a prefix's per-level folder array from the quality rate: 1.0 or
		/// more gives 2, 0.5 up to 1.0 gives 1, and anything lower gives 0; e.g. a rate of 0.75
		/// gives folder [1].
		/// </summary>
		private int AssetQualityIndex {
			get {
				if(1f <= Configs.CurrentQualityRate)
				{
					return 2;
				}
				else if(0.5 <= Configs.CurrentQualityRate)
				{
					return 1;
				}
				else
				{
					return 0;
				}
			}
		}

		/// <summary>
		/// Folds the parts left to right with Loader.combineURL; an empty array makes Aggregate
		/// throw.
		/// </summary>
		protected static string combineURLs(params string[] urls)
		{
			return urls.Aggregate(Loader.combineURL);
		}

		/// <summary>
		/// 登録済みの接頭辞を持つ名前かどうかをチェック
		/// </summary>
		public bool checkAssetPath(string name)
		{
			// Only the text before the first underscore is used as an exact key, e.g. "ui_button"
			// checks "ui", unlike the StartsWith matching used elsewhere.
			return prefixNames_.ContainsKey(name.Split('_')[0]);
		}

		public string convertManifestPath(string name, int revision, bool isInternal)
		{
			if(string.IsNullOrEmpty(name))
			{
				Diagnostics.Error.stop("name is empty");
				return string.Empty;
			}
			var url = combineURLs(Loader.getBaseUrl(name, Configs.LoadTarget.Server, isInternal, false, revision, true), name);
			return url;
		}

		public string convertManifestAssetBundlePath(string name, AssetBundleManifestAccessor.Param param, bool isInternal)
		{
			if(string.IsNullOrEmpty(name))
			{
				Diagnostics.Error.stop("name is empty");
				return string.Empty;
			}
			var target = Configs.LoadTarget.Server;
			target = Configs.LoadTarget.Embedded;
			// The result has the form base + name + "." + hash string, so each content hash gets
			// its own URL.
			var url = string.Format("{0}{1}.{2}", Loader.getBaseUrlTW(name, target, isInternal, false, param.Revision), name, param.HashString);

			return url;
		}

		public IObservable<string> convertAssetBundlePathAsync(string name, bool isFullPath = false)
		{
			// The flag is part of the key, so "icon"+"True" and "icon"+"False" are cached apart;
			// distinct names whose hashes collide would share an entry.
			int nameHash = (name + isFullPath.ToString()).GetHashCode();
			string path;
			if(Singleton<AssetNameToPathCache>.Instance.tryGetValue(nameHash, out path))
			{
				// A cache hit emits the stored path at once, without the coroutine.
				return Observable.Return<string>(path);
			}

			// The work starts only on subscription; the callback stores the result in the cache
			// before emitting it and completing.
			return Observable.Create<string>(obs => {

				Func<string> func = () => _convertAssetBundlePath(name, isFullPath);
				Action<string> act = r => {

					Singleton<AssetNameToPathCache>.Instance.add(nameHash, r);

					obs.OnNext(r);
					obs.OnCompleted();
				};
				return Observable.FromCoroutine(() => Cosmos.__Coroutine.waitForGet(func, act), UnityThreadHelper.TaskService.Distributor);
			});
		}

		public string convertAssetBundlePath(string name, bool isFullPath = false)
		{
			// Shares its cache keys with the async version, so a path found by either is reused by
			// both.
			int nameHash = (name + isFullPath.ToString()).GetHashCode();
			string path;
			if(Singleton<AssetNameToPathCache>.Instance.tryGetValue(nameHash, out path))
			{
				return path;
			}

			path = _convertAssetBundlePath(name, isFullPath);
			Singleton<AssetNameToPathCache>.Instance.add(nameHash, path);

			return path;
		}
		
		string _convertAssetBundlePath(string name, bool isFullPath = false)
		{
			if(string.IsNullOrEmpty(name))
			{
				Diagnostics.Error.stop("name is empty");
				return string.Empty;
			}

			var bundleName = name + EXTENSION_NAME;

			// This default is kept only when no prefix matches.
			var path = deafultFilePathName_ + bundleName;
			foreach(var prefix in prefixNames_)
			{
				if(!name.StartsWith(prefix.Key)) continue;
				var value = prefix.Value;

				// The loop does not break, so when several prefixes match, the last one enumerated
				// decides the path.
				path = combineURLs(value.Value[this.AssetQualityIndex], value.Key, bundleName);
			}
			
			var fileDataBase = Singleton<FileDataBase>.Instance;
			// A path found under the current language folder is returned relative, with no base
			// URL.
			if(fileDataBase.isExist(Loader.combineURL(Configs.Language, path))) return path;

			var target = Loader.isExistLocalFile(path) ? Configs.LoadTarget.Local : Configs.LoadTarget.Server;
			// A base URL is prepended only for a local file; a server target returns the bare
			// relative path.
			if(target == Configs.LoadTarget.Local) return Loader.getBaseUrl(path, target, true, false) + path;

			return path;
		}

		public string getAssetBundleName(string name)
		{
			if(string.IsNullOrEmpty(name))
			{
				Diagnostics.Error.stop("name is empty");
				return string.Empty;
			}

			// Names with no matching prefix map to the shared global bundle.
			var path = deafultFilePathName_ + "globalAssets.unity3d";
			foreach(var prefix in prefixNames_)
			{
				if(!name.StartsWith(prefix.Key)) continue;
				var value = prefix.Value;

				// The bundle is named after the prefix's folder, not after the asset, so all
				// assets under one prefix share one bundle.
				path = combineURLs(value.Value[this.AssetQualityIndex], value.Key + EXTENSION_NAME);
			}
			
			var fileDataBase = Singleton<FileDataBase>.Instance;
			if(fileDataBase.isExist(combineURLs(Configs.Language, path))) return path;

			var target = Loader.isExistLocalFile(path) ? Configs.LoadTarget.Local : Configs.LoadTarget.Server;

			// Unlike the bundle path conversion, a base URL is prepended here for both local and
			// server targets.
			string ret = Loader.getBaseUrl(path, target, (target == Configs.LoadTarget.Local), false) + path;
			return ret;
		}

		public string convertUnity3dUrl(string name)
		{
			if(string.IsNullOrEmpty(name))
			{
				Diagnostics.Error.stop("name is empty");
				return string.Empty;
			}

			var bundleName = name + EXTENSION_NAME;
			foreach(var prefix in prefixNames_)
			{
				if(!name.StartsWith(prefix.Key)) continue;
				var value = prefix.Value;

				// Returns at the first matching prefix and never checks the file database or local
				// files.
				return combineURLs(value.Value[this.AssetQualityIndex], value.Key, bundleName);
			}

			return deafultFilePathName_ + bundleName;
		}

		/// <summary>
		/// empty = defaultFilePathName_、e.g. StreamingAssets/[ext]
		/// </summary>
		public string convertPath(string name, string ext = null, bool isFullPath = true)
		{
			if(string.IsNullOrEmpty(name))
			{
				Diagnostics.Error.stop("name is empty");
				return string.Empty;
			}
			// Any directory part of the name is dropped, and prefixes are matched against the bare
			// file name.
			var fileName = System.IO.Path.GetFileName(name);

			var bundleName = fileName;
			if(!string.IsNullOrEmpty(ext)) bundleName += ext;

			var path = deafultFilePathName_ + bundleName;
			foreach(var prefix in prefixNames_)
			{
				if(!fileName.StartsWith(prefix.Key)) continue;
				var value = prefix.Value;

				path = combineURLs(value.Value[this.AssetQualityIndex], value.Key, bundleName);
			}
			
			var fileDataBase = Singleton<FileDataBase>.Instance;
			if(fileDataBase.isExist(combineURLs(Configs.Language, path))) return path;

			// With isFullPath false, the relative path is returned before the local or server
			// check.
			if(!isFullPath) return path;

			var target = Loader.isExistLocalFile(path) ? Configs.LoadTarget.Local : Configs.LoadTarget.Server;

			return Loader.getBaseUrl(path, target, (target == Configs.LoadTarget.Local), false) + path;
		}

		public string convertUrl(string name)
		{
			if(string.IsNullOrEmpty(name))
			{
				Diagnostics.Error.stop("name is empty");
				return string.Empty;
			}

			var bundleName = name;
			foreach(var prefix in prefixNames_)
			{
				if(!name.StartsWith(prefix.Key)) continue;
				var value = prefix.Value;

				return combineURLs(value.Value[this.AssetQualityIndex], value.Key, bundleName);
			}

			// No extension is added, so the name is used as given.
			return deafultFilePathName_ + bundleName;
		}

		/// <summary>
		/// アセット名をキーに対して実際のファイルパスを取るキャッシュ
		/// </summary>
		class AssetNameToPathCache
		{
			/// <summary>
			/// Guards cache_ so that reads and writes from different threads do not overlap.
			/// </summary>
			readonly object syncRoot_ = new object();
			Dictionary<int, string> cache_;

			public AssetNameToPathCache()
			{
				cache_ = new Dictionary<int, string>(1024);
			}

			public void add(string name, string path)
			{
				// Adding an existing key overwrites the stored path rather than throwing.
				lock(syncRoot_) cache_[name.GetHashCode()] = path;
			}
			public void add(int nameHash, string path)
			{
				lock(syncRoot_) cache_[nameHash] = path;
			}

			public bool tryGetValue(string name, out string path)
			{
				var ret = false;
				lock(syncRoot_) ret = cache_.TryGetValue(name.GetHashCode(), out path);
				return ret;
			}
			public bool tryGetValue(int nameHash, out string path)
			{
				var ret = false;
				lock(syncRoot_) ret = cache_.TryGetValue(nameHash, out path);
				return ret;
			}
		}
	}
}
