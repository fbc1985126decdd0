/*
 * Keeps, per prefab name, a pool of ready copies of that prefab. requestPreloadPrefab creates the
 * pool, loads the prefab asynchronously through SceneResources and makes inactive copies up to a
 * reserve count. staticInstantiate pops a free copy or instantiates a new one, activates it and
 * records it in lent_. releasePrefab deactivates a recorded copy, detaches it and pushes it back.
 * staticInstantiate returns null until the load has delivered the prefab.
 */
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

namespace Common
{
	/// <summary>
	/// 名前で読み込んだプレハブと、その複製のプール. Preloading loads a prefab and makes its copies
	/// ahead; staticInstantiate hands out a pooled copy (or a new one) and releasePrefab takes it back.
	/// </summary>
	public sealed class PrefabPoolManager
	{
		/// <summary>先読みするプレハブと複製の数</summary>
		public sealed class PreloadPrefabInfo
		{
			public readonly string name;
			public readonly int count;

			public PreloadPrefabInfo(string name, int count)
			{
				this.name = name;
				this.count = count;
			}
		}

		private sealed class Pool
		{
			public GameObject prefab;
			public int reserve;
			public readonly Stack<GameObject> free = new Stack<GameObject>();
			public IDisposable loading;
		}

		private readonly Dictionary<string, Pool> pools_ = new Dictionary<string, Pool>();
		/// <summary>
		/// Maps each handed-out copy to its pool, so releasePrefab can tell pooled copies from any
		/// other object.
		/// </summary>
		private readonly Dictionary<GameObject, Pool> lent_ = new Dictionary<GameObject, Pool>();

		/// <summary>読み込み中のプレハブが無いか</summary>
		public bool IsReady
		{
			get
			{
				foreach (var pool in pools_.Values)
				{
					if (pool.loading != null) { return false; }
				}
				return true;
			}
		}

		public bool isLoadedPrefab(string name)
		{
			Pool pool;
			return !string.IsNullOrEmpty(name) && pools_.TryGetValue(name, out pool) && pool.prefab != null;
		}

		public void requestPreloadPrefab(List<PreloadPrefabInfo> infos)
		{
			foreach (var info in infos)
			{
				requestPreloadPrefab(info.name, info.count);
			}
		}

		/// <summary>
		/// name を読み込み count 個まで複製しておく. A failed load leaves the name unloaded.
		/// </summary>
		public void requestPreloadPrefab(string name, int count)
		{
			if (string.IsNullOrEmpty(name)) { return; }
			Pool pool;
			if (!pools_.TryGetValue(name, out pool))
			{
				pool = new Pool();
				pools_.Add(name, pool);
			}
			// The reserve only grows: asking for 3 and then 1 keeps 3.
			pool.reserve = Math.Max(pool.reserve, count);
			if (pool.prefab != null)
			{
				fill(pool);
				return;
			}
			if (pool.loading != null) { return; }
			var loaded = false;
			var subscription = SceneResources.loadAsync<GameObject>(name).Subscribe(
				prefab => { pool.prefab = prefab; fill(pool); },
				_ => { loaded = true; pool.loading = null; },
				() => { loaded = true; pool.loading = null; });
			// If the load finishes during Subscribe, a callback has already cleared loading; the
			// flag keeps this line from storing the finished subscription after that.
			pool.loading = loaded ? null : subscription;
		}

		/// <summary>
		/// 読み込み済みの name の複製を出す (未読込なら null).
		/// </summary>
		public GameObject staticInstantiate(string name)
		{
			if (!isLoadedPrefab(name)) { return null; }
			var pool = pools_[name];
			GameObject obj = null;
			// Unity compares destroyed objects equal to null, so free entries destroyed elsewhere
			// are popped and skipped.
			while (obj == null && pool.free.Count > 0)
			{
				obj = pool.free.Pop();
			}
			if (obj == null)
			{
				obj = UnityEngine.Object.Instantiate(pool.prefab);
			}
			obj.SetActive(true);
			lent_[obj] = pool;
			return obj;
		}

		/// <summary>
		/// staticInstantiate で出した複製を戻す. Others are destroyed.
		/// </summary>
		public void releasePrefab(GameObject obj)
		{
			if (obj == null) { return; }
			Pool pool;
			// Copies lent before unloadAllPrefab cleared lent_ also take this path and are
			// destroyed.
			if (!lent_.TryGetValue(obj, out pool))
			{
				UnityEngine.Object.Destroy(obj);
				return;
			}
			lent_.Remove(obj);
			obj.SetActive(false);
			obj.transform.SetParent(null, false);
			pool.free.Push(obj);
		}

		/// <summary>
		/// 全プレハブを破棄する. Copies still lent out are destroyed when released.
		/// </summary>
		public void unloadAllPrefab()
		{
			foreach (var pool in pools_.Values)
			{
				// Disposing stops a pending load, so its callbacks no longer touch the dropped
				// pool.
				if (pool.loading != null) { pool.loading.Dispose(); }
				foreach (var obj in pool.free)
				{
					if (obj != null) { UnityEngine.Object.Destroy(obj); }
				}
			}
			pools_.Clear();
			lent_.Clear();
		}

		private static void fill(Pool pool)
		{
			// Lent copies don't count here: with reserve 3, two copies lent and one free, two new
			// copies are made.
			while (pool.free.Count < pool.reserve)
			{
				var obj = UnityEngine.Object.Instantiate(pool.prefab);
				obj.SetActive(false);
				pool.free.Push(obj);
			}
		}
	}
}
