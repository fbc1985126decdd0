using System;
using UnityEngine;
using UniRx;
using System.Collections.Generic;

// バレットマネージャ
public sealed class BulletManager : MonoBehaviour
{
    /// <summary>バトルシーンで使うアセットバンドルのパス</summary>
    const string BATTLE_ASSETS_PATH = "assets/scene/battleAssets.unity3d";

//-------------------------------------------------------------------------
/**
    @defgroup BulletManager_プロパティ
    @ingroup 技_弾
    @{
*/

    /// <summary>
    /// @brief シングルトン.
    /// </summary>
    private static BulletManager _instance = null;

    /// <summary>
    /// エナジー演算クラス
    /// </summary>
    /// <remarks>
    /// アクセスはこれ経由にしてください。
    /// </remarks>
    public Btl.BulletAxisExtension AxisExtension
    {
        get { return bulletAxisExtension_; }
    }

    /// <summary>
    /// @brief 弾の再利用機能の有効化.
    /// </summary>
    public bool bulletRecovery = false;


    public bool UseRefactorCreateBullet { get; set; }

    /// <summary>
    /// Backupファンネル専用の機能を有効にする
    /// </summary>
    public bool BackupFunnel { get; set; }


    /// <summary>
    /// バトル用ShellPtcl
    /// </summary>
    public Common.Fx.ShellPtcl.Root ShellPtcl
    {
        get { return shellPtcl_; }
    }
    public void tryCreateShellPtcl()
    {
        if (shellDisp_ != null) { shellDisp_.Dispose(); shellDisp_ = null; }
        if (null != (shellPtcl_ != null ? shellPtcl_.gameObject : null)) { GameObject.Destroy(shellPtcl_.gameObject); shellPtcl_ = null; }
        shellDisp_ = SceneResources.loadAsync<GameObject>("shellPtclBody").Subscribe(prefab =>
            {
                shellPtcl_ = GameObject.Instantiate(prefab, Battle.Instance.transform, false).GetComponent<Common.Fx.ShellPtcl.Root>();
                shellDisp_ = null;
            });
    }

    /// <summary>
    /// すでに生成済みのShellPtcl Objectが存在していない場合に生成する
    /// </summary>
    public void setupShellPtcl()
    {
        if (null == shellPtcl_ && null == shellDisp_)
        {
            shellDisp_ = SceneResources.loadAsync<GameObject>("shellPtclBody").Subscribe(prefab =>
                {
                    shellPtcl_ = GameObject.Instantiate(prefab, Battle.Instance.transform, false).GetComponent<Common.Fx.ShellPtcl.Root>();
                    shellDisp_ = null;
                });
        }
    }


    /// <summary>
    /// ShellPtcl Objectを削除する
    /// </summary>
    public void removeShellPtcl()
    {
        if (shellDisp_ != null) { shellDisp_.Dispose(); shellDisp_ = null; }
        if (null != (shellPtcl_ != null ? shellPtcl_.gameObject : null))
        {
            GameObject.Destroy(shellPtcl_.gameObject);
            shellPtcl_ = null;
        }
    }

    /// <summary>
    /// @brief ポインタ取得.
    /// </summary>
    /// <returns>ポインタ.</returns>
    public static BulletManager Instance
    {
        get
        {
            return _instance;
        }
    }
#if true
    /// <summary>
    /// 同時表示最大数を取得
    /// </summary>
    public int BulletPoolSizeMax
    {
        get
        {
            return bulletPoolSizeMax_;
        }
    }

    /// <summary>
    /// 同時表示最大数を取得
    /// </summary>
    public int BulletColliderPoolSizeMax
    {
        get
        {
            return bulletColliderPoolSizeMax_;
        }
    }
#endif
    /// <summary>
    /// @brief プール.
    /// </summary>
    private Pool pool_;

    /// <summary>
    /// バレットパラメータのキャッシュ
    /// </summary>
    Dictionary<int, BulletParams> bulletParamsCache_ = new Dictionary<int, BulletParams>();

    /// <summary>
    /// BulletColliderのプール
    /// </summary>
    Container.GameObjPool<BulletCollider> colliderPool_;

    /// <summary>
    /// SetoffColliderのプール
    /// </summary>
    Container.GameObjPool<SetoffCollider> setoffColliderPool_;

    /// <summary>
    /// バックアップファンネルコントローラHashとインスタンスのDict
    /// </summary>
    Dictionary<int, FunnelCtrl> funnelCtrlList_ = new Dictionary<int, FunnelCtrl>();

    /// <summary>
    /// エナジー演算クラスのインスタンス
    /// </summary>
    /// <remarks>
    /// アクセスはこれ経由にしてください。
    /// </remarks>
    Btl.BulletAxisExtension bulletAxisExtension_ = null;

    /// <summary>
    /// バトル用ShellPtcl
    /// </summary>
    Common.Fx.ShellPtcl.Root shellPtcl_;
    IDisposable shellDisp_ = null;

    /// <summary>
    /// @brief 弾のプールサイズ.
    /// </summary>
    private int bulletPoolSizeMax_ = 0;

    /// <summary>
    /// @brief エネミー弾のプールサイズ.
    /// </summary>
    private int enemyBulletPoolSize_ = 0;

    /// <summary>
    /// マズルエフェクトのプールサイズ
    /// </summary>
    private int muzzleEffectPoolSize_ = 0;

    /// <summary>
    /// 着弾演出エフェクトのプールサイズ
    /// </summary>
    private int hitEffectPoolSize_ = 0;

    /// <summary>
    /// 終了演出エフェクトのプールサイズ
    /// </summary>
    private int endEffectPoolSize_ = 0;

    /// <summary>
    /// @brief バレットあたり判定プールサイズ.
    /// </summary>
    private int bulletColliderPoolSizeMax_ = 0;

    /// <summary>
    /// 属性ごとに分けた弾のリスト
    /// </summary>
    /// <remarks>
    /// LateUpdate()によって、毎フレーム更新される
    /// </remarks>
    private Dictionary<CollisionAttribute.Attribute, List<BulletBase>> activeBulletList_ = new Dictionary<CollisionAttribute.Attribute, List<BulletBase>>();

    /// <summary>
    /// 属性ごとに分けた弾リストのプール
    /// </summary>
    private Container.FlexibleObjectPool<List<BulletBase>> bulletListPool_ = new Container.FlexibleObjectPool<List<BulletBase>>(0, null, _i => new List<BulletBase>());

    [SerializeField]
    public bool UseFasterBullet;

    /// <summary>
    /// BulletColliderを使用する
    /// </summary>
    [SerializeField]
    public bool UseBulletCollider;

    #region クラス実装

    /// <summary>
    /// 起動処理.
    /// </summary>
    private void Awake()
    {
        if (null == _instance)
        {
            _instance = this;
        }

//-------------------------------------------------------------------------
		pool_ = new Pool();
        pool_.setup( this.transform );
        bulletAxisExtension_ = new Btl.BulletAxisExtension();
    }

    /// <summary>
    /// 初期化処理.
    /// </summary>
    private void Start()
    {
        var param = Battle.Instance.Defines;
        if(param != null)
        {
            bulletPoolSizeMax_ = (int)param.getValue("bulletPoolSizeMax");
            enemyBulletPoolSize_ = (int)param.getValue("enemyBulletPoolSize");
            muzzleEffectPoolSize_ = (int)param.getValue("muzzleEffectPoolSize");
            hitEffectPoolSize_ = (int)param.getValue("hitEffectPoolSize");
            endEffectPoolSize_ = (int)param.getValue("endEffectPoolSize");
            bulletColliderPoolSizeMax_ = (int)param.getValue("bulletColliderPoolSizeMax");

            ShotDefine.setAccuracyForDefense(param.getValue("accuracyForDefenseMin"), param.getValue("accuracyForDefenseMax"));
        }
    }

    /// <summary>
    /// 破棄.
    /// </summary>
    private void OnDestroy()
    {
        bulletParamsCache_.Clear();

        foreach(var kind in this.pool_.getBodyPool())
        {
            kind.Value.clear();
        }
        this.pool_.clear();
        this.pool_ = null;

        if (null != _instance)
        {
            _instance = null;
        }

        funnelCtrlList_ = null;

        clearActiveBulletList();
        activeBulletList_ = null;
        bulletListPool_ = null;
    }

    /// <summary>
    /// 飛翔している弾のDictionaryを返す
    /// </summary>
    /// <remarks>
    /// 弾をイベントでゲットしていたキャラコンとかが、イベント前にもう一回
    /// ゲットしなおす的な用途です
    /// </remarks>
    public Dictionary<CollisionAttribute.Attribute, List<BulletBase>> getActiveBulletList()
    {
        return activeBulletList_;
    }

    /// <summary>
    /// 飛翔している弾のDictionaryをクリクリする
    /// </summary>
    private void clearActiveBulletList()
    {
        foreach (var kvp in activeBulletList_)
        {
            var list = kvp.Value;
            list.Clear();
            bulletListPool_.free(list);
        }

        activeBulletList_.Clear();
    }

    /// <summary>
    /// 弾のアップデート
    /// </summary>
    private void LateUpdate()
    {
        fixRequestCreatePoolIfNeeded();

        clearActiveBulletList();

        foreach (var kind in this.pool_.getBodyPool())
        {
            Transform pool = kind.Value.Transform;
            for (int i = 0; i < pool.childCount; i++)
            {
                Transform obj = pool.GetChild(i);
                if (null == obj) continue;
                if (!obj.gameObject.activeSelf) continue;

                BulletBase ctrl = obj.GetComponent<BulletBase>();
                if (null == ctrl) continue;

                ctrl.update();

                // 事前に終了状態だったら処理をスキップ
                if (ctrl.isFinish()) continue;

                // 飛翔中の弾を一覧に追加
                var bulletAttr = ctrl.getBulletCollisionAttribute();
                if (CollisionAttribute.Attribute.Invalid == bulletAttr) continue;

                // 属性に応じたList<BulletBase>を拾ってくる。
                // 無ければつくる
                List<BulletBase> bulletList;
                if (!activeBulletList_.TryGetValue(bulletAttr, out bulletList))
                {
                    bulletList = bulletListPool_.alloc();
                    activeBulletList_.Add(bulletAttr, bulletList);
                }

                // 生き残りのリストに突っ込む
                bulletList.Add(ctrl);
            }
        }

        // Setoffの方のUpdate コールを呼ぶ
        updateSetoffColliderPool();
    }

    /// <summary>
    /// SetoffColliderPoolのアップデート
    /// </summary>
    private void updateSetoffColliderPool()
    {
        if (null != setoffColliderPool_ && null != setoffColliderPool_.Transform)
        {
            var colliderTree = setoffColliderPool_.Transform;
            for (int i = 0; i < colliderTree.childCount; i++)
            {
                Transform go = colliderTree.GetChild(i);
                if (null == go) continue;
                if (!go.gameObject.activeSelf) continue;

                var setoff = go.GetComponent<SetoffCollider>();
                if (null == setoff) continue;

                setoff.update();
            }
        }
    }

    /// <summary>
    /// 弾プールのアップデートが終わったかを取得する。
    /// Bulletは毎フレーム参照されているので、少しタイミングをずらす.
    /// </summary>
    /// <returns>終了したかどうか.</returns>
    public bool isLoadRequestComplete()
    {
        // リクエスト終了時に作り直しが必要か？
        if (isNeedFixRequestCreatePool_) { return false; }

        return pool_.IsLoadEnd;
    }

    /// <summary>
    /// 弾生成.
    /// </summary>
    /// <param name="bulletId">Bulletparameter.bullet_id.</param>
    /// <param name="poolSize">Poolサイズ.</param>
    public void requestCreateBulletPrefab(string bulletId, int poolSize = 24)
    {
        if( string.IsNullOrEmpty(bulletId) ) { return; }

        BulletParams param;
        int hash = bulletId.GetHashCode();
        BulletparameterTableAccessor bulletTable;
        if (!bulletParamsCache_.TryGetValue(hash, out param))
        {
            bulletTable = Singleton<BulletparameterTableAccessor>.Instance;
            param = BulletParams.getBulletParams(bulletId, 3255);
            bulletParamsCache_.Add(hash, param);
        }
        if (null == param) { return; }

        var effMng = EffectManager.Instance;
        if (effMng != null)
        {
            effMng.requestCreateEffectPrefab(param.muzzleEffectId, muzzleEffectPoolSize_);
            effMng.requestCreateEffectPrefab(param.hitEffectId, hitEffectPoolSize_);
            effMng.requestCreateEffectPrefab(param.endLifeTimeEffectId, endEffectPoolSize_);
            requestBadStatusEffect(effMng, param.badStatusWreak);
        }

        if (pool_.isExistRequestOrComplete(param.effectId))
        {
            return;
        }

        pool_.createAndLoadAsync<Common.EffectBody>(param.effectId,
            param.effectId, poolSize, (pool, body) =>
        {
            var bodyObj = body.gameObject;
            // BulletBase
            BulletBase bullet = bodyObj.AddComponent<BulletBase>();

            // CollisionAttribute
            bodyObj.AddComponent<CollisionAttribute>();

            // EffectBody
            body.setup(c => { bullet?.freePoolCallback(); pool.free( c.transform, false ); });
        });
    }

    //--------------
    // 弾に付くエフェクトのPreload
    private void requestBadStatusEffect(EffectManager effMng, string badstatusId, int poolSize = 8)
    {
        if (string.IsNullOrEmpty(badstatusId)) { return; }
        if (null == effMng) { return; }

        BadstatuswreakTableAccessor wreakTable = Singleton<BadstatuswreakTableAccessor>.Instance;
        BadstatusTableAccessor statusTable = Singleton<BadstatusTableAccessor>.Instance;

        var statusIDs = wreakTable.getStatusIds(badstatusId);
        if (null == statusIDs) { return; }
        string effectId = null;
        for (int i = 0; i < statusIDs.Count; i++)
        {
            effectId = statusTable.getEffectId(UnitBadStatusCtrl.convertStatusIDToBadstatusId(statusIDs[i]));
            if (string.IsNullOrEmpty(effectId)) { continue; }
            effMng.requestCreateEffectPrefab(effectId, poolSize);
        }
    }

    /// <summary>
    /// 弾が存在しているか判定。
    /// </summary>
    /// <param name="bulletId">Bulletparameter.bullet_id.</param>
    /// <returns>存在しているかどうか.</returns>
    public bool isExistBulletPrefab(string bulletId, int attribute)
    {
        var param = getBulletParams(bulletId, attribute);
        if (param == null) { return false; }
        bool isExist = pool_.isExist(param.effectId);
        return isExist;
    }


    /// <summary>
    /// キャッシュを加味してBulletParamsを取得する
    /// </summary>
    public BulletParams getBulletParams(string bulletId, int attribute)
    {
        BulletParams param = null;
        int hash = (bulletId + attribute.ToString()).GetHashCode();
        if (!bulletParamsCache_.TryGetValue(hash, out param))
        {
            BulletparameterTableAccessor bulletTable = Singleton<BulletparameterTableAccessor>.Instance;
            param = BulletParams.getBulletParams(bulletId, attribute);
            if (param == null){ return null; }
            foreach (uint eventTurnOverTriggerId in param.skillEventIds)
            {
                // Initにトリガーチェックを組み込んでいたが、invokeと誤解されてしまう+player専用なので。
                UnitSkillCtrl.allPlayerInitTrigger(eventTurnOverTriggerId);
            }
            bulletParamsCache_.Add(hash,param);
        }

        return param;
    }

    public bool isExistPrefab(string id)
    {
        return pool_.isExist( id );
    }

    /// <summary>
    /// @brief 弾生成.
    /// </summary>
    public T alloc<T>(string id) where T : UnityEngine.Component
    {
        return pool_.alloc<T>( id );
    }

    /// <summary>
    /// @brief 弾生成.
    /// </summary>
    /// <param name="id">プレファブID.</param>
    /// <returns>弾.</returns>
    public GameObject allocGameObject(string id, int attribute)
    {
        return allocBullet(id, attribute);
    }

    /// <summary>
    /// @brief バックアップファンネル弾生成.
    /// </summary>
    /// <param name="id">プレファブID.</param>
    /// <returns>弾.</returns>
    public GameObject allocFunnel(string id)
    {
        return pool_.allocGameObject(id);
    }

    /// <summary>
    /// @brief テスト版弾生成.
    /// </summary>
    /// <param name="bulletId">プレファブID（弾ＩＤ）.</param>
    /// <param name="attribute">弾属性.</param>
    /// <returns>弾.</returns>
    public GameObject allocBullet(string bulletId, int attribute)
    {
        var param = getBulletParams(bulletId, attribute);
    	if( param != null )
    	{

            GameObject go = null;
            if (bulletRecovery)
            {
                go = pool_.allocGameObject(param.effectId);
                if (null == go)
                {
                    pool_.freeFirst(param.effectId);
                    go = pool_.allocGameObject(param.effectId);
                }
            }
            else
            {
                go = pool_.allocGameObject(param.effectId);
            }

            if (null != go)
            {
                CollisionAttribute.Attribute attr = usageToBulletAttribute(param.usage);

                int bulletLayer = LayerMask.NameToLayer(usageToBulletAttributeString(param.usage));
                Util.ChangeLayer(go, bulletLayer);

                BulletBase bullet = go.GetComponent<BulletBase>();
                CollisionAttribute collidier = go.GetComponent<CollisionAttribute>();
                Common.EffectBody body = go.GetComponent<Common.EffectBody>();

                collidier.SetAttribute(attr);
                bullet.setup(param);
                body.LocalScale = param.effectScale;
            }

            return go;
    	}

        return null;
    }

    /// <summary>
    /// 弾属性ごとのレイヤー名.
    /// </summary>
    private static readonly string[] bulletAttributes_g = new string[]
    {
        CollisionAttribute.Attribute.PlayerBullet.ToString(),
        CollisionAttribute.Attribute.EnemyBullet.ToString(),
        CollisionAttribute.Attribute.CommonBullet.ToString(),
    };

    private static string usageToBulletAttributeString(int usage)
    {
        if (bulletAttributes_g.Length <= usage)
        {
            return null;
        }
        return bulletAttributes_g[usage];
    }

    private static CollisionAttribute.Attribute usageToBulletAttribute(int usage)
    {
        // UsageType
        switch (usage)
        {
            case 0: return CollisionAttribute.Attribute.PlayerBullet; // player
            case 1: return CollisionAttribute.Attribute.EnemyBullet; // enemy
            case 2: return CollisionAttribute.Attribute.CommonBullet; // shared
            default: break;
        }
        return CollisionAttribute.Attribute.PlayerBullet;
    }

    /// <summary>
    /// バレットコライダー生成.
    /// </summary>
    public BulletCollider allocCollider()
    {
        return colliderPool_.alloc();
    }

    /// <summary>
    /// バレットセットオフコライダー生成
    /// </summary>
    public SetoffCollider allocSetoffCollider()
    {
        return setoffColliderPool_.alloc();
    }

    /// <summary>
    /// バレットコライダーを開放.
    /// </summary>
    /// <param name="collider">バレットコライダー.</param>
    public void freeCollider(BulletCollider collider)
    {
        colliderPool_.free(collider, true);
    }

    /// <summary>
    /// セットオフコライダーを開放
    /// </summary>
    public void freeSetoffCollider(SetoffCollider collider)
    {
        setoffColliderPool_.free(collider, true);
    }

    /// <summary>
    /// オブジェクトプールに返す。初期化処理はなし。.
    /// </summary>
    /// <param name="id">プレファブID.</param>
    /// <param name="body">object中は使う側で要管理.</param>
    public void free<T>(string id, T body) where T : UnityEngine.Component
    {
        pool_.free<T>( id, body );
    }

    /// <summary>
    /// オブジェクトプールに返す。初期化処理はなし。.
    /// </summary>
    /// <param name="id">プレファブID.</param>
    /// <param name="body">弾.</param>
    public void freeGameObject(string id, GameObject body)
    {
        pool_.freeGameObject(id, body);
    }

    /// <summary>
    /// @brief バレットプールに返す。.
    /// </summary>
    /// <param name="isActivityChange">アクティブ状態を変更するかどうか.</param>
    public void freeAll(bool isActivityChange = true)
    {
        if (null == pool_)
        {
            Diagnostics.Error.stop("pool is null");
        }
        pool_.freeAll( isActivityChange );

        colliderPool_.freeAll( isActivityChange );
        setoffColliderPool_.freeAll( isActivityChange );
    }

    #endregion

    #region 弾生成

    private sealed class PrefabCache
        : Btl.ResourcesCache<PrefabCache>
    {
        public override int CacheCntMax
        {
            get
            {
                switch (AppInfo.SystemMemorySizeType)
                {
                    case AppInfo.MemorySizeType.Hi: { return 60; }
                    case AppInfo.MemorySizeType.Amazing: { return 120; }

                    default: { return 0; }
                }
            }
        }
    }

    private sealed class Pool
        : BattleComponentPoolCollection
    {
        protected override IObservable<GameObject> loadPrefabCore( string assetBundlePath, string name ) { return PrefabCache.Instance.load( assetBundlePath, name ); }
    }

    private int uniqueCount_;
    public void requestCreateBindPrefab(string id, string effectId, int poolSize = 16, CreateFunnelCallback callback = null)
    {
        if (pool_.isExistRequestOrComplete(effectId))
        {
            return;
        }

        string funnelId = id + uniqueCount_.ToString();
        var pool = pool_.createAndLoadAsObservable<Common.EffectBodyBinder>(
            BATTLE_ASSETS_PATH, id, effectId, poolSize);
        var pool2 = pool_.createAndLoadAsObservable<Common.EffectBody>(effectId, funnelId, poolSize);

        uniqueCount_++;

        Observable.Zip(pool, pool2)
            .Subscribe(i =>
            {
                var e = i[0].FreeArray.GetEnumerator();
                var e2 = i[1].FreeArray.GetEnumerator();
                while (e.MoveNext() && e2.MoveNext())
                {
                    var o = e.Current.Value;
                    var o2 = e2.Current.Value;
                    o.gameObject.SetActive(false);
                    o2.gameObject.SetActive(true);
                    var body = o.gameObject.GetComponent<Common.EffectBodyBinder>();
                    var body2 = o2.gameObject.GetComponent<Common.EffectBody>();
                    var funnel = o.GetComponent<FunnelCtrl>();

                    o2.SetParent(o, false);
                    body.setup(body2, (c) => { funnel?.freePoolCallback(); i[0].free(c.transform, false); });
                    if (callback != null) { callback(o.gameObject); }
                }
            });
    }
    #endregion // 弾生成

    #region プレファブ作成処理の抽象化

    /// <summary>
    /// 作成したファンネルの情報をもらう
    /// </summary>
    /// <param name="gameObject"></param>
    public delegate void CreateFunnelCallback(GameObject gameObject);

    /// <summary>
    /// @brief CSV単位で弾プール作成リクエスト。
    /// Unit特化
    /// </summary>
    /// <param name="owner">Skill発動主.</param>
    /// <param name="bulletId">Bulletparameter.bullet_id.</param>
    /// <param name="commandId">Command.command_和・id.</param>
    /// <param name="count">弾数サイズ.</param>
    public void requestCreatePool(UnitBase owner, string bulletId, int commandId, int count, int attribute)
    {
        requestCreatePool(owner, bulletId, commandId.ToString(), count, attribute);
    }

    public void requestCreatePool(UnitBase owner, string bulletId, string commandId, int count, int attribute)
    {
        var param = getBulletParams(bulletId, attribute);
        if (param == null) { return; }

        if (null != owner.MainCtrl)
        {
            // プレイヤー
            if (!owner.MainCtrl.Supporter && !owner.MainCtrl.Receiver)
            {
                requestQueuePlayer(param.effectId, owner.objId.Id, commandId, count);
            }
            else
            {
                requestQueuePlayerAdd(param.effectId, owner.objId.Id, commandId, count);
            }
        }
        else
        {
            if( null != owner.EnemyBase )
            {
                requestCreatePoolEnemy(param, enemyBulletPoolSize_);
            }
            else
            {
                return;
            }
        }

        if (string.Empty != param.eventBulletId)
        {
            if (BulletBase.isEventShot(param.eventType))
            {
                // イベントでショットは汎用ショットのリソースを使用するため、
                // BulltêtConfig_で指定するか、他のスキル発動.Skillレコードで射テンを追加してください
                // リソース再生成が必要なら相談してください
            }
            else if (BulletBase.isEventBulletNonDelete(param.eventType))
            {
                // マタンゴドリル
                requestCreatePool(owner, param.eventBulletId, commandId, count * param.hitCountMax, attribute);
            }
            else
            {
                requestCreatePool(owner, param.eventBulletId, commandId, count, attribute);
            }
        }

        foreach (uint effectId in param.skillEventIds)
        {
            UnitCtrl.Skill.PassiveSkill.loadEffect(effectId);
        }

        requestCreateOptionEffect(param);
    }

    private void requestCreateOptionEffect(BulletParams param)
    {
        var effMng = EffectManager.Instance;
        if (effMng != null)
        {
            effMng.requestCreateEffectPrefab(param.muzzleEffectId, muzzleEffectPoolSize_);
            effMng.requestCreateEffectPrefab(param.hitEffectId, hitEffectPoolSize_);
            effMng.requestCreateEffectPrefab(param.endLifeTimeEffectId, endEffectPoolSize_);
            requestBadStatusEffect(effMng, param.badStatusWreak);
        }
    }

    public void requestCreatePoolFunnel(UnitBase owner, string effectId, int commandId, int count)
    {
        if (null != owner.MainCtrl)
        {
            // プレイヤーだったら
            if (requestQueueFunnel_.ContainsKey(effectId))
            {
                // 預かってあるか判定して
                requestQueueFunnel_[effectId] += count;
            }
            else
            {
                // なければ登録する。
                requestQueueFunnel_.Add(effectId, count);
            }

            if (!requestFunnelEffectId_.Contains(effectId))
            {
                requestFunnelEffectId_.Add(effectId);
            }
        }
    }

    /// <summary>
    /// @brief 弾プールリクエスト。
    /// MainCtrl以外のCtrlでBullet使う用に作ったけど、将来的に Skill, Bullet分離予定。
    /// </summary>
    /// <param name="bulletId">Bulletparameter.bullet_id.</param>
    public void requestCreatePoolEnemy(string bulletId, int attribute)
    {
        var param = getBulletParams(bulletId, attribute);
        if (param == null) { return; }

        requestCreatePoolEnemy(param, enemyBulletPoolSize_);

        if (string.Empty != param.eventBulletId)
        {
            if (BulletBase.isEventShot(param.eventType))
            {
                // イベントでショットは汎用ショットのリソースを使用するため、
                // BulltêtConfig_で指定するか、他のスキル発動.Skillレコードで射テンを追加してください
                // リソース再生成が必要なら相談してください
            }
            else
            {
                requestCreatePoolEnemy(param.eventBulletId, attribute);
            }
        }

        requestCreateOptionEffect(param);
    }
    #endregion　// プレファブ作成処理の抽象化

    #region プール管理
    /// <summary>
    /// プレイヤー作成処理用変数.
    /// </summary>
	private Dictionary<string, Dictionary<string, Dictionary<string, int>>> requestQueuePlayer_ = new Dictionary<string, Dictionary<string, Dictionary<string, int>>>();
    private Dictionary<string, Dictionary<string, Dictionary<string, int>>> requestQueueAddPlayer_ = new Dictionary<string, Dictionary<string, Dictionary<string, int>>>();

    /// <summary>
    /// エネミー作成処理用変数.
    /// </summary>
    private Dictionary<string, int> requestQueueEnemy_ = new Dictionary<string, int>();

    /// <summary>
    /// バックアップファンネル作成処理用変数.
    /// </summary>
    private Dictionary<string, int> requestQueueFunnel_ = new Dictionary<string, int>();
    private List<string> requestFunnelEffectId_ = new List<string>();

    /// <summary>
    /// プレイヤー作成時にスキルから作成する処理.
    /// </summary>
    private Dictionary<string, Dictionary<string, int>> requestQueuePlayerSkill_ = new Dictionary<string, Dictionary<string, int>>();

    private Dictionary<string, Dictionary<string, int>> playerEffectCount_ = new Dictionary<string, Dictionary<string, int>>();
    private Dictionary<string, Dictionary<string, int>> playerAddEffectCount_ = new Dictionary<string, Dictionary<string, int>>();
    private Dictionary<string, int> fixedEffectCount_ = new Dictionary<string, int>();
    private Dictionary<string, int> fixedPlayerEffectCount_;
    private Dictionary<string, int> fixedEnemyEffectCount_;

    // 1フレーム前に要求された作りたいモノ且つ未作成フラグ
    private bool isNeedFixRequestCreatePool_;

    private void requestQueuePlayer(string effectId, string objId, string commandId, int count, bool skillCheck = true)
    {
        if(skillCheck && ShotDefine.isSkillCommand(commandId))
        {
            requestQueuePlayerSkill(effectId, objId, count);
            return;
        }

        if(!requestQueuePlayer_.ContainsKey(objId)) { requestQueuePlayer_.Add(objId,new Dictionary<string, Dictionary<string, int>>()); }

        if (!requestQueuePlayer_[objId].ContainsKey(effectId)) { requestQueuePlayer_[objId].Add(effectId, new Dictionary<string, int>()); }

        if (!requestQueuePlayer_[objId][effectId].ContainsKey(commandId)) { requestQueuePlayer_[objId][effectId].Add(commandId, count); }
        else { requestQueuePlayer_[objId][effectId][commandId] += count; }
    }

    private void requestQueuePlayerAdd(string effectId, string objId, string commandId, int count, bool skillCheck = true)
    {
        if (skillCheck && ShotDefine.isSkillCommand(commandId))
        {
            requestQueuePlayerSkill(effectId, objId, count);
            return;
        }

        if (!requestQueueAddPlayer_.ContainsKey(objId)) { requestQueueAddPlayer_.Add(objId, new Dictionary<string, Dictionary<string, int>>()); }

        if (!requestQueueAddPlayer_[objId].ContainsKey(effectId)) { requestQueueAddPlayer_[objId].Add(effectId, new Dictionary<string, int>()); }

        if (!requestQueueAddPlayer_[objId][effectId].ContainsKey(commandId)) { requestQueueAddPlayer_[objId][effectId].Add(commandId, count); }
        else { requestQueueAddPlayer_[objId][effectId][commandId] += count; }
    }

    private void requestQueuePlayerSkill(string effectId, string objId, int count)
    {
        if (!requestQueuePlayerSkill_.ContainsKey(objId)) { requestQueuePlayerSkill_.Add(objId, new Dictionary<string, int>()); }

        if (!requestQueuePlayerSkill_[objId].ContainsKey(effectId)) { requestQueuePlayerSkill_[objId].Add(effectId,count); }
        else { requestQueuePlayerSkill_[objId][effectId] += count; }
    }

    private void requestCreatePoolEnemy(BulletParams param,int count)
    {
        if (!requestQueueEnemy_.ContainsKey(param.effectId))
        {
            // 追加
            requestQueueEnemy_.Add(param.effectId, count);
        }
        else
        {
            if (requestQueueEnemy_[param.effectId] < count)
            {
                requestQueueEnemy_[param.effectId] = count;
            }
        }
    }

    // それまでにリクエストされたObjectプール生成をまとめて実行
    public void setNeedFixRequestCreatePool()
    {
        isNeedFixRequestCreatePool_ = true;
    }

    private void fixRequestCreatePoolIfNeeded()
    {
        if (!isNeedFixRequestCreatePool_){ return; }
        isNeedFixRequestCreatePool_ = false;

        fixRequestCreatePool();
        executeCreatePool();
    }

    private Dictionary<string, Dictionary<string, Dictionary<string, int>>> cloneRequestQueue(Dictionary<string, Dictionary<string, Dictionary<string, int>>> aDict)
    {
        var newDict = new Dictionary<string, Dictionary<string, Dictionary<string, int>>>(aDict.Count);
        foreach (var kvp in aDict)
        {
            var inner = kvp.Value;
            var innerNew = new Dictionary<string, Dictionary<string, int>>(inner.Count);
            foreach (var kvp2 in inner)
            {
                var inner2 = kvp2.Value;
                var inner2New = new Dictionary<string, int>(inner2.Count);
                foreach (var kvp3 in inner2)
                {
                    inner2New[kvp3.Key] = kvp3.Value;
                }
                innerNew[kvp2.Key] = inner2New;
            }
            newDict[kvp.Key] = innerNew;
        }
        return newDict;
    }

    public void fixRequestCreatePool()
    {
        // 他キャラがreqした時、そいつのエフェクトまで吸い上がってしまわないよう
        // UnitID付きで辞書作って、返ってきた時にはUnitIDで参照させてエントリ作る
        var playerDist = cloneRequestQueue(requestQueuePlayer_);
        var addplayerDist = cloneRequestQueue(requestQueueAddPlayer_);

        //  requestQueuePlayerSkill_ は requestQueuePlayer_ にID変更前提で統合
        string skillCommand = "skill";
        foreach (var unitKvp in requestQueuePlayerSkill_)
        {
            string unitID = unitKvp.Key;
            Dictionary<string, int> effectDist = unitKvp.Value;
            foreach (var kvp in effectDist)
            {
                string effectId = kvp.Key;
                int count = kvp.Value;
                if (string.IsNullOrEmpty(effectId)) { continue; }

                if (playerDist.ContainsKey(unitID))
                {
                    Dictionary<string, Dictionary<string, int>> unitDict;
                    playerDist.TryGetValue(unitID, out unitDict);
                    if (unitDict.ContainsKey(effectId))
                    {
                        Dictionary<string, int> effetDict;
                        unitDict.TryGetValue(effectId, out effetDict);

                        var keys = new List<string>(effetDict.Keys);
                        foreach (var command in keys)
                        {
                            effetDict[command] += count;
                        }
                    }
                    else
                    {
                        Dictionary<string, int> newDict = new Dictionary<string, int>();
                        // 足りなかったのでskillでローカライズするか、コマンド内に基底なら
                        newDict.Add(skillCommand, count);
                        unitDict.Add(effectId, newDict);
                    }
                }
                else
                {
                    // 無ければ、ほぼないと思われるが addplay以下にユニットIDサブエントリあるか確認
                    if (addplayerDist.ContainsKey(unitKvp.Key))
                    {
                        Dictionary<string, Dictionary<string, int>> unitDict;
                        addplayerDist.TryGetValue(unitID, out unitDict);

                        if (unitDict.ContainsKey(effectId))
                        {
                            Dictionary<string, int> effetDict;
                            unitDict.TryGetValue(effectId, out effetDict);
                            var keys = new List<string>(effetDict.Keys);
                            foreach (var command in keys) {effetDict[command] += count ;}
                        }
                        else
                        {
                            Dictionary<string, int> newDict = new Dictionary<string, int>();
                            // 空だったのでskillでローカライズで問題なし
                            newDict.Add(skillCommand, count);
                            unitDict.Add(effectId, newDict); // addplay以下に移動
                        }
                    }
                }
            }
        }


        // UnitIDの下にUnitID配下のEffectIdを吸い上げる
        playerEffectCount_.Clear();
        // 基本は上で統合した辞書から処理する
        foreach (var kvp in playerDist)
        {
            var dist = new Dictionary<string, int>();

            mergeByMax(dist, kvp.Value);

            playerEffectCount_.Add(kvp.Key, dist);
        }

        // addPlayer_も同じ
        playerAddEffectCount_.Clear();
        foreach (var kvp in addplayerDist)
        {
            var dist = new Dictionary<string, int>();

            mergeByMax(dist, kvp.Value);

            playerAddEffectCount_.Add(kvp.Key, dist);
        }

        // fixedEffectCount作成
        fixedEffectCount_.Clear();

        foreach (var kvp in playerEffectCount_)
        {
            mergeByMax(fixedEffectCount_, kvp.Value);
        }
        foreach (var kvp in playerAddEffectCount_)
        {
            mergeByAdd(fixedEffectCount_, kvp.Value);
        }

        // ファンネルの作成数を追加
        mergeByAdd(fixedEffectCount_, requestQueueFunnel_);

        fixedPlayerEffectCount_ = new Dictionary<string, int>(fixedEffectCount_);

        // エネミーは常に作るリスト
        // FixedRequestEnemy発動者が被弾した時のために一度保存する
        mergeByAdd(fixedEffectCount_, requestQueueEnemy_);
        fixedEnemyEffectCount_ = new Dictionary<string, int>(requestQueueEnemy_);
        requestQueueEnemy_.Clear();
    }

    private static void mergeByMax(
        Dictionary<string, int> effectCountDict,
        Dictionary<string, Dictionary<string, int>> effectCommandCountDict)
    {
        foreach (var kvp in effectCommandCountDict)
        {
            var effectId = kvp.Key;
            var dict = kvp.Value;
            foreach (var kvp2 in dict)
            {
                int num = kvp2.Value;

                int current;
                if (effectCountDict.TryGetValue(effectId, out current))
                {
                    if (current < num)
                    {
                        effectCountDict[effectId] = num;
                    }
                }
                else
                {
                    effectCountDict.Add(effectId, num);
                }
            }
        }
    }

    private static void mergeByMax(
        Dictionary<string, int> aDict,
        Dictionary<string, int> bDict)
    {
        foreach (var kvp2 in bDict)
        {
            var effectId = kvp2.Key;
            int num = kvp2.Value;

            int current;
            if (aDict.TryGetValue(effectId, out current))
            {
                if (current < num)
                {
                    aDict[effectId] = num;
                }
            }
            else
            {
                aDict.Add(effectId, num);
            }
        }
    }

    private static void mergeByAdd(
        Dictionary<string, int> aDict,
        Dictionary<string, int> bDict)
    {
        foreach (var kvp2 in bDict)
        {
            var effectId = kvp2.Key;
            int num = kvp2.Value;

            int current;
            if (aDict.TryGetValue(effectId, out current))
            {
                aDict[effectId] = current + num;
            }
            else
            {
                aDict.Add(effectId, num);
            }
        }
    }

    public void executeCreatePool()
    {
        foreach (var pair in fixedEffectCount_)
        {
            string effectId = pair.Key;
            int count = pair.Value;
            if (string.IsNullOrEmpty(effectId)) { continue; }
            if (0 >= count) { continue; }

            if (pool_.isExistRequest(effectId)) { continue; }

            if (pool_.isExist(effectId))
            {
                // 後から要求された弾のプールを追加する
                pool_.addCapacityShortfall(effectId, count);
            }
            else
            {
                if (!requestFunnelEffectId_.Contains(effectId))
                {
                    pool_.createAndLoadAsync<Common.EffectBody>(
                        effectId, effectId,
                        Mathf.Min(count, bulletPoolSizeMax_), (pool, body) =>
                        {
                            var bodyObj = body.gameObject;
                            // BulletBase
                            BulletBase bullet = bodyObj.AddComponent<BulletBase>();

                            // CollisionAttribute
                            bodyObj.AddComponent<CollisionAttribute>();

                            // EffectBody
                            body.setup(c => { bullet?.freePoolCallback(); pool.free( c.transform, false ); });
                        });
                }
                else
                {
                    requestCreateBindPrefab("FunnelBase", effectId, count, (gameObject) =>
                    {
                        FunnelCtrl funnel = gameObject.GetComponent<FunnelCtrl>();
                        if (null != funnel)
                        {
                            funnel.ready();
                            funnelCtrlList_.Add(funnel.GetHashCode(), funnel);
                        }
                    });
                }
            }
        }
    }
    #endregion

    #region バレットコライダープール
    /// <summary>
    /// バレットコライダープールを作成.
    /// </summary>
    /// <param name="cacheSize">キャッシュ数.</param>
    /// <returns>プレファブロード用オブザーバブル.</returns>
    public IObservable<Unit> setupColliderPool(int cacheSize = 32)
    {
        colliderPool_ = new Container.GameObjPool<BulletCollider>();
        return Observable.Create<Unit>((obs) =>
            SceneResources.loadAsync<GameObject>("BulletCollider")
                .SelectMany(r => { return colliderPool_.setupAsync(cacheSize, r, this.transform); })
                .Select(_ => Unit.Default)
                .Subscribe(obs)
        );
    }

    /// <summary>
    /// セットオフコライダープール
    /// </summary>
    /// <param name="cacheSize">キャッシュ数.</param>
    /// <returns>プレファブロード用オブザーバブル.</returns>
    public IObservable<Unit> setupSetoffColliderPool(int cacheSize = 32)
    {
        setoffColliderPool_ = new Container.GameObjPool<SetoffCollider>();
        return Observable.Create<Unit>((obs) =>
            SceneResources.loadAsync<GameObject>("SetoffCollider")
                .SelectMany(r => { return setoffColliderPool_.setupAsync(cacheSize, r, this.transform); })
                .Select(_ => Unit.Default)
                .Subscribe(obs)
        );
    }


    public void removeEnemyResources()
    {
        if (null != fixedEnemyEffectCount_)
        {
            foreach (var pair in fixedEnemyEffectCount_)
            {
                if (fixedPlayerEffectCount_.ContainsKey(pair.Key))
                {
                    continue;
                }
                pool_.removeObject(pair.Key);
            }
        }
    }

    public FunnelCtrl getFunnelCtrl(int hash)
    {
        FunnelCtrl ctrl = null;
        funnelCtrlList_.TryGetValue(hash, out ctrl);
        return ctrl;
    }
    #endregion
}
