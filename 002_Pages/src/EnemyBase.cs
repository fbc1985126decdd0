/*
 * Drives one enemy unit in battle. Setup builds its model hierarchy, actions, logic, shots and
 * shader state, and update() then runs each frame: it advances actions or logic, moves the
 * transform by its reference node, picks animator motions, fires queued shot events and animates
 * the cutoff, dissolve and invincible effects. Damage and death arrive through callbacks that
 * Start installs on UnitBase. Death runs a two-state sequence that blows the body away, destroys
 * the children, fades out, and finally releases the model and notifies the wave manager. Parent,
 * child and crew links form a tree whose hit points and damages are flattened into arrays in a
 * fixed depth-first order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Core.Mesh;
using Common;
using BattleUI;
using UniRx;
using UnityEngine;

/// <summary>
/// 敵のベースクラス
/// </summary>
public sealed class EnemyBase : MonoBehaviourEx
{
    /// <summary>
    /// Debug switches shared by every enemy. Setup reads the kinematic flag and hasAnim reads the
    /// animator flag. update() skips all action and logic work while debugActionDisable_g is true.
    /// </summary>
    public static bool debugActionDisable_g = false;
    public static BoolReactiveProperty debugInvalidAnimatorStop_g = new BoolReactiveProperty(true);
    public static BoolReactiveProperty debugRendererEnable_g = new BoolReactiveProperty(true);
    public static BoolReactiveProperty debugRigidBodyIsKinematic_g = new BoolReactiveProperty(true);
    public static BoolReactiveProperty debugColliderIsEnable_g = new BoolReactiveProperty(true);
    public static BoolReactiveProperty debugColliderIsTrigger_g = new BoolReactiveProperty(false);

    /// <summary>
    /// Shader names resolved through SceneResources.findShader. Setup resolves the default and
    /// alpha shaders, resolves the dissolve shader only for bosses, and resolves the invincible
    /// shader for the rim flash.
    /// </summary>
    private const string DEFAULT_SHADER_NAME = "Alice/Alice_Toon_Line_01_Light";
    private const string ALPHA_SHADER_NAME = "Alice/Alice_Toon_Line_01_Light_Noize";
    private const string DISSOLVE_SHADER_NAME = "Alice/Alice_Dissolve_lw";
    private const string INVINCIBLE_SHADER_NAME = "Alice/Alice_Toon_Line_01_Shiny_Battle_Enemy";
    /// <summary>
    /// Leave action used when the parameters make no Leave choice. Setup assigns it first, and an
    /// overwrite id or a valid per-index pick can replace it.
    /// </summary>
    private const string defaultActionLeaveId_g = "act_cmn_disappear";

    /// <summary>
    /// Debug views: each queued MotionRequest is formatted as category[motion] x speed, for example
    /// NormalCommon[6] x 1, and the second view shows the motion currently playing.
    /// </summary>
    public string[] debugRequestMotions_g => this.requestStates.Select(x => $"{x.category}[{x.motion}] x {x.speed}").ToArray();
    public string debugMotion_g => $"{this.playCategory_}[{this.playMotion_}]";

    #region ----------Serialize Values----------

    /// <summary>
    /// 召喚元.
    /// 召喚された場合に持っており、シノビや城、OurLockOn等で使う
    /// 逆に召喚元がいるかどうかで、専用化判定やデモ時の入場制御などをする
    /// </summary>
    [SerializeField] private UnitBase ownerUnit_;

    /// <summary>
    /// 親元.
    /// 召喚以外で生成された場合に持っている。敵グループによる生成やアクション制御の、
    /// 親ユニットへの事象通知で利用して、同じ群だよー、と伝えられるようにしている。
    /// なので必ず親ユニットのChildUnitsにこのユニットが入っていないといけない。
    /// </summary>
    [SerializeField] private UnitBase parentUnit_;

    // 甲板元
    [SerializeField] private UnitBase shipUnit_;

    /// <summary>
    /// Units riding on this unit as their ship. SetShipUnit adds to this list, and update() sets a
    /// slot to null when its unit dies instead of removing it, so indices and the flattened hit
    /// point slots stay aligned.
    /// </summary>
    [SerializeField] private List<UnitBase> crueUnits_ = new List<UnitBase>();

    /// <summary>
    /// Units registered by SetParentUnit. Hit point arrays, spawning, dissolve and destruction all
    /// recurse through this list in its order.
    /// </summary>
    [SerializeField] public List<UnitBase> childUnits = new List<UnitBase>();

    /// <summary>
    /// Damage shake tuning: the shake lasts damageShakeSec_ and has per-axis sine frequencies and
    /// peak offsets. The blow values set the death knockback force and spin, destroySec_ scales how
    /// long the blow lasts, and synchroTime_ is the number of seconds a sync correction is spread
    /// over.
    /// </summary>
    [SerializeField] private float damageShakeSec_ = 0.5f;
    [SerializeField] private Vector2 damageShakeSine_ = new Vector3(30f, 15f);
    [SerializeField] private Vector2 damageShakeOffset_ = new Vector3(1f, 1f);
    [SerializeField] private float blowForce_ = 100f;
    [SerializeField] private float blowAngle_ = 640f;
    [SerializeField] private float destroySec_ = 0.5f;
    [SerializeField] private float synchroTime_ = 1f;
    /// <summary>指定した時間になったら自動的に消滅する</summary>
    [SerializeField] private bool autoDestroy = false;

    #endregion


    #region ---------- temporary saves, do not include save state ------------

    /// <summary>一度でも破壊済みか?</summary>
    private bool isBrokenOnce_ = false;
    /// <summary>破壊状態か</summary>
    private bool isBroken_ = false;
    /// <summary>
    /// Counts down from damageShakeSec_ after a hit. While it is positive, update() offsets the
    /// shaker node.
    /// </summary>
    private float damageShakeCount_;

    [NonSerialized] public EnemyDemoType demoType = EnemyDemoType.None;
    [NonSerialized] public bool isPlaySpawnFade = true;
    [NonSerialized] public float playSpawnFadeSeconds = 2.5f; // 決まっていない他の敵などはデフォルト値を使用する
    [NonSerialized] public bool isActive = false;
    [NonSerialized] public bool isDemoFinish = false;
    [NonSerialized] public GenerateType generateType = GenerateType.Normal;
    /// <summary>
    /// Index into enemyParams.actionMain of the action that is forced once hit points fall to 1 or
    /// below; -1 turns this off. SetMainActionByName with force resets it to -1.
    /// </summary>
    [NonSerialized] public int deadActionIndex = -1;

    private float delay_ = 0f;

    /// <summary>
    /// Set together with PerpetratorUnit from the last non-silent hit, and passed to the wave
    /// manager when the defeat is reported.
    /// </summary>
    public bool IsLastHitContact { get; private set; } = false;

    // sync
    private int playLogicIncrement_ = 0; // 再生開始時のlogicIncrement（ドロップアイテムの抽選用）
    /// <summary>
    /// Index into logicActions_ of the action the logic last chose. update() sets it together with
    /// changeLogicAction_ and increments playLogicIncrement_, and SetLogicActionSync takes the same
    /// index and increment pair.
    /// </summary>
    private int playlogicActionIndex_ = 0;
    private bool changeLogicAction_ = false;
    private Common.Network.EnemyDamagePacket damagePacket_;
    private Common.Network.EnemyStatusPacket statusPacket_;
    private Common.Network.EnemyBadStatusPacket badStatusPacket_;

	// battle
	private EnemyActionCtrl actionCtrl = null;
    /// <summary>
    /// Created only when a logic person is still set at the end of Setup. Synced units on a
    /// non-host keep it null, so they run only actions set from outside.
    /// </summary>
    private LogicCtrl logicCtrl = null;

    // node
    private Transform anchor_ = null;
	private Transform shaker_ = null;
	private GameObject model_ = null;
	private Collider collider_ = null;
    private Animator animator_ = null;

    // move
    private float traceSpeed = 0f;
    /// <summary>
    /// Per-frame lerp factors for Trace mode, multiplied by AppTime.DeltaRatio. A value of 0.2
    /// closes 20% of the remaining gap at ratio 1, and 0 turns that axis off.
    /// </summary>
    private float turnScale_ = 0.2f;
    private float moveScale_ = 0.2f;

    // motion
    private static readonly Dictionary<Btl.UnitCtrl.Enemy.MotionCategoryType, string> motionStateInitials_g_ = new Dictionary<Btl.UnitCtrl.Enemy.MotionCategoryType, string> {
        {Btl.UnitCtrl.Enemy.MotionCategoryType.NormalCommon, "a"},
        {Btl.UnitCtrl.Enemy.MotionCategoryType.NormalUnique, "b"},
        {Btl.UnitCtrl.Enemy.MotionCategoryType.ChangeCommon, "c"},
        {Btl.UnitCtrl.Enemy.MotionCategoryType.ChangeUnique, "d"},
    };
    /// <summary>
    /// Category and motion number of the state last started. PlayMotion builds the animator state
    /// name from the category's initial letter plus a two-digit motion, so NormalCommon with motion
    /// 6 gives a06.
    /// </summary>
    private Btl.UnitCtrl.Enemy.MotionCategoryType playCategory_; // 再生中のモーションのカテゴリ
    /// <summary>
    /// Category that auto motion plays from. A queued request with motion 0 switches it.
    /// </summary>
    private Btl.UnitCtrl.Enemy.MotionCategoryType commonCategory_ = Btl.UnitCtrl.Enemy.MotionCategoryType.NormalCommon;
    private int playMotion_ = 0; // 再生中のモーション
    /// <summary>
    /// Flips each time auto motion gets past its checks, so passes alternate between the movement
    /// motion and the idle variant.
    /// </summary>
    private bool isPlayingOutMotion_ = false;
    /// <summary>
    /// First-in, first-out queue of pending motion requests. UpdateMotion pops the head only after
    /// the current animator state has finished.
    /// </summary>
    private List<Btl.UnitCtrl.Enemy.MotionRequest> requestStates = new List<Btl.UnitCtrl.Enemy.MotionRequest>();
    /// <summary>
    /// True while a requested motion holds the animator. Only a processed motion-0 request or
    /// ForceRequestMotion clears it, and onDestroySecond sets it to keep auto motion away from the
    /// Dead motion.
    /// </summary>
    private bool isPlayingRequest_ = false;
    /// <summary>
    /// Two-state destruction machine. update() ticks it every frame unless paused, even while
    /// isActive is false.
    /// </summary>
    private Btl.UnitCtrl.Enemy.OnDestroyState onDestroyState_ = new Btl.UnitCtrl.Enemy.OnDestroyState();

    // other
    public int spawnedCount = 0;
    /// <summary>
    /// World position recorded in Start, made relative to the ship's position when a ship is set.
    /// </summary>
    private Vector3 spawnPosition = Vector3.zero;
    private Vector3 moveVec_ = Vector3.zero;
	private string groupId = string.Empty;
	private int legionId = -1;
    public int inGroupIndex = -1;
    /// <summary>
    /// Pending sync correction: the offset and angles are applied gradually over synchroTime_
    /// seconds while synchroCount_ counts down.
    /// </summary>
    private Vector3 synchroOffset_;
    private Vector3 synchroAngles_;
    private float synchroCount_;
	private bool isStopedLimit_ = false;
    private bool isLimitCharging_ = false;
    /// <summary>
    /// One entry per child, filled by Activate with the child's descendantCount plus one for the
    /// child itself. The flattened hit point arrays use it to reserve the same number of slots
    /// after that child is gone.
    /// </summary>
    private List<int> descendantCounts_ = new List<int>();
    /// <summary>
    /// One ShotCtrl per entry of enemyParams.shotList, in the same order. Shot indices coming from
    /// actions index this list.
    /// </summary>
    private List<ShotCtrl> shotCtrls_ = new List<ShotCtrl>();
    /// <summary>
    /// Shot index used when a negative index is requested. When the fallback flag is on,
    /// ConvertShotIndex searches downward for a shot that has the command. Setup resets both
    /// fields.
    /// </summary>
    public int defaultShotIndex = 0;
    public bool isEnableShotIndexFallback = false;
    private FormCtrl formCtrl_ = null;
    private Transform parentNode_ = null; // 配置開始前の親を保存(配置終了時に戻すため)
    private Transform referenceNode_ = null;
    private NodeType nodeType_ = NodeType.None;
    private EnemyParams enemyParams_ = null;
    /// <summary>
    /// Action data per UnitActionCategory, keyed by the category cast to short. A category has an
    /// entry only when Setup resolved a non-empty id for it.
    /// </summary>
    private Dictionary<short, UnitActionData> categoryActions_ = new Dictionary<short, UnitActionData>();
    /// <summary>
    /// Every action name the logic person can use. It is kept even when a non-host drops the logic,
    /// so SetLogicAction can still index it.
    /// </summary>
    private List<string> logicActions_ = null;
    /// <summary>
    /// Category whose action actionCtrl is running. Max means logic drives the unit, and the
    /// action-end transitions in update() then do nothing.
    /// </summary>
    private UnitActionCategory actionCategory_ = UnitActionCategory.Max;
    private UnitBase unitBase_ = null;
    private Common.EnemyBody enemyBody_ = null;
    private EnemyAmbientCtrl ambientCtrl_ = null;
    private Renderer[] renderers_ = null;
    /// <summary>
    /// Original shared materials per renderer, captured in Setup before any shader swap. removeSelf
    /// writes them back before the model returns to the pool.
    /// </summary>
    private List<UniRx.Tuple<Renderer, Material[]>> cachedRevertMaterials_ = new List<UniRx.Tuple<Renderer, Material[]>>();
    /// <summary>
    /// Material property blocks for the cutoff, the dissolve amount and the rim color. Each value
    /// change is followed by bind so the renderers pick it up.
    /// </summary>
    private PropertyBlockBinder cutOffBlockBinder_ = null;
    private PropertyBlockBinder dissolveBlockBinder_ = null;
    private PropertyBlockBinder invincibleBlockBinder_ = null;
    /// <summary>
    /// Last alpha mode applied. setAlphaBlend skips the work when the target matches, and Setup
    /// resets it to None so its first call always swaps shaders.
    /// </summary>
    private Btl.UnitCtrl.Enemy.AlphaSetting alphaSetting_ = Btl.UnitCtrl.Enemy.AlphaSetting.None;
    public bool isChangeDamagePopup = false;
    private EnemyTargetLine targetLine_ = null;
    /// <summary>
    /// Set by preprocessOrders when any action has a SetTargetLine order whose target type is not
    /// None. setupTargetLine creates the line only when it is set.
    /// </summary>
    private bool requireTargetLine_ = false;
    /// <summary>
    /// Pool of reusable shot event entries, plus the subset registered since the last
    /// applyShotEventParams. The pool grows when more events arrive in one frame than it has
    /// entries.
    /// </summary>
    private List<Btl.UnitCtrl.Enemy.ShotEventParams> shotEventParams_ = new List<Btl.UnitCtrl.Enemy.ShotEventParams>();
    private List<Btl.UnitCtrl.Enemy.ShotEventParams> activeShotEventParams_ = new List<Btl.UnitCtrl.Enemy.ShotEventParams>();
    private bool isEnableUnlockEffect_ = true;

    #endregion

    #region ---- externally saved values ---------------------- 

    /// <summary>
    /// Animator speed multiplier last requested. The animator runs at AppTime.TimeScale times this
    /// value, and preTimeScale_ lets update() notice a time scale change and reapply the speed.
    /// </summary>
    private float motionSpeedScale_ = 1f;
    private float preTimeScale_ = 1f;
	#endregion

	#region ----------Shader & material & visual effect----------
	/// <summary>
	/// Shader currently assigned to the materials. setInvincibleColor compares against it by
	/// reference to avoid reassigning the same shader.
	/// </summary>
	Shader currentShader_ = null;
    Shader defaultShader_ = null;
    Shader alphaShader_ = null;
    Shader dissolveShader_ = null;
    Shader invincibleShader_ = null;
    Texture dissolveTexture_ = null;
    /// <summary>
    /// Formation blend: nodeInterporate_ is the length of the ramp in seconds and
    /// nodeInterporateSec_ is the time elapsed. SetReferenceNode resets the elapsed time.
    /// </summary>
    float nodeInterporate_ = 0f;
    float nodeInterporateSec_ = 0f;
    /// <summary>
    /// Cutoff fade state: after cutoffDelay_ seconds, cutoffTime_ runs up to cutoffMax_ while the
    /// _Cutoff value moves from cutoffFrom_ to cutoffTo_.
    /// </summary>
    float cutoffMax_;
    float cutoffTime_ = 0f;
    float cutoffDelay_ = 0f;
    float cutoffFrom_ = 0f;
    float cutoffTo_;
    /// <summary>
    /// Angle check that setShield adds to UnitBase. It is set only when the shield type is a
    /// direction.
    /// </summary>
    CollidedAngleCheck.CheckData shieldCollisionCheck_;
    /// <summary>
    /// Guards removeSelf so the pool release and the unit removal happen once.
    /// </summary>
    bool removed_ = false;
    /// <summary>
    /// Dissolve state: dissolveTime_ runs up to dissolveDuration_, dissolveProgress_ keeps the
    /// previous rate for the scale step, and dissolveScale_ is the anchor scale to approach.
    /// </summary>
    bool dissolveActive_ = false;
    float dissolveProgress_ = 0f;
    float dissolveTime_ = 0f;
    float dissolveDuration_ = 0f;
    Vector3 dissolveScale_ = Vector3.one;
    /// <summary>
    /// Rim flash state: the blend factor moves from invincibleFrom_ to invincibleTo_ over
    /// invincibleDuration_, and is mapped between the two colors below.
    /// </summary>
    bool invincibleActive_ = false;
    float invincibleTime_ = 0f;
    float invincibleDuration_;
    float invincibleFrom_ = 0f;
    float invincibleTo_ = 0f;
    /// <summary>
    /// Blend endpoints for the rim color. A blend of 0 gives clear, which setInvincibleColor treats
    /// as a request for the default shader.
    /// </summary>
    static readonly Color invincibleColor1_g_ = Color.clear;
    static readonly Color invincibleColor2_g_ = Color.yellow;

    /// <summary>
    /// Lists the common effect ids for an enemy type without duplicates, looping over every
    /// CommonEffectType slot below Max. Empty slots are skipped. The slot at index 0 gets the
    /// 2nd-attribute extension appended, so attribute variants of one base id become separate
    /// entries.
    /// </summary>
    public static List<string> getCommonEffects(EnemyParams enemyParams)
	{
		List<string> commonEffectIds = new List<string>();
		string[] commonEffects = EnemyTypeHelper.getCmnEffects(enemyParams.type);
		for(int commonIndex = 0; commonIndex < (int)Btl.UnitCtrl.Enemy.CommonEffectType.Max; ++commonIndex)
		{
			string effectId = commonEffects[commonIndex];
			if(string.IsNullOrEmpty(effectId) != true)
			{
				if(commonIndex == 0)
				{
					string commonAttributeId = effectId + Common.Attribute.get2ndExtensions(enemyParams.attribute2nd);
					if(commonEffectIds.Contains(commonAttributeId) != true)
						commonEffectIds.Add(commonAttributeId);
				}else{
					if(commonEffectIds.Contains(effectId) != true)
						commonEffectIds.Add(effectId);
				}
			}
		}
		return commonEffectIds;
	}
	/// <summary>
	/// Looks up one common effect id for this enemy's type. Only Appear gets the 2nd-attribute
	/// extension, and an empty id is returned unchanged.
	/// </summary>
	private string getCommonEffect(Btl.UnitCtrl.Enemy.CommonEffectType effectType)
	{
		string effectId = EnemyTypeHelper.getCmnEffects(enemyParams_.type)[(int)effectType];
		if(string.IsNullOrEmpty(effectId) != true && effectType == Btl.UnitCtrl.Enemy.CommonEffectType.Appear)
			effectId += Common.Attribute.get2ndExtensions(enemyParams_.attribute2nd);
		return effectId;
	}

    #endregion

    #region ----------User Interface----------

    public UnitBase parentUnit { get { return this.parentUnit_; } }

    /// <summary>
    /// 最後にダメージ与えてきたユニット.
    /// コンタクト・飛び道具問わず発動を試みたユニットを認識する.
    /// </summary>
    public UnitBase PerpetratorUnit { get; private set; }

    /// <summary>
    /// 最後にダメージを与えてきたユニットのRootとなる機体
    /// </summary>
    public UnitBase PerpetratorRootUnit
    {
        get 
        {
            // A hit by a funnel is credited to the funnel's owner. Otherwise the direct attacker
            // is returned, which may be null.
            if( null != this.PerpetratorUnit && null != this.PerpetratorUnit.FunnelCtrl ) {
                return this.PerpetratorUnit.FunnelCtrl.OwnerUnit;
            }
            return this.PerpetratorUnit;
        }
    }

    /// <summary>
    /// アクションによる攻撃(主に弾丸)の種別.
    /// 何が原因で死んだかを判定する時等に利用する.
    /// </summary>
    public BulletBase.ShotCauseType LastHitAttackCause { get; private set; }

    public int logicActionsCount
    {
        get { return this.logicActions_ == null ? 0 : this.logicActions_.Count; }
    }

    public int playLogicIncrement
    {
        get { return this.playLogicIncrement_; }
    }

    public int playLogicActionIndex
    {
        get { return this.playlogicActionIndex_; }
    }

    /// <summary>
    /// Read-once flag: the getter returns whether the logic picked a new action since the last
    /// read, then clears it, so only one reader sees each change.
    /// </summary>
    public bool isChangeLogicAction
    {
        get
        {
            bool temp = this.changeLogicAction_;
            this.changeLogicAction_ = false;

            return temp;
        }
    }

    /// <summary>
    /// Starts a sync correction. update() adds the offset and the rotation gradually over
    /// synchroTime_ seconds instead of snapping.
    /// </summary>
    public void setSynchroTransform(Vector3 offset, Vector3 angles) {
        this.synchroOffset_ = offset;
        this.synchroAngles_ = angles;
        this.synchroCount_ = this.synchroTime_;
    }
    
    public FormCtrl formCtrl { get { return this.formCtrl_; } }
	public Transform ReferenceNode { get { return this.referenceNode_; } }
	public NodeType NodeTypeValue { get { return this.nodeType_; } }

    /// <summary>
    /// 破壊状態か
    /// </summary>
    public bool isBroken { get { return this.isBroken_; } }

    /// <summary>
    /// 「登場」のデモがあるか.
    /// </summary>
    public bool isPlayDemoAppear { get { return EnemyDemoTypeHelper.hasAppear(this.demoType); } }

    /// <summary>
    /// 「戦死」のデモがあるか.
    /// </summary>
    public bool isPlayDemoDefeat { get { return EnemyDemoTypeHelper.hasDefeat(this.demoType); } }

    /// <summary>
    /// 何かしらのデモがあるか.
    /// </summary>
    public bool isPlayDemo { get { return EnemyDemoTypeHelper.hasAny(this.demoType); } }

    /// <summary>
    /// デモを再生中か.
    /// </summary>
    public bool isPlayingDemo { get { return this.isPlayDemo && !this.isDemoFinish; } }

    public float Delay { get { return this.delay_; } }

    public EnemyActionCtrl ActionCtrl { get { return this.actionCtrl; } }
    public LogicCtrl LogicCtrl { get { return this.logicCtrl; } }

    private bool playDeadAction_ {
        // True once a dead action is configured and hit points are at or below 1, for example
        // deadActionIndex 2 with 0.5 HP.
        get { return 0 <= this.deadActionIndex && this.unitBase_.getHitPoint() <= 1f; }
    }
    /// <summary>
    /// 敵モデルから取得するアニメーター
    /// </summary>
    public Animator myAnimator { get { return this.animator_; } }

    /// <summary>
    /// 破壊モード一応保存
    /// </summary>
    public EnemyBase.DestroyMode DestroyStateMode {
        get { return this.onDestroyState_.mode; }
    }

    /// <summary>
    /// RootNode (_anchor)
    /// NodeType == Normal の時に既にRootNodeに訂正されているので必要なし
    /// </summary>
    public Transform Anchor { get { return this.anchor_; } }

    /// <summary>
    /// 出現時の座標（NodeType.0の時にのみ使用している）
    /// ShipNodeがある敵が編隊を組んでいるので、回転する場合は、その回転を引いておく
    /// </summary>
    public Vector3 SpawnPosition {
        // With both a ship and a reference node, the node's current world position is returned.
        // Otherwise the position recorded in Start is returned, which is relative to the ship when
        // a ship was set.
        get {
            if (null != this.shipUnit_ && null != this.referenceNode_) {
                return this.referenceNode_.position;
            }
            return this.spawnPosition;
        }
    }

    /// <summary>
    /// 再生中かどうか
    /// </summary>
    public bool isPlayingRequest { get { return this.isPlayingRequest_; } }


    /// <summary>
    /// EnemyパラメータのenemyIdを取得する.
    /// </summary>
    public string GetEnemyId() { return this.enemyParams_.enemyId; }


    /// <summary>
    /// グループIDを取得する.
    /// EnemyGroup において仮の戦闘グループ単位（部隊というか連隊というか）を設定した際に取得できるID.
    /// </summary>
    public string GetGroupId() { return this.groupId; }


    /// <summary>
    /// 規模ID.
    /// 狭義の「軍」に相当する、攻撃シーケンスの大体の群.
    /// EnemyAssemble をバトルシーンに展開した際の ShipData に何軍目に定義されていたかを保持しているので、そのIndex.
    /// </summary>
    public int GetLegionId() { return this.legionId; }

    /// <summary>
    /// 現れた数が登場上限に達しているかどうか
    /// </summary>
    public bool isEnableSpawn {
        // A spawnLimit of 0 means no limit. Otherwise spawning is allowed while spawnedCount is
        // below the limit, so a limit of 3 allows counts 0, 1 and 2.
        get { return this.enemyParams_.spawnLimit == 0 || this.enemyParams_.spawnLimit > this.spawnedCount; }
    }

    /// <summary>
    /// spawnedCountを利用したIndex
    /// </summary>
    public int spawnIndex {
        get {
            // Packs the group index and the spawn count into one number; group index 4 after 7
            // spawns gives 4007.
            return this.inGroupIndex * 1000 + this.spawnedCount;
        }
    }

    /// <summary>
    /// 子供を取得
    /// </summary>
    /// <param name="index">子どもの配列のINDEX</param>
    /// <param name="id">子どもの検索キー(null or empty で動作しない)</param>
    public UnitBase getChild(int index, string id = "")
    {
        // Without an id, index picks the child directly. With an id, index counts only matching
        // children: index 1 returns the second child whose enemyId equals id, and the result is
        // null when fewer children match.
        if (string.IsNullOrEmpty(id))
        {
            return this.childUnits != null ? this.childUnits[index] : null;
        } 
        else
        { 
            for (int i = 0; i < this.ChildCount; i++)
            {
                if (this.childUnits[i].EnemyBase.enemyParams.enemyId == id)
                {
                    if (index > 0)
                    {
                        index--;
                    } 
                    else
                    {
                        return this.childUnits[i];
                    }
                }
            }
        }
        return null;
    }

    /// <summary>
    /// 子供の数
    /// </summary>
    /// <returns></returns>
    public int ChildCount {
        get { return this.childUnits?.Count ?? 0; }
    }

    /// <summary>
    /// 子孫の数
    /// </summary>
    public int descendantCount {
        // Sums the per-child counts that Activate records. It is 0 until Activate has run, so
        // children must be activated before their parent for the parent's counts to include
        // grandchildren.
        get {
            int totalDescendantCount = 0;
            for (int i = 0; i < this.descendantCounts_.Count; i++) {
                totalDescendantCount += this.descendantCounts_[i];
            }
            return totalDescendantCount;
        }
    }

    /// <summary>
    /// 現在表示中かどうか
    /// </summary>
    public bool IsVisible {
        get {
            // Visible means the cutoff value is above 0. Without renderers, as before Setup, the
            // unit counts as hidden.
            if (this.renderers_ == null) {
                return false;
            }
            else {
                return this.cutOffBlockBinder_.Float > 0f;
            }
        }
    }

    /// <summary>
    /// 出現上限グループが止まっているか.
    /// 親も含め、子まで影響を及ぼします.
    /// よそから利用する際は気を付ける必要があります。僕は親に対する影響以外は無効です.
    /// </summary>
    public bool IsStopedLimit {
        get {
            return this.isStopedLimit_;
        }
        // Setting the value passes it up the parent chain to the root before storing it here, so
        // every ancestor ends with the same value. Children are not touched.
        set {
            if (null != this.parentUnit_ && null != this.parentUnit_.EnemyBase) {
                this.parentUnit_.EnemyBase.IsStopedLimit = value;
            }
            this.isStopedLimit_ = value;
        }
    }

    /// <summary>
    /// 出現上限グループ配下に、次チャージモーションを行っている存在があるか.
    /// 親も含め、子まで影響を及ぼします.
    /// よそから利用する際は気を付ける必要があります。僕は親に対する影響以外は無効です.
    /// </summary>
    public bool IsLimitCharging {
        get {
            return this.isLimitCharging_;
        }
        // Propagates up the parent chain in the same way as IsStopedLimit.
        set {
            if (null != this.parentUnit_ && null != this.parentUnit_.EnemyBase) {
                this.parentUnit_.EnemyBase.IsLimitCharging = value;
            }
            this.isLimitCharging_ = value;
        }
    }

    /// <summary>
    /// 射撃ノードのリストの取得
    /// </summary>
    public List<ShotCtrl> shotCtrls
    {
        get { return this.shotCtrls_; }
    }
    /// <summary>
    /// キャラが持つ射撃の停止を行う.
    /// </summary>
    /// <param name="all">全射撃停止の指定.</param>
    public void stopShot( bool all = false ) {
        // Aborts the shot events of every ShotCtrl for this unit, passing all through to each one.
        if( this.shotCtrls_ == null || this.unitBase_ == null ) {
            return;
        }

        for( int i = 0; i < this.shotCtrls_.Count; ++i ) {
            ShotCtrl ctrl = this.shotCtrls_[ i ];
            if( ctrl != null ) {
                ctrl.abortShotEvent( this.unitBase_, all );
            }
        }
    }

    /// <summary>
    /// パラメータの取得
    /// </summary>
    public EnemyParams enemyParams {
        get { return this.enemyParams_; }
    }

    private UnitActionCategory ActionCategory {
        get { return this.actionCategory_; }
        set { this.actionCategory_ = value; }
    }

    /// <summary>PathFollower上での敵の解禁エフェクトを有効にする.</summary>
    public bool IsEnableUnlockEffectLocal {
        get { return this.isEnableUnlockEffect_; }
        set { this.isEnableUnlockEffect_ = value; }
    }
    /// <summary>解禁エフェクトを再生してよいか.</summary>
    public bool IsEnableUnlockEffect {
        // Both the local switch and the parameter flag must be on.
        get { return this.IsEnableUnlockEffectLocal && this.enemyParams_.isEnableUnlockEffect; }
    }

    #endregion

    #region ----------Functions----------

    /// <summary>
    /// Sets EnableGame on this unit, then recursively on every valid child and every crew unit that
    /// is still present, so a whole formation tree toggles together.
    /// </summary>
    public void setEnableGame( bool enable ) {
        this.unitBase_.EnableGame = enable;

        foreach( UnitBase unit in this.childUnits ) {
            if( UnitActionUtility.isValid( unit ) ) {
                unit.EnemyBase.setEnableGame( enable );
            }
        }
        foreach(UnitBase unit in this.crueUnits_ ) {
            if( unit   != null &&
                unit.gameObject != null ) {
                unit.EnemyBase.setEnableGame( enable );
            }
        }
    }

    /// <summary>
    /// Builds the enemy from its parameters. It returns false when the object has no UnitBase or no
    /// model could be obtained. It resolves one action per category, chooses the logic or the
    /// starting category, applies the battle params, builds the anchor/shaker/model nodes, and
    /// creates the shot, action and logic controllers. It then prepares renderers and shaders,
    /// layers, the shield, ambient control and the animator. preprocessOrders must run for every
    /// action before setupTargetLine at the end.
    /// </summary>
    public bool Setup
    (
        GameObject enemyPrefab,
        EnemyParams enemyParams,
        FormCtrl formCtrl,
        bool onPath,
        int[] actions,
        int logic,
        string group = "",
        int legion = -1,
        float delay = 0f,
        string[] overwriteActionIds = null
    )
    {
        this.enemyParams_ = enemyParams;
        this.gameObject.name = enemyParams.enemyId;
        this.formCtrl_ = formCtrl;
        this.delay_ = delay;

        this.defaultShotIndex = 0;
        this.isEnableShotIndexFallback = false;

        // The Rigidbody's kinematic state follows the global debug switch.
        Rigidbody rigidbody_ = this.GetComponent<Rigidbody>();
        if (rigidbody_ != null)
        {
            rigidbody_.isKinematic = debugRigidBodyIsKinematic_g.Value;
        }

        // Per category, the action id is chosen in priority order: a non-empty overwrite id first,
        // then actions[category] used as an index into that category's list when it is in range,
        // then, for Leave only, the default id. An entry of -1 therefore keeps Leave on its
        // default and leaves other categories with no action.
        for(int actionIndex = 0; actionIndex < (int)UnitActionCategory.Max; ++actionIndex)
        {
            UnitActionCategory actionCategory = (UnitActionCategory)actionIndex;
            List<string> actionIds = null;
            string actionId = null;
            string overwriteActionId = overwriteActionIds != null ? overwriteActionIds[actionIndex] : string.Empty;
            switch (actionCategory)
            {
            case UnitActionCategory.Spawn:
                actionIds = enemyParams.actionSpawn;
                break;
            case UnitActionCategory.Leave:
                actionIds = enemyParams.actionLeave;
                actionId = defaultActionLeaveId_g;
                break;
            case UnitActionCategory.Main:
                actionIds = enemyParams.actionMain;
                break;
            case UnitActionCategory.Path:
                actionIds = enemyParams.actionPath;
                break;
            }
            if(string.IsNullOrEmpty(overwriteActionId) != true) {
                // アクション上書き
                actionId = overwriteActionId;
            } else {
                if( actions != null && actionIndex < actions.Length && 0 <= actions[ actionIndex ] && actions[ actionIndex ] < actionIds.Count ) {
                    actionId = actionIds[ actions[ actionIndex ] ];
                }
            }

            // Only resolved ids get an entry, so the ContainsKey checks below tell which
            // categories exist. Each resolved action is also scanned for target line orders.
            if(string.IsNullOrEmpty(actionId) != true)
            {
                UnitActionData unitActionData = UnitManager.Instance.getUnitAction(
                    actionId, null,
                    new UnitActionOrderParamCache.Info() {
                        attribute2nd = enemyParams.attribute2nd,
                    }
                    );
                this.categoryActions_[(short)actionCategory] = unitActionData;
                preprocessOrders(unitActionData);
            }
        }

        
        // A valid logic index makes logic drive the unit and leaves ActionCategory at Max, so
        // actionCtrl starts with no action. Otherwise the first category is Path when the unit is
        // on a path and a Path action exists, else Spawn, else Main.
        UnitActionData unitAction = null;
        LogicPerson person = null;
        if( enemyParams.logicIds != null && 0 <= logic && logic < enemyParams.logicIds.Count ) {
            string logicId = enemyParams.logicIds[ logic ];

            person = UnitManager.Instance.getLogicPerson(
                enemyParams.logicIds[ logic ], null,
                new UnitActionOrderParamCache.Info() {
                    attribute2nd = enemyParams.attribute2nd,
                }
                );

            if( person != null ) {
                // 解析したLogicに含まれるアクションを全部解析
                this.logicActions_ = person.GetAllActions();

                // シンクロターゲットは自分の行動を実行しない
                if( Battle.Instance.IsOnlineMode ) {
                    // On a non-host, a synced boss or zako drops the logic person, so no LogicCtrl
                    // is created. logicActions_ stays filled.
                    if( enemyParams.isSynchroBoss ||
                        enemyParams.isSynchroZako ) {
                        if( !Battle.Instance.IsHost ) {
                            person = null;
                        }
                    }
                }
            }
        } else if( onPath ) {
            if( this.categoryActions_.ContainsKey( (short)UnitActionCategory.Path ) )
            {
                ActionCategory = UnitActionCategory.Path;
            }
        } else if( this.categoryActions_.ContainsKey( (short)UnitActionCategory.Spawn ) )
        {
            ActionCategory = UnitActionCategory.Spawn;
        } else if( this.categoryActions_.ContainsKey( (short)UnitActionCategory.Main ) )
        {
            ActionCategory = UnitActionCategory.Main;
        }

        // Max remains when logic is used or when no category resolved, which leaves unitAction
        // null.
        if( ActionCategory != UnitActionCategory.Max ) {
            unitAction = this.categoryActions_[ (short)ActionCategory ];
        }

        // Everything below needs UnitBase. Without it, Setup returns false after setting only the
        // params, the actions and the Rigidbody flag.
        this.unitBase_ = this.GetComponent<UnitBase>();
        if( null != this.unitBase_ ) {
            this.unitBase_.setBattleParam(enemyParams.param);
            this.unitBase_.setMass(enemyParams.mass);
            this.unitBase_.setHitPoint(this.unitBase_.getMaxHitPoint());
            this.unitBase_.setBadStatusResist(enemyParams.badStatusResist);
            this.unitBase_.setWepAttribute(false, enemyParams.attribute1st, enemyParams.attribute2nd);
            // Online, every unit is marked synchronized, and synced bosses, synced zako and
            // defense units each get a synchronizer component keyed by objId.
            if( Battle.Instance.IsOnlineMode ) {
                // オンラインだとそもそもUnitBase.Updateが動かないっぽくフラグが立たないので暫定対応的に
                this.unitBase_.isSynchronize = true;
                if( enemyParams.isSynchroBoss ) {
                    this.gameObject.AddComponent<SynchronizedBoss>().setup( this.unitBase_.objId, this.unitBase_ );
                } else if ( enemyParams.isSynchroZako ) {
                    this.gameObject.AddComponent<SynchronizedZako>().setup( this.unitBase_.objId, this.unitBase_ );
                } else {
                    if( enemyParams.isDefense() ) {
                        this.gameObject.AddComponent<SynchronizedZako>().setup( this.unitBase_.objId, this.unitBase_ );
                    }
                }
            }


            // child点aligner等の回転も考慮して、実位置を補正できるように親のノードを作成（必ずあるのでnullのケアはしない）
            this.anchor_ = new GameObject( "anchor" ).transform;
            this.anchor_.SetParent( this.transform, false );

            // model : `if( null != this.enemyBody_ )` 外部繋ぎ込み等 PrefabBundle で取得で無い場合もあるが、その場合は指定を受ける
            this.model_ = enemyPrefab ?? ServiceLocator<PrefabPoolManager>.Instance.staticInstantiate(enemyParams.model);
            if( this.model_ == null ) {
                return false; // NG
            }

            // ene_meshが存在したらそれを中心としてShakeする
            Transform meshTrans = Util.FindChildTrans(this.model_.transform, "ene_mesh");
            // With an ene_mesh child, that mesh becomes the shake target and the model sits
            // directly under anchor_. Otherwise a shaker node is inserted between anchor_ and the
            // model, so the whole model shakes.
            if( meshTrans != null )
            {
                this.shaker_ = meshTrans;
                this.model_.transform.SetParent( this.anchor_, false );
            }else{
                this.shaker_ = new GameObject( "shaker" ).transform;
                this.shaker_.SetParent( this.anchor_, false );
                this.model_.transform.SetParent( this.shaker_, false );
            }

            // The model's own collider is the one Activate enables and death disables. Colliders
            // on the body's collect nodes are enabled here.
            this.collider_ = this.model_.GetComponent<Collider>();
            this.enemyBody_ = this.model_.GetComponent<Common.EnemyBody>();
            if( null != this.enemyBody_ ) {
                foreach( Transform node in this.enemyBody_.getCollectNode() ) {
                    if( node != null ) {
                        Collider col = node.GetComponent<Collider>();
                        if( col != null ) {
                            col.enabled = true;
                        }
                    }
                }
            }

            // Each shot id becomes one ShotCtrl even when none of its commands has a cached event
            // list. Commands without a list are simply not set up.
            int attribute = BulletParams.convAttribute( enemyParams.attribute1st, enemyParams.attribute2nd );
            foreach( string shotId in enemyParams.shotList ) {
                ShotCtrl shot = new ShotCtrl();

                IEnumerable<int> commandIndexList = Singleton<ShoteventTableAccessor>.Instance.getCommandIndexListByShotId( shotId );
                foreach(int commandIndex in commandIndexList) {
                    if(UnitManager.Instance.shotEventCache.getShotEventList(shotId, commandIndex) == null) {
                        // ShotCtrl#setupEvent内の判定でUnitManager.Instance.getShotEventList(shotId, commandIndex)がnullだと
                        // ShotCtrl#_events.Add(...)しない。結果としてShotCtrl#init()で読み込んだコマンドが一つもないと
                        // bullet.ownerがnullとなり弾が不正になるため、ここではShotCtrl#setupEventを呼び出してはいけない
                        continue;
                    }
                    shot.setupEvent(this.unitBase_, shotId, commandIndex, attribute);
                }
                this.shotCtrls_.Add( shot );
            }

            this.groupId = group;
			this.legionId = legion;
            // The first target node, if there is one, becomes the unit's center.
            this.unitBase_.setCenter( enemyParams.targetNodes.Count <= 0 ? string.Empty : enemyParams.targetNodes[ 0 ] );

            // battle
            this.actionCtrl = new EnemyActionCtrl( this, unitAction, false );
            if( person != null ) {
                this.logicCtrl = new LogicCtrl( this.gameObject, person );
                foreach( string logicAction in this.logicCtrl.Person.GetAllActions() ) {
                    this.preprocessOrders( UnitManager.Instance.getUnitAction( logicAction ) );
                }
            }

            this.isActive = true;
            
            if( this.defaultShader_ == null ) {
                this.defaultShader_ = SceneResources.findShader( DEFAULT_SHADER_NAME );
            }
            if( this.alphaShader_ == null ) {
                this.alphaShader_ = SceneResources.findShader( ALPHA_SHADER_NAME );
            }
            this.alphaSetting_ = Btl.UnitCtrl.Enemy.AlphaSetting.None;
            // Renderers are collected from the whole object, not just the model, and their current
            // shared materials are kept for reverting.
            this.renderers_ = this.gameObject.GetComponentsInChildren<Renderer>();
            foreach(Renderer renderer in this.renderers_) {
                this.cachedRevertMaterials_.Add(UniRx.Tuple.Create(renderer, renderer.sharedMaterials));
            }
            // alphaSetting_ was just reset to None, so this call always swaps every material to
            // the alpha shader.
            this.setAlphaBlend(true); // Materials書き換えによる対応。Shader用のmaterialPropertyは共通のMaterialPropertyBlockを使えるようにしたい
            // Broken boss types start at cutoff 0.5. Every other enemy starts at 0, which
            // IsVisible reports as hidden until Spawn raises it.
            var isBrokeable = this.enemyParams_.type == EnemyParams.Type.LBossBroken || this.enemyParams_.type == EnemyParams.Type.MBossBroken;
            this.cutOffBlockBinder_ = new PropertyBlockBinder("_Cutoff");
            this.cutOffBlockBinder_.Float = isBrokeable ? 0.5f : 0f;
            this.cutOffBlockBinder_.bind(this.renderers_);
            // Only bosses get the dissolve shader and binder. The texture loads asynchronously, so
            // a dissolve started before it arrives runs without a texture.
            if( enemyParams_.isBoss ) {
                this.dissolveShader_ = SceneResources.findShader(DISSOLVE_SHADER_NAME);
                this.dissolveBlockBinder_ = new PropertyBlockBinder("_DissolveAmount");
                this.dissolveBlockBinder_.Float = 0f;
                this.dissolveBlockBinder_.bind(this.renderers_);
                // ここでいったんテクスチャを可変する
                SceneResources.loadAsync<Texture>("disolveTex_001").Subscribe(tex => {
                    this.dissolveTexture_ = tex;
                });
            }
            // The rim color starts clear, which setInvincibleColor maps to the default shader.
            this.invincibleShader_ = SceneResources.findShader(INVINCIBLE_SHADER_NAME);
            this.invincibleBlockBinder_ = new PropertyBlockBinder("_RimColor");
            this.invincibleBlockBinder_.ColorValue = Color.clear;
            this.invincibleBlockBinder_.bind(this.renderers_);


            // Layer and collision attribute follow the parameter category. A shield check is added
            // to UnitBase only for directional shield types.
            EnemyParams.Category category = enemyParams.category;
            setLayer(category);
            setAttribute(category);
            setShield(this.unitBase_, this.enemyParams_.shieldType, this.enemyParams_.shieldAngle);
            if (enemyParams_.isEnemy())
            {
                this.ambientCtrl_ = new EnemyAmbientCtrl(this.gameObject);
            }

            // While the debug check is on, an animator that hasAnim rejects is disabled here.
            // Every later hasAnim check then fails because enabled is false, which turns off all
            // motion code for this enemy.
            this.animator_ = this.GetComponentInChildren<Animator>();
            if (null != this.animator_ && !EnemyBase.hasAnim(this.animator_)) {
                this.animator_.enabled = false;
            }

            // キャラクローラなどで、NG判定が出た場合、そのキャラクターが所持していたコンポーネントを削除する
            // キャラクローラは、ステージで利用する時を想定し、キャラクターで不要なものを外す.
            this.destroyUnusedComponent();
            // Gimmick and boss-part enemies strip the components they do not use. The target line
            // is built last, so every action has already been scanned.
            this.setupTargetLine();
            return true; // OK
        }

        // Reached only when the object has no UnitBase.
        return false; // NG
    }

    /// <summary>
    /// 初期化時アクションの先行解析処理.
    /// 敵のアクションに対する処理で行っておきたいものがあれば、ここで解析させます.
    /// </summary>
    private void preprocessOrders( UnitActionData act ) {
        // Walks the action's sorted orders using a pooled temporary list, which is returned when
        // the using block ends. Only SetTargetLine orders matter: an unparsable or None target
        // type is skipped, and any other type sets requireTargetLine_.
        if( act == null ) {
            return;
        }

        using( Container.TemporaryListPool<UnitActionOrder>.Container temp_orders = Container.TemporaryListPool.alloc<UnitActionOrder>() ) {
            List<UnitActionOrder> orders = temp_orders.List;
            act.getSortedOrders( orders );
            foreach( UnitActionOrder order in orders ) {
                switch( order.Type ) {
                case UnitActionType.SetTargetLine: {
                        EnemyTargetLine.TargetType v = UnitActionUtility.parseStringToEnum<EnemyTargetLine.TargetType>(
                                order.getOrderParamValue( UnitActionOrderParamKey.TargetLineTargetType ),
                                EnemyTargetLine.TargetType.None );
                        if( v == EnemyTargetLine.TargetType.None ) {
                            continue;
                        }
                        this.requireTargetLine_ = true;
                    }
                    break;
                }
            }
        }
    }
    /// <summary>
    /// Creates the target line once, as a child of the unit, and only when some action asked for
    /// it.
    /// </summary>
    private void setupTargetLine() {
        if( this.requireTargetLine_ == false ||
            null != this.targetLine_ ) {
            return;
        }
        GameObject obj = new GameObject( "TargetLine" );
        this.targetLine_ = obj?.AddComponent<EnemyTargetLine>();
        if( null == this.targetLine_ ) {
            return;
        }

        obj.transform.SetParent(this.unitBase_.transform, false);
        this.targetLine_.setup(this.unitBase_);
    }

    /// <summary>
    /// Maps the shield type to a local direction and registers an angle check with it. For any
    /// other type no check is added and shieldCollisionCheck_ stays unset.
    /// </summary>
    private void setShield(UnitBase parentUnit, EnemyParams.ShieldType shieldType, float shieldAngle) {
        Vector3 shieldDir = Vector3.forward;
        switch (shieldType) {
            case EnemyParams.ShieldType.Forward:
                shieldDir = Vector3.forward;
                break;
            case EnemyParams.ShieldType.Backward:
                shieldDir = Vector3.back;
                break;
            case EnemyParams.ShieldType.Upward:
                shieldDir = Vector3.up;
                break;
            case EnemyParams.ShieldType.Downward:
                shieldDir = Vector3.down;
                break;
            case EnemyParams.ShieldType.Leftward:
                shieldDir = Vector3.left;
                break;
            case EnemyParams.ShieldType.Rightward:
                shieldDir = Vector3.right;
                break;
            default:
                return;
        }
        this.shieldCollisionCheck_ = new CollidedAngleCheck.CheckData(shieldAngle, CollidedCheckOriginType.None,
            shieldDir, true);
        parentUnit.addCollidedAngleCheckTarget(this.shieldCollisionCheck_);
    }
    
    /// <summary>
    /// Makes sure each collect node that has a renderer carries a UnitShakeCtrl, adding one only
    /// where it is missing.
    /// </summary>
    private void setShaker()
    {
        if (null != this.enemyBody_)
        {
            foreach (Transform node in this.enemyBody_.getCollectNode())
            {
                Renderer renderer = node.GetComponent<Renderer>();
                if (null != renderer)
                {
                    UnitShakeCtrl shaker = renderer.gameObject.GetComponent<UnitShakeCtrl>();
                    if (null == shaker)
                    {
                        shaker = renderer.gameObject.AddComponent<UnitShakeCtrl>();
                    }
                }
            }
        }
    }

    /// <summary>
    /// レイヤをカテゴリに合わせたものにする
    /// </summary>
    /// <param name="category"></param>
    private void setLayer(EnemyParams.Category category)
    {
        // With an EnemyBody, only collider nodes change layer, and nodes already on PushBack keep
        // their layer; the layer name is the category's enum name. Without a body, the whole
        // object is relayered and the PushBack mask is passed along.
        if (null != this.enemyBody_)
        {
            foreach (Transform node in this.enemyBody_.getCollectNode())
            {
                if (node == null)
                {
                    continue;
                }
                Collider col = node.GetComponent<Collider>();
                if (null != col && col.gameObject.layer != LayerMask.NameToLayer("PushBack"))
                {
                    col.gameObject.layer = LayerMask.NameToLayer(category.ToString());
                }
            }
        }
        else
        {
            Util.ChangeLayer(this.gameObject, LayerMask.NameToLayer(category.ToString()), LayerMask.GetMask("PushBack"));
        }
    }
    /// <summary>
    /// The collision attribute follows the category, and unknown categories map to None.
    /// </summary>
    private void setAttribute(EnemyParams.Category category) {
        var attribute = this.GetComponent<CollisionAttribute>();
        if (null != attribute)
        {
            attribute.SetAttribute(this.categoryToAttribute(category));
			attribute.pushback = true; // ステージギミックに対するプレイヤーのpushbackを機体で処理しそ行えるようになったのでから、true固定
        }
    }

    /// <summary>
    /// キャラクローラなどによって、所持させたコンポーネントのうち、必要のないものを削除する処理.
    /// </summary>
    public void destroyUnusedComponent() {
        // Does nothing until Setup has set unitBase_ and the parameters. Only gimmick categories
        // and boss-part types strip components.
        if( null == this.unitBase_ ) { return; }
        if( this.enemyParams_ == null ) { return; }

        bool isGimmick   = EnemyParams.isGimmick( this.enemyParams_.category );   // 規定のギミック用コンポーネント削除
        bool isBossParts = EnemyParams.isBossPartsType( this.enemyParams_.type ); // ボスの部位用コンポーネント削除
        if( isGimmick || isBossParts ) {
            this.unitBase_.destroyUnusedComponentEnemy();
        }
    }

    private CollisionAttribute.Attribute categoryToAttribute(EnemyParams.Category category) {
        switch (category) {
            case EnemyParams.Category.Enemy: return CollisionAttribute.Attribute.Enemy;
            case EnemyParams.Category.CommonGimmick: return CollisionAttribute.Attribute.CommonGimmick;
            case EnemyParams.Category.PlayerGimmick: return CollisionAttribute.Attribute.PlayerGimmick;
            case EnemyParams.Category.EnemyGimmick: return CollisionAttribute.Attribute.EnemyGimmick;
            case EnemyParams.Category.Defense: return CollisionAttribute.Attribute.Defense;
            default: return CollisionAttribute.Attribute.None;
        }
    }

    /// <summary>
    /// 召喚元用の親ユニットをセットする
    /// </summary>
    /// <param name="unit"></param>
    public void SetOwnerUnit(UnitBase unit)
    {
        this.ownerUnit_ = unit;
    }

    /// <summary>
    /// 召喚元用の親ユニットを配置する.
    /// </summary>
    /// <returns></returns>
    public UnitBase GetOwnerUnit()
    {
        return this.ownerUnit_;
    }

    /// <summary>
    /// 親を設定する
    /// </summary>
    /// <param name="unit"></param>
    public void SetParentUnit(UnitBase unit)
    {
        // Also registers this unit in the parent's childUnits, so parent-side recursion sees it.
        // Unlike SetShipUnit, no duplicate check is made, and unit must not be null.
        this.parentUnit_ = unit;
        unit.EnemyBase?.childUnits.Add(this.unitBase_);
    }

    /// <summary>
    /// 甲板に取り付いている親を設定する
    /// </summary>
    /// <param name="unit"></param>
    public void SetShipUnit(UnitBase unit)
    {
        // Registers this unit as crew of the ship once, checking for duplicates.
        this.shipUnit_ = unit;
        if (unit.EnemyBase != null && false == unit.EnemyBase.crueUnits_.Contains(this.unitBase_))
        {
            unit.EnemyBase.crueUnits_.Add(this.unitBase_);
        }
    }

    public UnitBase ShipUnit { get { return this.shipUnit_; } }

    public UnitBase UnitBase { get { return this.unitBase_; } }

    /// <summary>
    /// 艦船甲板に取り付いている子供ユニットを取得
    /// </summary>
    public List<UnitBase> CrueUnits
    {
        get { return this.crueUnits_; }
    }

    /// <summary>
    /// ユニットのインデックスを指定して子ユニットを取得
    /// </summary>
    /// <param name="index"></param>
    /// <param name="index"></param>
    /// <returns></returns>
    public UnitBase getCrue(int index, string id = "", bool aliveOnly = false)
    {
        // Without an id or aliveOnly, index reads the list directly and may return a null slot
        // left by dead crew. Otherwise null slots are skipped and index counts only matching
        // units: with an id set, index 0 returns the first live crew unit with that enemyId.
        bool isEnableFindId = !string.IsNullOrEmpty(id);
        if (!isEnableFindId && !aliveOnly)
        {
            return this.crueUnits_[index];
        }
        else
        {
            for (int i = 0; i < this.crueUnits_.Count; i++)
            {
                UnitBase unit = this.crueUnits_[i];
                if (isEnableFindId)
                {
                    if (null == unit) {
                        continue;
                    }
                    if (unit.EnemyBase.GetEnemyId() != id)
                    {
                        continue;
                    }
                }
                if (aliveOnly && null == unit)
                {
                    continue;
                }
                if (index > 0)
                {
                    index--;
                }
                else
                {
                    return unit;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// 艦船甲板に取り付いている子供ユニットの数を取得
    /// </summary>
    /// <returns></returns>
    public int CrueCount
    {
        get { return this.crueUnits_?.Count ?? 0; }
    }

    /// <summary>
    /// unitが存在するクルーの数.
    /// 多分一時的なものです.
    /// </summary>
    public int CrueCountLives {
        get {
            // Counts slots that still hold a unit, since dead crew are set to null rather than
            // removed.
            return this.crueUnits_?.Count(x => x != null) ?? 0;
        }
    }

    /// <summary>
    /// 対応するNodeを返す
    /// </summary>
    /// <param name="nodeId"></param>
    /// <returns></returns>
    public Transform getNode(string nodeId)
    {
        // Prefers the EnemyBody's named collect node, then falls back to a search starting from
        // this transform.
        if (null != this.enemyBody_)
        {
            Transform node = this.enemyBody_.getCollectNode(nodeId);
            if (null != node)
            {
                return node;
            }
        }
        return Util.FindChildTransOrParent(this.transform, nodeId);
    }

    /// <summary>
    /// Kept only so old callers fail at compile time; callers use the overload that fills a list.
    /// </summary>
    [Obsolete("use GetHitPoints( List< float > result .. )", true)]
    public List<float> GetHitPoints()
    {
        var temp = new List<float>();
        this.GetHitPoints( temp );
        return temp;
    }

    /// <summary>
    /// Appends hit points in a fixed depth-first layout: this unit, then each child's subtree, then
    /// one slot per crew unit without a parent. A child that is no longer valid writes zeros for
    /// its recorded count, and a dead crew slot writes one zero. Example: one live child with one
    /// grandchild, a dead child with a recorded count of 2, and one live crew unit give [self,
    /// child, grandchild, 0, 0, crew].
    /// </summary>
    public void GetHitPoints( List<float> result, bool resultAdd = false )
    {
        // Recursive calls pass resultAdd as true, so children append instead of clearing.
        if (!resultAdd)
        {
            result.Clear();
        }

        result.Add(this.unitBase_.getHitPoint());
        for (int i = 0; i < this.childUnits.Count; ++i)
        {
            UnitBase childUnit = this.childUnits[i];
            if (UnitActionUtility.isValid(childUnit))
            {
                childUnit.EnemyBase.GetHitPoints(result, true);
            }
            else
            {
                for (int j = 0; j < this.descendantCounts_[i]; ++j)
                {
                    result.Add(0f);
                }
            }
        }
        for (int i = 0; i < this.crueUnits_.Count; ++i)
        {
            UnitBase crueUnit = this.crueUnits_[i];
            if (UnitActionUtility.isValid(crueUnit))
            {
                if (null == crueUnit.EnemyBase.parentUnit)
                {
                    result.Add(crueUnit.getHitPoint());
                }
            }
            else
            {
                result.Add(0f);
            }
        }
    }

    /// <summary>
    /// Reads the same layout that GetHitPoints writes, starting at index, and returns the index
    /// after this unit's slots so the caller continues from there. A value above 0 sets HP; 0 or
    /// less destroys the unit when EnableDead allows it. Invalid children skip their recorded
    /// counts, a live crew unit without a parent recurses, and a dead crew slot skips one entry. An
    /// index that is out of range is returned unchanged.
    /// </summary>
    public int SetHitPoints( float[] hitPoints, int index = 0 ) {
        if( index < hitPoints.Length ) {
            if( hitPoints[ index ] > 0.0f )
            {
                this.unitBase_.setHitPoint( hitPoints[ index ] );
            } else
            {
                if( this.unitBase_.EnableDead ) // 撃破不可の時は何もしない
                { 
                    this.RequestDestroy( DestroyMode.Normal ); // 敵同期 : 0ダメージだったら倒したことにする
                }
            }
            index++;

            for( int i = 0; i < this.childUnits.Count; ++i ) {
                UnitBase childUnit = this.childUnits[ i ];
                if( UnitActionUtility.isValid( childUnit ) ) {
                    index = childUnit.EnemyBase.SetHitPoints( hitPoints, index );
                } else {
                    index += this.descendantCounts_[ i ];
                }
            }
            for( int i = 0; i < this.crueUnits_.Count; ++i ) {
                if( index < hitPoints.Length ) {
                    UnitBase crueUnit = this.crueUnits_[ i ];
                    if( UnitActionUtility.isValid( crueUnit ) ) {
                        if( null == crueUnit.EnemyBase.parentUnit ) {
                            index = crueUnit.EnemyBase.SetHitPoints( hitPoints, index );
                        }
                    } else {
                        index++;
                    }
                }
            }
        }
        return index;
    }

	/// <summary>
	/// Walks the same layout as SetHitPoints and applies each positive entry as damage, with no
	/// bullet and an info for this unit at zero offset. Zero and negative entries only advance the
	/// index. Crew units without a parent take their damage directly, one slot each.
	/// </summary>
	public int AddDamages( float[] damages, int index = 0 ) {
		if( index < damages.Length ) {
			CollisionManager.AdditionalInfo damageInfo = new CollisionManager.AdditionalInfo(this.unitBase_, Vector3.zero);
			if( damages[ index ] > 0.0f )
			{
                this.unitBase_.addDamage( null, damages[ index ], damageInfo, false );
			}
			index++;

			for( int i = 0; i < this.childUnits.Count; ++i ) {
				UnitBase childUnit = this.childUnits[ i ];
				if( UnitActionUtility.isValid( childUnit ) ) {
					index = childUnit.EnemyBase.AddDamages( damages, index );
				} else {
					index += this.descendantCounts_[ i ];
				}
			}
			for( int i = 0; i < this.crueUnits_.Count; ++i ) {
				if( index < damages.Length ) {
					UnitBase crueUnit = this.crueUnits_[ i ];
					if( UnitActionUtility.isValid( crueUnit ) ) {
						if( null == crueUnit.EnemyBase.parentUnit ) {
                            crueUnit.addDamage( null, damages[ index ], damageInfo, false );
                            index++;
                        }
                    } else {
						// Like SetHitPoints, a valid crew unit that has a parent advances nothing,
						// matching the slots that GetAccumulatedDamages writes.
						index++;
					}
				}
			}
		}
		return index;
	}

    /// <summary>
    /// 累積ダメージ値の取来
    /// </summary>
    /// <returns></returns>
    [Obsolete("use GetAccumelateDamages( List< float > result .. )", true)]
    public List<float> GetAccumulatedDamages()
    {
        var temp = new List<float>();
        this.GetAccumulatedDamages( temp );
        return temp;
    }

    /// <summary>
    /// Uses the same layout as GetHitPoints but reads and then zeroes each unit's
    /// AccumulatedDamage, so each call reports the damage taken since the previous call.
    /// </summary>
    public void GetAccumulatedDamages( List<float> result, bool resultAdd = false )
    {
        if (!resultAdd)
        {
            result.Clear();
        }

        result.Add(this.unitBase_.AccumulatedDamage);
        this.unitBase_.AccumulatedDamage = 0f;
        for (int i = 0; i < this.childUnits.Count; ++i)
        {
            UnitBase childUnit = this.childUnits[i];
            if (UnitActionUtility.isValid(childUnit))
            {
                childUnit.EnemyBase.GetAccumulatedDamages( result, true );
            }
            else
            {
                for (int j = 0; j < this.descendantCounts_[i]; ++j)
                {
                    result.Add(0f);
                }
            }
        }

        for (int i = 0; i < this.crueUnits_.Count; ++i)
        {
            UnitBase crueUnit = this.crueUnits_[i];
            if (UnitActionUtility.isValid(crueUnit))
            {
                if (null == crueUnit.EnemyBase.parentUnit)
                {
                    result.Add(crueUnit.AccumulatedDamage);
                    crueUnit.AccumulatedDamage = 0f;
                }
            } else
            {
                result.Add(0f);
            }
        }
    }

    /// <summary>
    /// Stores the node without reparenting. AttachParentNode, or SetReferenceNode with Separate,
    /// does the actual move.
    /// </summary>
    public void ReserveParentNode(Transform node)
    {
        this.parentNode_ = node;
    }

    public void AttachParentNode()
    {
        if (null != this.parentNode_)
        {
            // worldPositionStays is false, so the local pose is kept and the world pose follows
            // the new parent.
            this.transform.SetParent(this.parentNode_, false);
        }
    }

    /// <summary>
    /// Changes the node type and restarts the formation blend. Separate reparents to the reserved
    /// parent; any other type except Trace reparents under referenceNode_ when that node is not
    /// already the parent. Both paths restore the world position and rotation afterwards, so the
    /// unit does not jump.
    /// </summary>
    public void SetReferenceNode(NodeType type, float interporate)
    {
        this.nodeType_ = type;
        this.nodeInterporate_ = interporate;
        this.nodeInterporateSec_ = 0f;
        if( this.nodeType_ == NodeType.Separate && null != this.parentNode_ )
        {
            Vector3    cp = this.transform.position;
            Quaternion cr = this.transform.rotation;
            AttachParentNode();
            this.transform.position = cp;
            this.transform.rotation = cr;
        }else if ( NodeType.Trace != this.nodeType_ && null != this.referenceNode_ && this.referenceNode_ != this.transform.parent)
        {
            // 保存していたtransformを親に戻す
            Vector3    cp = this.transform.position;
            Quaternion cr = this.transform.rotation;
            this.transform.SetParent(this.referenceNode_, false);
            this.transform.position = cp;
            this.transform.rotation = cr;
        }
    }

    /// <summary>
    /// Stores the node, type and speed without reparenting. Activate and the type-only overload
    /// apply the placement.
    /// </summary>
    public void SetReferenceNode(Transform node, NodeType type, float speed = 0f)
    {
        this.referenceNode_ = node;
        this.nodeType_ = type;
        this.traceSpeed = speed;
    }

    // AttachからNoneに遷移した際の補正値を下げるハンドリングに使っている
    public void DetachSpline(bool isDead = false)
    {
        // Acts only in Trace mode: clears the reference node and, if the unit is still alive,
        // starts the Main action, or Leave when there is no Main. During destruction isAlive is
        // already false, so only the node is cleared.
        if (this.nodeType_ == NodeType.Trace)
        {
            this.SetReferenceNode(null, NodeType.None);
            if (this.unitBase_.isAlive)
            {
                if (this.categoryActions_.ContainsKey((short)UnitActionCategory.Main))
                {
                    this.ActionCategory = UnitActionCategory.Main;
                }
                else
                {
                    this.ActionCategory = UnitActionCategory.Leave;
                }
                this.SetAction(this.categoryActions_[(short)this.ActionCategory]);
            }
        }
    }

    /// <summary>
    /// 有効時、所定の位置まで来たら、消滅する.
    /// </summary>
    /// <param name="enable"></param>
    public void SetAutoDestroy(bool enable)
    {
        this.autoDestroy = enable;
    }

    // アクション指定
    public void SetLogicActionSync(int actionIndex, int increment)
    {
        // Applies an action only when the increment differs from the one last applied, so repeated
        // sync messages with the same increment do nothing. Past an increment of 3, a unit whose
        // game is still disabled is enabled and faded in first.
        if (this.playLogicIncrement_ != increment)
        {
            if (increment > 3 && !this.unitBase_.EnableGame) {
                this.setEnableGame( true );
                this.Spawn( 0.5f, 2.5f, 0.1f );
            }

            this.playLogicIncrement_ = increment;
            this.SetLogicAction(actionIndex);
        }
    }

    /// <summary>
    /// アクションを登録
    /// </summary>
    /// <param name="actionIndex">アクションリストのインデックス</param>
    public void SetLogicAction(int actionIndex)
    {
        // There is no range check, so the index must come from this unit's logic action list.
        this.SetAction( UnitManager.Instance.getUnitAction( this.logicActions_[ actionIndex ] ) );
    }

    /// <summary>
    /// アクションを登録
    /// </summary>
    /// <param name="action">UnitAction.Serialize</param>
    public void SetAction( UnitActionData action )
    {
        // Does nothing before Setup has built the controller or after death has destroyed it.
        if( this.actionCtrl != null ) {
            this.actionCtrl.SetAction( action );
        }
    }

    /// <summary>
    /// 行動パターン名を取得する.
    /// </summary>
    public string getMainActionName( int actionIndex ) {
        // Out-of-range indices give an empty name, which SetMainActionByName ignores.
        if( !PMath.Statics.isIn( actionIndex, 0, this.enemyParams_.actionMain.Count ) ) {
            return string.Empty;
        }

        string act = this.enemyParams_.actionMain[ actionIndex ];
        return act;
    }

    /// <summary>
    /// 行動パターンを指定する.
    /// </summary>
    /// <param name="actionIndex">アクションIndex</param>
    /// <param name="excludeSame">現在と同じ行動パターンを除外するかどうか? 一部ギミックで、状態が同じでも降りなおしたいパターンのため</param>
    /// <param name="force">_playDeadAction を無視するかどうか</param>
    /// <param name="hitPointMin">現在の銀色が割合がこの設定値未満だったら無視する</param>
    /// <returns></returns>
    public void SetMainActionByIndex( int actionIndex, bool excludeSame, bool force = false, float hitPointMin = 0f ) {
        string act = this.getMainActionName( actionIndex );

        this.SetMainActionByName( act, excludeSame, force, hitPointMin );
    }


    /// <summary>
    /// 行動パターンを指定する.
    /// </summary>
    /// <param name="actionName">アクション名</param>
    /// <param name="excludeSame">現在と同じ行動パターンを除外するかどうか? 一部ギミックで、状態が同じでも降りなおしたいパターンのため</param>
    /// <param name="force">_playDeadAction を無視するかどうか</param>
    /// <param name="hitPointMin">現在の銀色が割合がこの設定値未満だったら無視する</param>
    /// <returns></returns>
    public void SetMainActionByName( string actionName, bool excludeSame, bool force = false, float hitPointMin = 0f ) {
        // The checks run in order. A pending dead action blocks the change unless force is set,
        // and force cancels the dead action for good. A positive hitPointMin blocks the change
        // when HP is below it. Then the name must resolve and actionCtrl must exist. With
        // excludeSame, the action object already running is not restarted.
        if( this.playDeadAction_ ) {
            if( force ) {
                this.deadActionIndex = -1;
            } else {
                return;
            }
        }

        if( hitPointMin > 0f && this.unitBase_.getHitPoint() < hitPointMin ) {
            return;
        }

        if( string.IsNullOrEmpty( actionName ) ) {
            return;
        }

        UnitActionData act = UnitManager.Instance.getUnitAction( actionName );
        if( act == null ) {
            return;
        }

        if( this.actionCtrl == null ){
            return;
        }

        // 現在の状態と同じパターンが実行されるアクションだった場合は何もしない
        if( excludeSame && false == ( this.actionCtrl.Action != act ) ) {
            return;
        }

        this.actionCtrl.SetAction( act );
    }

    private void CheckAutoDestroy()
    {
        if (this.autoDestroy)
        {
            // Exits the unit once it is behind z = -50 and still moving toward negative z. A unit
            // there that is moving forward again is kept.
            if (this.transform.position.z < -50f && this.unitBase_.moveVector.z < 0f)
            {
                this.RequestDestroy( DestroyMode.Exit );
            }
        }
    }

    private void Start()
    {
        // Records the spawn position, relative to the ship when there is one. It then installs the
        // damage, availability, hit and death callbacks on UnitBase, rebinds the cutoff block and
        // fills the shot event pool.
        this.spawnPosition = this.transform.position;
        if( null != this.shipUnit_ ) {
            this.spawnPosition -= this.shipUnit_.transform.position;
        }

        if (null != this.unitBase_)
        {
            this.unitBase_.calcDamage = this.CalcDamage;
            this.unitBase_.calcAvailability = this.calcAvailability;
            this.unitBase_.onDamageCallback = this.OnDamage;
            this.unitBase_.onDeadCallback = this.OnDead;
        }
        if (null != this.cutOffBlockBinder_)
        {
            // シェーダ変更後のrendererを更新
            this.cutOffBlockBinder_.bind( renderers_ );
        }

        this.initShotEventParams();
    }

    private void Update() {
        // When the global manual-update switch is on, an external caller drives update() instead.
        if( global::UnitBase.debugUpdateComponentManual_g == true ) {
            return;
        }
        this.update();
    }

    public void update()
    {
        if( !this.enabled ) {
            // 現在利用していませんが、MonoBehaviour の Update が止まった際、
            // this.Update を呼ばない制御を行いたいため必要なフラグ
            return;
        }
        // Reapplies the animator speed when the time scale changed since the last frame, keeping
        // it at TimeScale times the motion scale.
        float currentTimeScale = AppTime.TimeScale;
        if(this.preTimeScale_ != currentTimeScale) {
            this.setMotionSpeed(this.motionSpeedScale_);
        }
        this.preTimeScale_ = currentTimeScale;
        // While paused, everything below is skipped, including the fades and the destroy state
        // machine.
        if (UnitManager.enemyPause_g || AppTime.Instance.IsPause)
        {
            return;
        }
        if (this.isActive)
        {
            // Online, a synced boss does nothing until its sync has started.
            if( Battle.Instance.IsOnlineMode ) {
                if( this.enemyParams.isSynchroBoss ) {
                    // ボスはシンクロ登録依頼がくるまでアクションさせない
                    if( !Synchronizer2.Instance.isSyncStarted( this.unitBase_.objId ) ) {
                        return;
                    }
                }
            }
            // During an unfinished appear demo with HP above 1, the whole rest of the frame is
            // skipped while the player is running an SP skill.
            if (this.isPlayDemoAppear && !this.isDemoFinish && this.unitBase_.getHitPoint() > 1f) {
                // 登場デモが流れている間はActiveではない状態にして各種処理をさせない
                var player = UnitManager.Instance.getCurrentPlayer();
                if (player.SkillCtrl.IsExecSpSkill)
                {
                    return;
                }
            }

            // Position and forward before this frame's movement. UpdateMotion compares against
            // them, and moveVec_ keeps the difference for the death blow.
            Vector3 prevPos = this.transform.position;
            Vector3 prevVec = this.transform.forward;

            this.CheckAutoDestroy();
            if (!EnemyBase.debugActionDisable_g)
            {
                if (this.actionCtrl != null && this.actionCtrl.IsActive)
                {
                    // On the first frame a dead action applies, it replaces the running action,
                    // leaves the formation and reports the defeat. Later frames see the same
                    // action name and skip this block.
                    if (this.playDeadAction_)
                    {
                        string nextActionName = this.enemyParams.actionMain[this.deadActionIndex];
                        if (this.actionCtrl.Action.name != nextActionName)
                        {
                            this.SetAction(UnitManager.Instance.getUnitAction(nextActionName));
                            if (null != this.formCtrl_)
                            {
                                this.formCtrl_.remove(this.unitBase_);
                            }
                            Battle.Instance.WaveMan.sendDefeat(this.groupId, this.unitBase_, DestroyMode.Normal, this.IsLastHitContact, this.PerpetratorRootUnit, false);
                        }
                    }

                    if (this.actionCtrl.IsPlaying)
                    {
                        // アクション再生中
                        this.actionCtrl.Update();
                    }
                    else
                    {
                        // アクション終了
                        // BOSSの敵が消滅する条件、ユニットタイプが Dummy か否かで判定しています。
                        // ユニットタイプは敵移送.zipの [UnitType] で変更できます (Main/Dummy)
                        UnitActionCategory category = this.ActionCategory;
                        // When an action ends, Spawn and Path move to Main, or to Leave when there
                        // is no Main, and clear a reference node that is not Attach. Main moves to
                        // Leave. Leave and the logic-driven Max stay idle.
                        switch (category)
                        {
                            case UnitActionCategory.Spawn:
                            case UnitActionCategory.Path:
                                if (this.nodeType_ != NodeType.Attach)
                                {
                                    this.SetReferenceNode(null, NodeType.None);
                                }
                                if (this.categoryActions_.ContainsKey((short)UnitActionCategory.Main))
                                {
                                    this.ActionCategory = UnitActionCategory.Main;
                                }
                                else
                                {
                                    this.ActionCategory = UnitActionCategory.Leave;
                                }
                                this.SetAction(this.categoryActions_[(short)this.ActionCategory]);
                                break;
                            case UnitActionCategory.Main:
                                this.ActionCategory = UnitActionCategory.Leave;
                                this.SetAction(this.categoryActions_[(short)this.ActionCategory]);
                                break;
                        }
                    }
                }

                // The logic returns a name only when it picks a new action. The action's index, a
                // change flag and the incremented counter are then recorded.
                if (this.logicCtrl != null)
                {
                    string logicActionName = this.logicCtrl.Update(this.actionCtrl);
                    if (!string.IsNullOrEmpty(logicActionName))
                    {
                        this.playlogicActionIndex_ = this.logicActions_.IndexOf(logicActionName);
                        this.changeLogicAction_ = true;
                        this.playLogicIncrement_++;
                    }
                }
            }

            // Movement from actions and the reference node is applied before motion selection, so
            // UpdateMotion sees this frame's displacement.
            this.UpdateTrans();
            this.moveVec_ = (this.transform.position - prevPos);
            this.UpdateMotion(  prevPos, prevVec );
            this.applyShotEventParams();

            // The shake amplitude fades linearly with the remaining time, and each axis oscillates
            // by its sine factor. Example: with 0.25 s left of 0.5, the x amplitude is 1 × 0.5 =
            // 0.5 and sin(π·0.25·30) = −1, so x = −0.5.
            if (this.damageShakeCount_ > 0f)
            {
                this.damageShakeCount_ -= AppTime.DeltaTime;
                float damageRate = this.damageShakeCount_ / this.damageShakeSec_;

                Vector2 offset = this.damageShakeOffset_ * damageRate;
                offset.x = offset.x * Mathf.Sin(Mathf.PI * this.damageShakeCount_ * this.damageShakeSine_.x);
                offset.y = offset.y * Mathf.Sin(Mathf.PI * this.damageShakeCount_ * this.damageShakeSine_.y);
                this.shaker_.localPosition = new Vector3(offset.x, offset.y);
            }

            if (!this.isPlayDemoAppear || this.isDemoFinish)
            {
                // Applies the correction in slices of this frame's time, capped by the time that
                // remains. Example: with synchroTime_ 1 and a delta of 0.02, each frame adds 2% of
                // the offset and angles until the full amount is in.
                if (0 < this.synchroCount_)
                {
                    float sec = Mathf.Min(this.synchroCount_, AppTime.DeltaTime);
                    float scl = sec / this.synchroTime_;
                    Vector3 pos = this.transform.position + this.synchroOffset_ * scl;
                    Quaternion rot = this.transform.rotation * Quaternion.Euler(this.synchroAngles_ * scl);

                    this.transform.SetPositionAndRotation(pos, rot);
                    this.synchroCount_ -= sec;
                }
            }
        }

        // The fades run whether or not the unit is active.
        this.UpdateCutoff();
        this.UpdateDissolve();
        this.UpdateInvinsible();

        // A dead ship is forgotten, and dead crew slots become null rather than being removed, so
        // crew indices stay fixed.
        if (null != this.shipUnit_)
        {
            if (!this.shipUnit_.isAlive)
            {
                this.shipUnit_ = null;
            }
        }
        for (int i = 0; i < this.crueUnits_.Count; ++i)
        {
            if (null != this.crueUnits_[i])
            {
                if (!this.crueUnits_[i].isAlive)
                {
                    this.crueUnits_[i] = null;
                }
            }
        }
        // The destroy state machine ticks last, after this frame's movement and fades.
        this.ambientCtrl_?.update();
        this.onDestroyState_.update();
    }

    [System.Diagnostics.Conditional("UNITY_EDITOR")]
    private void debugLogicReloadIfNeeded() {
    }

    private void setMotionSpeed(float motionSpeed)
    {
        this.motionSpeedScale_ = motionSpeed;
        if (this.animator_ != null) {
            this.animator_.speed = AppTime.TimeScale * this.motionSpeedScale_;
        }
    }

    /// <summary>
    /// Does nothing without a usable animator, or when the same category and motion are already
    /// playing. For a transformable enemy, a Float motion that would change the category is
    /// ignored. A motion of 0 or less is stored as 1. The state crossfades over 0.2 s only if layer
    /// 0 has it, but the play state and the speed are updated either way.
    /// </summary>
    private void PlayMotion(Btl.UnitCtrl.Enemy.MotionRequest request)
    {
        if (!EnemyBase.hasAnim(this.animator_)){ return; }
        if (this.playCategory_ == request.category &&
            this.playMotion_ == request.motion){ return; }
		if (this.enemyParams_.isEnableTransform &&
			this.playCategory_ != request.category &&
			request.motion == (int)Btl.UnitCtrl.Enemy.CommonMotionType.Float){ return; } // 個性ギミック時、浮遊モーションは運ぶ側でやってくれ

        this.playCategory_ = request.category;
        this.playMotion_ = request.motion <= 0 ? 1 : request.motion;

        string stateName = string.Format("{0}{1:D02}", EnemyBase.motionStateInitials_g_[this.playCategory_], this.playMotion_);
        int stateNameHash = Animator.StringToHash(stateName);
        if (this.animator_.HasState(0, stateNameHash)) {
            this.animator_.CrossFadeInFixedTime(stateNameHash, 0.2f);
        }

        this.setMotionSpeed(request.speed);
    }

    /// <summary>
    /// A null animator means no animation. With the debug check on, a disabled animator or a
    /// controller without clips also counts as unusable.
    /// </summary>
    private static bool hasAnim(Animator animator) {
        if (null == animator) {
            return false;
        }
        if (EnemyBase.debugInvalidAnimatorStop_g.Value) {
            if (!animator.enabled) {
                return false; // 不正なAnimatorなので以降の処理をしない
            }
            var controller = animator.runtimeAnimatorController;
            var clips = controller.animationClips;
            if (clips.Length <= 0) {
                return false; // 不正なAnimatorなので以降の処理をしない
            }
        }
        return true; // 以降の処理を続行
    }

    /// <summary>
    /// Requested motions take priority over auto motion. While one holds the animator or the queue
    /// is not empty, nothing changes until the current state ends. Then the head of the queue is
    /// popped: a positive motion is played, and 0 or less returns to common motion in that
    /// request's category.
    /// </summary>
    private void UpdateMotion( Vector3 prevPos, Vector3 prevVec )
    {
        if (!EnemyBase.hasAnim(this.animator_))
        {
            return;
        }
        if (this.isPlayingRequest_ || 0 < this.requestStates.Count)
        {
            if( EnemyBase.isPlayingMotion(this.animator_) ) {
                return;
            }
            if( this.requestStates.Count <= 0 ) {
                return;
            }

            Btl.UnitCtrl.Enemy.MotionRequest request = this.requestStates[0];
            this.isPlayingRequest_ = 0 < request.motion;
            if (0 < request.motion)
            {
                this.PlayMotion(request);
            }else
            {
                this.commonCategory_ = request.category;
                this.playMotion_ = 0;
            }
            this.requestStates.RemoveAt(0);
            return;
        }

        // Auto motion picks a motion from this frame's movement in the unit's own frame: the
        // displacement of a point half a unit ahead is rotated by the turn that maps the current
        // forward onto +z. Above 5 units per second, the larger of x and z decides. At a delta of
        // 0.016 s, a local step of (−0.1, 0, 0.02) exceeds 0.08 and gives Left; slower movement
        // gives Wait.
        if (this.enemyParams_.isAutoMotion)
        {
            Vector3 curPos = transform.position;
            Vector3 curVec = transform.forward;
            Quaternion rotate = Quaternion.FromToRotation(curVec, Vector3.forward);
            // 進行方向ベースのベクトルを算出
            Vector3 dirVec = rotate * ((curPos + curVec * 0.5f) - (prevPos + prevVec * 0.5f));
            Btl.UnitCtrl.Enemy.CommonMotionType nextMotion = Btl.UnitCtrl.Enemy.CommonMotionType.Wait;
            if (dirVec.magnitude > 5f * AppTime.DeltaTime)
            {
                if (Mathf.Abs(dirVec.x) > Mathf.Abs(dirVec.z))
                {// LR
                    if (dirVec.x < 0f)
                    {
                        nextMotion = Btl.UnitCtrl.Enemy.CommonMotionType.Left;
                    }
                    else
                    {
                        nextMotion = Btl.UnitCtrl.Enemy.CommonMotionType.Right;
                    }
                }
                else
                {// FB
                    // Negative local z gives Front and positive gives Back.
                    if (dirVec.z < 0f)
                    {
                        nextMotion = Btl.UnitCtrl.Enemy.CommonMotionType.Front;
                    }
                    else
                    {
                        nextMotion = Btl.UnitCtrl.Enemy.CommonMotionType.Back;
                    }
                }
            }

            // 同じなら変更なし)
            if (this.commonCategory_ == this.playCategory_ && 
                (int)nextMotion == this.playMotion_)
            {
                return;
            }

            // Waits for the current state to end, then alternates between passes. One pass plays
            // the chosen common motion. The next pass, for NormalCommon Wait, plays the current
            // motion plus 10 in the playing category, so 1 becomes 11, shown as state a11 if the
            // animator has it.
            if( EnemyBase.isPlayingMotion(this.animator_) ) {
                return;
            }

            // 思考停止してるけどこういうメソッドがあったので愚直にスマートフォンで移植。
            if (this.isPlayingOutMotion_)
            {
                PlayMotion(new Btl.UnitCtrl.Enemy.MotionRequest(this.commonCategory_, nextMotion));
                this.isPlayingOutMotion_ = false;
            }
            else
            {
                // 待機モーションはシンプルなままなので、個性１が設定されていたら、個性１、個性２が設定されていたらランダムで個性１,２を利用する
                if (this.commonCategory_ == Btl.UnitCtrl.Enemy.MotionCategoryType.NormalCommon && 
                    nextMotion == Btl.UnitCtrl.Enemy.CommonMotionType.Wait)
                {
                    this.PlayMotion(new Btl.UnitCtrl.Enemy.MotionRequest(this.playCategory_, (this.playMotion_ + 10)));
                }
                this.isPlayingOutMotion_ = true;
            }
        }
    }

    /// <summary>
    /// The animator counts as busy while layer 0's current state has not reached normalizedTime 1,
    /// or while a transition target is set.
    /// </summary>
    private static bool isPlayingMotion(Animator animator_) {
        AnimatorStateInfo nowState = animator_.GetCurrentAnimatorStateInfo(0);
        if (nowState.normalizedTime < 1f) {
            return true;
        }
        {// 次のモーション登録がされている場合はfalse
            AnimatorStateInfo nextState = animator_.GetNextAnimatorStateInfo(0);
            if (nextState.shortNameHash != 0) {
                return true; // 次のモーションが有効なら // 現在　予約なし = 0
            }
        }
        return false;
    }

    /// <summary>
    /// True during the delay and until the fade reaches its end time.
    /// </summary>
    private bool isCutoffExecute {
        get {
            return 0f < this.cutoffDelay_ || this.cutoffTime_ < this.cutoffMax_;
        }
    }

    /// <summary>有効な Cutoff を再生中かどうか.</summary>
    private bool isCutoffActive {
        // Also true when the target is below 0.5, so a unit that is fading or has faded out counts
        // as active.
        get {
            return this.isCutoffExecute || this.cutoffTo_ < 0.5f;
        }
    }

    /// <summary>
    /// Waits out the delay first, then advances the fade. The alpha shader stays on until the fade
    /// completes, and renderers stay off while the value is 0. Example: fading from 0 to 0.5 over
    /// 2.5 s, at 1 s the rate is 0.4 and the value is 0.2.
    /// </summary>
    private void UpdateCutoff()
    {
        if (this.renderers_ == null)
        {
            return;
        }

        if (0f < this.cutoffDelay_)
        {
            this.cutoffDelay_ -= AppTime.DeltaTime;
        }
        else
        {
            if (this.cutoffTime_ < this.cutoffMax_)
            {
                this.cutoffTime_ += AppTime.DeltaTime;
                // Clamping makes the last step land exactly on rate 1.
                if (this.cutoffMax_ < this.cutoffTime_)
                {
                    this.cutoffTime_ = this.cutoffMax_;
                }
                float rate = this.cutoffTime_ / this.cutoffMax_;
                float value = Mathf.Lerp(this.cutoffFrom_, this.cutoffTo_, rate);
                this.setAlphaBlend(rate < 1f);
                this.setRendererEnabled(0f < value);
                this.cutOffBlockBinder_.Float = value;
                this.cutOffBlockBinder_.bind(this.renderers_);
            }
        }
    }

    /// <summary>
    /// ダモ時に消滅する処理を追加する
    /// </summary>
    public void SetActiveDissolve(float duration, Vector3 scale)
    {
        // Bosses only. Ends any running cutoff fade, switches the materials to the dissolve shader
        // with the loaded texture, stops bullet damage and lock-on, and starts the dissolve from
        // 0. Children get the same call, and non-boss children return at once.
        if(!this.enemyParams_.isBoss)
        {
            return;
        }

        this.setAlphaBlend(true); // 正式な機能でないので直書きです、ディザにスイッチしたいシーンがあれば関数化しても
        this.cutoffTime_ = this.cutoffMax_;
        this.setMaterialsShader(this.dissolveShader_, this.dissolveTexture_, "_DissolveTex");
        this.unitBase_.EnableBulletDamage = false;
        this.unitBase_.EnableLock = false;
        this.dissolveDuration_ = duration;
        this.dissolveTime_ = 0f;
        this.dissolveScale_ = scale;
        this.dissolveActive_ = true;
        this.dissolveBlockBinder_.Float = 0f;
        this.dissolveBlockBinder_.bind(this.renderers_);

        for (int i = 0; i < this.childUnits.Count; ++i)
        {
            UnitBase child = this.childUnits[i];
            if (child != null && child.gameObject != null)
            {
                child.EnemyBase.SetActiveDissolve(duration, scale);
            }
        }
    }
    /// <summary>
    /// The rate is computed before time advances, so the first frame shows 0. Each frame the anchor
    /// scale moves toward dissolveScale_ by the share advanceRate returns for going from the
    /// previous rate to this one. Once time passes the duration, the dissolve stops and the anchor
    /// scale returns to one, while the dissolve amount keeps its last value.
    /// </summary>
    public void UpdateDissolve()
    {
        if (this.dissolveActive_)
        {
            float rate = Mathf.Clamp01(this.dissolveTime_ / this.dissolveDuration_);
            float advance = EnemyActionCtrl.advanceRate(this.dissolveProgress_, rate);
            this.dissolveProgress_ = rate;
            this.dissolveBlockBinder_.Float = rate;
            this.dissolveBlockBinder_.bind(this.renderers_);
            Vector3 realScale = this.anchor_.transform.localScale;
            Vector3 diff = this.dissolveScale_ - realScale;
            realScale += diff * advance;
            this.anchor_.transform.localScale = realScale;
            if (this.dissolveTime_ > this.dissolveDuration_)
            {
                this.dissolveActive_ = false;
                this.anchor_.transform.localScale = Vector3.one;
            }
            this.dissolveTime_ += AppTime.DeltaTime;
        }
    }

    /// <summary>
    /// Starts a new blend from wherever the current one is: the current blended value becomes the
    /// new start and value becomes the target. Example: the flash for a hit without bullet damage
    /// calls (0, 1) then (1, 0). The first call makes the target 1 at once, and the second starts
    /// at 1 and fades to 0 over one second.
    /// </summary>
    public void SetInvincible(float duration, float value)
    {
        if(!this.invincibleActive_)
        {
            this.invincibleActive_ = true;
        }
        float rate = Mathf.Min(1f, this.invincibleDuration_ > 0f ? this.invincibleTime_ / this.invincibleDuration_ : 1f);
        this.invincibleFrom_ = Mathf.Lerp(this.invincibleFrom_, this.invincibleTo_, rate);
        this.invincibleTo_ = value;
        this.invincibleDuration_ = duration;
        this.invincibleTime_ = 0f;
        var currentColor = Color.Lerp(invincibleColor1_g_, invincibleColor2_g_, this.invincibleFrom_);
        this.setInvincibleColor( currentColor );
    }

    /// <summary>invincible用シェータを有効にできるかどうか</summary>
    private bool canActivateInvincibleShader() {
        // 武装解除デモ再生中ではアクティブにしない
        if (this.isCutoffActive || this.dissolveActive_ || this.isBroken_) {
            // Cutoff fades, dissolve and the broken state set the material shader themselves, so
            // the rim flash must not swap it while they apply.
            return false;
        }
        return true;
    }
    /// <summary>本クラスが作り出すInvincibleシェーダーのRimColorを設定できる</summary>
    private void setInvincibleColor(Color color)
    {
        if(!this.canActivateInvincibleShader())
        {
            return;
        }
        // Clear selects the default shader and any other color selects the invincible shader. The
        // shader is swapped only when it changes, and the rim color is rebound only when it
        // differs.
        var isDefault = invincibleColor1_g_ == color;
        var shader = isDefault ? this.defaultShader_ : this.invincibleShader_;
        if (!object.ReferenceEquals(this.currentShader_, shader))
        {
            this.setMaterialsShader(shader);
        }
        if (object.ReferenceEquals(this.currentShader_, this.invincibleShader_))
        {
            if( this.invincibleBlockBinder_.ColorValue != color )
            {
                this.invincibleBlockBinder_.ColorValue = color;
                this.invincibleBlockBinder_.bind( this.renderers_ );
            }
        }
    }

    /// <summary>
    /// While the flash is blocked, the blend restarts from 0 every frame. Otherwise the color
    /// follows the blend. Once time passes the duration, the flash stays active only if its target
    /// is above 0, so a fade to 0 ends by itself.
    /// </summary>
    private void UpdateInvinsible()
    {
        if (!this.invincibleActive_)
        {
            return;
        }
        if(!this.canActivateInvincibleShader())
        {
            this.invincibleFrom_ = 0f;
            this.invincibleTime_ = 0f;
            return;
        }

        {
            float rate = Mathf.Min(1f, this.invincibleDuration_ > 0f ? this.invincibleTime_ / this.invincibleDuration_ : 1f);
            var color = Color.Lerp(invincibleColor1_g_, invincibleColor2_g_, Mathf.Lerp(this.invincibleFrom_, this.invincibleTo_, rate));
            this.setInvincibleColor(color);
        }
        if (this.invincibleTime_ > this.invincibleDuration_)
        {
            this.invincibleActive_ = 0f < this.invincibleTo_;
        }
        this.invincibleTime_ += AppTime.DeltaTime;
    }

    private GameObject PlayEffect(string effectId, Transform node = null)
    {
        return this.PlayEffect(effectId, Vector3.zero, node);
    }
    /// <summary>
    /// Plays every model of the named enemy effect at the node, or at this transform, and plays
    /// every sound. It returns the first spawned object, or null for an empty or unknown id. During
    /// a demo each effect is registered to be excluded from the demo's handling.
    /// </summary>
    private GameObject PlayEffect(string effectId, Vector3 offset, Transform node = null)
    {
        // エフェクト無いよー
        if (string.IsNullOrEmpty(effectId)){ return null; }

        // 設定されている演出を取得する.
        EnemyEffect enemyEffect = EffectManager.Instance.getEnemyEffect(effectId);
        if (enemyEffect == null){ return null; }

        GameObject retObj = null;

        Quaternion rotate = node?.rotation ?? this.transform.rotation;

        offset = node?.position ?? this.transform.position + rotate * offset;

        // エフェクト再生
        for (int i = 0; i < enemyEffect.modelIds.Count; i++)
        {
            string modelId = enemyEffect.modelIds[i];
			Vector3 effectScale = EnemyEffect.getScaleSafe(enemyEffect, i);
			GameObject effect = EffectManager.Instance.playOneShot(modelId, null, offset, rotate, effectScale );
            if(this.isPlayingDemo)
            {
                var body = effect.GetComponent<Common.EffectBody>();
                Battle.Instance.CutMan.addExcludeEffectInDemo(this, body);
            }
            if(retObj == null)
            {
                retObj = effect;
            }
        }

        for (int i = 0; i < enemyEffect.soundIds.Count; i++)
        {
            string soundId = enemyEffect.soundIds[i];
            Sound.Player.playSE(soundId);
        }

        return retObj;
    }

    /// <summary>
    /// Snaps to the reference node for None, Trace and StandAlone. With an appear demo, the unit is
    /// made non-playable and hidden at once. Otherwise it fades in to 0.5 over playSpawnFadeSeconds
    /// after 0.1 s, or, without the fade, it is set to cutoff 0 at once with no effect.
    /// </summary>
    public void activate()
    {
        if (this.nodeType_ == NodeType.None || this.nodeType_ == NodeType.Trace || this.nodeType_ == NodeType.StandAlone)
        {
            if (null != this.referenceNode_)
            {
                var referencePos = this.referenceNode_.position;
                var referenceRot = this.referenceNode_.rotation;
                this.transform.SetPositionAndRotation(referencePos, referenceRot);
            }
        }

        if(this.isPlayDemoAppear)
        {
            // 登場ムービー中は無敵にする
            setEnableGame(false);
            this.Spawn(0f, 0f, 0f, false);
        }else{
            if( this.isPlaySpawnFade ) {
                float duration = this.playSpawnFadeSeconds;
                this.Spawn(0.5f, duration, 0.1f);
            } else {
                this.Spawn(0f, 0f, 0f, false); // 初期化の後はエフェクト無し
            }
        }
    }

    /// <summary>
    /// Sets the cutoff target and plays the appear effect unless effect is false or the parameters
    /// turn it off. A positive target clears the broken flag. With a time or a delay, the fade
    /// starts from the previous target. With neither, it applies at once: alpha blending when below
    /// 1 and renderers on when above 0. Example: Spawn(0.5, 0, 0) enables the renderers and keeps
    /// the alpha shader. Active children repeat the call without the effect.
    /// </summary>
    public void Spawn(float to = 0.5f, float time = 2.5f, float delay = 0.1f, bool effect = true, bool recursive = true, string effectName = "")
    {
        if (effect && this.enemyParams.isEnableAppearEffect)
        {
            if (string.IsNullOrEmpty(effectName))
            {
                effectName = this.getCommonEffect(Btl.UnitCtrl.Enemy.CommonEffectType.Appear);
            }
            if (!string.IsNullOrEmpty(effectName))
            {
                // effectNode names a child that is searched recursively; an empty name uses this
                // transform.
                Transform node = string.IsNullOrEmpty(enemyParams.effectNode) ? transform :
                    Util.FindChildObjectRecursive(transform, enemyParams.effectNode).transform;
				this.PlayEffect(effectName, node);
            }
        }
        if( to > 0 )
        {
            isBroken_ = false; // 再生だったら復活している状態になる
        }

        if (0f < time || 0f < delay)
        {
            this.cutoffFrom_ = this.cutoffTo_;
            this.cutoffTo_ = to;
            this.cutoffTime_ = 0f;
            this.cutoffDelay_ = delay;
            this.cutoffMax_ = time;
        }
        else
        {
            this.cutoffTo_ = to;
            this.cutOffBlockBinder_.Float = to;
            this.cutOffBlockBinder_.bind(this.renderers_);
            bool alpha = to < 1f;
            bool render = 0f < to;
            this.setAlphaBlend(alpha);
            this.setRendererEnabled(render);
        }

        if (recursive)
        {
            for (int i = 0; i < this.childUnits.Count; i++)
            {
                UnitBase unit = this.childUnits[i];
                if (null != unit)
                {
                    EnemyBase enemyBase = unit.EnemyBase;
                    if (null != enemyBase && enemyBase.isActive)
                    {
                        enemyBase.Spawn(to, time, delay, false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Only Enemy-category units play the Destroy effect, half a unit above the unit; others return
    /// null.
    /// </summary>
    private GameObject BreakEffect(bool isShot = true) {
        GameObject effectGO = null;
        var isEnemyCategory = this.enemyParams_.category == EnemyParams.Category.Enemy;
        if (isEnemyCategory) {
            var effectType = Btl.UnitCtrl.Enemy.CommonEffectType.Destroy;
            var effectId = this.getCommonEffect(effectType);
            var relativePos = Vector3.up * 0.5f;
            effectGO = this.PlayEffect(effectId, relativePos);
        }
        return effectGO;
    }

    // 外部からアクティブ化したいときに利用する
    public void Activate()
    {
        // Enables the model collider and records each child's descendant count plus one. It then
        // applies Attach by reparenting under the reference node, or Trace by snapping to its
        // position. Each call appends counts, and children should be activated first so their own
        // counts are in place.
        if (null != this.collider_)
        {
            this.collider_.enabled = true;
        }
        for (int i = 0; i < this.childUnits.Count; ++i)
        {
            this.descendantCounts_.Add(this.childUnits[i].EnemyBase.descendantCount + 1);
        }
        switch(this.nodeType_)
        {
            // 初期化の後にAttachにする場合のためここでも設定
            case NodeType.Attach:
                this.transform.SetParent(this.referenceNode_, false);
                break;
            case NodeType.Trace:
                this.transform.position = this.referenceNode_.transform.position;
                break;
        }
    }

    /// <summary>
    /// Damage comes from the unit's battle params applied to the bullet's attack params, scaled by
    /// the bullet's decay ratio.
    /// </summary>
    public float CalcDamage(BulletBase bullet, CollisionManager.AdditionalInfo additionalInfo )
    {
        // With no bullet there are no attack parameters to read, and the damage stays 0.
        float decayRatio = 1f;
        if (null != bullet) {
            decayRatio = bullet.calcDecayBulletDamageRatio();
        }
        float damage = 0f;
        if( null != this.unitBase_ && null != bullet ) {
            damage = this.unitBase_.getBattleParam().calcDamage(bullet.getBulletAttackParams(), decayRatio, additionalInfo);
        }
        return damage;
    }

    /// <summary>
    /// Without a bullet or a unit, it reports ratio 0, Normal and byte.MaxValue as the attribute.
    /// Otherwise the ratio comes from the attack params against the attribute resists and the short
    /// and long weapon resists. The Resist type is derived from that ratio, and the attribute is
    /// taken from the bullet.
    /// </summary>
    private void calcAvailability(BulletBase bullet, out BattleUI.Resist.Type type, out byte attr, out float ratio) {
        if( null == bullet || null == this.unitBase_ ) {
            ratio = 0.0f;
            type = Resist.Type.Normal;
            attr = byte.MaxValue;
            return;
        }

        var bparam = this.unitBase_.getBattleParam();
        ratio = UnitBattleParam.calcAttackAvailability( bullet.getBulletAttackParams(), bparam.attrResistList, bparam.ShortWepResist, bparam.LongWepResist );
        type  = Resist.getType( ratio );
        attr  = bullet.Attribute2nd;
    }

    /// <summary>
    /// Silent hits skip the shake, the flashes, perpetrator tracking, stagger and order checks.
    /// When bullet damage is enabled, the unit shakes, bad status sees the hit, and the ambient
    /// flash plays on positive damage or a forced bad status. When bullet damage is disabled, the
    /// unit shows the rim flash and checks Defend orders. A forced bad status hit records the
    /// attacker even when it is silent.
    /// </summary>
    public void OnDamage(BulletBase bullet, CollisionManager.AdditionalInfo additionalInfo ,Vector3 hitPosition, float damage)
    {
        var isHitForceBad = null != bullet && bullet.getBulletParams().hitForceBadStatusWreak;
        var isHitSilent = null != bullet && bullet.getBulletParams().hitSilent;
        if (this.unitBase_.EnableBulletDamage)
        {
            if (!isHitSilent && this.enemyParams_.isEnableDamageShake) {
                this.damageShakeCount_ = this.damageShakeSec_;
            }
            if (null != this.unitBase_.BadStatusCtrl) {
                // 無敵演出は状態異常利用時もさせたいのでここに移動。
                this.unitBase_.BadStatusCtrl.onDamage(bullet, additionalInfo);
            }
            if (!isHitSilent)
            {
                if (0f < damage || isHitForceBad)
                {
                    if( this.ambientCtrl_ != null ) {
                        this.ambientCtrl_.flash();
                    }
                }
            }
        }
        else if(!isHitSilent)
        {
            // The flash starts only when none is running, so repeated blocked hits do not restart
            // it.
            if (!this.invincibleActive_)
            {
                this.SetInvincible(0f, 1f);
                this.SetInvincible(1f, 0f);
            }
            if (this.actionCtrl != null)
            {
                this.actionCtrl.checkOrders(ActionCtrlBase.CheckParam.create(ActionCtrlBase.Check.Defend, bullet), 0f);
            }
        }
        if (this.logicCtrl != null && !isHitSilent)
        {
            this.unitBase_.addHitBullet(bullet);
        }
        if (null != bullet)
        {
            if (isHitForceBad || !isHitSilent)
            {
                this.PerpetratorUnit = bullet.getOwnerUnit();
                this.LastHitAttackCause = bullet.ShotCause;
                this.IsLastHitContact = bullet.isContactAttack();
            }
        }
        if(!isHitSilent)
        {
            // Stagger is forced only while the unit's actions are restricted.
            if (this.enemyParams_.isEnableStagger && this.unitBase_.isActionRestrict())
            {
                this.ForceRequestMotion(Btl.UnitCtrl.Enemy.MotionCategoryType.NormalCommon, (int)Btl.UnitCtrl.Enemy.CommonMotionType.Stagger);
            }
            if (this.actionCtrl != null)
            {
                this.actionCtrl.checkOrders(ActionCtrlBase.CheckParam.create(ActionCtrlBase.Check.Damage, bullet), 0f);
            }
        }
    }

    /// <summary>
    /// Records the killing bullet's attacker before requesting a Normal destroy, so the battle log
    /// and the defeat notice credit that attacker.
    /// </summary>
    public void OnDead(BulletBase bullet, Vector3 hitPosition)
    {
        if (null != bullet)
        {
            this.PerpetratorUnit = bullet.getOwnerUnit();
            this.LastHitAttackCause = bullet.ShotCause;
            this.IsLastHitContact = bullet.isContactAttack();
        }
        this.RequestDestroy(DestroyMode.Normal, false, bullet);
    }


    /// <summary>
    /// ユニットに到達した攻撃情報を元に、ボスユニットのバトルログへの結果を送る
    /// 何が原因で死んだかを判定する時等に利用する.
    /// </summary>
    private void takeOnBattleLogOnDead( UnitBase attackerUnit, BulletBase.ShotCauseType attackType, DestroyMode mode ) {
        // Only Normal defeats of boss parts or boss bodies are logged. An attacker without
        // MainCtrl is resolved to the funnel's player, and if that still has none, nothing is
        // logged. Parts record a break. Bodies record a kill only for SP skill or active skill
        // causes.
        if( null == attackerUnit ) {
            return;
        }

        // バトルによる直接の撃破ではないものには入れない
        if( mode != DestroyMode.Normal ) {
            return;
        }

        bool isBossParts = EnemyParams.isBossPartsType( this.enemyParams_.type );
        bool isBossBody  = EnemyParams.isBossBodyType(  this.enemyParams_.type );
        if( isBossParts == false && isBossBody == false ) {
            return;
        }

        // 攻撃した人がファンネルだった場合
        if( null == attackerUnit.MainCtrl ) {
            attackerUnit = FunnelCtrl.getFunnelPlayerUnit( attackerUnit );
            if( null == attackerUnit.MainCtrl ) {
                return; // 原因不明なので何もしない
            }
        }
        if( isBossParts ) {
            Battle.Instance.LogMan.PlayerLog.setBreakBossPart( attackerUnit.objId.PlayerSlot, attackerUnit.MainCtrl.Supporter, true );
        }
        if( isBossBody ) {
            switch( attackType ) {
            default:
                break;
            case BulletBase.ShotCauseType.SpecialSkill: {
                    Battle.Instance.LogMan.PlayerLog.setKillBossBySpSkill( attackerUnit.objId.PlayerSlot, attackerUnit.MainCtrl.Supporter, true );
                }
                break;
            case BulletBase.ShotCauseType.ActiveSkill: {
                    Battle.Instance.LogMan.PlayerLog.setKillBossByAcSkill( attackerUnit.objId.PlayerSlot, attackerUnit.MainCtrl.Supporter, true );
                }
                break;
            }
        }
    }

    /// <summary>
    /// Ignored once the unit is no longer alive, which onDestroyFirst sets on entry, so later
    /// requests do nothing. The state is reset with the mode, the parent-call flag and the bullet.
    /// The battle log uses the attacker recorded by the last hit.
    /// </summary>
    public void RequestDestroy(DestroyMode mode, bool callParent = false, BulletBase bullet = null)
    {
        if (!this.unitBase_.isAlive){ return; }

        this.onDestroyState_.reset();
        this.onDestroyState_.mode = mode;
        this.onDestroyState_.callParent = callParent;
        this.onDestroyState_.bullet = bullet;
        this.onDestroyState_.transition(this.onDestroyFirst);

        this.takeOnBattleLogOnDead( this.PerpetratorUnit, this.LastHitAttackCause, mode );
    }

    /// <summary>
    /// On entry it stops shots, lock-on, bullet damage and logic. For Normal destroys it runs
    /// Defeat orders while the action controller still holds its action, then marks the unit dead
    /// and clears its action. Normal destroys with blow enabled then fly for a random time; every
    /// other case goes straight to onDestroySecond.
    /// </summary>
    private int onDestroyFirst(int signal)
    {
        switch (signal)
        {
            case StateMachineBase.FSMBase.SIGNAL_ENTER:
                {
                    // 射撃停止
                    this.stopShot(true);

                    // ロックオン不能にする
                    this.unitBase_.EnableLock = false;

                    // 撃破不可の設定を解除
                    this.unitBase_.EnableDead = false;

                    // 弾ダメージを受けないように
                    this.unitBase_.EnableBulletDamage = false;

                    // ロジックを捨てます
                    this.logicCtrl = null;

                    // 撃破時は ActionCategory Leave に変更するがそれを行うと色んな部分が影響を受けるので専用チェック
                    if( this.actionCtrl != null ) {
                        if( onDestroyState_.mode == DestroyMode.Normal ) {
                            this.actionCtrl.checkOrders( ActionCtrlBase.CheckParam.create( ActionCtrlBase.Check.Defeat, null ), 0f );
                        }
                    }

                    // 生存フラグ
                    this.unitBase_.isAlive = false;

                    // isAlive is already false, so DetachSpline only clears a Trace node and
                    // starts no new action.
                    this.DetachSpline();

                    // 空、ダメージ以外でのアクションを殺す(ちょっとしたアートマナーです)
                    this.SetAction(null);

                    // 爆死
                    if (this.onDestroyState_.mode == DestroyMode.Normal && this.enemyParams_.isEnableBlow)
                    {
                        // 効果音：「小型」＝「L_ene_die_*」 「中ー取り巻き」＝「L_ene_die_*」 「大型ー取り巻き」＝「MA_ene_die_*」 「中ー本体」＝「MA_ene_die_*」 「大型ー本体」＝「MA_ene_die_*」 
                        PlayEffect(getCommonEffect(Btl.UnitCtrl.Enemy.CommonEffectType.Fatal));
                        // A contact kill pushes the body away from the attacker at blowForce_,
                        // with a spin built from blowAngle_ around the push direction. Otherwise
                        // the body keeps this frame's velocity under a downward acceleration of
                        // 15, spinning 720 degrees per second about z when faster than 5, or
                        // randomly when slower.
                        if (null != this.onDestroyState_.bullet && this.onDestroyState_.bullet.isContactAttack()) {
                            var attacker = this.onDestroyState_.bullet.getOwnerUnit();
                            this.onDestroyState_.vec = (this.transform.position - attacker.transform.position).normalized * this.blowForce_;
                            this.onDestroyState_.rot = Quaternion.FromToRotation(Vector3.forward, this.onDestroyState_.vec) * new Vector3(this.blowAngle_, 0f, 0f);
                        }
                        else
                        {
                            float deltaTime = AppTime.DeltaTime;
                            this.onDestroyState_.vec = this.moveVec_ / deltaTime;
                            this.onDestroyState_.acl.y = -15f;
                            if (this.onDestroyState_.vec.magnitude > 5f)
                            {
                                this.onDestroyState_.rot = Vector3.forward * 720f;
                            }
                            else
                            {
                                this.onDestroyState_.rot = Quaternion.Euler(Vector3.forward * 360f * UnityEngine.Random.value) * (Vector3.up * 360f);
                            }
                        }
                        // With destroySec_ 0.5, the flight lasts between 0.25 and 0.5 seconds.
                        // Brakedown marks the unit broken, which also stops the rim flash.
                        this.onDestroyState_.time = this.destroySec_ * UnityEngine.Random.Range(0.5f, 1f);
                        this.Brakedown(0.5f, 0f);
                    }else{
                        this.onDestroyState_.transition(this.onDestroySecond);
                    }
                }
                break;
            case StateMachineBase.FSMBase.SIGNAL_UPDATE:
                {
                    // Integrates velocity, position and spin each frame until the flight time runs
                    // out.
                    float deltaTime = AppTime.DeltaTime;
                    this.onDestroyState_.vec += this.onDestroyState_.acl * deltaTime;
                    this.transform.position += this.onDestroyState_.vec * deltaTime;
                    this.transform.rotation *= Quaternion.Euler(this.onDestroyState_.rot * deltaTime);
                    this.onDestroyState_.time -= deltaTime;

                    if (0f > this.onDestroyState_.time)
                    {
                        this.onDestroyState_.transition(this.onDestroySecond);
                    }
                }
                break;
            case StateMachineBase.FSMBase.SIGNAL_EXIT:
                break;
        }

        return 0;
    }

    /// <summary>
    /// On entry it tells online peers, plays the Dead motion in the normal or change common
    /// category, destroys the action controller and disables the collider. It moves a parented unit
    /// to the UnitManager root, keeping its world pose, destroys every child, passes crew to this
    /// unit's own ship, and picks the exit effect and fade by mode. Without children it exits at
    /// once; otherwise the update signal waits until the cutoff has finished and no child object
    /// remains.
    /// </summary>
    private int onDestroySecond(int signal)
    {
        switch (signal)
        {
            case StateMachineBase.FSMBase.SIGNAL_ENTER:
                {
                    if (Battle.Instance.IsOnlineMode) {
                        // 敵同期 : 区分削除 オンライン専用の削除フラグを走らせる
                        Synchronizer2.Instance.deleteGameObject( this.unitBase_.objId, (int)this.onDestroyState_.mode );
                    }

                    float motionEndTime = 0f;
                    if (this.animator_ != null)
                    {
                        // Keeps auto motion from replacing the Dead motion.
                        this.isPlayingRequest_ = true;
                        Btl.UnitCtrl.Enemy.MotionCategoryType category = this.playCategory_;
                        if (category == Btl.UnitCtrl.Enemy.MotionCategoryType.NormalCommon || 
                            category == Btl.UnitCtrl.Enemy.MotionCategoryType.NormalUnique)
                        {
                            this.PlayMotion(new Btl.UnitCtrl.Enemy.MotionRequest(Btl.UnitCtrl.Enemy.MotionCategoryType.NormalCommon, Btl.UnitCtrl.Enemy.CommonMotionType.Dead));
                        }
                        else if (category == Btl.UnitCtrl.Enemy.MotionCategoryType.ChangeCommon ||
                            category == Btl.UnitCtrl.Enemy.MotionCategoryType.ChangeUnique)
                        {
                            this.PlayMotion(new Btl.UnitCtrl.Enemy.MotionRequest(Btl.UnitCtrl.Enemy.MotionCategoryType.ChangeCommon, Btl.UnitCtrl.Enemy.CommonMotionType.Dead));
                        }
                        motionEndTime = 2.5f;
                    }

                    // ダメージアクション以外を殺す
                    if (this.actionCtrl != null)
                    {
                        this.actionCtrl.destroy();
                        this.actionCtrl = null;
                    }

                    // コリジョンを殺す
                    if (null != this.collider_)
                    {
                        this.collider_.enabled = false;
                    }

                    // 親が存在している場合はルートに移動しておく
                    if (null != this.parentUnit_)
                    {
                        this.transform.SetParent(UnitManager.Instance.transform, true);
                    }

                    // 撃破される場合、役割上、親の為の子供は全員撃破させるべきなので制御.
                    for ( int i = 0; i < this.childUnits.Count; ++i )
                    {
                        UnitBase unit = this.childUnits[ i ];
                        if( unit == null || unit.gameObject == null ) {
                            continue;
                        }
                        // Children that were ever broken die in Normal mode with callParent set,
                        // and the rest die in Child mode.
                        if( unit.EnemyBase.isBrokenOnce_ ) {
                            // 一度でも破壊状態を通っていたら、機体が自然に消えるという状態で死ぬ.
                            // この状態は、一部ギミックや、演出から機体が死んでいる状態です.
                            unit.EnemyBase.RequestDestroy( DestroyMode.Normal, true );
                        }
                        else
                        {
                            unit.EnemyBase.RequestDestroy( DestroyMode.Child, true );
                        }
                    }

                    // shipのUnitの情報に新しいshipUnitを入れておく
                    // (ex. メーザー再生中に大型が大破するとクソみたいな感じなので、そのチェック用)
                    foreach (UnitBase unit in this.crueUnits_)
                    {
                        // Live crew take over this unit's ship, which is null when there is none.
                        if (UnitActionUtility.checkAlive(unit))
                        {
                            unit.EnemyBase.shipUnit_ = this.shipUnit_;
                        }
                    }

                    // 撃破演出
                    if (this.onDestroyState_.mode == DestroyMode.Normal)
                    {
                        // 子供がいたとしても親が撃破演出を取る場合があります。
                        // 褐色の丘の一番最初の中型などが対象です。
                        if( false == this.onDestroyState_.callParent ) {
                            // キレイめなエフェクト
                            if( null == this.dissolveBlockBinder_ || this.dissolveBlockBinder_.Float < 1.0f ) {
                                // This branch is reached only when there is no dissolve binder or
                                // its amount is below 1, so a fully dissolved boss gets no break
                                // effect.
                                GameObject effect = this.BreakEffect();
                                if( null != effect ) {
                                    // ディゾルブで消える場合は消えるので呼ばない
                                    ParticleSystem ps = effect.GetComponent<ParticleSystem>();
                                    if( null != ps ) {
                                        motionEndTime = ps.duration;
                                    }
                                    // アニメーション再生終了後に見えなくする
                                    this.cutoffFrom_ = 0.5f;
                                    this.cutoffTo_ = 0f;
                                    motionEndTime = 0f;
                                    this.cutoffMax_ = motionEndTime;
                                }
                            }
                        }
                    }
                    else if( this.onDestroyState_.mode == DestroyMode.Exit ) {
                        // ステージ外に行く際は違う演出を表示
                        if( this.enemyParams_.category == EnemyParams.Category.Enemy ) {
                            this.PlayEffect( getCommonEffect( Btl.UnitCtrl.Enemy.CommonEffectType.Escape ) );
                        }
                        // Exit fades from 0.5 to 0 over one second after the escape effect, which
                        // only Enemy-category units play.
                        this.cutoffFrom_ = 0.5f;
                        this.cutoffTo_ = 0f;
                        motionEndTime = 0f;
                        this.cutoffMax_ = 1f;
                    }
                    else if( this.onDestroyState_.mode == DestroyMode.Force ) {
                        // 何も表示しない
                    }

                    // NOTE :カットオフで落ちる演出が無い物に対して、独自演出を表示して、
                    // その間に表示したく無い弾を消だけの状態にして、20180518時点ではまだ撃つことはない。
                    // なので自分の撃破の状態は通常撃破でも同じ状態になるので、とりあえず更に条件を
                    // 追加しています。
                    if (this.childUnits.Count == 0) {
                        this.onDestroyState_.exit();
                    }
                }
                break;

            case StateMachineBase.FSMBase.SIGNAL_UPDATE:
                {
                    // Waits until the cutoff fade is over and every child object is gone; a single
                    // remaining child keeps the state alive.
                    if( !this.isCutoffExecute ) {
                        for( int i = 0; i < this.childUnits.Count; ++i ) {
                            UnitBase unit = this.childUnits[ i ];
                            if( unit != null && unit.gameObject != null ) {
                                return 0;
                            }
                        }
                        this.onDestroyState_.exit();
                    }
                }
                break;

            case StateMachineBase.FSMBase.SIGNAL_EXIT:
                // Leaving the state removes the unit and reports the defeat with the mode, the
                // contact flag and the parent-call flag.
                this.removeSelfWithNotify(this.onDestroyState_.mode, this.IsLastHitContact, this.onDestroyState_.callParent);
                break;
        }

        return 0;
    }

    /// <summary>
    /// Puts back the shared materials captured in Setup, undoing the shader swaps made through
    /// setMaterialsShader before the model goes back to the pool.
    /// </summary>
    private void revertSharedMaterials() {
        // NOTE : ゲーム全体のマテリアル管理機能を実装した時に、この処理で良いのか考える必要あり
        // NOTE : delete や Release は行わず、新しい問題無いと思われるからである.
        foreach(var item in this.cachedRevertMaterials_) {
            var renderer = item.Item1;
            var mats = item.Item2;
            renderer.sharedMaterials = mats;
        }
    }

    private void removeSelf() {
        // Runs once. When the pool manager exists, the materials are reverted and the model is
        // released. The unit is then removed from UnitManager and from the formation.
        if (this.removed_) { return; }
        this.removed_ = true;

        PrefabPoolManager poolManager = ServiceLocator<PrefabPoolManager>.InstanceOrNull;
        if( null != poolManager ) {
            this.revertSharedMaterials();
            poolManager.releasePrefab( this.model_ );
        }
        UnitManager.Instance.removeUnit(this.unitBase_);

        if( this.formCtrl_ != null ) {
            this.formCtrl_.remove(this.unitBase_);
        }
    }

    /// <summary>
    /// Removal happens before the wave manager hears of the defeat.
    /// </summary>
    private void removeSelfWithNotify(DestroyMode mode, bool isContact, bool callParent) {
        this.removeSelf();

        Battle.Instance.WaveMan.sendDefeat(this.groupId, this.unitBase_, mode, isContact, this.PerpetratorRootUnit, callParent );
    }

    /// <summary>
    /// Removes the unit without notifying the wave manager.
    /// </summary>
    public void removeSelfForce()
    {
        this.removeSelf();
    }

    private void OnDestroy()
    {
        // Destroys the action controller and clears every held reference, so code that uses these
        // fields afterwards sees null.
        this.logicCtrl = null;
        if (null != this.actionCtrl)
        {
            this.actionCtrl.destroy();
            this.actionCtrl = null;
        }

        this.currentShader_ = null;
        this.defaultShader_ = null;
        this.alphaShader_ = null;
        this.invincibleBlockBinder_ = null;
        this.invincibleShader_ = null;
        this.shotCtrls_ = null;
        this.enemyParams_ = null;
        this.categoryActions_ = null;
        this.ambientCtrl_ = null;
        this.renderers_ = null;
        this.cutOffBlockBinder_ = null;
        this.dissolveBlockBinder_ = null;
        this.dissolveTexture_ = null;
        this.dissolveShader_ = null;
        this.formCtrl_ = null;
        this.parentNode_ = null;
        this.shipUnit_ = null;
        this.crueUnits_ = null;
        this.ownerUnit_ = null;
        this.parentUnit_ = null;
        this.shotEventParams_ = null;
        this.activeShotEventParams_ = null;
        this.cachedRevertMaterials_ = null;
        this.targetLine_ = null;
    }

    /// <summary>
    /// How UpdateTrans places the unit: None and StandAlone leave it alone, Attach pins it to its
    /// parent's origin, Trace follows the reference node, and Formation blends onto it. Separate
    /// keeps a reserved parent without placing the unit.
    /// </summary>
    public enum NodeType : int
    {
        None,
        Attach,
        Trace,
        StandAlone,
        Formation,
        Separate, // 親として持っておきつつも、配置は行わない
    }

    /// <summary>
    /// Standard is an alias of Normal.
    /// </summary>
    public enum GenerateType : int
    {
        Normal = 0,
        Summon = 1,
        Standard = Normal,
    }

    /// <summary>
    /// Normal is a combat defeat. It is the only mode that is logged, runs Defeat orders, can blow
    /// up or plays the break effect. Batt is an alias of it.
    /// </summary>
    public enum DestroyMode : int
    {
        Normal = 0,
        Exit = 1,
        Force = 2, // 特別な理由の時にだけ利用する用 爆発やエフェクトしない
		Child = 3, // 親がやられて子供も撃破される用に利用する用
        Batt = Normal,
    }

    #region ----------ShotEventParams----------

    /// <summary>
    /// Preallocates 16 pooled entries; registerShotEventParams appends more when a frame needs
    /// them.
    /// </summary>
    private void initShotEventParams()
    {
        this.shotEventParams_.Clear();
        this.activeShotEventParams_.Clear();

        for (int i = 0; i < 16; ++i)
        {
            this.shotEventParams_.Add(new Btl.UnitCtrl.Enemy.ShotEventParams());
        }
    }

    private void resetShotEventParams()
    {
        this.activeShotEventParams_.Clear();
    }

    private void registerShotEventParams(
        bool isShot, UnitBase sender, UnitActionLockOnOwnerType lockOnOwnerType,
        int shotIdx, int commandIdx, float limitAngle, bool deviation, bool undeletable,
        Vector3 offsetPosition, Quaternion offsetRotation, float effectScale)
    {
        // The next unused pool entry sits at the active count. When every entry is in use, a new
        // one is appended and used.
        int size = this.activeShotEventParams_.Count;

        if (size >= this.shotEventParams_.Count)
        {
            size = this.shotEventParams_.Count;
            this.shotEventParams_.Add(new Btl.UnitCtrl.Enemy.ShotEventParams());
        }

        Btl.UnitCtrl.Enemy.ShotEventParams p = this.shotEventParams_[size];
        p.init(isShot, sender, lockOnOwnerType, shotIdx, commandIdx, limitAngle, deviation, undeletable, offsetPosition, offsetRotation, effectScale);

        this.activeShotEventParams_.Add(p);
    }

    /// <summary>
    /// Queues a shot for applyShotEventParams. Nothing is queued while enemy attacks are disabled,
    /// while the formation does not approve shots for the parent (or for this unit when there is no
    /// parent), or when the unit is dead. The index goes through ConvertShotIndex and must be below
    /// the shot count.
    /// </summary>
    public void RegisterShotEvent(UnitBase sender, UnitActionLockOnOwnerType lockOnOwnerType,
        int shotIdx, int commandIdx, float limitAngle, bool deviation, bool undeletable = false)
    {
        if( UnitManager.enemyAttackDisable_g ) {
            return;
        }
        // 登場デモ中は敵の弾を撃たない
        if(this.formCtrl_ != null){
            if (!this.formCtrl_.checkShotApprove(this.parentUnit_ == null ? this.unitBase_ : this.parentUnit_))
            {
                return;
            }
        }

        if (this.unitBase_ != null && this.unitBase_.isAlive)
        {
            shotIdx = this.ConvertShotIndex(shotIdx, commandIdx);
            if (shotIdx < this.shotCtrls_.Count)
            {
                this.registerShotEventParams(
                    true, sender, lockOnOwnerType,
                    shotIdx, commandIdx, limitAngle, deviation, undeletable,
                    Vector3.zero, Quaternion.identity, 0f
                );
            }
        }
    }


    /// <summary>
    /// ShotIndex で指定されたインデックスの 射撃配列を獲得する.
    /// もし shotIdx に対応する存在しない場合は、まだ有効になっていないと思われる
    /// Flag や、有効にされていない射撃を経由して利用している物として、
    /// 該当する射撃設定内に対象になる コマンドを持っているかを調べ、対象になるものが存在したら
    /// そこから一番大きいインデックスに切り替えて利用させる
    /// </summary>
    public int ConvertShotIndex( int baseShotIdx, int commandIdx ) {
        // A negative index uses defaultShotIndex. With the fallback on, an index past the end is
        // clamped to the last shot, and the search walks down to the first shot that has the
        // command, ending at 0 without checking it. Example: with 3 shots, index 5 and only shot 1
        // having the command, shot 2 is checked and then 1 is returned.
        int sidx = baseShotIdx;
        if( sidx < 0 ) {
            sidx = this.defaultShotIndex;
        }

        if( this.isEnableShotIndexFallback == false ) {
            // 射撃パターンのフォールバック機能が無効になっているので normal処理
            return sidx;
        }

        // 配置されている射撃より大きい場合は、配列以下のショットから探します
        if( this.shotCtrls_.Count <= sidx ) {
            sidx = this.shotCtrls_.Count - 1;
        }

        // 最終的に条件に見つからなかったら多分0番目の射撃
        for( ; 0 < sidx; --sidx ) {
            ShotCtrl ctrl = this.shotCtrls_[ sidx ];
            if( ctrl.hasCommand( this.unitBase_, commandIdx ) ) {
                return sidx;
            }
        }
        return sidx;
    }

    /// <summary>
    /// Uses the same gates as the overload above, but the queued event carries a position offset, a
    /// rotation offset and an effect scale.
    /// </summary>
    public void RegisterShotEvent(UnitBase sender, UnitActionLockOnOwnerType lockOnOwnerType,
        int shotIdx, int commandIdx, float limitAngle, bool deviation,
        Vector3 offsetPosition, Quaternion offsetRotation, float effectScale, bool undeletable = false)
    {
        if( UnitManager.enemyAttackDisable_g ) {
            return;
        }
        // 登場デモ中は敵の弾を撃たない
        if(this.formCtrl_ != null) {
            if (!this.formCtrl_.checkShotApprove(this.parentUnit_ == null ? this.unitBase_ : this.parentUnit_))
            {
                return;
            }
        }

        if (this.unitBase_ != null && this.unitBase_.isAlive)
        {
            shotIdx = this.ConvertShotIndex(shotIdx, commandIdx);
            if (shotIdx < this.shotCtrls_.Count)
            {
                this.registerShotEventParams(
                    false, sender, lockOnOwnerType,
                    shotIdx, commandIdx, limitAngle, deviation, undeletable,
                    offsetPosition, offsetRotation, effectScale);
            }
        }
    }

    /// <summary>
    /// Runs each queued event once: the shot controller gets its params, plain or with offsets,
    /// then executes the command. The active list is then cleared, and the pool entries are reused
    /// the next frame.
    /// </summary>
    private void applyShotEventParams()
    {
        foreach (Btl.UnitCtrl.Enemy.ShotEventParams p in this.activeShotEventParams_)
        {
            int idx = p.shotIdx;

            ShotCtrl ctrl = this.shotCtrls_[idx];
            if (p.isShot)
            {
                ctrl.setShotParams(new ShotDefine.ShotParams(p.sender, p.lockOnOwnerType, p.limitAngle, p.deviation, p.undeletable));
                ctrl.execEvents(this.unitBase_, p.commandIdx);
            }
            else
            {
                ctrl.setShotParams(new ShotDefine.ShotParams(p.sender, p.lockOnOwnerType, p.limitAngle, p.deviation, p.offsetPosition, p.offsetRotation, p.effectScale, p.undeletable));
                ctrl.execEvents(this.unitBase_, p.commandIdx);
            }
        }
        this.resetShotEventParams();
    }

    #endregion

    #region ----------EvasionCollider / Lock / Target----------

    /// <summary>
    /// Acts only on a live unit. Trace lerps the position and forward toward the reference node by
    /// the move and turn scales. Attach zeroes the local position and rotation. Formation blends
    /// with a rate that grows from 0 to 1 over nodeInterporate_ seconds: with nodeInterporate_ 2,
    /// at 1 s each frame closes half the gap, and from 2 s on the unit snaps to the node.
    /// </summary>
    public void UpdateTrans()
    {
        UnitBase unit = this.unitBase_;
        if ((null != unit) && (unit.isAlive))
        {
            NodeType nodeType = this.nodeType_;
            switch (nodeType)
            {
                case NodeType.None:
                    break;
                case NodeType.Trace:
                    {
                        if (0f < this.moveScale_)
                        {
                            this.transform.position = Vector3.Lerp(this.transform.position, this.referenceNode_.position, this.moveScale_ * AppTime.DeltaRatio);
                        }
                        if (0f < this.turnScale_)
                        {
                            this.transform.forward = Vector3.Lerp(this.transform.forward, this.referenceNode_.forward, this.turnScale_ * AppTime.DeltaRatio);
                        }
                    }
                    break;
                case NodeType.Attach:
                    {
                        this.transform.localPosition = new Vector3();
                        this.transform.localRotation = new Quaternion();
                    }
                    break;
                case NodeType.StandAlone:
                    break;
                case NodeType.Formation:
                    {
                        float rate = 1f;
                        if (this.nodeInterporateSec_ < this.nodeInterporate_)
                        {
                            rate = this.nodeInterporateSec_ / this.nodeInterporate_;
                            this.nodeInterporateSec_ += Time.deltaTime;
                        }
                        this.transform.position = Vector3.Lerp(this.transform.position, this.referenceNode_.position, rate);
                        this.transform.rotation = Quaternion.Lerp(this.transform.rotation, this.referenceNode_.rotation, rate);
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Null when the unit has no lock controller.
    /// </summary>
    public TargetBase LastTarget {
        get {
            return this.unitBase_.LockCtrl?.getLockTarget();
        }
    }

    public Vector3 LastTargetPosition {
        get {
            return this.unitBase_.LockCtrl?.getLastTargetPosition() ?? Vector3.zero;
        }
    }

    public float MoveScale
    {
        get { return this.moveScale_; }
        set { this.moveScale_ = value; }
    }
    public float TurnScale
    {
        get { return this.turnScale_; }
        set { this.turnScale_ = value; }
    }

    #endregion

    public UnitBase GetChildUnit(int index)
    {
        return this.childUnits[index] != null ? this.childUnits[index] : null;
    }

    /// <summary>
    /// 関連がある存在を取得する.
    /// </summary>
    public void findRelatedEnemies( List<UnitBase> outList, bool withSelf ) {
        EnemyBase.findRelatedEnemies( this.UnitBase, outList, withSelf, 0 );
    }

    /// <summary>
    /// 関連がある存在を取得する.
    /// </summary>
    public static void findRelatedEnemies( UnitBase unit, List<UnitBase> outList, bool withSelf, int depth ) {
        // Collects the unit's tree depth-first: the unit itself when withSelf is set, then every
        // child subtree and every crew subtree, skipping null slots and units that are not
        // enemies.
        if( unit == null ) {
            return;
        }

        EnemyBase enemy = unit.EnemyBase;
        if( enemy == null ) {
            return;
        }

        if( withSelf ) {
            outList.Add( unit );
        }

        foreach( UnitBase child in enemy.childUnits ) {
            if( child == null ) {
                continue;
            }

            EnemyBase.findRelatedEnemies( child, outList, true, depth + 1 );
        }

        foreach( UnitBase crue in enemy.CrueUnits ) {
            if( crue == null ) {
                continue;
            }

            EnemyBase.findRelatedEnemies( crue, outList, true, depth + 1 );
        }
    }

    #region ----------Motion----------

    /// <summary>
    /// 個性モーション上書きできないので強制上書き
    /// </summary>
    /// <param name="category"></param>
    /// <param name="motion"></param>
    /// <param name="speed"></param>
    public void ForceRequestMotion(Btl.UnitCtrl.Enemy.MotionCategoryType category, int motion, float speed = 1f)
    {
        // Only for auto-motion enemies: clears the queue and the holding flag so the motion starts
        // now instead of waiting behind others. For other enemies the call does nothing.
        if (this.enemyParams_.isAutoMotion)
        {
            this.requestStates.Clear();
            this.isPlayingRequest_ = false;

            this.RequestMotion(category, motion, speed);
        }
    }

    private static void RemoveCommonMotion(List<Btl.UnitCtrl.Enemy.MotionRequest> requestStates) {
        // Drops queued motion-0 returns, walking backward so removals do not shift entries not yet
        // visited.
        for (int i = requestStates.Count - 1; 0 <= i; --i) {
            var request = requestStates[i];
            if (0 < request.motion) {
                continue;
            }
            requestStates.RemoveAt(i);
        }
    }

    /// <summary>
    /// Requestの履歴を一定数保持し、
    /// Updateを見てMotionデータを変える
    /// </summary>
    /// <param name="category"></param>
    /// <param name="motion"></param>
    /// <param name="speed"></param>
    public void RequestMotion(Btl.UnitCtrl.Enemy.MotionCategoryType category, int motion, float speed = 1f)
    {
        // Pending returns to common motion are dropped first, so an older return cannot undo the
        // new request. While a request holds the animator, the new one is queued. Otherwise a
        // positive motion plays now, and 0 or less switches the common category.
        EnemyBase.RemoveCommonMotion(this.requestStates);
        if( this.isPlayingRequest_ ) {
            // 再生中だった場合はMotion予約
            this.requestStates.Add( new Btl.UnitCtrl.Enemy.MotionRequest(category, motion, speed ) );
            return;

        } else {
            this.isPlayingRequest_ = 0 < motion;
            if( this.isPlayingRequest_ ) {
                this.PlayMotion( new Btl.UnitCtrl.Enemy.MotionRequest( category, motion, speed ) );
            } else {
                this.commonCategory_ = category;
                this.playMotion_ = 0;
            }
        }
    }
    /// <summary>
    /// Queues a return to common motion. For transformable enemies, the target category comes from
    /// the last queued request, or from the playing motion when the queue is empty. Motions of 7
    /// (Change) and up switch between the normal and change common categories, lower motions keep
    /// the current one, and unique categories go to the matching common category. Example: playing
    /// ChangeCommon motion 7 queues NormalCommon. Other enemies always return to NormalCommon.
    /// </summary>
    public void RequestCommonMotion()
    {
        if (this.enemyParams_.isEnableTransform)
        {
            Btl.UnitCtrl.Enemy.MotionCategoryType playOrRequestCategory = this.playCategory_;
            int playOrRequestMotion = this.playMotion_;
            if (0 < this.requestStates.Count)
            {
                Btl.UnitCtrl.Enemy.MotionRequest lastRequest = this.requestStates[this.requestStates.Count - 1];
                playOrRequestCategory = lastRequest.category;
                playOrRequestMotion = lastRequest.motion;
            }
            switch (playOrRequestCategory)
            {
                case Btl.UnitCtrl.Enemy.MotionCategoryType.NormalCommon:
                    if (playOrRequestMotion < (int)Btl.UnitCtrl.Enemy.EnemyMotionType.Change){
                        this.requestStates.Add(new Btl.UnitCtrl.Enemy.MotionRequest(Btl.UnitCtrl.Enemy.MotionCategoryType.NormalCommon, (int)Btl.UnitCtrl.Enemy.CommonMotionType.None));
                    }else{
                        this.requestStates.Add(new Btl.UnitCtrl.Enemy.MotionRequest(Btl.UnitCtrl.Enemy.MotionCategoryType.ChangeCommon, (int)Btl.UnitCtrl.Enemy.CommonMotionType.None));
                    }
                    break;
                case Btl.UnitCtrl.Enemy.MotionCategoryType.NormalUnique:
                    this.requestStates.Add(new Btl.UnitCtrl.Enemy.MotionRequest(Btl.UnitCtrl.Enemy.MotionCategoryType.NormalCommon, (int)Btl.UnitCtrl.Enemy.CommonMotionType.None));
                    break;
                case Btl.UnitCtrl.Enemy.MotionCategoryType.ChangeCommon:
                    if( playOrRequestMotion < (int)Btl.UnitCtrl.Enemy.EnemyMotionType.Change ) {
                        this.requestStates.Add(new Btl.UnitCtrl.Enemy.MotionRequest(Btl.UnitCtrl.Enemy.MotionCategoryType.ChangeCommon, (int)Btl.UnitCtrl.Enemy.CommonMotionType.None));
                    } else {
                        this.requestStates.Add(new Btl.UnitCtrl.Enemy.MotionRequest(Btl.UnitCtrl.Enemy.MotionCategoryType.NormalCommon, (int)Btl.UnitCtrl.Enemy.CommonMotionType.None));
                    }
                    break;
                case Btl.UnitCtrl.Enemy.MotionCategoryType.ChangeUnique:
                    this.requestStates.Add(new Btl.UnitCtrl.Enemy.MotionRequest(Btl.UnitCtrl.Enemy.MotionCategoryType.ChangeCommon, (int)Btl.UnitCtrl.Enemy.CommonMotionType.None));
                    break;
            }
        }
        else
        {
            this.requestStates.Add(new Btl.UnitCtrl.Enemy.MotionRequest(Btl.UnitCtrl.Enemy.MotionCategoryType.NormalCommon, (int)Btl.UnitCtrl.Enemy.CommonMotionType.None));
        }
    }

    #endregion

    #region ----------Brakedown----------

    /// <summary>
    /// 破壊状態にする
    /// </summary>
    /// <param name="rate"></param>
    /// <param name="time"></param>
    public void Brakedown(float rate, float time = 2f)
    {
        // A rate below 1 marks the unit broken, and isBrokenOnce_ then stays set, so a later
        // parent-driven death uses Normal mode. Breaking stops the rim flash and restores the
        // default shader. A rate of 1 or more clears only the broken flag.
        if (null != this.ambientCtrl_)
        {
            this.ambientCtrl_.breakdown(rate, time);
        }
        this.isBroken_ = rate < 1f;
        this.isBrokenOnce_ |= this.isBroken_;
        if(this.isBroken_)
        {
            // ブレイクしたら無敵を止める
            this.invincibleActive_ = false;
            this.setMaterialsShader(this.defaultShader_);
        }
    }

    #endregion

    #region ----------Event Callback----------

    public int Level { get { return this.unitBase_.getLevel(); } }

    public int Round { get { return this.unitBase_.getRound(); } }

    /// <summary>
    /// Swaps to the alpha shader or the default shader only when the mode changes.
    /// </summary>
    private void setAlphaBlend(bool flag) {
        if (this.renderers_ == null) { return; }

        var target = flag ? Btl.UnitCtrl.Enemy.AlphaSetting.Enable : Btl.UnitCtrl.Enemy.AlphaSetting.Disable;
        if( this.alphaSetting_ == target ) {
            // 変更なし
            return;
        }
        this.alphaSetting_ = target;

        var shader = this.alphaSetting_ == Btl.UnitCtrl.Enemy.AlphaSetting.Enable ? this.alphaShader_ : this.defaultShader_;
        this.setMaterialsShader(shader);
    }

    /// <summary>敵を表示している際に利用しているシェーダー</summary>
    private void setMaterialsShader(Shader shader, Texture texture = null, string texName = null) {
        // With shared material caching on, each shared material is replaced by a cached copy for
        // the shader, and renderers are reassigned only if something changed; the texture is set
        // on the copies. Otherwise the shader is changed directly on Renderer.materials, which
        // returns per-renderer instances.
        this.currentShader_ = shader;
        var hasTexture = null != texture && !string.IsNullOrEmpty(texName);
        if (CachedSharedMaterials.cachedSharedMaterials_g) {
            // NOTE, XXX : PathFollower等が SharedMaterial をクローンして、material にしていても動作する.
            foreach( Renderer r in this.renderers_ ) {
                Material[] mats = r.sharedMaterials;
                bool hasAltMat = false;
                for( int i = 0; i < mats.Length; ++i ) {
                    Material mat = mats[ i ];
                    if( null == mat ) {
                        continue;
                    }
                    Material altMat = Battle.Instance.CachedSharedMaterials.getOrNewCachedMaterial( shader, mat );
                    if( !ReferenceEquals( mat, altMat ) ) {
                        hasAltMat = true;
                        mats[ i ] = altMat;
                    }
                    if( hasTexture ) {
                        altMat.SetTexture( texName, texture );
                    }
                }
                if( hasAltMat ) {
                    r.sharedMaterials = mats; // Material の更新
                }
            }
        } else {
            foreach( Renderer r in this.renderers_ ) {
                foreach( Material m in r.materials ) {
                    if( null == m ) {
                        continue;
                    }
                    m.shader = shader;
                    if (hasTexture) {
                        m.SetTexture( texName, texture );
                    }
                }
            }
        }
    }

    /// <summary>
    /// Toggles every collected renderer; Setup must have filled renderers_ first.
    /// </summary>
    public void setRendererEnabled(bool active)
    {
        for (int i = 0; i < this.renderers_.Length; i++)
        {
            this.renderers_[i].enabled = active;
        }
    }

    /// <summary>
    /// A lighter setup that only creates the anchor node and sets UnitBase and the delay. The
    /// object is activated at once when the delay is 0.
    /// </summary>
    public void setupSimulate(float delay = 0.0f) {
        // child点aligner等の回転も考慮して、実位置を補正できるように親のノードを作成（必ずあるのでnullのケアはしない）
        this.anchor_ = new GameObject( "anchor" ).transform;
        this.anchor_.SetParent( this.transform, false );

        if (delay == 0.0f) {
            this.gameObject.SetActive(true);
        }
        this.unitBase_ = this.GetComponent<UnitBase>();
        this.delay_ = delay;
    }

    /// <summary>
    /// 防衛用ユニットか
    /// </summary>
    /// <returns></returns>
    public bool isDefenseUnit()
    {
        return this.enemyParams_ != null &&
            this.enemyParams_.isDefense();
    }

    /// <summary>
    /// ターゲットラインを設定する.
    /// </summary>
    public void setTargetLine( EnemyTargetLine.TargetType targetType, bool isOneShot ) {
        // Does nothing unless setupTargetLine created the line.
        if( null == this.targetLine_ ) {
            return;
        }
        this.targetLine_.setTargetType( targetType );
        this.targetLine_.setOneShot( isOneShot );
    }
    #endregion

    #endregion
}
