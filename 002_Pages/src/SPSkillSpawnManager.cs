/*
 * Pools gem objects and moves them in two phases. create takes gems from the pool, or makes new
 * ones, sends each in a random direction at burstSpeed_, and links them to a Batch that counts the
 * gems left. Update moves each gem along its velocity for burstTime_ seconds, or while there is no
 * player, and then steers it toward the player's center node. An arriving gem returns to the pool
 * and decrements its batch, and the batch's onCollected runs when the count hits zero.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The SP gems a defeat scatters: they burst out, then fly to the current player; when the last gem of a
/// scatter arrives, its callback adds the points.
/// </summary>
public class SPSkillSpawnManager : MonoBehaviour
{
	[SerializeField] GameObject prefab_ = null;
	[SerializeField] int poolCount_ = 32;
	[SerializeField] float burstTime_ = 0.3f;
	[SerializeField] float burstSpeed_ = 4.0f;
	[SerializeField] float homingSpeed_ = 12.0f;

	sealed class Gem
	{
		public GameObject obj;
		public Vector3 velocity;
		public float time;
		public Batch batch;
	}

	sealed class Batch
	{
		public int rest;
		public Action onCollected;
	}

	readonly Stack<GameObject> pool_ = new Stack<GameObject>();
	readonly List<Gem> gems_ = new List<Gem>();

	public void setup(Action onFinished)
	{
		// Only tops the pool up to poolCount_, so calling setup again adds just the missing
		// objects.
		while (pool_.Count < poolCount_)
		{
			pool_.Push(newGem());
		}
		onFinished?.Invoke();
	}

	public bool hasActive()
	{
		return gems_.Count > 0;
	}

	public void create(Vector3 pos, int count, Action onCollected)
	{
		var batch = new Batch { rest = count, onCollected = onCollected };
		for (int i = 0; i < count; i++)
		{
			var obj = pool_.Count > 0 ? pool_.Pop() : newGem();
			obj.transform.position = pos;
			obj.SetActive(true);
			gems_.Add(new Gem { obj = obj, velocity = UnityEngine.Random.rotation * Vector3.forward * burstSpeed_, batch = batch });
		}
	}

	/// <summary>
	/// Batches whose gems are cleared here never reach zero, so their onCollected is not called.
	/// </summary>
	public void allDestroy()
	{
		foreach (var gem in gems_)
		{
			release(gem.obj);
		}
		gems_.Clear();
	}

	void Update()
	{
		var player = UnitManager.Instance?.getCurrentPlayer();
		float dt = Time.deltaTime;
		// Iterates backward so that RemoveAt does not skip the following gem.
		for (int i = gems_.Count - 1; i >= 0; i--)
		{
			var gem = gems_[i];
			var t = gem.obj.transform;
			gem.time += dt;
			if (gem.time < burstTime_ || player == null)
			{
				t.position += gem.velocity * dt;
				continue;
			}
			var goal = (player.centerNode != null ? player.centerNode : player.transform).position;
			t.position = Vector3.MoveTowards(t.position, goal, homingSpeed_ * dt);
			// A gem counts as arrived within 0.01 units, which is a squared distance of 0.0001.
			if ((t.position - goal).sqrMagnitude > 0.0001f) continue;

			gems_.RemoveAt(i);
			release(gem.obj);
			if (--gem.batch.rest == 0)
			{
				gem.batch.onCollected?.Invoke();
			}
		}
	}

	GameObject newGem()
	{
		var obj = prefab_ != null ? Instantiate(prefab_, transform) : new GameObject("SPGem");
		obj.transform.SetParent(transform, false);
		obj.SetActive(false);
		return obj;
	}

	void release(GameObject obj)
	{
		obj.SetActive(false);
		pool_.Push(obj);
	}
}
