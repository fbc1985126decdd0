using System;
using System.Collections.Generic;
using UnityEngine;
using UniRx;

namespace Container {
/// <summary>
/// Pool of objects made from one prefab under a root of their own: active (handed out) and free
/// (kept inactive). alloc returns null when no object is free.
/// </summary>
public class GameObjPool<T> : IDisposable where T : Component
{
	protected LinkedList<T> activeList_ = new LinkedList<T>();
	protected List<T> freeList_ = new List<T>();

	protected Transform root_;
	protected GameObject src_;
	protected Action<T> initializer_;
	private int capacity_;

	public Transform Transform { get { return root_; } }
	public LinkedList<T> Actives { get { return activeList_; } }
	public LinkedList<T> Array { get { return activeList_; } }
	public int Capacity { get { return capacity_; } }

	public void setup(int count, GameObject src, Transform parent = null, Action<T> initializer = null)
	{
		setupCore(parent);
		addCapacity(count, src, initializer);
	}

	/// <summary>The objects are made when the stream is subscribed; it then gives the pool once.</summary>
	public IObservable<GameObjPool<T>> setupAsync(int count, GameObject src, Transform parent, Action<T> initializer = null)
	{
		setupCore(parent);
		return addCapacityAsync(count, src, initializer);
	}

	public IObservable<GameObjPool<T>> addCapacityAsync(int addSize, GameObject src, Action<T> initializer = null)
	{
		return Observable.Defer(() =>
		{
			addCapacity(addSize, src, initializer);
			return Observable.Return(this);
		});
	}

	public virtual void addCapacity(int addSize, GameObject src, Action<T> initializer = null)
	{
		src_ = src;
		initializer_ = initializer;
		for (var i = 0; i < addSize; ++i)
		{
			freeList_.Add(create());
		}
	}

	/// <param name="isChangeActive">true なら引き出した物をアクティブにする</param>
	public virtual T alloc(bool isChangeActive = true)
	{
		if (freeList_.Count == 0) return null;
		var idx = freeList_.Count - 1;
		var ret = freeList_[idx];
		freeList_.RemoveAt(idx);
		activeList_.AddLast(ret);
		if (isChangeActive) ret.gameObject.SetActive(true);
		return ret;
	}

	/// <summary>Values this pool did not hand out, or already freed, are ignored.</summary>
	public virtual void free(T val, bool isChangeActive = true)
	{
		if (val == null) return;
		if (!activeList_.Remove(val)) return;
		if (isChangeActive) val.gameObject.SetActive(false);
		freeList_.Add(val);
	}

	public void freeAll(bool isChangeActive = true)
	{
		foreach (var it in new List<T>(activeList_)) free(it, isChangeActive);
	}

	/// <summary>いちばん古く割り当てた物を空きに戻す</summary>
	public void freeActiveFirst()
	{
		if (activeList_.First != null) free(activeList_.First.Value, true);
	}

	/// <summary>Destroys every object and the root.</summary>
	public void clear()
	{
		foreach (var it in activeList_) if (it != null) UnityEngine.Object.Destroy(it.gameObject);
		foreach (var it in freeList_) if (it != null) UnityEngine.Object.Destroy(it.gameObject);
		activeList_.Clear();
		freeList_.Clear();
		if (root_ != null) UnityEngine.Object.Destroy(root_.gameObject);
		root_ = null;
		capacity_ = 0;
	}

	public void Dispose()
	{
		clear();
	}

	protected T create()
	{
		var obj = (src_ == null)
			? new GameObject(capacity_.ToString(), typeof(T))
			: UnityEngine.Object.Instantiate(src_, root_, false);
		obj.transform.SetParent(root_, false);
		obj.name += "_" + capacity_.ToString();
		obj.SetActive(false);
		var val = obj.GetComponent<T>();
		if (initializer_ != null) initializer_(val);
		++capacity_;
		return val;
	}

	protected void destroy(T val)
	{
		UnityEngine.Object.Destroy(val.gameObject);
		--capacity_;
	}

	private void setupCore(Transform parent)
	{
		if (root_ == null) root_ = new GameObject(typeof(T).Name + "[Pool]").transform;
		root_.SetParent(parent, false);
	}
}

/// <summary>A pool that grows when empty: by its capacity, so 4 becomes 8 (one at capacity 0).</summary>
public class FlexibleGameObjPool<T> : GameObjPool<T> where T : Component
{
	public void addCapacity(int addSize)
	{
		addCapacity(addSize, src_, initializer_);
	}

	public override T alloc(bool isChangeActive = true)
	{
		if (freeList_.Count == 0) addCapacity(Math.Max(1, Capacity));
		return base.alloc(isChangeActive);
	}
}

/// <summary>
/// A flexible pool that keeps nothing in stock (for low memory): setup makes no objects, alloc
/// makes one, free destroys it.
/// </summary>
public class FakeGameObjPool<T> : FlexibleGameObjPool<T> where T : Component
{
	public override void addCapacity(int addSize, GameObject src, Action<T> initializer = null)
	{
		src_ = src;
		initializer_ = initializer;
	}

	public override T alloc(bool isChangeActive = true)
	{
		freeList_.Add(create());
		return base.alloc(isChangeActive);
	}

	public override void free(T val, bool isChangeActive = true)
	{
		if (val == null || !activeList_.Remove(val)) return;
		destroy(val);
	}
}
}
