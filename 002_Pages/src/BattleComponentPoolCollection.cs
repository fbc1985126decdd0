/*
 * Keeps one Transform pool per string id, each built asynchronously from a prefab that the
 * subclass loads in loadPrefabCore. An id sits in requests_ while it loads and moves to bodyPool_
 * once setupAsync finishes, and IsLoadEnd and the isExist queries follow that lifecycle. Call
 * setup(root) before any load, since every pool is created under root_. After that, alloc and free
 * borrow and return elements by id. removeObject and clear tear pools down and also make loads
 * still in flight throw their results away.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UniRx;

/// <summary>
/// ID ごとのオブジェクトプールの集まり. プレファブを読んでプールを作り (読み込み中は要求として数える),
/// ID で出し入れする. プレファブの読み方は派生クラスが決める.
/// </summary>
public abstract class BattleComponentPoolCollection
{
	/// <summary>1 つの ID のプール. 要素はプレファブから作ったオブジェクトの Transform.</summary>
	public sealed class BodyPool : Container.GameObjPool<Transform>
	{
		/// <summary>空いている要素 (何番目か, Transform).</summary>
		public IEnumerable<KeyValuePair<int, Transform>> FreeArray
		{
			get
			{
				// The index is the element's position within freeList_, not among all elements.
				for (int i = 0; i < freeList_.Count; ++i) {
					yield return new KeyValuePair<int, Transform>(i, freeList_[i]);
				}
			}
		}

		/// <summary>容量が count に足りなければ, 同じプレファブから足りない分を作る.</summary>
		public void addCapacityShortfall(int count)
		{
			// For example, a Capacity of 4 and a count of 10 adds 6. A count at or below Capacity
			// adds nothing, so this never shrinks the pool.
			int addCount = count - Capacity;
			if (0 < addCount) {
				addCapacity(addCount, src_, initializer_);
			}
		}
	}

	private Transform root_;
	private readonly Dictionary<string, BodyPool> bodyPool_ = new Dictionary<string, BodyPool>();
	private readonly HashSet<string> requests_ = new HashSet<string>();

	/// <summary>要求した読み込みが全て終わったか.</summary>
	public bool IsLoadEnd { get { return 0 == requests_.Count; } }

	protected abstract IObservable<GameObject> loadPrefabCore(string assetBundlePath, string name);

	public void setup(Transform root)
	{
		root_ = root;
	}

	public Dictionary<string, BodyPool> getBodyPool()
	{
		return bodyPool_;
	}

	public bool isExist(string id) { return bodyPool_.ContainsKey(id); }
	public bool isExistRequest(string id) { return requests_.Contains(id); }
	public bool isExistRequestOrComplete(string id) { return isExistRequest(id) || isExist(id); }

	/// <summary>
	/// name のプレファブ (アセットバンドルは名前から) で poolSize 個のプールを id で作る.
	/// 作った要素ごとに callback (プール, 要素の T) を呼ぶ.
	/// </summary>
	public void createAndLoadAsync<T>(string name, string id, int poolSize, Action<BodyPool, T> callback) where T : Component
	{
		createAndLoadAsObservable<T>(Configs.AssetPathConverter.convertAssetBundlePath(name), name, id, poolSize, callback);
	}

	public IObservable<BodyPool> createAndLoadAsObservable<T>(string name, string id, int poolSize) where T : Component
	{
		return createAndLoadAsObservable<T>(Configs.AssetPathConverter.convertAssetBundlePath(name), name, id, poolSize, null);
	}

	public IObservable<BodyPool> createAndLoadAsObservable<T>(string assetBundlePath, string name, string id, int poolSize) where T : Component
	{
		return createAndLoadAsObservable<T>(assetBundlePath, name, id, poolSize, null);
	}

	/// <summary>
	/// 読み込みはすぐに始まり, 終わるとプールを 1 度流す (後から購読しても受け取れる).
	/// </summary>
	private IObservable<BodyPool> createAndLoadAsObservable<T>(string assetBundlePath, string name, string id, int poolSize, Action<BodyPool, T> callback) where T : Component
	{
		// Registering before the load starts means isExistRequest reports the id even if
		// loadPrefabCore finishes synchronously.
		requests_.Add(id);
		var pool = new BodyPool();
		BodyPool result = null;
		bool completed = false;
		var subject = new Subject<BodyPool>();
		loadPrefabCore(assetBundlePath, name)
			.SelectMany(prefab => pool.setupAsync(poolSize, prefab, root_, t => {
				if (null != callback) { callback(pool, t.GetComponent<T>()); }
			}))
			.Subscribe(
				_ => {
					// 読み込み中に消されたプールは登録しない.
					if (!requests_.Contains(id)) { pool.clear(); return; }
					pool.Transform.name = id + "[Pool]";
					bodyPool_[id] = pool;
					result = pool;
				},
				ex => { requests_.Remove(id); subject.OnError(ex); },
				() => {
					// The request is dropped before subscribers are notified, so they already see
					// the updated IsLoadEnd. A pool thrown away during loading leaves result null,
					// and the stream then completes empty.
					requests_.Remove(id);
					completed = true;
					if (null != result) { subject.OnNext(result); }
					subject.OnCompleted();
				});
		// Defer decides at subscription time. Before completion it hands out the subject;
		// afterwards it replays the stored pool or an empty sequence, so late subscribers still
		// get the result.
		return Observable.Defer(() => completed
			? ((null != result) ? Observable.Return(result) : Observable.Empty<BodyPool>())
			: (IObservable<BodyPool>)subject);
	}

	/// <summary>あるプールの容量を count まで増やす.</summary>
	public void addCapacityShortfall(string id, int count)
	{
		BodyPool pool;
		if (bodyPool_.TryGetValue(id, out pool)) {
			pool.addCapacityShortfall(count);
		}
	}

	/// <summary>空きが無ければ null.</summary>
	public T alloc<T>(string id) where T : Component
	{
		var trans = allocTransform(id);
		// An unknown id also yields null.
		return (null == trans) ? null : trans.GetComponent<T>();
	}

	public GameObject allocGameObject(string id)
	{
		var trans = allocTransform(id);
		return (null == trans) ? null : trans.gameObject;
	}

	public void free<T>(string id, T body) where T : Component
	{
		BodyPool pool;
		if (null != body && bodyPool_.TryGetValue(id, out pool)) {
			pool.free(body.transform);
		}
	}

	public void freeGameObject(string id, GameObject body)
	{
		BodyPool pool;
		if (null != body && bodyPool_.TryGetValue(id, out pool)) {
			pool.free(body.transform);
		}
	}

	/// <summary>いちばん古く出した物を戻す.</summary>
	public void freeFirst(string id)
	{
		BodyPool pool;
		if (bodyPool_.TryGetValue(id, out pool)) {
			pool.freeActiveFirst();
		}
	}

	public void freeAll(bool isActivityChange = true)
	{
		foreach (var pool in bodyPool_.Values) {
			pool.freeAll(isActivityChange);
		}
	}

	/// <summary>プールと全ての要素を消す.</summary>
	public void removeObject(string id)
	{
		BodyPool pool;
		if (bodyPool_.TryGetValue(id, out pool)) {
			pool.clear();
			bodyPool_.Remove(id);
		}
		// Dropping the request as well makes a load still running for this id clear its pool on
		// arrival instead of registering it.
		requests_.Remove(id);
	}

	/// <summary>全てのプールを消し, 読み込み中の要求も捨てる.</summary>
	public void clear()
	{
		foreach (var pool in bodyPool_.Values) {
			pool.clear();
		}
		bodyPool_.Clear();
		// With requests_ empty, every load still in flight clears its pool when it finishes.
		requests_.Clear();
	}

	private Transform allocTransform(string id)
	{
		BodyPool pool;
		return bodyPool_.TryGetValue(id, out pool) ? pool.alloc() : null;
	}
}
