using System;
using System.Collections;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

/// <summary>
/// マップ管理. Loads the area's map prefab under itself and keeps the movable ranges, the
/// boundary marker requests and the aura sky state the battle sets on it.
/// </summary>
public class MapManager : MonoBehaviour
{
	/// <summary>境界表示要求の優先度 (後ろほど優先)</summary>
	public enum RequestPriority
	{
		STAGE,
	}

	private GameObject map_;
	private readonly SortedDictionary<RequestPriority, bool> boundaryRequests_ = new SortedDictionary<RequestPriority, bool>();
	private bool boundaryActive_;
	private bool auraSkyActive_;
	private float movableRadius_;
	private float movableHeight_;
	private float enemyMovableRadius_;

	/// <summary>読み込み済みマップのファイル名 (無ければ null)</summary>
	public string LoadedMapCode { get; private set; }

	/// <summary>
	/// マップを読み込む. The map already loaded is kept; a map that fails to load leaves none.
	/// </summary>
	public IEnumerator setup(string mapFileName, Action callback)
	{
		if (LoadedMapCode != mapFileName || map_ == null)
		{
			clear();
			var done = false;
			GameObject prefab = null;
			SceneResources.loadAsync<GameObject>(mapFileName).Subscribe(p => prefab = p, _ => done = true, () => done = true);
			while (!done)
			{
				yield return null;
			}
			if (prefab != null)
			{
				map_ = Instantiate(prefab, transform, false);
				LoadedMapCode = mapFileName;
			}
		}
		if (callback != null)
		{
			callback();
		}
	}

	/// <summary>マップを破棄する</summary>
	public void clear()
	{
		if (map_ != null)
		{
			Destroy(map_);
			map_ = null;
		}
		LoadedMapCode = null;
		reset();
	}

	/// <summary>同じマップを使い直すために状態を戻す</summary>
	public void reset()
	{
		boundaryRequests_.Clear();
		boundaryActive_ = false;
		auraSkyActive_ = false;
	}

	public void setMovableRange(float radius, float height)
	{
		movableRadius_ = radius;
		movableHeight_ = height;
	}

	public void setEnemyMovableRange(float radius)
	{
		enemyMovableRadius_ = radius;
	}

	/// <summary>境界表示を要求する. The request of the highest priority decides.</summary>
	public void requestBoundaryActive(RequestPriority priority, bool active)
	{
		boundaryRequests_[priority] = active;
		foreach (var request in boundaryRequests_)
		{
			boundaryActive_ = request.Value;
		}
	}

	public void setActiveAuraSky(bool active)
	{
		auraSkyActive_ = active;
	}
}
