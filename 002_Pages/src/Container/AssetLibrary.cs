/*
 * Caches assets by the CRC32 of the lowercased key and holds them only through WeakReference, so
 * an entry does not keep its asset alive. find and add drop dead entries they run into. Every
 * 1024th call to either one sweeps the whole dictionary.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Security.Cryptography;
using System;
using PMath;

namespace Container
{
	// Asset Library ///////////////////////////////////////////////////

	public class AssetLibrary<T>
	{
		Dictionary<uint, WeakReference> library_ = null;
		uint counter_ = 0;

		uint gcTiming_ = 1024;

		public AssetLibrary()
		{
			library_ = new Dictionary<uint, WeakReference>();
			clear();
		}

		public T find(string key)
		{
			cleanup();
			uint hashedKey = createKey(key);
			WeakReference value = null;
			if (library_.TryGetValue(hashedKey, out value) == false)
			{
				return default(T);
			}
			else if (value.IsAlive == false)
			{
				library_.Remove(hashedKey);
				return default(T);
			}
			return (T)value.Target;
		}

		public T add(string key, T asset)
		{
			cleanup();
			uint hashedKey = createKey(key);
			WeakReference value = null;
			if (library_.TryGetValue(hashedKey, out value) == false)
			{
				library_.Add(hashedKey, new WeakReference(asset));
				return asset;
			}
			// If a live asset is already stored, it is returned and the argument is discarded.
			// Callers should use the return value.
			var ret = (T)value.Target;
			if (value.IsAlive == false)
			{
				library_[hashedKey] = new WeakReference(asset);
				ret = asset;
			}
			return ret;
		}

		public void clear()
		{
			counter_ = 0;
			library_.Clear();
		}

		void cleanup()
		{
			counter_++;
			// The counter is shared by find and add, so sweeps happen on the 1024th, 2048th and
			// later calls. clear resets the count.
			if ((counter_ % gcTiming_) != 0) return;

			List<uint> removeKeyList = new List<uint>();
			foreach (var kv in library_)
			{
				WeakReference value = kv.Value;
				if (value.IsAlive == false)
				{
					removeKeyList.Add(kv.Key);
				}
			}
			foreach (var removeKey in removeKeyList)
			{
				library_.Remove(removeKey);
			}
		}

		uint createKey(string key)
		{
			// Lowercasing makes "Foo" and "foo" the same entry. Different keys with the same CRC32
			// also share one entry.
			return CRC32.compute(key.ToLower(), uint.MaxValue);
		}
	}
}
