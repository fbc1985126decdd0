namespace Script
{
	using System;
	using System.Collections.Generic;
	using UnityEngine;

	/// <summary>
	/// Archives (asset bundles) that stay loaded until unloaded or disposed; assets are looked up
	/// in them in load order, then in Resources.
	/// </summary>
	public class ResidentAsset : IDisposable
	{
		public void load(string path, Action<AssetBundle> onLoaded)
		{
			AssetBundle bundle;
			if (!bundles_.TryGetValue(path, out bundle)) {
				bundle = AssetBundle.LoadFromFile(path);
				if (null != bundle) {
					bundles_.Add(path, bundle);
					order_.Add(path);
				}
			}
			if (null != onLoaded) {
				onLoaded(bundle);
			}
		}

		public void unload(string path)
		{
			AssetBundle bundle;
			if (bundles_.TryGetValue(path, out bundle)) {
				bundle.Unload(false);
				bundles_.Remove(path);
				order_.Remove(path);
			}
		}

		/// <summary>
		/// Calls onLoaded with the asset at the next frame, or onError when no archive or
		/// Resources holds it.
		/// </summary>
		public void loadAsync(string name, Type type, Action<UnityEngine.Object> onLoaded, Action<string> onError)
		{
			EngineLoop.Post(() => {
				UnityEngine.Object asset = null;
				foreach (var path in order_) {
					if (bundles_[path].Contains(name)) {
						asset = bundles_[path].LoadAsset(name, type);
						break;
					}
				}
				if (null == asset) {
					asset = Resources.Load(name, type);
				}
				if (null != asset) {
					if (null != onLoaded) onLoaded(asset);
				} else if (null != onError) {
					onError(name);
				}
			});
		}

		public void Dispose()
		{
			foreach (var bundle in bundles_.Values) {
				bundle.Unload(true);
			}
			bundles_.Clear();
			order_.Clear();
		}

		private Dictionary<string, AssetBundle> bundles_ = new Dictionary<string, AssetBundle>();
		private List<string> order_ = new List<string>();
	}
}
