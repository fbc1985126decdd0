using System.Collections.Generic;
using UnityEngine;
using UniRx;

namespace Btl
{
	/// <summary>
	/// Keeps up to CacheCntMax prefabs loaded from asset bundles, one cache a kind (T); when full,
	/// the one used longest ago is dropped.
	/// </summary>
	public abstract class ResourcesCache<T> where T : ResourcesCache<T>, new()
	{
		private static T instance_g;
		public static T Instance { get { return instance_g ?? (instance_g = new T()); } }

		/// <summary>Prefabs kept at most; 0 keeps none.</summary>
		public abstract int CacheCntMax { get; }

		// Least recently used first.
		private readonly List<KeyValuePair<string, GameObject>> cache_ = new List<KeyValuePair<string, GameObject>>();

		public IObservable<GameObject> load(string assetBundlePath, string name)
		{
			string key = assetBundlePath + "/" + name;
			for (int i = 0; i < cache_.Count; ++i)
			{
				var item = cache_[i];
				if (item.Key == key && null != item.Value)
				{
					cache_.RemoveAt(i);
					cache_.Add(item);
					return Observable.Return(item.Value);
				}
			}
			return IO.AsyncAssetLoader.loadAssetBundleAsync(assetBundlePath).loadAsync<GameObject>(name)
				.Do(prefab => add(key, prefab));
		}

		/// <summary>Loads into the cache ahead of use.</summary>
		public void touch(string assetBundlePath, string name)
		{
			if (0 < CacheCntMax)
			{
				load(assetBundlePath, name).Subscribe();
			}
		}

		private void add(string key, GameObject prefab)
		{
			cache_.RemoveAll(item => item.Key == key);
			cache_.Add(new KeyValuePair<string, GameObject>(key, prefab));
			while (cache_.Count > Mathf.Max(0, CacheCntMax))
			{
				cache_.RemoveAt(0);
			}
		}
	}
}
