/*
 * Keeps a pool of effect instances for each effect id, keyed by the id string's hash code, and
 * creates, places, updates and pauses those instances. requestCreateEffectPrefab loads a prefab
 * asynchronously, builds a pool and records a completion stream that isLoadRequestComplete checks.
 * create and playOneShot then take instances from that pool. Update plays the queued muzzle-flash
 * and cartridge requests, keeping at most one per node hash between flushes. LateUpdate then
 * advances every pooled body, giving zero time to bodies frozen by pushPauseEffect.
 * areaTransRelease disposes the pools that were requested while SettingReleaseListFlag was true,
 * unless the same id was also requested while it was false.
 */
using Common;
using Container;
using static Configs;
using Diagnostics;
using Sub;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UniRx;
using Btl;
using RTC;
using Common.Fx;

public sealed class EffectManager : MonoBehaviourEx
{
	// ローカル空間で座標・姿勢を取るのが扱いやすいので基本的にはヒエラルキー的な親子関係は無し
	// ただしアニメーションなどの関係でヒエラルキー的な親子関係を要求する場合もある
	private readonly static Vector3 scale = new Vector3(1.0f, 1.0f, 1.0f);

	/// <summary>
	/// Parent of the pooled instances; when left unset, Awake uses the manager's own transform
	/// instead.
	/// </summary>
	[SerializeField]
	private GameObject prefabRoot_ = null;

	private Transform rootTransform_ = null;

	/// <summary>
	/// Created in Awake and keyed by string.GetHashCode of the effect id, so every lookup must hash
	/// the id the same way.
	/// </summary>
	private Dictionary<int, GameObjPool<EffectBody>> bodyPool_ = null;

	/// <summary>
	/// Holds a value only between pushPauseEffect and popPauseEffect; LateUpdate checks it to
	/// decide which bodies get zero time.
	/// </summary>
	private CutDemoManager.PushPauseData pushPauseData_ = null;

	private sealed class PrefabCache : ResourcesCache<PrefabCache>
	{
		/// <summary>
		/// Cache capacity depends on the device memory tier; any tier other than the two listed
		/// gets 0.
		/// </summary>
		public override int CacheCntMax
		{
			get
			{
				switch (AppInfo.SystemMemorySizeType)
				{
					case AppInfo.MemorySizeType.Hi:
						return 110;
					case AppInfo.MemorySizeType.Amazing:
						return 220;
				}
				return 0;
			}
		}
	}

		/// <summary>
		/// Keyed by node hash; only the first request for a node is kept until
		/// updateMuzzleFlashEffect plays and clears the queue.
		/// </summary>
		private Dictionary<int, MuzzleFlashInfo> muzzleFlashList_ = new Dictionary<int, EffectManager.MuzzleFlashInfo>();
	private Dictionary<int, CartridgeInfo> cartridgeInfoList_ = new Dictionary<int, EffectManager.CartridgeInfo>();

	// リリース管理するリスト
	private List<string> transReleaseList_ = new List<string>();
	// リリース管理しないリスト
	private List<string> transNotReleaseList_ = new List<string>();

	//ロードリクエストしているもののリスト
	private Dictionary<string, Subject<Unit>> requestEndStreams_ = new Dictionary<string, Subject<Unit>>();
	/// <summary>
	/// Cleared in areaTransRelease, so the next getEnemyEffect call after an area change requests
	/// its model prefabs again.
	/// </summary>
	private Dictionary<string, EnemyEffect> enemyEffectCache_ = new Dictionary<string, EnemyEffect>();

	/// <summary>
	/// 自動的に管理の仕組みを入れるか
	/// </summary>
	public bool SettingReleaseListFlag { get; set; }

	/// <summary>
	/// アクセス用プロパティ
	/// </summary>
	public static EffectManager Instance
	{
		get
		{
			return ServiceLocator<EffectManager>.InstanceOrNull;
		}
	}

	/// <summary>
	/// Registers this instance so Instance returns it, and creates the pool table that every other
	/// method reads.
	/// </summary>
	private void Awake()
	{
		// インスタンス登録
		ServiceLocator<EffectManager>.set(this);
		bodyPool_ = new Dictionary<int, GameObjPool<EffectBody>>();
		rootTransform_ = prefabRoot_ != null ? prefabRoot_.transform : transform;
	}

	private void OnDestroy()
	{
		ServiceLocator<EffectManager>.clear();
		pushPauseData_ = null;
	}

	/// <summary>
	/// Clears the flag first so these preloads go into the not-release list and survive
	/// areaTransRelease.
	/// </summary>
	public void setup()
	{
		SettingReleaseListFlag = false;
		requestCreateEffectPrefab("eff1_0146_01", 10);
		requestCreateEffectPrefab("eff1_0199_01", 10);
		requestCreateEffectPrefab("eff1_0147_01", 4);
		requestCreateEffectPrefab("eff1_0037_01", 8);
		requestCreateEffectPrefab("eff1_0039_01", 8);
		requestCreateEffectPrefab("eff1_0041_01", 8);

		//ガンバレルの光
		requestCreateEffectPrefab("eff1_1022_01", 4);
		requestCreateEffectPrefab("eff1_1022_01", 4);
		//強化前：ガンバレルの光
		requestCreateEffectPrefab("eff1_1313_01", 4);
	}

	private void Update()
	{
		updateMuzzleFlashEffect();
		updateCartridgeEffect();
	}

	/// <summary>
	/// LateUpdate runs after Update, so bodies spawned by the muzzle-flash flush in Update are
	/// advanced in the same frame.
	/// </summary>
	private void LateUpdate()
	{
		float deltaTime = AppTime.DeltaTime;
		if (pushPauseData_ != null)
		{
			var bodyIt = bodyPool_.GetEnumerator();
			while (bodyIt.MoveNext())
			{
				foreach (var body in bodyIt.Current.Value.Array)
				{
					var isPushPause = pushPauseData_.pushedPauseBodies.Contains(body);
					// A paused body still gets its update call, but with zero time, so it stays
					// frozen where it is.
					var updateDelta = !isPushPause ? deltaTime : 0.0f;
					body.update(updateDelta);
				}
			}
		}
		else
		{
			var bodyIt = bodyPool_.GetEnumerator();
			while (bodyIt.MoveNext())
			{
				foreach (var body in bodyIt.Current.Value.Array)
				{
					body.update(deltaTime);
				}
			}
		}
	}

	private void updateMuzzleFlashEffect()
	{
		if (0 < muzzleFlashList_.Count)
		{
			foreach (KeyValuePair<int, MuzzleFlashInfo> data in muzzleFlashList_)
			{
				// A null parent makes create use rootTransform_, and playOneShot forces recovery
				// when the pool has no free instance.
				playOneShot(data.Value.id, null, data.Value.position, Quaternion.LookRotation(data.Value.lookAt),
					data.Value.scale);
			}
			muzzleFlashList_.Clear();
		}
	}

	private void updateCartridgeEffect()
	{
		if (0 < cartridgeInfoList_.Count)
		{
			foreach (KeyValuePair<int, CartridgeInfo> data in cartridgeInfoList_)
			{
				// If the bullet manager has no shell particle, each queued entry is skipped and
				// the Clear below drops it.
				var shellPtcl = BulletManager.Instance.ShellPtcl;
				if(null==shellPtcl)
				{
					continue;
				}
				shellPtcl.shot(data.Value.kind,
				data.Value.position, data.Value.direction, data.Value.force);
			}
			cartridgeInfoList_.Clear();
		}
	}

	/// <summary>
	/// 全パーツロードが完了したか
	/// </summary>
	/// <returns> true:完了済み / false:未完了 </returns>
	public bool isLoadRequestComplete()
	{
		// Entries are added when a load starts and removed in endRequest when it completes, so an
		// empty table means nothing is pending.
		return 0 == requestEndStreams_.Count;
	}

	/// <summary>
	/// エフェクトのプレハブが存在するか
	/// </summary>
	/// <returns> true:存在 / false:未存在 </returns>
	public bool isExistEffectPrefab(string effectId)
	{
		int id = effectId.GetHashCode();
		if (bodyPool_.ContainsKey(id))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns null when the id has no pool, or when the pool is exhausted and isForceRecovery is
	/// false; with it set, freeActiveFirst runs and the alloc is retried once.
	/// </summary>
	private EffectBody alloc(int id, bool isForceRecovery = false)
	{
		GameObjPool<EffectBody> pool;
		if (bodyPool_.TryGetValue(id, out pool))
		{
			EffectBody result = pool.alloc(false);
			if (null == result)
			{
				if (isForceRecovery)
				{
					pool.freeActiveFirst();
					result = pool.alloc(false);
				}
			}
			return result;
		}
		return null;
	}

	/// <summary>
	/// Error.stop is called for a null body; an id without a pool is ignored.
	/// </summary>
	private void free(int id, EffectBody body)
	{
		if (body == null)
		{
			Error.stop("eff body is null");
		}

		GameObjPool<EffectBody> pool;
		if (bodyPool_.TryGetValue(id, out pool))
		{
			pool.free(body, false);
		}
	}

	public void freeAll(bool isActivityChange = true)
	{
		if (bodyPool_ == null)
		{
			Error.stop("pool is null");
		}

		foreach (KeyValuePair<int, GameObjPool<EffectBody>> bodyIt in bodyPool_)
		{
			bodyIt.Value.freeAll(isActivityChange);
		}
	}

	/// <summary>
	/// エリア遷移時のエフェクトリリース
	/// </summary>
	public void areaTransRelease()
	{
		// Example: an id requested with the flag true and later with it false sits in both lists
		// and is kept; an id only in the release list has its pool disposed and removed.
		int count = transReleaseList_.Count;
		for (int i = 0; i < count; i++)
		{
			string path = transReleaseList_[i];
			if (transNotReleaseList_.Contains(path))
			{
				continue;
			}

			int id = path.GetHashCode();
			GameObjPool<EffectBody> pool;
			if (bodyPool_.TryGetValue(id, out pool))
			{
				pool.Dispose();
				bodyPool_.Remove(id);
			}
		}
		enemyEffectCache_.Clear();
		transReleaseList_.Clear();
	}

	/// <summary>
	/// ロード完了通知
	/// </summary>
	/// <param name="requestEndStreams"> こいつから取得する </param>
	/// <param name="id"> ロード終了したやつのID／ハッシュじゃないので注意 </param>
	private void endRequest(Dictionary<string, Subject<Unit>> requestEndStreams, string id)
	{
		// The entry is removed before OnNext, so retry subscribers calling
		// requestCreateEffectPrefab again find no pending load and go on to the pool path.
		Subject<Unit> stream;
		if (!requestEndStreams.TryGetValue(id, out stream))
		{
			Error.warn("指定要素が requestEndStreams に入ってない. id:" + id, this);
			return;
		}
		requestEndStreams.Remove(id);

		stream.OnNext(Unit.Default);
		stream.OnCompleted();
	}

	/// <summary>
	/// A flexible pool is built as a FakeGameObjPool; otherwise a plain GameObjPool is used.
	/// </summary>
	private GameObjPool<EffectBody> createPool(bool isFlexible)
	{
		return !isFlexible
			? new GameObjPool<EffectBody>()
			: new FakeGameObjPool<EffectBody>();
	}

	/// <summary>
	/// エフェクト用のプレハブリクエスト
	/// </summary>
	/// <param name="id">要求するエフェクトの種類／ファイル名(ハッシュ値)</param>
	/// <param name="cacheSize"> キャッシュ用意数 </param>
	/// <param name="initializeInstance"> コールバック </param>
	public void requestCreateEffectPrefab(
		string id,
		int cacheSize = 8,
		Action<EffectBody> initializeInstance = null)
	{
		// Starts the internal overload with a nesting count of 0.
		requestCreateEffectPrefab(id, cacheSize, initializeInstance, 0);
	}

	private void requestCreateEffectPrefab(
		string id,
		int cacheSize,
		Action<EffectBody> initializeInstance,
		int nestedCount)
	{
		if (string.IsNullOrEmpty(id))
		{
			return;
		}

		// The id is recorded in a release list even when its pool already exists, so the flag at
		// every request matters.
		if (SettingReleaseListFlag)
		{
			if (!transReleaseList_.Contains(id))
			{
				transReleaseList_.Add(id);
			}
		}
		else
		{
			if (!transNotReleaseList_.Contains(id))
			{
				transNotReleaseList_.Add(id);
			}
		}

		//ロード中か
		Subject<Unit> loaded;
		// While a load for this id is pending, the request is replayed once that load completes,
		// with the nesting count raised by one; the replay then finds the pool and may grow it.
		if (requestEndStreams_.TryGetValue(id, out loaded))
		{
			requestEndStreams_[id]
				.Subscribe(_ =>
				{
					requestCreateEffectPrefab(id, cacheSize, initializeInstance, nestedCount + 1);
				});
			return;
		}

		int idHash = id.GetHashCode();
		if (!bodyPool_.ContainsKey(idHash))
		{
			// The stream is registered before the load starts, so requests made in the meantime
			// queue behind it.
			var subject = new Subject<Unit>();
			requestEndStreams_.Add(id, subject);

			var premise = Singleton<PremiseAssetProxy>.Instance;
			// Observable.Return(false) lets the chain continue at once when no premise asset has
			// to be loaded first.
			IObservable<bool> observable = Observable.Return(false);

			if (premise.needPremiseEffect(id))
			{
				observable = premise.loadAsyncEffect(id);
			}

			// On VeryLow memory, prefabs whose EffectBody has a particle system get a flexible
			// pool.
			var isLowMemory = AppInfo.SystemMemorySizeType == AppInfo.MemorySizeType.VeryLow;

			observable
				.SelectMany(_ =>
				{
					return PrefabCache.Instance
						.load(AssetPathConverter.convertAssetBundlePath(id), id);
				})
				.SelectMany(prefab =>
				{
					bool isFlexiblePool = false;

					// A null prefab, or one without EffectBody, gets a normal pool.
					EffectBody eb = null != prefab ? prefab.GetComponent<EffectBody>() : null;
					if (null != eb)
					{
						if (isLowMemory)
						{
							isFlexiblePool = eb.HasParticleSystem;
						}
					}

					GameObjPool<EffectBody> pool = createPool(isFlexiblePool);
					return pool
						.setupAsync(
							cacheSize,
							prefab,
							rootTransform_,
							i =>
							{
								// Each instance is given a callback that returns it to this pool.
								i.setup(j => pool.free(j, false));
								if (initializeInstance != null)
								{
									initializeInstance(i);
								}
							}
						);
				})
				.Subscribe(
					i =>
					{
						// The new pool is added under the hash in onNext, and the pending entry is
						// ended in onCompleted.
						i.Transform.name = id + "[Pool]";
						bodyPool_.Add(idHash, i);
					},
					() =>
					{
						endRequest(requestEndStreams_, id);
					}
				);
		}
		else // すでにプールは作成ずみ
		{
			// 個数不足の場合は増やす必要がある
			var addCount = cacheSize - bodyPool_[idHash].Capacity;
			if (0 < addCount)
			{
				// Flexible pools grow at once; normal pools reload the prefab and add instances
				// asynchronously, under a new stream that keeps isLoadRequestComplete false until
				// it finishes.
				if (isFlexiblePool(idHash))
				{
					var pool = (FlexibleGameObjPool<EffectBody>)bodyPool_[idHash];
					pool.addCapacity(addCount);
				}
				else if (isNormalPool(idHash))
				{
					var subject = new Subject<Unit>();
					requestEndStreams_.Add(id, subject);

					var pool = bodyPool_[idHash];
					Btl.ResourcesCache<PrefabCache>.Instance.load(
						Configs.AssetPathConverter.convertAssetBundlePath(id), id)
						.SelectMany(prefab => {
							return pool
								.addCapacityAsync(
									addCount,
									prefab,
									i =>
									{
										i.setup(j => pool.free(j, false));
										if (initializeInstance != null)
										{
											initializeInstance(i);
										}
									});
						})
						.Subscribe(
							i => { },
							() =>
							{
								endRequest(requestEndStreams_, id);
							}
						);
				}
			}
		}
	}

	/// <summary>
	/// Counts both the flexible and the fake pool types as flexible.
	/// </summary>
	private bool isFlexiblePool(int idHash)
	{
		System.Type pt = bodyPool_[idHash].GetType();
		return pt == typeof(FlexibleGameObjPool<EffectBody>)
			|| pt == typeof(FakeGameObjPool<EffectBody>);
	}
	private bool isNormalPool(int idHash)
	{
		System.Type pt = bodyPool_[idHash].GetType();
		return pt == typeof(GameObjPool<EffectBody>);
	}

	/// <summary>
	/// Forces SettingReleaseListFlag to true so that enemy model prefabs are released at area
	/// change; finally restores the flag on every exit. A cached effect is returned without
	/// requesting again.
	/// </summary>
	public EnemyEffect getEnemyEffect(string effectId)
	{
		if (string.IsNullOrEmpty(effectId))
		{
			return null;
		}

		bool orgFlag = SettingReleaseListFlag;
		SettingReleaseListFlag = true;

		try
		{
			EnemyEffect enemyEffect = null;
			if (enemyEffectCache_.TryGetValue(effectId, out enemyEffect))
			{
				return enemyEffect;
			}
			enemyEffect = Singleton<Enemy_Effect_ParameterTableAccessor>.Instance.convert(effectId);
			if (enemyEffect != null)
			{
				enemyEffectCache_.Add(effectId, enemyEffect);
				foreach (var modelId in enemyEffect.modelIds)
				{
					requestCreateEffectPrefab(modelId, enemyEffect.cache);
				}
				return enemyEffect;
			}
		}
		finally
		{
			SettingReleaseListFlag = orgFlag;
		}
		return null;
	}

	/// <summary>
	/// Calls stop on every body in each pool's Array, copied to a list first.
	/// </summary>
	public void stopAll()
	{
		foreach (var p in bodyPool_)
		{
			var lis = p.Value.Array.ToList();
			lis.ForEach(i =>
			{
				i.stop();
			});
		}
	}

	/// <summary>
	/// The string overload hashes the id and never forces recovery.
	/// </summary>
	public EffectBody create(string id, Transform parent, Vector3 position, Quaternion rotation, Vector3 scale)
	{
		return create(id.GetHashCode(), parent, ref position, ref rotation, ref scale, false);
	}

	public EffectBody create(int id, Transform parent, ref Vector3 position, ref Quaternion rotation, ref Vector3 scale, bool isForceRecovery)
	{
		EffectBody body = alloc(id, isForceRecovery);
		if (null != body)
		{
			// Example: InitLocalPosition (0,1,0) plus position (2,0,0) gives (2,1,0);
			// InitLocalScale (1,2,1) scaled by (2,2,2) gives (2,4,2); rotation is applied after
			// the initial rotation.
			body.reset();
			body.Parent = parent != null ? parent : rootTransform_;
			body.LocalPosition = body.InitLocalPosition + position;
			body.LocalRotation = body.InitLocalRotation * rotation;
			body.LocalScale = Vector3.Scale(body.InitLocalScale, scale);
		}

		return body;
	}

	/// <summary>
	/// 何もせずに再生する一発再生エフェクト生成
	/// </summary>
	/// <param name="id">エフェクトID</param>
	/// <param name="position">生成位置</param>
	/// <param name="rotation">受付方向</param>
	/// <param name="scale">倍率</param>
	public GameObject playOneShot(string id, Transform parent, Vector3 position, Quaternion rotation, Vector3 scale)
	{
		GameObject ret = null;
		// An empty id or "none" yields null without touching the pools.
		if (string.Empty != id && "none" != id)
		{
			int hash = id.GetHashCode();
			EffectBody body = create(hash, parent, ref position, ref rotation, ref scale, true);
			if (null != body)
			{
				body.playOneShot(0.0f);
				ret = body.gameObject;
			}
		}
		return ret;
	}

	public struct MuzzleFlashInfo
	{
		public string id;
		public Vector3 position;
		public Vector3 lookAt;
		public Vector3 scale;

		public MuzzleFlashInfo(string id, Vector3 pos, Vector3 look, Vector3 sc)
		{
			this.id = id;
			this.position = pos;
			this.lookAt = look;
			this.scale = sc;
		}
	}
	/// <summary>
	/// The struct is copied into the queue; further requests for the same node are ignored until
	/// the next Update.
	/// </summary>
	public void requestMuzzleFlashEffect(int nodeHash, ref MuzzleFlashInfo info)
	{
		if (!muzzleFlashList_.ContainsKey(nodeHash))
		{
			muzzleFlashList_.Add(nodeHash, info);
		}
	}

	public struct CartridgeInfo
	{
		public int kind;
		public Vector3 position;
		public Vector3 direction;
		public float force;

		public CartridgeInfo(int kind, Vector3 pos, Vector3 dir, float fr)
		{
			this.kind = kind;
			this.position = pos;
			this.direction = dir;
			this.force = fr;
		}
	}
	public void requestCartridgeEffect(int nodeHash, int kind, Vector3 position, Vector3 direction, float force)
	{
		if (!cartridgeInfoList_.ContainsKey(nodeHash))
		{
			cartridgeInfoList_.Add(nodeHash, new CartridgeInfo(kind, position, direction, force));
		}
	}

	/// <summary>
	/// Pops data first, so renderers it recorded earlier are re-enabled and its lists emptied
	/// before they are filled again. Bodies in excludePauseBodies keep running and stay visible.
	/// </summary>
	public void pushPauseEffect(CutDemoManager.PushPauseData data)
	{
		popPauseEffect(data);
		pushPauseData_ = data;

		using (var rendererList = TemporaryListPool.alloc<Renderer>())
		{
			foreach (var p in bodyPool_)
			{
				foreach (var body in p.Value.Array)
				{
					if (data.excludePauseBodies.Contains(body))
					{
						continue;
					}

					rendererList.List.Clear();
					data.pushedPauseBodies.Add(body);

					body.GetComponentsInChildren(true, rendererList.List);
					foreach (var renderer in rendererList.List)
					{
						// Renderers that are already disabled are not recorded, so popPauseEffect
						// will not turn them on.
						if (!renderer.enabled)
						{
							continue;
						}
						renderer.enabled = false;
						data.pushedPauseRenderers.Add(renderer);
					}
				}
			}
		}
	}

	/// <summary>
	/// Destroyed renderers compare equal to null in Unity and are skipped.
	/// </summary>
	public void popPauseEffect(CutDemoManager.PushPauseData data)
	{
		pushPauseData_ = null;

		foreach (var renderer in data.pushedPauseRenderers)
		{
			if (renderer == null)
			{
				continue;
			}
			renderer.enabled = true;
		}

		data.pushedPauseRenderers.Clear();
		data.pushedPauseBodies.Clear();
	}
}
