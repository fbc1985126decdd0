/*
 * Drives one spawned funnel object through Open, Chase, Shoot and Exit phases, each held by a
 * nested phase object whose enter, execute and exit calls are wired into a state machine through
 * dictionaries keyed -3, -2 and -1. A caller reads a FunnelParams row from the table, calls setup
 * with it and then setupComplete, which starts the Open phase. From then on, update advances the
 * machine each frame while the time scale is positive, and forces Exit when the owner dies, the
 * time limit passes or the shot count is reached. The phase objects share the controller's fields
 * through ctrl_, such as shotCount, chaseCount, index_ and the lock targets of the funnel unit and
 * the current unit. In decoy mode the object also becomes a damageable target whose damage and
 * death callbacks route back here, and online clients that are not host follow the phases the host
 * sends through setSyncParams.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Common.Avatar;

/**
 * @brief ファンネルコントローラ
 * 
 * リンク関係(リンク先内は編集すると同期バグ発生リスクありうる)
 * Bulletmanager
 * FunnelCtrl.executeTrigger <- Btl.UnitCtrl.UnitArmsCtrl.executeShotEventData
 * ShotCtrl.setupFunnelCtrlEventList <- Btl.UnitCtrl.UnitArmsCtrl.setupShotEvents
 * UnitArmsCtrl
 * UnitActionCtrl
 * UnitBase.calcHitDamage <- FunnelCtrl.calcDamage
 * UnitBase.setDeadProc <- FunnelCtrl.onDead
 */
public sealed class FunnelCtrl : Common.EffectBodyBinder{

	/// <summary>
	/// state_ holds None until setup assigns Open; once it is Exit, update stops advancing
	/// processTime_ and skips its exit checks and sync timer.
	/// </summary>
	public enum State{
		None,Open,Chase,Shoot,Exit
	};

    /// <summary>
    /// Any value other than None makes the funnel a damageable decoy in setupDecoy; only Self also
    /// registers it through UnitManager.addDecoy and unregisters it in removeDecoy.
    /// </summary>
    public enum DecoyType
    {
        None,
        Self,
        All,
    }

    //type=Count, value=count
    public enum DecoyHpType
    {
        /// <summary>
        /// Hp starts the decoy at decoyValue_, Count at decoyValue_ + 1 with each hit worth exactly
        /// 1 in calcDamage, and OwnerHp at the owner's maximum hit points.
        /// </summary>
        Hp,
        Count,
        OwnerHp,
    }

    public const int FunnelCommandMax = 4;

	private sealed class MyFSM : StateMachineBase.FSMBase{}

	/// <summary>
	/// The UnitBase on this same object; Awake and setup fill it by GetComponent when empty, and
	/// the lock, battle params and decoy callbacks used below all live on it.
	/// </summary>
	UnitBase parentUnit_;
	[SerializeField]TargetBase targetBase_;
	[SerializeField]SphereCollider collider_;
	[SerializeField]CollisionAttribute attribute_;
	MyFSM fsmState_;
	ShotCtrl shotCtrl_;
	UnitBase ownerUnit_; // ファンネルオーナー
	UnitBase currentUnit_; // ファンネルオーナー(invalidになった場合現在有効なプレイヤーアクトレス)
    public UnitBase OwnerUnit { get { return ownerUnit_; } }
    private UnitBase CurrentUnit { get { return currentUnit_; } }
    public UnitBase FunnelUnit { get { return parentUnit_; } }

    int funnelId_;
	State state_;
	float processTime_;

	bool skipShotPhase_; // フェーズ移動せず直接ショット
	/// <summary>
	/// Seconds between shots that skipShotExecute fires during Chase when skipShotPhase_ is set; a
	/// value of zero or less makes it fire nothing.
	/// </summary>
	float shotInterval_;
	float shotTimer_;

	/// <summary>
	/// Radius given to the SphereCollider when setupDecoy turns the funnel into a decoy.
	/// </summary>
	float radius_ = 1.0f;
	/// <summary>
	/// Position taken at setup; exit type 1 with anchor 2 pushes the funnel away from this point.
	/// </summary>
	Vector3 startPosition_ = Vector3.zero;
	bool isExecuteShot_;

	/// <summary>
	/// When true, updateKeepWorldUp levels every direct child each frame so only their yaw follows
	/// the funnel.
	/// </summary>
	bool keepWorldUp_;

	// same as ruler's settings
	byte decoyId_; // 同期のマッチングを取るためのデコイ固有ID
	DecoyType decoyType_;
	DecoyHpType decoyHpType_;
	float decoyValue_;

    string effectId_ = string.Empty;
	/// <summary>
	/// Seconds of processTime_ after which update forces Exit; overwritten from FunnelParams.time
	/// in setup.
	/// </summary>
	float activateLimit_ = 5.0f;
    /// <summary>
    /// Shot count at which Shoot moves to Exit, or, with skipShotPhase_, at which update forces
    /// Exit.
    /// </summary>
    int shotLimit_ = 99;
    /// <summary>
    /// Raised by FunnelChase.exit each time a Chase phase ends, so the Once chase types skip their
    /// movement on every pass after the first.
    /// </summary>
    public int chaseCount;
    public int shotCount;
    /// <summary>
    /// Shot command ids that getActiveShotCommand cycles through using shotCount.
    /// </summary>
    List<sbyte> commandList_ = new List<sbyte>();
	Transform node_; // 発動元ノード
    int index_; // ノード配列インデックス
    bool isSetup_ = false;


	/// <summary>
	/// Command id that setup reads for the shot-category check and for
	/// ShotDefine.getLongCommandIdAttribute.
	/// </summary>
	public int deriveCommandId;
	/// <summary>
	/// Direct children captured in setup when keepWorldUp_ is set; updateKeepWorldUp rotates only
	/// these.
	/// </summary>
	List<Transform> childObjList_ = new List<Transform>();

	string openEffectId_ = string.Empty;
	string exitEffectId_ = string.Empty;
	string exitSeId_ = string.Empty;
	List<Vector3> offsetVectorList_ = new List<Vector3>(); // FunnelOpenとFunnelChaseのoffsetで使う用
    List<string> nodeList_ = new List<string>(); // FunnelOpenとFunnelChaseのnodeで使う用
	/// <summary>
	/// Set in setup from the owner's shot controller IsExecSpAltShot, and only when the derive
	/// command id is in the shot category; otherwise false.
	/// </summary>
	public bool IsAltShotFunnel { get; private set; }

	// 各フェーズ別カスタムインスタンス
	FunnelOpen funnelOpen_ = new FunnelOpen();
	FunnelChase funnelChase_ = new FunnelChase();
	FunnelShoot funnelShoot_ = new FunnelShoot();
	FunnelExit funnelExit_ = new FunnelExit();

	/// <summary>
	/// Rebuilt in setup. The phase methods run whichever key the state machine passes and do
	/// nothing for keys that are absent, so the exit dictionary, which has no -1 entry, has no
	/// leave step.
	/// </summary>
	Dictionary<int,System.Action> openAction_ = new Dictionary<int, System.Action>();
	Dictionary<int,System.Action> chaseAction_ = new Dictionary<int, System.Action>();
	Dictionary<int,System.Action> shootAction_ = new Dictionary<int, System.Action>();
	Dictionary<int,System.Action> exitAction_ = new Dictionary<int, System.Action>();

    /// <summary>
    /// Cached by ready; fade changes nothing while this is null.
    /// </summary>
    Common.Avatar.PrefabSkinMeshs skinMesh_;

    /// <summary>
    /// Each phase runs in two parts: an active part while exit_ is false and a wait part after
    /// toExit sets it. Because toExit clears sec_, the wait part measures its own seconds from
    /// zero.
    /// </summary>
    public class FunnelBase
	{
		protected FunnelCtrl ctrl_;
		protected bool exit_;
		protected float sec_;

		virtual public void enter()
		{
			exit_ = false;
			resetTime();
		}

		protected void toExit()
		{
			exit_ = true;
			resetTime();
		}

		/// <summary>
		/// Advances sec_ by this frame's delta and returns the new total, so a test such as wait_
		/// &lt;= updateTime() both ticks and checks the timer in one step.
		/// </summary>
		protected float updateTime()
		{
			sec_ += Common.AppTime.DeltaTime;
			return sec_;
		}

		protected void resetTime()
		{
			sec_ = 0.0f;
		}
	}


	/// <summary>
	/// Per-funnel settings row. Each phase reads its values list by position through getListValue,
	/// so a short list falls back to that phase's defaults for the missing trailing entries.
	/// </summary>
	public sealed class FunnelParams
	{
		public float time;
		public int count = 99;
		public string shotId = string.Empty;
		// open
		public int openType;
		public List<float> openValues = new List<float>();
		// chase
		public int chaseType;
		public List<float> chaseValues = new List<float>();
		// shoot
		public int shootType;
		public List<float> shootValues = new List<float>();
		// exit
		public int exitType;
		public List<float> exitValues = new List<float>();
		//
		public bool skipShotPhase;
		public float shotInterval;
		public byte decoyType;
		public byte decoyHpType;
		public float decoyValue;
		//
		public string openEffectId = string.Empty;
		public string exitEffectId = string.Empty;
		public string exitSeId = string.Empty;
		public List<sbyte> commandList = new List<sbyte>();
		public List<float> offsets = new List<float>();
        public List<string> nodes = new List<string>();

		public bool keepWorldUp;

		/// <summary>
		/// Builds the key with idx padded to three digits; idx 7 gives fun_007 and idx 1234 gives
		/// fun_1234. Returns null when the table lacks the row, so callers must check the result
		/// before passing it to setup.
		/// </summary>
		public static FunnelParams getFunnelParams(int idx)
		{
			string key = "fun_"+idx.ToString("D3");
			FunnelparamsTableAccessor tableAccessor = Singleton<FunnelparamsTableAccessor>.Instance;
			var tableKey = tableAccessor.getHashFromKey(key);
			if(tableAccessor.containsKeyHash(tableKey)==true){
				FunnelParams prm = new FunnelParams();
				prm.time = tableAccessor.getTime(tableKey);
				prm.count = (int)tableAccessor.getCount(tableKey);
				prm.shotId = tableAccessor.getShotId(tableKey);
				prm.openType = (int)tableAccessor.getOpenType(tableKey);
				prm.openValues = tableAccessor.getOpenValues(tableKey).ToList();
				prm.chaseType = (int)tableAccessor.getChaseType(tableKey);
				prm.chaseValues = tableAccessor.getChaseValues(tableKey).ToList();
				prm.shootType = (int)tableAccessor.getShootType(tableKey);
				prm.shootValues = tableAccessor.getShootValues(tableKey).ToList();
				prm.exitType = (int)tableAccessor.getExitType(tableKey);
				prm.exitValues = tableAccessor.getExitValues(tableKey).ToList();
				// Any nonzero table value turns the skip on.
				prm.skipShotPhase = (0 != tableAccessor.getSkipShotPhase(tableKey)) ? true : false;
				prm.shotInterval = tableAccessor.getShotInterval(tableKey);
				prm.decoyType = tableAccessor.getDecoyType(tableKey);
				prm.decoyHpType = tableAccessor.getDecoyHpType(tableKey);
				prm.decoyValue = tableAccessor.getDecoyValue(tableKey);
				prm.openEffectId = tableAccessor.getOpenEffectId(tableKey);
				prm.exitEffectId = tableAccessor.getExitEffectId(tableKey);
				prm.exitSeId = tableAccessor.getExitSeId(tableKey);
                prm.commandList = tableAccessor.getCommandList(tableKey).ToList();
                prm.offsets = tableAccessor.getOffsets(tableKey).ToList();
                prm.nodes = tableAccessor.getNodes(tableKey).ToList();
				prm.keepWorldUp = tableAccessor.getKeepWorldUp(tableKey);
				return prm;
			}
			return null;
		}
	}


	/// <summary>
	/// Snapshot taken in freePoolCallback so that reactivateFunnel on a later instance can resume
	/// the owner link, timers, shot count and phase.
	/// </summary>
	public class BackupParams
	{
		public UnitBase ownerUnit;
		public UnitBase currentUnit;
		//
		public string effectId;
		public int funnelId;
		public Vector3 position;
		public Quaternion rotation;
		public int deriveCommandId;
		public State state;
		public float processTime;
		public int shotCount;
		public Transform node;
        public int index;
		public BackupParams(FunnelCtrl ctrl)
		{
			backup(ctrl);
		}

		public void backup(FunnelCtrl ctrl)
		{
			ownerUnit = ctrl.ownerUnit_;
			currentUnit = ctrl.currentUnit_;
			//
			effectId = ctrl.effectId_;
			funnelId = ctrl.funnelId_;
			position = ctrl.transform.position;
			rotation = ctrl.transform.rotation;
            deriveCommandId = ctrl.deriveCommandId;
			state = ctrl.state_;
			processTime = ctrl.processTime_;
			shotCount = ctrl.shotCount;
			node = ctrl.node_;
            index = ctrl.index_;
		}
	}

	//--------------------------------------
	// プロパティ
	//--------------------------------------
	public State getState(){ return state_; }
	public float getProcessTime(){ return processTime_; }
	public float getShotTimer(){ return shotTimer_; }
	public ShotCtrl getShotCtrl(){return shotCtrl_; }
	public float getProcessLimit(){ return activateLimit_; }
	public int getShotLimit(){ return shotLimit_; }

	//--------------------------------------
	// フェーズ
	//--------------------------------------
	public Vector3 getSyncVector()
	{
		// Value sent to peers for the current phase: the chase destination during Chase, otherwise
		// the current position. setSyncParams applies it the same way on the receiver, setting the
		// destination for Chase and the position for Shoot.
		switch(state_){
			case State.Chase:
				return funnelChase_.getDestPosition();
			default:
				return gameObject.transform.position;
		}
	}


	/// <summary>
	/// If setSyncParams has not been called for longer than this many seconds, syncExit moves the
	/// funnel to Exit. syncInterval_ only grows in update on online clients that are not host.
	/// </summary>
	private const float SyncTimeOutSec = 0.5f;

	float syncInterval_;
	bool isSync_;
	public void setSyncParams(State state, Vector3 position)
	{
		// Non-decoy funnels ignore sync data. The transition passes sync true to get past the
		// client-side block in transitState, and resetting syncInterval_ restarts the syncExit
		// timeout.
		if(decoyType_==DecoyType.None) return;
		if(state != state_)  transitState(state, true);
		switch(state){
			case State.Chase:
				funnelChase_.setDestPosition(position);
				break;
			case State.Shoot:
				gameObject.transform.position = position;
				break;
		}
		syncInterval_ = 0.0f;
		isSync_ = true;
	}

	public void syncExit()
	{
		// For example, if the last sync arrived 0.6 s ago, 0.5 < 0.6 and the funnel goes to Exit;
		// at 0.4 s nothing happens.
		if(SyncTimeOutSec < syncInterval_){
			transitState(State.Exit, true);
		}
	}

	Vector3 getCurrentOffsetVector()
	{
		// Picks by index_ modulo the list size so many funnels can share a short list; index_ 5
		// with two offsets takes entry 1. An empty list yields zero, and getCurrentNodeName yields
		// an empty name the same way.
		if (offsetVectorList_.Count <= 0) {
			return Vector3.zero;
		}
		return offsetVectorList_[index_ % offsetVectorList_.Count];
	}

    string getCurrentNodeName()
    {
        if (nodeList_.Count <= 0)
        {
            return string.Empty;
        }
        return nodeList_[index_ % nodeList_.Count];
    }


	public void ready()
	{
        // The true argument also searches inactive children.
        skinMesh_ = gameObject.GetComponentInChildren<PrefabSkinMeshs>(true);
	}

    void readyDecoyComponents()
    {
		// Reuses components already on the object and adds a TargetBase or SphereCollider only
		// when none is found.
		if(null == targetBase_){
			targetBase_ = gameObject.GetComponent<TargetBase>();
			if(null == targetBase_) {
				targetBase_ = gameObject.AddComponent<TargetBase>();	
			}
		}
		if(null == collider_){
			collider_ = gameObject.GetComponent<SphereCollider>();
			if(null == collider_) {
				collider_ = gameObject.AddComponent<SphereCollider>();
			}
		}
    }

	public void setFunnelId(int id)
	{
		funnelId_ = id;
	}

	public void setEffectId(string id)
	{
		effectId_ = id;
	}

	public void setup(UnitBase owner, FunnelParams prm, Vector3 dir, int deriveCmdId, Transform node, int index)
	{
		// Order matters here. parentUnit_ and currentUnit_ are set before battle params, decoy and
		// attribute setup. offsetVectorList_, nodeList_ and index_ are filled before the phase
		// objects read them in their own setup. ownerUnit_ is dereferenced a few lines down, so
		// owner must be non-null.
		parentUnit_ = parentUnit_ ?? GetComponent<UnitBase>();

		ownerUnit_ = owner;

        // FunnelはPC前提なので、playerが2人いるシステムでも対応できるように
        // 発動したプレイヤーと現在のプレイヤーを保持するようにする
        if (null != ownerUnit_ && ownerUnit_.isPlayerActress())
        {
            currentUnit_ = ownerUnit_;
        }
        else
        {
            currentUnit_ = UnitManager.Instance.getCurrentPlayer();
        }

		parentUnit_.setBattleParam(ownerUnit_.getBattleParam());

		state_ = State.Open;
		// Remembered for exit type 1, anchor 2.
		startPosition_ = transform.position;

        // Clears the trail on this object so that a reused instance starts without trail segments
        // from its last use.
        var trail = transform.GetComponentInChildren<PigeonCoopToolkit.Effects.Trails.Trail>();
        if (null != trail) {
            trail.ClearSystem(true);
        }

        setDeriveCommandId(deriveCmdId);

		// Must come after setDeriveCommandId because it reads deriveCommandId; the result is
		// passed to the shot controller further down.
		int cmdAttribute = ShotDefine.getLongCommandIdAttribute(parentUnit_, deriveCommandId, ShotDefine.ExShotPart.None);

		activateLimit_ = prm.time;
		processTime_ = 0.0f;
		shotTimer_ = 0.0f;

		shotLimit_ = prm.count;
		commandList_ = prm.commandList;

		offsetVectorList_.Clear();
		// Reads offsets as x, y, z triples. With 7 values max is 2, so two vectors are built and
		// the seventh value is ignored.
		for (int i = 0, max = prm.offsets.Count / 3; i < max; i++)
		{
			offsetVectorList_.Add(new Vector3(prm.offsets[i * 3 + 0], prm.offsets[i * 3 + 1], prm.offsets[i * 3 + 2]));
		}

        nodeList_ = prm.nodes;

		node_ = node;
        index_ = index;

        IsAltShotFunnel = false;
        if(ShotDefine.isShotCategoryCommandId(deriveCmdId) && null != ownerUnit_.ActionCtrl && null != ownerUnit_.ActionCtrl.getShotCtrl())
        {
            IsAltShotFunnel = ownerUnit_.ActionCtrl.getShotCtrl().IsExecSpAltShot;
        }

        // Registers with the owner's action controller; exit() removes the registration again.
        if (null != ownerUnit_.ActionCtrl)
        {
            ownerUnit_.ActionCtrl.addFunnelCtrl(this);
        }

        // setupDecoy must run before setupAttribute, because the attribute choice reads decoyType_
        // and setupDecoy can reset it to None when registration fails.
        setupDecoy(prm);
		setupAttribute();

		keepWorldUp_ = prm.keepWorldUp;
		// Children are captured once here; children added later are not leveled.
		if(keepWorldUp_){
			childObjList_.Clear();
			for(int i=0;i<transform.childCount;i++){
				childObjList_.Add(transform.GetChild(i));
			}
		}

		// Binds the shot table entry to this funnel unit with the command attribute computed
		// above; later shot events in Shoot and Chase go through this controller.
		shotCtrl_.setupFunnelCtrlEventList(parentUnit_,prm.shotId,cmdAttribute);

		// Only Open receives the spawn direction; it is used as the travel vector by the Shot and
		// ShotLookAt open types.
		funnelOpen_.setup(this, prm.openType, prm.openValues, dir);
		funnelChase_.setup(this, prm.chaseType, prm.chaseValues);
		funnelShoot_.setup(this, prm.shootType, prm.shootValues);
		funnelExit_.setup(this, prm.exitType, prm.exitValues);

		// Each enter lambda also writes state_, so state_ changes only when the machine actually
		// enters a phase and always matches it.
		openAction_ = new Dictionary<int, System.Action>(){
			{ -3, ()=>{ state_ = State.Open;funnelOpen_.enter(); } },
			{ -2, ()=>{ funnelOpen_.execute(); } },
			{ -1, ()=>{ funnelOpen_.exit(); } }, 
		};
		chaseAction_ = new Dictionary<int, System.Action>(){
			{ -3, ()=>{ state_ = State.Chase;funnelChase_.enter(); } },
			{ -2, ()=>{ funnelChase_.execute(); } },
			{ -1, ()=>{ funnelChase_.exit(); } },
		};
		shootAction_ = new Dictionary<int, System.Action>(){
			{ -3, ()=>{ state_ = State.Shoot;funnelShoot_.enter(); } },
			{ -2, ()=>{ funnelShoot_.execute(); } },
			{ -1, ()=>{ funnelShoot_.exit(); } },
		};
		exitAction_ = new Dictionary<int, System.Action>(){
			{ -3, ()=>{ state_ = State.Exit;funnelExit_.enter(); } },
			{ -2, ()=>{ funnelExit_.execute(); } },
		};

		skipShotPhase_ = prm.skipShotPhase;
		shotInterval_ = prm.shotInterval;
		openEffectId_ = prm.openEffectId;
		exitEffectId_ = prm.exitEffectId;
		exitSeId_ = prm.exitSeId;

		// Both counters restart for every setup, so the Once chase types and the shot limit count
		// from zero on a reused object.
		chaseCount = 0;
		shotCount = 0;
	}

	public void setupComplete()
	{
		// Must follow setup, which builds the dictionaries the phase handlers read. A new MyFSM is
		// made each time so a reused object starts again in Open, and the keep-up pass levels the
		// children before the first update.
		fsmState_ = new MyFSM();
		//開始位置へ移動したら実行開始.
		fsmState_.transition(phaseOpen);
		updateKeepWorldUp();
	}

	void setupAttribute()
	{
		// Decoys go to a Gimmick layer and plain funnels to a Bullet layer. The Player variant is
		// taken when the owner is a player actress, since isPlayer holds the negation of
		// isPlayerActress. Nothing changes when the object has no CollisionAttribute.
		attribute_ = gameObject.GetComponent<CollisionAttribute>();
		if(null != attribute_){
            bool isPlayer = !ownerUnit_.isPlayerActress();

            if (DecoyType.None != decoyType_)
            {
                // デコイの場合
                if (!isPlayer)
                {
                    gameObject.layer = LayerMask.NameToLayer("PlayerGimmick");
                    attribute_.attribute = CollisionAttribute.Attribute.PlayerGimmick;
                }
                else
                {
                    gameObject.layer = LayerMask.NameToLayer("EnemyGimmick");
                    attribute_.attribute = CollisionAttribute.Attribute.EnemyGimmick;
                }
            }
            else
            {
                // ファンネルの場合
                if (!isPlayer)
                {
                    gameObject.layer = LayerMask.NameToLayer("PlayerBullet");
                    attribute_.attribute = CollisionAttribute.Attribute.PlayerBullet;
                }
                else
                {
                    gameObject.layer = LayerMask.NameToLayer("EnemyBullet");
                    attribute_.attribute = CollisionAttribute.Attribute.EnemyBullet;
                }
            }
		}
	}

	void setupDecoy(FunnelParams prm)
	{
		// The byte values are cast straight to the enums, so table values follow enum order: decoy
		// type 0 None, 1 Self, 2 All; HP type 0 Hp, 1 Count, 2 OwnerHp.
		decoyType_ = (DecoyType)prm.decoyType;
		decoyHpType_ = (DecoyHpType)prm.decoyHpType;
		decoyValue_ = prm.decoyValue;

		if(decoyType_ != DecoyType.None){
			if(null != targetBase_){
				targetBase_.set(parentUnit_, transform, 0);
			}
			if(null != collider_){
				collider_.enabled = true;
				collider_.radius = radius_;
			}
			// With EnableDead off and these three delegates set, hits on the funnel unit call
			// calcDamage, onDamage and onDead on this controller.
			parentUnit_.EnableDead = false;
			parentUnit_.calcDamage = new UnitBase.CalcDamage(calcDamage);
			parentUnit_.onDamageCallback = new UnitBase.OnDamageCallback(onDamage);
			parentUnit_.onDeadCallback = new UnitBase.OnDeadCallback(onDead);

            if (decoyHpType_ == DecoyHpType.Hp)
            {
                parentUnit_.setHitPoint(decoyValue_);
            }
            else if (decoyHpType_ == DecoyHpType.OwnerHp)
            {
                parentUnit_.setHitPoint(ownerUnit_.getMaxHitPoint());
            }
            else if (decoyHpType_ == DecoyHpType.Count)
            {
                // The extra point pairs with the threshold in onDamage: with decoyValue_ 3 the
                // unit starts at 4, each hit is worth 1, and onDead fires once hit points are at
                // or below 1.
                parentUnit_.setHitPoint(decoyValue_ + 1);
            }
			if(decoyType_==DecoyType.Self){
				// A returned id of 0 means registration failed, and the funnel is turned back into
				// a plain, non-damageable funnel.
				decoyId_ = UnitManager.Instance.addDecoy(ownerUnit_, targetBase_);
				if(decoyId_==0) {
					decoyType_ = DecoyType.None;
					collider_.enabled = false;
					parentUnit_.calcDamage = null;
					parentUnit_.onDamageCallback = null;
					parentUnit_.onDeadCallback = null;
				}else if(Battle.Instance.IsOnlineMode && !Battle.Instance.IsHost){
					parentUnit_.EnableBulletDamage = false;
					syncInterval_ = 0.0f;
					isSync_ = false;
				}else{
					parentUnit_.EnableBulletDamage = true;
				}
			}
		}else{
			// Clearing the delegates keeps callbacks from an earlier decoy use of this object from
			// staying attached.
			if(null != collider_){
				collider_.enabled = false;
			}
			parentUnit_.calcDamage = null;
			parentUnit_.onDamageCallback = null;
			parentUnit_.onDeadCallback = null;
		}
	}

	void removeDecoy()
	{
        // Only Self decoys were registered with UnitManager, so only those are removed.
        if (decoyType_ == DecoyType.Self) {
            UnitManager.Instance.removeDecoy(ownerUnit_, decoyId_, targetBase_);
        }
    }

    public void setRandomSeed(uint seed)
    {
        // Seeds the Xorshift that updateOverTargetPosition draws its random angles from; it has no
        // effect if shotCtrl_ is not created yet.
        if(null != shotCtrl_) {
            shotCtrl_.Xorshift.Seed = seed;
        }
    }


	// 登録IDセット
	public void setDeriveCommandId(int commandId)
	{
		deriveCommandId = commandId;
	}

	//--------------------------------------
	// 外部操作
	//--------------------------------------
	// 強制終了リクエスト
	public void abortRequest(bool force = false)
	{
		// The non-forced path asks for Exit. transitState never blocks Exit, so this works on
		// clients as well.
		if(force){

		}else{
			transitState(State.Exit, false);
		}
	}

	//--------------------------------------
	// Behavior系処理
	//--------------------------------------
	void Awake()
	{
		// shotCtrl_ is created before base.Awake, so setup and setRandomSeed can use it.
		shotCtrl_ = new ShotCtrl();
		parentUnit_ = parentUnit_ ?? GetComponent<UnitBase>();
		base.Awake();
	}

	void Update()
	{
		// When the debug flag is set, some other code is expected to call update directly.
		if(UnitBase.debugUpdateComponentManual_g) return;
		update();
	}

	//--------------------------------------
	// 更新処理
	//--------------------------------------
	public void update()
	{
		// Flow per frame: sync timer, open scaling, exit checks, processTime_ growth, current-unit
		// refresh, then the state machine. Exit-phase objects skip the first four, and a zero time
		// scale freezes all but the keep-up pass.
		if(!enabled) return;

		if(0.0f < Common.AppTime.TimeScale){
			if(State.Exit!=state_){
				if(Battle.Instance.IsOnlineMode && !Battle.Instance.IsHost){
					syncInterval_ += Common.AppTime.DeltaTime;
				}

				// While a shot event runs, open scaling and every exit check are skipped until the
				// event's completion callback clears isExecuteShot_; processTime_ still grows
				// meanwhile.
				if(isExecuteShot_==false){
					updateOpenScale();

					// exit
					if(false == ownerUnit_.isAlive){
						fsmState_.transition(phaseExit);
					}

                    if (null != ownerUnit_ && ownerUnit_.isPlayerActress())
                    {
                        // 同期ターゲットはownerに合わせる
                    }
                    else
                    {
                        // 同期ターゲットは現状はplayerに合わせる
                        currentUnit_ = UnitManager.Instance.getCurrentPlayer();
                    }

					// With activateLimit_ 5 the funnel enters Exit on the first unblocked frame
					// after 5 s of processTime_.
					if(activateLimit_ <= processTime_){
						fsmState_.transition(phaseExit);
					}

					// With skipShotPhase_ the Shoot phase never runs, so the shot limit is
					// enforced here instead; shotLimit_ 3 ends the funnel once shotCount reaches
					// 3.
					if(skipShotPhase_ && shotLimit_ <= shotCount){
						fsmState_.transition(phaseExit);
					}
				}

				processTime_ += Common.AppTime.DeltaTime;
			}

			// Runs even during Exit so that the phases that read currentUnit_ keep a valid unit.
			updateCurrentUnit();
			// 状態更新
			fsmState_.update();
		}
		updateKeepWorldUp();
	}

	public void updateKeepWorldUp()
	{
		if(keepWorldUp_){
			foreach(var obj in childObjList_){
				// Keeps only the yaw of each child, so a child at euler (30, 90, 10) becomes (0,
				// 90, 0).
				obj.transform.rotation = Quaternion.Euler(0.0f, obj.rotation.eulerAngles.y, 0.0f);
			}
		}
	}

	// currentUnit_が有効出ない場合、有効なユニットを再設定する
	void updateCurrentUnit()
	{
		// Falls back to UnitManager's current player when the unit is gone or has no MainCtrl, is
		// a reserve, or is a supporter whose support state is not Active.
		bool invalidated = false;

		// 無効なユニット残留
		if(null == currentUnit_ || null == currentUnit_.MainCtrl) {
			invalidated = true;
		// 予備機
		} else if(currentUnit_.MainCtrl.Reserve) {
			invalidated = true;
		// サポーター場合はサポートStateに依存
		} else if (currentUnit_.MainCtrl.Supporter) {
			UnitSupportCtrl supportCtrl = currentUnit_.MainCtrl.getSupportCtrl();
			// サポート中ではない
			if(supportCtrl.getSupportInfo().state != UnitSupportCtrl.State.Active) {
				invalidated = true;
			} else {
				// サポート中
			}
		}
		if(true == invalidated) currentUnit_ = UnitManager.Instance.getCurrentPlayer();
	}

	void OnDestroy()
	{
		// Drops references and empties the action dictionaries so the destroyed object holds
		// nothing further.
		parentUnit_ = null;
		fsmState_ = null;
		shotCtrl_ = null;
		ownerUnit_ = null;
		currentUnit_ = null;
        skinMesh_ = null;
		funnelOpen_ = null;
		funnelChase_ = null;
		funnelShoot_ = null;
		funnelExit_ = null;
		openAction_.Clear();
		chaseAction_.Clear();
		shootAction_.Clear();
		exitAction_.Clear();
		childObjList_.Clear();
	}

	//--------------------------------------
	// フリープールコールバック
	//--------------------------------------
	public void freePoolCallback()
	{
		// The decoy is always unregistered. The funnel is backed up only when BulletManager asks
		// for it and the funnel was not already exiting, so an exiting funnel is not revived.
		removeDecoy();
		if(BulletManager.Instance.BackupFunnel && state_!=State.Exit)
		{
			ownerUnit_.ActionCtrl.backupFunnel(new BackupParams(this));
		}
	}

	// リアクティブ
	public void reactivateFunnel(FunnelCtrl.BackupParams backupParams)
	{
		// Only the current unit, time, shot count and phase are restored. The transition uses sync
		// false, so for a decoy on an online client only Open or Exit goes through.
		currentUnit_ = backupParams.currentUnit;
		processTime_ = backupParams.processTime;
		shotCount = backupParams.shotCount;

		// 遷移する
		transitState(backupParams.state, false);
	}


	//--------------------------------------
	// state
	//--------------------------------------

	int phaseOpen(int state)
	{
		// All four handlers return 0 regardless of the key.
		if(openAction_.ContainsKey(state)) openAction_[state]();
		return 0;
	}

	int phaseChase(int state)
	{
		if(chaseAction_.ContainsKey(state)) chaseAction_[state]();
		return 0;
	}

	int phaseShoot(int state)
	{
		if(shootAction_.ContainsKey(state)) shootAction_[state]();
		return 0;
	}

	int phaseExit(int state)
	{
		if(exitAction_.ContainsKey(state)) exitAction_[state]();
		return 0;
	}

	void transitState(State state, bool sync = false)
	{
		// For decoys on an online client that is not host, local requests may only enter Open or
		// Exit; Chase and Shoot arrive from the host through setSyncParams, which passes sync
		// true.
		if( sync == false && decoyType_!=DecoyType.None ){
			if(state!=State.Open && state!=State.Exit){
				if(Battle.Instance.IsOnlineMode && !Battle.Instance.IsHost)	return;
			}
		}

		switch(state){
			case State.Open: fsmState_.transition(phaseOpen); break;
			case State.Chase: fsmState_.transition(phaseChase); break;
			case State.Shoot: fsmState_.transition(phaseShoot); break;
			case State.Exit: fsmState_.transition(phaseExit); break;
		}
	}

	void exit()
	{
        //エフェクト再生.
        if (string.Empty != exitEffectId_) {
            // Plays the exit effect and sound, unregisters from the owner and the decoy list, and
            // stops coroutines before stop(). Both the Exit phase and onDead end here.
            EffectManager.Instance.playOneShot(exitEffectId_, null, transform.position, transform.rotation, Vector3.one);
        }

        //SE再生.
        if (string.Empty != exitSeId_) {
            Sound.Player.playSE(exitSeId_);
        }

        if (null != ownerUnit_.ActionCtrl)
        {
            ownerUnit_.ActionCtrl.removeFunnelCtrl(this);
        }

		removeDecoy();

		StopAllCoroutines();
		stop();
	}

	public float calcDamage(BulletBase bullet, CollisionManager.AdditionalInfo additionalInfo)
	{
		// Count decoys take exactly 1 per hit whatever the bullet. Otherwise the funnel unit's
		// battle params turn the bullet's attack params into damage scaled by its decay ratio, and
		// a null bullet gives 0.
		if(decoyHpType_==DecoyHpType.Count) return 1.0f;
		float decayRatio = 1.0f;
		if(null != bullet) decayRatio = bullet.calcDecayBulletDamageRatio();
		float damage = 0.0f;
		if(null != parentUnit_ && null != bullet) damage = parentUnit_.getBattleParam().calcDamage(bullet.getBulletAttackParams(), decayRatio, additionalInfo);
		return damage;
	}

	public void onDamage(BulletBase bullet, CollisionManager.AdditionalInfo additionalInfo, Vector3 hitPosition, float damage)
	{
		// Uses 1.0 as the floor rather than 0, which is why Count decoys start at value + 1.
		if(parentUnit_.getHitPoint() <= 1.0f){
			onDead(bullet, hitPosition);
		}
	}

	public void onDead(BulletBase bullet, Vector3 hitPosition)
	{
		// Goes straight to exit(), so a destroyed decoy skips the Exit phase movement and fade.
		exit();
	}
	
	//--------------------------------------
	// ショットイベントトリガー
	//--------------------------------------
	public static System.Collections.IEnumerator executeTrigger(Btl.UnitCtrl.UnitArmsCtrl.ShotEventFuncData evtFuncData, ShotCtrl shotCtrl, 
                                                                //プレハブからオブジェクトを生成するので、プレハブ取得のためにnameを渡している
                                                                Dictionary<int, Transform> nodeList, ShotDefine.ShotComplete callback)
	{
		// Waits for evt.timing, then spawns evt.count funnels, one per step, each on a node picked
		// in turn from evt.nodes, waiting evt.interval between steps. It always finishes by
		// calling callback, even when the effect prefab is missing and nothing spawns.
		UnitBase unit = evtFuncData.parent;
		ShotEvents.ShotEvent evt = evtFuncData.evt;
		BulletBase bullet = evtFuncData.bullet;

		if (BulletManager.Instance.isExistPrefab(evt.effectId))
        {
            // A local generator seeded from the shot controller supplies one random value per
            // spawned funnel, so spawns follow that seed.
            PMath.Xorshift xorshift = new PMath.Xorshift(shotCtrl.Xorshift.Seed);

			if(0.0f < evt.timing){
				yield return evtFuncData.shotTiming.waitSec(evt.timing);
			}

			TargetBase target = null;
			// With no interval every funnel shares the target locked at the start; with an
			// interval the lock is read again at each step.
			if (evt.interval == 0.0f) {
				target = unit.LockCtrl.getLockTarget();
			}
			var shotSpread = new ShotDefine.ShotSpread(evt,0);
			for (int i = 0; i < evt.count; ++i) {
				if (0.0f < evt.interval) {
					target = unit.LockCtrl.getLockTarget();
				}

                //リストの要素番号 = (発射回数)%(リスト数) で、要素番号を決める
				int nodeIdx = i % (evt.nodes.Count);
				string nodeName = evt.nodes[nodeIdx];

				shotSpread.update(i);

                // Nodes are looked up by the hash of their name. A name missing from nodeList
                // spawns nothing, but the step and its wait still count.
                int hash = nodeName.GetHashCode();
                Transform node = null;
                if (nodeList.TryGetValue(hash, out node)) {
                    GameObject funnelObj = ShotDefine.createFunnel(unit, evt, target, node, node.forward, shotSpread, i, xorshift.Random);
                }

				if (0.0f < evt.interval) {
					yield return evtFuncData.shotTiming.waitSec(evt.interval);
				}
			}
			xorshift = null;
		}

		// Receives the same unit, event and bullet that came in through evtFuncData.
		callback(unit, evt, bullet);
	}


	//--------------------------------------
	// ユーティリティ
	//--------------------------------------
	public static UnitBase getFunnelPlayerUnit(UnitBase unit, UnitBase defaultOwner=null)
	{
		// Like getFunnelOwner, but also falls back to defaultOwner when the owner has no MainCtrl.
		UnitBase owner = getFunnelOwner(unit);
		if(null==owner) return defaultOwner;
		if(null == owner.MainCtrl) return defaultOwner;
		return owner;
	}

	public static UnitBase getFunnelOwner(BulletBase blt, UnitBase defaultOwner=null)
	{
		// Resolves a bullet to the unit that fired it and then to that unit's funnel owner; a null
		// bullet or owner gives defaultOwner.
		if(null == blt || null == blt.getOwnerUnit()) return defaultOwner;
		return getFunnelOwner(blt.getOwnerUnit(), defaultOwner);
	}

	public static UnitBase getFunnelOwner(UnitBase unit, UnitBase defaultOwner=null)
	{
		if(null == unit) return defaultOwner;
		// A unit counts as a funnel only if it has a FunnelCtrl with an owner; for any other unit
		// defaultOwner is returned, which is null by default.
		if(null == unit.FunnelCtrl || null == unit.FunnelCtrl.OwnerUnit) return defaultOwner;
		return unit.FunnelCtrl.OwnerUnit;
	}

    private void fade(float alpha)
    {
        if(null != skinMesh_)
        {
            foreach (Material mat in skinMesh_.AllMaterial)
            {
                if(null != mat)
                {
                    // Writes half of alpha to _Cutoff on every material: fade(0) gives 0 and
                    // fade(1) gives 0.5; Open ramps alpha toward 1 and the Exit wait ramps it back
                    // down.
                    mat.SetFloat("_Cutoff", alpha * 0.5f);
                }
            }
        }
    }

    private bool openScale_ = false;
    private float openScaleTime_ = 0.0f;
    /// <summary>
    /// A positive time starts the scale-up at startScale; zero or less turns it off, leaving the
    /// current scale unchanged.
    /// </summary>
    private void requestOpenScale(float scaleTime, float startScale)
    {
        if (scaleTime > 0.0f)
        {
            openScale_ = true;
            openScaleTime_ = scaleTime;
            openScaleStart_ = startScale;
            transform.localScale = Vector3.one * startScale;
        }
        else
        {
            openScale_ = false;
        }
    }

    private float openScaleStart_ = 0.2f;
    private void updateOpenScale()
    {
        // The ratio is processTime_ over openScaleTime_ and is held at 1 once the time passes;
        // with a 0.5 s scale time, at 0.25 s the eased value of 0.5 blends from openScaleStart_
        // toward 1.
        if (openScale_ && 0.0f <= processTime_ )
        {
            float time = 1.0f;
            if (processTime_ < openScaleTime_)
            {
                time = processTime_ / openScaleTime_;
            }
            transform.localScale = Vector3.one * ((1.0f - openScaleStart_) * MathUtil.easeRatio(MathUtil.EaseType.EaseIn, time) + openScaleStart_);
        }
    }


	//--------------------------------------
	// ショットイベント
	//--------------------------------------

    private void executeShotEvent()
	{
		// Blocks update's exit checks and Shoot's wait until the completion callback runs,
		// whatever the abort flag it reports.
		isExecuteShot_ = true;
		shotCtrl_.execEvents(parentUnit_, getActiveShotCommand(), 0, (abort)=>{
			isExecuteShot_ = false;
		});
	}

	bool isExecuteShotEvent()
	{
		return (isExecuteShot_);
	}

	int getActiveShotCommand()
	{
		// Cycles the command list by shotCount; with list [2, 5] and shotCount 3 the index is 1
		// and command 5 fires. An empty list gives 0.
		if (0 < commandList_.Count) {
			int index = shotCount % commandList_.Count;
			return commandList_[index];
		}
		return 0;
	}


	static float getListValue(List<float> values, int index, float defaultValue = 0.0f)
	{
		// Returns defaultValue for any index past the end, which lets the table give shorter value
		// lists.
		if(index < values.Count)
		{
			return values[index];
		}
		return defaultValue;
	}



	//--------------------------------------
	// フェーズ: はじめ
	//--------------------------------------
	// 発射
	public sealed class FunnelOpen : FunnelBase
	{
		/// <summary>
		/// The type is compared by number in enter, so order matters: Shot 0, Unit 1, ShotLookAt 2,
		/// NodeAttach 3, FixPosition 4.
		/// </summary>
		enum OpenType
		{
			Shot, Unit, ShotLookAt, NodeAttach, FixPosition
		}

		enum LookType
		{
			Target, NodeForward
		}

		Vector3 vector_ = Vector3.zero;

		string node_ = string.Empty;
		bool attachNode_;

		int type_;
		float time_;
		float wait_;
		float speed_;
		LookType lookType_;

		public void setup(FunnelCtrl ctrl, int type, List<float> values, Vector3 dir)
		{
			ctrl_ = ctrl;
			type_ = type;

			switch((OpenType)type_){
				case OpenType.Shot:
				case OpenType.ShotLookAt:
					setupTypeShot(values, dir);
					break;
				case OpenType.Unit:
					setupTypeUnit(values);
					break;
				case OpenType.NodeAttach:
					setupTypeNodeAttach(values);
					break;
				case OpenType.FixPosition:
					setupTypeFixPosition(values);
					break;
			}
		}

		void setupTypeShot(List<float> values, Vector3 dir)
		{
			// Value layout: 0 phase time (default 20), 1 wait after it (0.25), 2 speed (0.05); the
			// travel vector is the spawn direction.
			time_ = getListValue(values, 0, 20.0f);
			wait_ = getListValue(values, 1, 0.25f);
			speed_ = getListValue(values, 2, 0.05f);
			vector_ = dir;
		}
		void setupTypeUnit(List<float> values)
		{
			time_ = getListValue(values, 0, 20.0f);
			wait_ = getListValue(values, 1, 0.25f);
			speed_ = getListValue(values, 2, 0.05f);
			// Values 3 to 5 give an offset in the current unit's local space; executeOpenUnit
			// rotates it by the unit's rotation.
			vector_ = new Vector3(getListValue(values, 3, 0.0f), getListValue(values, 4, 0.0f), getListValue(values, 5, 0.0f));
		}
		void setupTypeNodeAttach(List<float> values)
		{
			time_ = getListValue(values, 0, 20.0f);
			wait_ = getListValue(values, 1, 0.25f);
		}
		void setupTypeFixPosition(List<float> values)
		{
			time_ = getListValue(values, 0, 20.0f);
			wait_ = getListValue(values, 1, 0.25f);
			speed_ = getListValue(values, 2, 0.24f);
			// Values: 0 time, 1 wait, 2 lerp speed (0.24), 3 look type as an integer, with 0
			// meaning Target and 1 meaning NodeForward.
			lookType_ = (LookType)(int)getListValue(values, 3, 0.0f);

            // The offset and node are chosen by index_ from the controller's shared lists, so each
            // funnel takes its own slot.
            vector_ = ctrl_.getCurrentOffsetVector();
            node_ = ctrl_.getCurrentNodeName();
            if (string.Empty != node_)
            {
                attachNode_ = true;
            }
		}

		public override void enter()
		{
			base.enter();
			// Starts fully faded; execute raises the fade over time_ and exit sets it to 1.
			ctrl_.fade(0.0f);
			//エフェクト再生.
			if (string.Empty != ctrl_.openEffectId_) {
				EffectManager.Instance.playOneShot(ctrl_.openEffectId_, null, ctrl_.transform.position, Quaternion.identity, Vector3.one);
			}
			// Type 2 (ShotLookAt) and type 3 (NodeAttach) face the current unit's lock target on
			// entry, and NodeAttach first jumps to the spawn node.
			if(type_==2||type_==3){
				if(type_==3){
					if(null!=ctrl_.node_){
						ctrl_.transform.position = ctrl_.node_.position;
					}
				}
				TargetBase target = ctrl_.currentUnit_.LockCtrl.getLockTarget();
				if(null!=target) ctrl_.transform.LookAt(target.transform);
			}
		}

		public void execute()
		{
			if(false == exit_){
				// The fade follows elapsed time: with time_ 20 and sec_ 5, fade(0.25) sets the
				// cutoff to 0.125.
				if(0.0f<=time_){
					ctrl_.fade(sec_/time_);
				}

				// Unknown type values move like Shot.
				switch((OpenType)type_){
					case OpenType.Shot: executeOpenShot(); break;
					case OpenType.Unit: executeOpenUnit(); break;
					case OpenType.ShotLookAt: executeOpenShotLookAt(); break;
					case OpenType.NodeAttach: executeOpenNodeAttach(); break;
					case OpenType.FixPosition: executeOpenFixPosition(); break;
					default: executeOpenShot(); break;
				}
			}else{
				// After the wait the phase moves to Chase; the request is non-sync, so for a decoy
				// on an online client it waits for the host.
				if(wait_<=updateTime()) {
				ctrl_.transitState(State.Chase, false);
				}
			}
		}

		public void exit()
		{
			ctrl_.fade(1.0f);
		}

		void executeOpenShot()
		{
			// DeltaRatio scales the per-frame step, so vector_ times speed_ is the distance moved
			// per reference frame.
			ctrl_.transform.position += (Vector3)(vector_ * speed_ * Common.AppTime.DeltaRatio);
			if(time_<=updateTime()) {
				toExit();
			}
		}

		void executeOpenUnit()
		{
			// Lerps toward the current unit's position plus the offset turned by the unit's
			// rotation, so the funnel trails the unit as it turns.
			ctrl_.transform.position = Vector3.Lerp(ctrl_.transform.position, ctrl_.currentUnit_.transform.position + ctrl_.currentUnit_.transform.rotation * vector_, speed_ * Common.AppTime.DeltaRatio);
			if(time_<=updateTime()) {
				toExit();
			}
		}

		void executeOpenShotLookAt()
		{
			TargetBase target = ctrl_.currentUnit_.LockCtrl.getLockTarget();
			if(null!=target) ctrl_.transform.LookAt(target.transform);
			ctrl_.transform.position += (Vector3)(vector_ * speed_ * Common.AppTime.DeltaRatio);
			if(time_<=updateTime()) {
				toExit();
			}
		}

		void executeOpenNodeAttach()
		{
			if(null != ctrl_.node_){
				ctrl_.transform.position = ctrl_.node_.position;
			}
			TargetBase target = ctrl_.currentUnit_.LockCtrl.getLockTarget();
			if (null != target) ctrl_.transform.LookAt(target.transform);
			if(time_<=updateTime()) {
				toExit();
			}
		}

		void executeOpenFixPosition()
		{
			// The goal is the named node on the current unit when one is set, else the unit
			// itself, with the offset in that transform's space.
			Transform tr = ctrl_.CurrentUnit.transform;
			Transform nodeTr = null;
			Vector3 goalPos = Vector3.zero;
            if (attachNode_)
            {
                nodeTr = ctrl_.CurrentUnit.ActionCtrl.getShotCtrl().getNode(ctrl_.parentUnit_, tr, node_);
                goalPos = nodeTr.position + nodeTr.rotation * vector_;
            }
            else
            {
                goalPos = tr.position + tr.rotation * vector_;
            }
            ctrl_.transform.position = Vector3.Lerp(ctrl_.transform.position, goalPos, speed_ * Common.AppTime.DeltaRatio);

			// NodeForward copies the node's forward, or the unit's forward when no node is
			// attached.
			if (lookType_ == LookType.Target)
			{
				TargetBase target = ctrl_.currentUnit_.LockCtrl.getLockTarget();
				if (null != target) ctrl_.transform.LookAt(target.transform);
			}else if(lookType_ == LookType.NodeForward){
				if(null != nodeTr){
					ctrl_.transform.forward = nodeTr.forward;
				}else{
					ctrl_.transform.forward = tr.forward;
				}
			}
			
			if(time_<=updateTime()) {
				toExit();
			}
		}
	}

	//--------------------------------------
	// フェーズ: ついていき
	//--------------------------------------
	// 発射 => ついていき
	public sealed class FunnelChase : FunnelBase
	{
		/// <summary>
		/// Compared by number from the table: None 0, Chase 1, ChaseOnce 2, Triangle 3,
		/// TriangleOnce 4, WingForm 5, WingFormOnce 6, NoneLookAt 7, FixPosition 8, OverTarget 9,
		/// Homing 10.
		/// </summary>
		enum ChaseType
		{
			None,Chase,ChaseOnce,Triangle,TriangleOnce,WingForm,WingFormOnce,NoneLookAt,FixPosition,OverTarget,Homing
		}

		enum LookType
		{
			Target, NodeForward
		}

		Vector3 src_ = Vector3.zero;
		Vector3 dest_ = Vector3.zero;
		Vector3 offset_ = Vector3.zero;
		string node_ = string.Empty;
		bool first_ = true;
		bool attachNode_;

		float currentAngle_ = 0.0f;
		float currentSpeed_ = 0.0f;
		float rx_ = 10.0f;
		float ry_ = 10.0f;
		float addAngle_ = 25.0f;
		float decAngle_ = 10.0f;
		float maxAngle_ = 45.0f;
		float minAngle_ = 5.0f;
		float addSpeed_ = 10.0f;
		float decSpeed_ = 10.0f;
		float maxSpeed_ = 30.0f;
		float minSpeed_ = 5.0f;

		int type_;
		float wait_;
		bool onetimeMove_;
		float destRange_;
		float moveRatio_;
		float moveEndDist_;
		int anchorType_;
		bool useEasing_;
		MathUtil.EaseType easeType_;
		float easeTime_;
		LookType lookType_;

		public Vector3 getDestPosition()
		{
			return dest_;
		}

		public void setDestPosition(Vector3 dest)
		{
			dest_ = dest;
		}

		public void setup(FunnelCtrl ctrl, int type, List<float> values)
		{
			ctrl_ = ctrl;
			type_ = type;
			// Cleared first so that only the Once types set it again through setupTypeChase.
			onetimeMove_ = false;

			switch((ChaseType)type_){
				default:
					break;
				case ChaseType.None:
					setupTypeNone(values);
					break;
				case ChaseType.Chase:
				case ChaseType.Triangle:
				case ChaseType.WingForm:
					setupTypeChase(values);
					break;
				case ChaseType.ChaseOnce:
				case ChaseType.TriangleOnce:
				case ChaseType.WingFormOnce:
					setupTypeChase(values, true);
					break;
				case ChaseType.NoneLookAt:
					setupTypeNoneLookAt(values);
					break;
				case ChaseType.FixPosition:
					setupTypeFixPosition(values);
					break;
				case ChaseType.OverTarget:
					setupTypeOverTarget(values);
					break;
				case ChaseType.Homing:
					setupTypeHoming(values);
					break;
			}
		}

		public override void enter()
		{
			base.enter();
			// Resets the funnel's own lock before the first updateCurrentTarget copies the current
			// unit's lock onto it.
			ctrl_.parentUnit_.LockCtrl.reset();
			// Start point for eased movement, which runs from src_ to dest_.
			src_ = ctrl_.transform.position;
			first_ = true;
		}

		public void execute()
		{
			Dictionary<ChaseType, System.Action> action = new Dictionary<ChaseType, System.Action>() {
				{ ChaseType.None, ()=>{ executeNoneChase(); } },
				{ ChaseType.Chase, ()=>{ executeChaseStandard(); } },
				{ ChaseType.ChaseOnce, ()=>{ executeChaseStandard(); } },
				{ ChaseType.Triangle, ()=>{ executeChaseDeltaForm(); } },
				{ ChaseType.TriangleOnce, ()=>{ executeChaseDeltaForm(); } },
				{ ChaseType.WingForm, ()=>{ executeChaseWingForm(); } },
				{ ChaseType.WingFormOnce, ()=>{ executeChaseWingForm(); } },
				{ ChaseType.NoneLookAt, ()=>{ executeNoneChaseLerpLookAt(); } },
				{ ChaseType.FixPosition, ()=>{ executeFixPosition(); } },
				{ ChaseType.OverTarget, ()=>{ executeChaseOverTarget(); } },
				{ ChaseType.Homing, () => { executeChaseHoming(); } },
			};
			// Unknown type values do nothing, so the funnel stays in Chase until update's time
			// limit forces Exit.
			if(action.ContainsKey((ChaseType)type_)) action[(ChaseType)type_]();
		}

		public void exit()
		{
			ctrl_.chaseCount++;
		}

		/// <summary>
		/// With skipShotPhase_ the funnel loops into a new Chase, firing from skipShotExecute,
		/// instead of going to Shoot.
		/// </summary>
		void requestNextPhase(){
			if(ctrl_.skipShotPhase_){
				ctrl_.transitState(State.Chase);
			}else{
				ctrl_.transitState(State.Shoot);
			}
		}

		void skipShotExecute()
		{
			// Fires at once when the timer is empty, then reloads it; with an interval of 0.5 it
			// fires on entry and again each time the 0.5 s countdown runs out.
			if(ctrl_.skipShotPhase_ && 0.0f<ctrl_.shotInterval_){
				if(ctrl_.shotTimer_<=0.0f) {
					ctrl_.shotTimer_ = ctrl_.shotInterval_;
					ctrl_.shotCtrl_.execEvents(ctrl_.parentUnit_, ctrl_.getActiveShotCommand(), 0, null);
					ctrl_.shotCount++;
				}else{
					ctrl_.shotTimer_ -= Common.AppTime.DeltaTime;
				}
			}
		}

        bool enableCurrentTarget()
        {
            UnitLockCtrl lockCtrl = ctrl_.parentUnit_.LockCtrl;
            return null == lockCtrl.getLockTarget() ? false : true;
        }

		/// <summary>
		/// Mirrors the current unit's lock onto the funnel unit's lock and returns true only when
		/// it changed, which the chase types use to recompute dest_.
		/// </summary>
		bool updateCurrentTarget()
		{
			TargetBase currentTarget = ctrl_.parentUnit_.LockCtrl.getLockTarget();
			TargetBase target = ctrl_.currentUnit_.LockCtrl.getLockTarget();
			if(target != currentTarget){
				if(null != target){
					ctrl_.parentUnit_.LockCtrl.setLockTarget(target, false);
				}else{
					ctrl_.parentUnit_.LockCtrl.reset();
				}
				return true;
			}
			return false;
		}

		void setupTypeNone(List<float> values)
		{
			wait_ = getListValue(values, 0, 0.25f);
		}

		void setupTypeChase(List<float> values, bool once = false)
		{
			// Value layout: 0 wait, 1 random spread radius, 4 anchor, 5 to 7 offset, 8 easing
			// flag. Slots 2 and 3 mean ease type and time when easing, else lerp ratio and stop
			// distance.
			useEasing_ = (0.0f == getListValue(values, 8, 0.0f)) ? false : true;
			wait_ = getListValue(values, 0, 0.25f);
			destRange_ = getListValue(values, 1, 0.25f);
			if(useEasing_){
				easeType_ = MathUtil.intToEaseType((int)getListValue(values, 2, 0.0f));
			    easeTime_ = getListValue(values, 3, 0.5f);
			}else{
				moveRatio_ = getListValue(values, 2, 0.05f);
				moveEndDist_ = getListValue(values, 3, 0.25f);
			}
			anchorType_ = (int)getListValue(values, 4, 0.0f);
			offset_ = new Vector3(getListValue(values, 5, 0.0f), getListValue(values, 6, 0.0f), getListValue(values, 7, 0.0f));
			onetimeMove_ = once;
		}

		void setupTypeNoneLookAt(List<float> values)
		{
			// Reuses dest_ as storage: x and y are the minimum and maximum turn rates and z the
			// seconds to ramp between them, all read in executeNoneChaseLerpLookAt.
			dest_.x = getListValue(values, 1, 0.05f);
            dest_.y = getListValue(values, 2, 0.5f);
            dest_.z = getListValue(values, 3, 2.0f);
		}

		void setupTypeFixPosition(List<float> values)
		{
			wait_ = getListValue(values, 0, 0.25f);
			moveRatio_ = getListValue(values, 1, 0.24f);
			lookType_ = (LookType)(int)getListValue(values, 2, 0.0f);
            offset_ = ctrl_.getCurrentOffsetVector();
			node_ = ctrl_.getCurrentNodeName();

            if (string.Empty != node_)
            {
                attachNode_ = true;
            }
		}

		void setupTypeOverTarget(List<float> values)
		{
			// Value layout: 0 wait, 5 easing flag, 1 and 2 ease type and time or lerp ratio and
			// stop distance, 3 and 4 the random pitch and yaw ranges in degrees.
			useEasing_ = (0.0f == getListValue(values, 5, 0.0f)) ? false : true;
			wait_ = getListValue(values, 0, 0.25f);
			if(useEasing_){
				easeType_ = MathUtil.intToEaseType((int)getListValue(values, 1, 0.0f));
			    easeTime_ = getListValue(values, 2, 0.5f);
			}else{
				moveRatio_ = getListValue(values, 1, 0.24f);
				moveEndDist_ = getListValue(values, 2, 0.24f);
			}
			rx_ = getListValue(values, 3, 0.0f);
			ry_ = getListValue(values, 4, 0.0f);
			offset_ = ctrl_.getCurrentOffsetVector();
		}

		/// <summary>
		/// Values 0 to 7 are the turn-rate gain, loss, maximum and minimum, then the speed gain,
		/// loss, maximum and minimum. The homing speed restarts at 15 on every setup.
		/// </summary>
		void setupTypeHoming(List<float> values) {
			addAngle_ = getListValue(values, 0, 5.0f);
			decAngle_ = getListValue(values, 1, 25.0f);
			maxAngle_ = getListValue(values, 2, 12.5f);
			minAngle_ = getListValue(values, 3, 5.0f);
			addSpeed_ = getListValue(values, 4, 7.5f);
			decSpeed_ = getListValue(values, 5, 0.5f);
			maxSpeed_ = getListValue(values, 6, 25.0f);
			minSpeed_ = getListValue(values, 7, 10.0f);
			currentAngle_ = 0.0f;
			currentSpeed_ = 15.0f;
		}

		void executeNoneChase()
		{
            updateCurrentTarget();
            if (enableCurrentTarget())
            {
                // Faces the lock's last target position and fires only while a target is locked;
                // the phase still ends after wait_ either way.
                ctrl_.transform.LookAt(ctrl_.parentUnit_.LockCtrl.getLastTargetPosition());
                skipShotExecute();
            }

			if(wait_ <= updateTime()) {
				requestNextPhase();
			}
		}

		void executeNoneChaseLerpLookAt()
		{
            updateCurrentTarget();
            if (enableCurrentTarget())
            {
                UnitLockCtrl lockCtrl = ctrl_.currentUnit_.LockCtrl;
                if (null != lockCtrl)
                {
                    TargetBase target = lockCtrl.getLockTarget();
                    if(null != target) 
                    {
                        // The turn rate ramps from x to y over z seconds; with 0.05, 0.5 and 2, at
                        // 1 s it is 0.275 of the way toward the target each frame.
                        float sprMin = dest_.x;
                        float sprMax = dest_.y;
                        float sprFlip = dest_.z;
                        Quaternion q1 = Quaternion.LookRotation(target.transform.position - ctrl_.transform.position);
                        Quaternion q2 = ctrl_.transform.rotation;
                        float sprt = 1.0f;
                        if (sec_ < sprFlip)
                        {
                            sprt = sec_ / sprFlip;
                        }
                        float spr = Mathf.Lerp(sprMin, sprMax, sprt);
                        ctrl_.transform.rotation = Quaternion.Lerp(q2, q1, spr);
                    }
                }
                skipShotExecute();
            }

			if(wait_ <= updateTime()) {
				requestNextPhase();
			}
		}

		void executeChaseStandard()
		{
			// Picks the destination: anchor 0 is near the lock target, falling back to the current
			// unit; 1 is near the current unit; any other value keeps the funnel where it is. The
			// offset is then added.
			System.Action procConf = ()=>{
				if(anchorType_==0){
					// ロックオンターゲットに対してかける
					TargetBase target = ctrl_.parentUnit_.LockCtrl.getLockTarget();
					if(null!=target){
						// Rotating the vector (r, r, r) keeps its length, so the point lies at
						// destRange_ times about 1.73 in a random direction; 0.25 gives about
						// 0.43.
						dest_ = target.transform.position + (Quaternion.Euler(MathUtil.RandomVector() * 180.0f) * (Vector3.one * destRange_));
					}else{
						dest_ = ctrl_.currentUnit_.transform.position + (Quaternion.Euler(MathUtil.RandomVector() * 180.0f) * (Vector3.one * destRange_));
					}
				}else if(anchorType_==1){
					// プレイヤーに対してかける
					dest_ = ctrl_.currentUnit_.transform.position + (Quaternion.Euler(MathUtil.RandomVector() * 180.0f) * (Vector3.one * destRange_));
				}else{
					// ファンネル位置にかける
					dest_ = ctrl_.transform.position;
				}
				dest_+=offset_;
			};

			// Here the destination is recomputed only when the lock target changes, plus once
			// after each phase request below.
			if(updateCurrentTarget()) procConf();

			if(false == exit_){
				// A Once type that has already finished one Chase goes straight to its wait part
				// without moving.
				if(onetimeMove_ && 0<ctrl_.chaseCount){
					toExit();
				}else{
					skipShotExecute();
					if(false == useEasing_){
						Vector3 diff = dest_ - ctrl_.transform.position;
						float dist = diff.sqrMagnitude;
						// Squared distances are compared; with moveEndDist_ 0.25 the move stops
						// once the squared distance is at most 0.0625.
						if(moveEndDist_ * moveEndDist_ < dist){
							ctrl_.transform.position = Vector3.Lerp (ctrl_.transform.position, dest_, moveRatio_ * Common.AppTime.DeltaRatio);
						}else{
							toExit();
						}
					}else{
						// The eased path uses LerpUnclamped, so ease types that pass 1 can carry
						// the funnel past dest_.
						if(updateTime() < easeTime_)
						{
							float easeRatio = MathUtil.easeRatio(easeType_, Mathf.Clamp01(sec_ / easeTime_));
							ctrl_.transform.position = Vector3.LerpUnclamped(src_, dest_, easeRatio);
						}else{
							toExit();
						}
					}

					UnitLockCtrl lockCtrl = ctrl_.parentUnit_.LockCtrl;
					if(null != lockCtrl){
						TargetBase target = lockCtrl.getLockTarget();
						if(null != target){
							ctrl_.transform.LookAt(target.transform);
						}else{
							// With no target the funnel takes the owner's rotation.
							ctrl_.transform.rotation = ctrl_.ownerUnit_.transform.rotation;
						}
					}
				}
			}else{
				// Once the wait has passed, the next phase is requested and a fresh destination is
				// chosen for it.
				if(wait_ <= updateTime()) {
					requestNextPhase();
					procConf();
				}
			}
		}

		void executeChaseDeltaForm()
		{
			System.Action procConf = ()=>{
				// Slots repeat every four funnels and mirror for the next four: index_ 5 gives n
				// 1, h 0, while index_ 6 gives n 2, h 1, which flips the offset.
				int n = ctrl_.index_ % 4; // 本数は4本ある
				int h = ctrl_.index_ % 8 / 4;
				if(anchorType_==0){
					// ロックオンターゲットに対してかける
					Vector3 pos = MathUtil.deltaCone(n) * destRange_;
					if(h!=0) pos *= -1;
					TargetBase target = ctrl_.parentUnit_.LockCtrl.getLockTarget();
					if(null!=target){
						dest_ = target.transform.position + pos;
					}else{
						dest_ = ctrl_.currentUnit_.transform.position + pos;
					}
				}else if(anchorType_==1){
					// プレイヤーに対してかける
					Vector3 pos = MathUtil.deltaCone(n) * destRange_;
					if(h!=0) pos *= -1;
					dest_ = ctrl_.currentUnit_.transform.position + pos;
				}else{
					// ファンネル位置にかける
					dest_ = ctrl_.transform.position;
				}
				dest_+=offset_;
			};

			if(updateCurrentTarget()){
				if(null!=ctrl_.parentUnit_.LockCtrl.getLockTarget()){
					procConf();
				}
			}
			if(false == exit_){
				// Unlike the standard chase, the destination is recomputed every active frame, so
				// the formation follows a moving anchor.
				procConf();
				if(onetimeMove_ && 0<ctrl_.chaseCount){
					toExit();
				}else{
					skipShotExecute();
					if(false == useEasing_){
						Vector3 diff = dest_ - ctrl_.transform.position;
						float dist = diff.sqrMagnitude;
						if(moveEndDist_ * moveEndDist_ < dist){
							ctrl_.transform.position = Vector3.Lerp (ctrl_.transform.position, dest_, moveRatio_ * Common.AppTime.DeltaRatio);
						}else{
							toExit();
						}
					}else{
						if(updateTime() < easeTime_)
						{
							float easeRatio = MathUtil.easeRatio(easeType_, Mathf.Clamp01(sec_ / easeTime_));
							ctrl_.transform.position = Vector3.LerpUnclamped(src_, dest_, easeRatio);
						}else{
							toExit();
						}
					}

					UnitLockCtrl lockCtrl = ctrl_.parentUnit_.LockCtrl;
					if(null != lockCtrl){
						TargetBase target = lockCtrl.getLockTarget();
						if(null != target){
							ctrl_.transform.LookAt(target.transform);
						}else{
							ctrl_.transform.rotation = ctrl_.ownerUnit_.transform.rotation;
						}
					}
				}
			}else{
				if(wait_ <= updateTime()) {
					requestNextPhase();
					procConf();
				}
			}
		}

		void executeChaseWingForm()
		{
			// 6個で「六花」の翼みたいにしてる
			System.Action procConf = ()=>{
				// The wing offsets and the extra offset are both turned by the current unit's
				// rotation, so the formation keeps its shape as the unit turns.
				var rot = ctrl_.currentUnit_.transform.rotation;
				int n = ctrl_.index_ % 6; // 本数は6本ある
				// Six slots per side, mirrored for the next six: index_ 7 gives n 1 and h 1.
				int h = ctrl_.index_ % 12 / 6;
				if(anchorType_==0){
					// ロックオンターゲットに対してかける
					Vector3 pos = rot * MathUtil.wingForm(n) * destRange_;
					if(h!=0) pos *= -1;
					TargetBase target = ctrl_.parentUnit_.LockCtrl.getLockTarget();
					if(null!=target){
						dest_ = target.transform.position + pos;
					}else{
						dest_ = ctrl_.currentUnit_.transform.position + pos;
					}
				}else if(anchorType_==1){
					// プレイヤーの向きに対してかける
					Vector3 pos = rot * MathUtil.wingForm(n) * destRange_;
					if(h!=0) pos *= -1;
					dest_ = ctrl_.currentUnit_.transform.position + pos;
				}else{
					// ファンネル位置にかける
					dest_ = ctrl_.transform.position;
				}
				dest_+=(rot * offset_);
			};

			if(updateCurrentTarget()){
				if(null!=ctrl_.parentUnit_.LockCtrl.getLockTarget()){
					procConf();
				}
			}
			if(false == exit_){
				procConf();
				if(onetimeMove_ && 0<ctrl_.chaseCount){
					toExit();
				}else{
					skipShotExecute();
					if(false == useEasing_){
						Vector3 diff = dest_ - ctrl_.transform.position;
						float dist = diff.sqrMagnitude;
						if(moveEndDist_ * moveEndDist_ < dist){
							ctrl_.transform.position = Vector3.Lerp (ctrl_.transform.position, dest_, moveRatio_ * Common.AppTime.DeltaRatio);
						}else{
							toExit();
						}
					}else{
						if(updateTime() < easeTime_)
						{
							float easeRatio = MathUtil.easeRatio(easeType_, Mathf.Clamp01(sec_ / easeTime_));
							ctrl_.transform.position = Vector3.LerpUnclamped(src_, dest_, easeRatio);
						}else{
							toExit();
						}
					}

					UnitLockCtrl lockCtrl = ctrl_.parentUnit_.LockCtrl;
					if(null != lockCtrl){
						TargetBase target = lockCtrl.getLockTarget();
						if(null != target){
							ctrl_.transform.LookAt(target.transform);
						}else{
							ctrl_.transform.rotation = ctrl_.ownerUnit_.transform.rotation;
						}
					}
				}
			}else{
				if(wait_ <= updateTime()) {
					requestNextPhase();
					procConf();
				}
			}
		}

		void executeFixPosition()
		{
			if(updateCurrentTarget()){
			}

			// This type follows its owner only; once the current unit is another player the funnel
			// exits.
			if(ctrl_.ownerUnit_!=ctrl_.currentUnit_){
				ctrl_.transitState(State.Exit, false);
				return;
			}

			Transform tr = ctrl_.CurrentUnit.transform;
			Transform nodeTr = null;
			Vector3 goalPos = Vector3.zero;

			if (attachNode_)
			{
                nodeTr = ctrl_.CurrentUnit.ActionCtrl.getShotCtrl().getNode(ctrl_.parentUnit_, tr, node_);
				goalPos = nodeTr.position + (nodeTr.rotation * offset_);
			}else{
				goalPos = tr.position + (tr.rotation * offset_);
			}
			ctrl_.transform.position = Vector3.Lerp(ctrl_.transform.position, goalPos, moveRatio_ * Common.AppTime.DeltaRatio);

			if (lookType_ == LookType.Target)
			{
				TargetBase target = ctrl_.currentUnit_.LockCtrl.getLockTarget();
                if (null != target) ctrl_.transform.LookAt(target.transform);
			}else if(lookType_ == LookType.NodeForward){
				if(null != nodeTr){
					ctrl_.transform.forward = nodeTr.forward;
				}else{
					ctrl_.transform.forward = tr.forward;
				}
			}

			// Without skipShotPhase_ the active part ends at once, so Shoot follows after wait_
			// while the funnel keeps tracking its goal above.
			if(false == exit_){
				if(onetimeMove_ && 0<ctrl_.chaseCount){
					toExit();
				}else if(false == ctrl_.skipShotPhase_){
					toExit();
				}else{
					skipShotExecute();
				}
			}else{
				if(wait_<=updateTime()) {
					requestNextPhase();
				}
			}
		}

		void executeChaseOverTarget()
		{
			if(updateCurrentTarget()){
			}

			// The destination is drawn once per Chase entry; with skipShotPhase_ one shot also
			// fires at that moment.
			if(first_){
				updateOverTargetPosition();
				if(ctrl_.skipShotPhase_){
					ctrl_.shotCtrl_.execEvents(ctrl_.parentUnit_, ctrl_.getActiveShotCommand(), 0, null);
					ctrl_.shotCount++;
				}
				first_ = false;
			}

			if(false == exit_){
				if(onetimeMove_ && 0<ctrl_.chaseCount){
					toExit();
				}else{
					if(false == useEasing_){
						Vector3 diff = dest_ - ctrl_.transform.position;
						float dist = diff.sqrMagnitude;
						if(moveEndDist_ * moveEndDist_ < dist){
							ctrl_.transform.position = Vector3.Lerp (ctrl_.transform.position, dest_, moveRatio_ * Common.AppTime.DeltaRatio);
						}else{
							toExit();
						}
					}else{
						if(updateTime() < easeTime_)
						{
							float easeRatio = MathUtil.easeRatio(easeType_, Mathf.Clamp01(sec_ / easeTime_));
							ctrl_.transform.position = Vector3.LerpUnclamped(src_, dest_, easeRatio);
						}else{
							toExit();
						}
					}

					UnitLockCtrl lockCtrl = ctrl_.parentUnit_.LockCtrl;
					if(null != lockCtrl){
						TargetBase target = lockCtrl.getLockTarget();
						if(null != target){
							ctrl_.transform.LookAt(target.transform);
						}else{
							ctrl_.transform.rotation = ctrl_.ownerUnit_.transform.rotation;
						}
					}
				}
			}else{
				if(wait_<=updateTime()) {
					requestNextPhase();
				}
			}
		}

		void updateOverTargetPosition()
		{
			TargetBase target = ctrl_.parentUnit_.LockCtrl.getLockTarget();
			if(null != target){
				var dir = target.transform.position - ctrl_.transform.position;
				// Random pitch and yaw in degrees within ±rx_ and ±ry_, drawn from the shot
				// controller's seeded generator.
				float rx = ctrl_.shotCtrl_.Xorshift.range(-rx_, rx_);
				float ry = ctrl_.shotCtrl_.Xorshift.range(-ry_, ry_);
				Quaternion randomRot = Quaternion.Euler(rx, ry, 0.0f);
				Vector3 rotVec = randomRot * offset_;
				// The offset is laid out in a frame facing from the funnel to the target with the
				// owner's up, so a positive z puts dest_ beyond the target.
				Quaternion tq = Quaternion.LookRotation(dir, ctrl_.ownerUnit_.transform.up);
				dest_ = target.transform.position + tq * rotVec;
			}
		}

		void executeChaseHoming()
		{
			// This type has no active or wait split; the funnel stays in Chase until update's time
			// limit or shot limit forces Exit.
			updateCurrentTarget();

			var target = ctrl_.parentUnit_.LockCtrl.getLockTarget();

			if( target!=null ) {
				// ターゲットと現在の方向
				var curDir = ctrl_.transform.forward;
				var toTarget = target.transform.position - ctrl_.transform.position;
				// 追尾角度のチェック
				var angle = Vector3.Angle(curDir, toTarget);
				// Off course, the funnel slows and turns faster; on course, it speeds up and turns
				// slower. For example, with maxAngle_ 12.5 a 30 degree error slows it toward
				// minSpeed_.
				if (maxAngle_ < angle) {
					currentSpeed_ = Mathf.Max(minSpeed_, currentSpeed_ - decSpeed_ * Common.AppTime.DeltaTime);
					currentAngle_ = Mathf.Min(maxAngle_, currentAngle_ + addAngle_ * Common.AppTime.DeltaTime);
				} else {
					currentSpeed_ = Mathf.Min(maxSpeed_, currentSpeed_ + addSpeed_ * Common.AppTime.DeltaTime);
					currentAngle_ = Mathf.Max(minAngle_, currentAngle_ - decAngle_ * Common.AppTime.DeltaTime);
				}

				skipShotExecute();

				Vector3 moveDir = toTarget;
				// A target straight behind is turned away from along a random axis, and within 0.5
				// units (0.25 squared) the funnel keeps its heading.
				if (180.0f <= angle) {
					// ターゲットが後ろならどっちか他に行ってもいいけど対角線
					Quaternion mq = Quaternion.AngleAxis(maxAngle_, MathUtil.RandomVector());
					moveDir = mq * curDir;
				} else if( 0.25 < toTarget.sqrMagnitude ){
					// まだターゲットに到着してないので追尾
					moveDir = Vector3.RotateTowards(curDir, toTarget, Mathf.Deg2Rad * currentAngle_, 1.0f);
				} else {
					// ターゲットが近い
					moveDir = curDir;
				}

				// Steps at currentSpeed_ units per second along the chosen direction and faces the
				// point it moves to.
				var dest = ctrl_.transform.position + moveDir * (currentSpeed_ * Common.AppTime.DeltaTime);
				ctrl_.transform.LookAt(dest);

				// 行き先に更新
				ctrl_.transform.position = dest;
			} else {
				// With no target the funnel slows toward minSpeed_ and keeps flying straight.
				currentSpeed_ = Mathf.Max(minSpeed_, currentSpeed_ - decSpeed_ * Common.AppTime.DeltaTime);
				ctrl_.transform.position = ctrl_.transform.position + ctrl_.transform.forward * (currentSpeed_ * Common.AppTime.DeltaTime);
			}
		}
	}

	//--------------------------------------
	// フェーズ: ショット
	//--------------------------------------
	// ついていき => ショット
	public sealed class FunnelShoot : FunnelBase
	{
		int type_;
		float wait_;

		/// <summary>
		/// Defaults for type 1; other types only use wait_.
		/// </summary>
		float lookAtLerp_ = 0.01f;
		float lookAtLerpMax_ = 0.5f;
		float lerpTime_ = 2.0f;

		public void setup(FunnelCtrl ctrl, int type, List<float> values)
		{
			ctrl_ = ctrl;
			type_ = type;

			// Value 0 is the wait after firing; for type 1, values 1 to 3 are the start and
			// maximum turn rates and the ramp time.
			wait_ = getListValue(values, 0, 1.0f);
			switch(type_){
				default:
				case 0:
					break;
				case 1:
					lookAtLerp_ = getListValue(values, 1, 0.05f);
					lookAtLerpMax_ = getListValue(values, 2, 0.5f);
					lerpTime_ = getListValue(values, 3, 2.0f);
					break;
			}
		}

		public override void enter()
		{
			base.enter();
		}

		public void execute()
		{
			// Type 1 turns toward the current unit's target, ramping the lerp rate from
			// lookAtLerp_ to lookAtLerpMax_ over lerpTime_ seconds.
			if(type_==1){
				UnitLockCtrl lockCtrl = ctrl_.currentUnit_.LockCtrl;
				if(null != lockCtrl){
					TargetBase target = lockCtrl.getLockTarget();
					if(null != target){
						Quaternion q1 = Quaternion.LookRotation(target.transform.position - ctrl_.transform.position);
						Quaternion q2 = ctrl_.transform.rotation;
						float sprt = 1.0f;
						if(sec_<lerpTime_){
							sprt = sec_ / lerpTime_;
						}
						float spr = Mathf.Lerp(lookAtLerp_, lookAtLerpMax_, sprt);
						ctrl_.transform.rotation = Quaternion.Lerp (q2, q1, spr);
					}
				}
			}

			// Fires at most once per Shoot entry, and only if the current unit has a lock target;
			// without one the count does not grow.
			if(false == exit_){
				toExit();
				if(null!=ctrl_.currentUnit_.LockCtrl.getLockTarget()){
					ctrl_.executeShotEvent();
					ctrl_.shotCount++;
				}
			}else{
				// Leaves only after wait_ and after the shot event completes; with shotLimit_ 3
				// and shotCount 3 it goes to Exit, else back to Chase for another shot.
				if(wait_<=updateTime() && false == ctrl_.isExecuteShotEvent()){
					if(ctrl_.shotLimit_ <= ctrl_.shotCount){
						// 規定ショット回数に達したら終了
						ctrl_.transitState(State.Exit, false);
					}else{
						// 規定ショット回数に満たない場合はショットさせ続ける
						ctrl_.transitState(State.Chase, false);
					}
				}
			}
		}

		public void exit()
		{
		}
	}

	//--------------------------------------
	// フェーズ: 終了
	//--------------------------------------
	// 任意 => 終了
	public sealed class FunnelExit : FunnelBase
	{
		int type_;
		float time_;
		float wait_;
		float speed_;
		int anchor_;
		Vector3 srcScale_ = Vector3.zero;

		public void setup(FunnelCtrl ctrl, int type, List<float> values)
		{
			ctrl_ = ctrl;
			type_ = type;

			switch(type_){
				case 1:
					time_ = getListValue(values, 0, 20.0f);
					wait_ = getListValue(values, 1, 0.25f);
					speed_ = getListValue(values, 2, 0.05f);
					anchor_ = (int)getListValue(values, 3, 0.0f);
					break;
				case 2:
					time_ = getListValue(values, 0, 20.0f);
					wait_ = getListValue(values, 1, 0.25f);
					break;
			}
		}

		public override void enter()
		{
			base.enter();
			// The scale at entry is the full size that updateExitScale shrinks from.
			srcScale_ = ctrl_.transform.localScale;
		}

		public void execute()
		{
			if(false == exit_){
				// Type 0 ends at once; type 1 drifts away from an anchor and type 2 is drawn to
				// the spawn node, both shrinking over time_.
				if(type_ == 0){
					// 即時終了
					callToExit();
				}else if(type_ == 1){
					// 振り払われ
					UnitLockCtrl lockCtrl = ctrl_.parentUnit_.LockCtrl;
					Vector3 dirVector = Vector3.zero;
					// Anchor 0 pushes away from the funnel unit's last target position, 1 from the
					// current unit and 2 from the start position; other values leave the funnel in
					// place.
					switch(anchor_){
						case 0:
							// ターゲットにむけて振り払われ
                            dirVector = (ctrl_.transform.position - lockCtrl.getLastTargetPosition()).normalized;
							break;
						case 1:
							// プレイヤーから振り払われ
							dirVector = (ctrl_.transform.position - ctrl_.currentUnit_.transform.position).normalized;
							break;
						case 2:
							// 発射位置から振り払われ
							dirVector = (ctrl_.transform.position - ctrl_.startPosition_).normalized;
							break;
					}
					updateTime();
					ctrl_.transform.position += (Vector3)(dirVector * speed_ * Common.AppTime.DeltaRatio);
					updateExitScale();
					if(time_ <= sec_) {
						callToExit();
					}
				}else if(type_ == 2){
					// ノードに吸い込まれ
					float t = updateTime();
					if (0.0f < time_) {
						Vector3 oldPos = ctrl_.transform.position;
						// The fraction sec_/time_ grows each frame, so the pull toward the node
						// speeds up, and facing the previous position turns the funnel back along
						// its path.
						ctrl_.transform.position = Vector3.Lerp(ctrl_.transform.position, ctrl_.node_.position, sec_ / time_);
						ctrl_.transform.LookAt(oldPos);
						updateExitScale();
					}
					if(time_ <= sec_) {
						callToExit();
					}
				}
			}else{
				// During the wait the funnel fades back out: with wait_ 0.25 at 0.125 s, fade(0.5)
				// sets the cutoff to 0.25.
				if(0.0f<=wait_){
					ctrl_.fade(1.0f-(sec_/wait_));
				}
				// After the wait the funnel is torn down through the controller's exit().
				if(wait_ <= updateTime()) {
					//エフェクト再生.
					ctrl_.exit();
				}
			}
		}

		/// <summary>
		/// Plays the exit effect at the funnel's pose and starts the wait part.
		/// </summary>
		void callToExit()
		{
			//エフェクト再生.
			if (string.Empty != ctrl_.exitEffectId_) {
				EffectManager.Instance.playOneShot(ctrl_.exitEffectId_, null, ctrl_.transform.position, ctrl_.transform.rotation, Vector3.one);
			}
			toExit();
		}

		void updateExitScale()
		{
			if (0.0f < time_) {
				// The ease input falls from 1 to 0 over time_, so the funnel shrinks from
				// srcScale_ toward zero as the phase runs.
				ctrl_.transform.localScale = srcScale_ * MathUtil.easeRatio(MathUtil.EaseType.Linear, 1.0f - sec_ / time_);
			}
		}
	}
}
