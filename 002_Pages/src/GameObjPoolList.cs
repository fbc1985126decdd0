/*
 * Keeps a set of object pools of component T under one root transform, each keyed by the hash of
 * an id string or prefab name. The requestCreatePrefab overloads load a prefab from scene
 * resources, an asset bundle or a given object, build a pool asynchronously and add it to the
 * dictionary when ready; until each load completes or fails its id sits in createRequest_, which
 * isLoadRequestComplete checks. alloc and free route to the matching pool and do nothing when it
 * is missing. setup must run first, since it creates both collections.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;
using UniRx;
using IO;
using Container;
using Random = UnityEngine.Random;

/// <summary>
/// ゲームオブジェクトリスト.
/// </summary>
public class GameObjPoolList<T> where T : Component
{
	Transform rootTransform_;
	Dictionary<int, GameObjPool<T>> poolList_;

	/// <summary>
	/// Ids whose load is in flight; used both to drop duplicate requests and to report pending
	/// work.
	/// </summary>
	List<string> createRequest_;

	public void setup(Transform rootTransform)
	{
		rootTransform_ = rootTransform;
		createRequest_ = new List<string>();
		poolList_ = new Dictionary<int, GameObjPool<T>>();
	}

	/// <summary>
	/// プレハブ作成リクエスト.
	/// </summary>
	/// <param name="id">識別名.</param>
	/// <param name="cacheSize">キャッシュサイズ.</param>
	public int requestCreatePrefab(string id, int cacheSize, Action<GameObjPool<T>, T> initializer = null)
	{
		// The returned hash is what callers later pass to the int overloads of alloc, free and
		// getActiveList; it is returned right away, before the pool exists.
		int hash = id.GetHashCode();
		if (poolList_.ContainsKey(hash))
		{
			return hash;
		}
		// A second request for the same id while the first is still loading returns the same hash
		// without starting another load, and its initializer and cache size are ignored.
		if (createRequest_.Contains(id))
		{
			return hash;
		}
		createRequest_.Add(id);

		SceneResources.loadAsync<GameObject>(id)
			.SelectMany(prefab =>
			{
				var pool = new GameObjPool<T>();
				return pool.setupAsync(cacheSize, prefab, rootTransform_, i =>
				{
					if (initializer != null) initializer(pool, i);
				});
			})
			.Subscribe(
				i =>
			{
				this.poolList_.Add(hash, i);
			}, ex =>
			{
				// Removed on error as well, so the id does not stay pending.
				createRequest_.Remove(id);
				Debug.LogException(ex);
			}, () =>
			{
				// Removed on completion so isLoadRequestComplete can become true.
				createRequest_.Remove(id);
			});

		return hash;
	}

	/// <summary>
	/// プレハブ作成リクエスト.
	/// </summary>
	/// <param name="id">識別名.</param>
	/// <param name="cacheSize">キャッシュサイズ.</param>
	public int requestCreatePrefab(string id, string assetbundlePath, int cacheSize, Action<GameObjPool<T>, T> initializer = null)
	{
		int hash = id.GetHashCode();
		if (poolList_.ContainsKey(hash))
		{
			return hash;
		}
		if (createRequest_.Contains(id))
		{
			return hash;
		}
		createRequest_.Add(id);

		AsyncAssetLoader.loadAssetBundleAsync(assetbundlePath)
			.loadAsync<GameObject>(id)
			.SelectMany(prefab =>
			{
				var pool = new GameObjPool<T>();
				return pool.setupAsync(cacheSize, prefab, rootTransform_, i => 
				{
					if (initializer != null) initializer(pool, i);
				});
			})
			.Subscribe(
				i =>
			{
				this.poolList_.Add(hash, i);
			}, ex =>
			{
				createRequest_.Remove(id);
				Debug.LogException(ex);
			}, () =>
			{
				createRequest_.Remove(id);
			});

		return hash;
	}


	/// <summary>
	/// プレハブ作成リクエスト.
	/// </summary>
	/// <param name="id">識別名.</param>
	/// <param name="cacheSize">キャッシュサイズ.</param>
	public int requestCreatePrefab(GameObject prefab, int cachSize, Action<GameObjPool<T>, T> initializer = null)
	{
		if (prefab == null)
		{
			// A null prefab yields -1 and registers nothing.
			return -1;
		}

		int hash = prefab.name.GetHashCode();
		if (poolList_.ContainsKey(hash))
		{
			return hash;
		}
		if (createRequest_.Contains(prefab.name))
		{
			return hash;
		}
		createRequest_.Add(prefab.name);

		var pool = new GameObjPool<T>();
		pool.setupAsync(cachSize, prefab, rootTransform_, 
		                i => 
		{
			if (initializer != null) initializer(pool, i);
		})
			.Subscribe(
				i =>
			{
				this.poolList_.Add(hash, i);
			}, ex =>
			{
				createRequest_.Remove(prefab.name);
				Debug.LogException(ex);
			}, () =>
			{
				createRequest_.Remove(prefab.name);
			});
		return hash;
	}

	/// <summary>
	/// ロード中か判定する.
	/// </summary>
	/// <returns><c>true</c>, if request complete was loaded, <c>false</c> otherwise.</returns>
	public bool isLoadRequestComplete()
	{
		return 0 == createRequest_.Count;
	}

	/// <summary>
	/// オブジェクト生成.
	/// </summary>
	/// <param name="id">Identifier.</param>
	public T alloc(string id, bool isActive = true)
	{
		return alloc(id.GetHashCode(), isActive);
	}

	/// <summary>
	/// オブジェクトの開放.
	/// </summary>
	/// <param name="id">Identifier.</param>
	/// <param name="inst">Inst.</param>
	public void free(string id, T inst)
	{
		free(id.GetHashCode(), inst);
	}


	/// <summary>
	/// オブジェクト生成.
	/// </summary>
	/// <param name="id">Identifier.</param>
	public T alloc(int id, bool isActive = true)
	{
		GameObjPool<T> findObj = null;
		if (poolList_.TryGetValue(id, out findObj))
		{
			return findObj.alloc(isActive);
		}
		// Returns null both when no pool exists for the id and while its load has not finished
		// yet.
		return null;
	}

	/// <summary>
	/// オブジェクトの開放.
	/// </summary>
	/// <param name="id">Identifier.</param>
	/// <param name="inst">Inst.</param>
	public void free(int id, T inst)
	{
		if (inst == null)
		{
			return;
		}

		GameObjPool<T> findObj = null;
		if (poolList_.TryGetValue(id, out findObj))
		{
			// Instances whose pool is unknown are left as they are.
			findObj.free(inst, true);
		}
	}

	/// <summary>
	/// 有効なオブジェクトがあるか判定する.
	/// </summary>
	/// <returns><c>true</c>, if active obj was hased, <c>false</c> otherwise.</returns>
	public bool hasActiveObj()
	{
		foreach (KeyValuePair<int, GameObjPool<T>> a in poolList_)
		{
			// Array is the same list getActiveList returns, so any pool with a member in it
			// counts.
			if (0 < a.Value.Array.Count)
			{
				return true;
			}
		}
		return false;
	}

	public LinkedList<T> getActiveList(int hash)
	{
		GameObjPool<T> pool = getPool(hash);
		return (pool != null) ? pool.Array : null;
	}

	/// <summary>
	/// 全オブジェクトを開放する.
	/// </summary>
	public void clear()
	{
		foreach (KeyValuePair<int, GameObjPool<T>> a in poolList_)
		{
			a.Value.clear();
		}
		// Only the finished pools are dropped; ids still in createRequest_ stay there, so a load
		// that is in flight will still add its pool after this call.
		poolList_.Clear();
	}

	GameObjPool<T> getPool(int hash)
	{
		GameObjPool<T> findObj = null;
		poolList_.TryGetValue(hash, out findObj);
		return findObj;
	}
}
