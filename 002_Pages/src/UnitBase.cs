/*
 * Drives one battle unit: its hit points, battle parameters, knockback, hit statistics and the
 * controller components on the same GameObject. Update advances knockback, alive time and a
 * smoothed movement vector, and can call each controller's update() in a fixed order. Unity
 * collision callbacks send bullet contacts to CollisionManager and push-back contacts to MoveCtrl.
 * hit() works out damage through the calcDamage and calcAvailability delegates, applies knockback,
 * and passes damage up the linkUnit_ chain to addDamage. addDamage plays effects and SE, subtracts
 * hit points in basicAddDamage, updates scores and popups, then calls onDamageCallback or
 * onDeadUnit. Most hit-point methods read battleParam_.maxHitPoint, so battle parameters must be
 * assigned before hit points are reset or recovered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using CoreDraft.UnityEngineExt;

/// <summary>
/// 戦闘ユニットベース
/// </summary>
public sealed class UnitBase : MonoBehaviourEx, CollisionManager.HitResponseObject
{
    /// <summary>
    /// When true, addDamage returns false at once, so no effect, SE, hit-point change, score, popup
    /// or callback happens for any unit.
    /// </summary>
    public static bool debugDamageDisable_g = false;
    /// <summary>
    /// デバッグ：自機を 2 以下にならないように
    /// </summary>
    public static bool debugPlayerNoDeadEnable_g = false;
    /// <summary>
    /// デバッグ：ヒット時のプッシュバックのベクトルXZ平面にスクイズ
    /// </summary>
    public static bool debugHitPushVectorOnlyXZ_g = true;
    /// <summary>
    /// デバッグ：手動のコンポーネント更新
    /// </summary>
    public static bool debugUpdateComponentManual_g = true;
    public static bool debugResetKnockBackFromAction_g = false;

    /// <summary>
    /// ダメージ計算通知
    /// </summary>
    public delegate float CalcDamage( BulletBase bullet, CollisionManager.AdditionalInfo additionalInfo );
    /// <summary>
    /// 耐性状況計算通知
    /// </summary>
    public delegate void CalcAvailability( BulletBase bullet, out BattleUI.Resist.Type type, out byte attr, out float ratio );
    /// <summary>
    /// ダメージ通知
    /// </summary>
    public delegate void OnDamageCallback( BulletBase bullet, CollisionManager.AdditionalInfo additionalInfo, Vector3 hitPosition, float damage );
    /// <summary>
    /// 死亡通知
    /// </summary>
    public delegate void OnDeadCallback( BulletBase bullet, Vector3 hitPosition );
    /// <summary>
    /// 削除通知
    /// </summary>
    public delegate void OnDestroyCallback();
    /// <summary>
    /// 蘇生通知
    /// </summary>
    public delegate void OnResurrectionCallback();

    /// <summary>
    /// Called by hit() to get the raw damage for a bullet; when it is null, damage stays 0 and only
    /// bullets that force bad-status damage still reach addDamage.
    /// </summary>
    public CalcDamage calcDamage;
    /// <summary>
    /// Optional; when null, hit() passes Resist.Type.Normal, attribute 0 and ratio 0 on to the
    /// damage path.
    /// </summary>
    public CalcAvailability calcAvailability;
    /// <summary>
    /// Invoked from addDamage while the unit still has hit points, with damage 0 when a player's
    /// attack hits a defense unit, and from hit()/addLinkDamage when a linked parent accepted the
    /// damage.
    /// </summary>
    public OnDamageCallback onDamageCallback;
    /// <summary>
    /// If set, onDeadUnit calls it and also reports to WaveManager and the dead-unit log instead of
    /// removing the unit through UnitManager.
    /// </summary>
    public OnDeadCallback onDeadCallback;
    /// <summary>
    /// Called by resurrection() after hit points are restored to the maximum.
    /// </summary>
    public OnResurrectionCallback onResurrectionCallback;
    /// <summary>
    /// Invoked at the start of OnDestroy, before every callback field is cleared.
    /// </summary>
    public OnDestroyCallback onDestroyCallback;

    /// <summary>
    /// Defaults to -1 until some owner assigns an index; nothing in this class reads it.
    /// </summary>
    public int                                  ListIndex               { get; set; } = -1;
    /// <summary>
    /// When non-null, getCenter returns this node's position instead of the unit's own transform;
    /// setBodyCollider and both setCenter overloads assign it.
    /// </summary>
    [SerializeField]
    public Transform                            centerNode;

    /// <summary>
    /// 種類割り当てオブジェクトID
    /// </summary>
    public ObjId                                objId;

    /// <summary>
    /// Read only by onDeadUnit, and only when no onDeadCallback is set: then a dead unit is removed
    /// through UnitManager.
    /// </summary>
    [SerializeField]
    private bool                                enableDestroy_          = true;
    /// <summary>
    /// Combined with enableGame_ in EnableDamage; basicAddDamage refuses all damage while the
    /// result is false.
    /// </summary>
    [SerializeField]
    private bool                                enableDamage_           = true;
    /// <summary>
    /// Changed only through the EnableBulletDamage setter, which can ignore a request to turn it
    /// on.
    /// </summary>
    [SerializeField]
    private bool                                enableBulletDamage_     = true;
    /// <summary>
    /// When EnableDead is false, basicAddDamage keeps hit points at 1 instead of letting them reach
    /// 0.
    /// </summary>
    [SerializeField]
    private bool                                enableDead_             = true;
    /// <summary>
    /// ANDed with enableGame_ in EnableLock; OnDestroy sets it false.
    /// </summary>
    [SerializeField]
    private bool                                enableLock_             = true;
    /// <summary>
    /// Master switch: clearing it makes EnableDamage, EnableLock and therefore EnableBulletDamage
    /// all read false.
    /// </summary>
    [SerializeField]
    private bool                                enableGame_             = true;
    /// <summary>
    /// When false, showDamage returns before emitting any popup, camera shake or glitch effect.
    /// </summary>
    [SerializeField]
    private bool                                dispDamage_             = true;

    public int                                  childCount;
    [NonSerialized]
    public bool                                 isVanishBullet;
    [NonSerialized]
    public bool                                 isForceVanishBullet;

    /// <summary>
    /// Defeat count kept for this unit; addDefeatCount and resetDefeatCount are the only writers
    /// besides serialization.
    /// </summary>
    [SerializeField]
    private int                                 totalDefeat_            = 0;
    /// <summary>
    /// Damage taken on the local (host or non-synchronized) path of basicAddDamage, added in full
    /// even when hit points were clipped at 0.
    /// </summary>
    [SerializeField]
    private float                               totalDamage_            = 0;
    /// <summary>
    /// Damage this unit dealt as an attacker; addDamage on the victim credits it through
    /// attacker.addWreakDamage.
    /// </summary>
    [SerializeField]
    private float                               totalWreakDamage_       = 0;
    /// <summary>
    /// Incremented on the bullet's owner in hit() for every accepted hit, whether or not damage
    /// follows.
    /// </summary>
    [SerializeField]
    private int                                 totalAttackHitCount_    = 0;
    /// <summary>
    /// Incremented by addAttackCount when isContact is false; the short-range counter below takes
    /// contact attacks.
    /// </summary>
    [SerializeField]
    private int                                 totalLongAttackCount_   = 0;
    [SerializeField]
    private int                                 totalShortAttackCount_  = 0;

    [SerializeField]
    public  bool                                isPrimary               = true;

    /// <summary>
    /// Passed to UnitBattleParam.setup by setBattleParam(BattleParamEn), so setLevel must be called
    /// first; changing it later does not recompute the parameters.
    /// </summary>
    [SerializeField]
    private int                                 level_                  = 1;
    /// <summary>
    /// Kept at 1 or above by setRound.
    /// </summary>
    [SerializeField]
    private int                                 round_                  = 1;

    /// <summary>
    /// Starts at 1 until set; stored as PMath.Secure.Float and read or written only through
    /// explicit float casts. A linked unit reports its parent's value from getHitPoint, but
    /// addDamage's death check reads this unit's own field.
    /// </summary>
    private PMath.Secure.Float                  hitPoint_               = new PMath.Secure.Float( 1 );

    /// <summary>
    /// 運営用キャラIDベース
    /// </summary>
    public uint                                 charaBaseId             = 0;
    public int                                  exclusions;
    /// <summary>
    /// リンクしているレギオン
    /// </summary>
    public int                                  legionId                = 0;

    /// <summary>
    /// Reset in Start and grown by DeltaTime in Update only while isAlive is true, so it stops
    /// counting after death.
    /// </summary>
    private float                               aliveTime_              = 0;
    public float                                AliveTime               => aliveTime_;
    /// <summary>
    /// hit() ignores bullets while false; onDeadUnit and OnDestroy clear it and resurrection() sets
    /// it again.
    /// </summary>
    public bool                                 isAlive                 = true;

    /// <summary>
    /// Collects damage on a synchronized unit when this client is not the host, instead of lowering
    /// hit points; TotalDamage reports the larger of this and totalDamage_.
    /// </summary>
    private float                               accumulatedDamage_      = 0;
    public float                                AccumulatedDamage
    {
        get { return accumulatedDamage_; }
        set { accumulatedDamage_ = value; }
    }

    /// <summary>
    /// Serialized request flag: while the unit is dead, the next Update clears it and calls
    /// resurrection() once.
    /// </summary>
    [SerializeField]
    private bool                                resurrection_           = false;

    /// <summary>
    /// Parent unit that hit-point queries and damage are forwarded to; getLinkRoot and
    /// getHitGroupId follow it recursively, so the chain must end at a unit with no link.
    /// </summary>
    [SerializeField]
    private UnitBase                            linkUnit_;
    /// <summary>
    /// Both colliders are created or reused by setBodyCollider/setPushCollider and stay null until
    /// those are called.
    /// </summary>
    private UnityEngine.SphereCollider          bodyCollider_;
    private UnityEngine.SphereCollider          pushCollider_;
    /// <summary>
    /// Filled by the setTargetBase overloads and only emptied in OnDestroy; calling setTargetBase
    /// twice with the same nodes adds the same TargetBase component again.
    /// </summary>
    private List<TargetBase>                    targetList_             = new List<TargetBase>();
    private List<BulletBase>                    aimBullets_             = new List<BulletBase>();
    public List<BulletBase>                     AimBullets              => aimBullets_;

    /// <summary>
    /// Lists bullets aimed at this unit; Contains makes a repeated add a no-op, at the cost of a
    /// linear search per call.
    /// </summary>
    public void addAimBullet( BulletBase bullet )
    {
        if( aimBullets_.Contains( bullet ) ) { return; }
        aimBullets_.Add( bullet );
    }

    public void resetAimBullets()
    {
        aimBullets_.Clear();
    }

    private List<BulletBase>                    hitBullets_             = new List<BulletBase>();
    public List<BulletBase>                     HitBullets              => hitBullets_;

    /// <summary>
    /// Same duplicate-free list pattern as the aim list, for bullets that hit this unit; callers
    /// clear it with resetHitBullets.
    /// </summary>
    public void addHitBullet( BulletBase bullet )
    {
        if( hitBullets_.Contains( bullet ) ) { return; }
        hitBullets_.Add( bullet );
    }

    public void resetHitBullets()
    {
        hitBullets_.Clear();
    }

    private int                                 voiceHandle_            = -1;

    /// <summary>
    /// Current knockback speed per frame; updateKnockBack moves the unit by it and decays it toward
    /// 0.
    /// </summary>
    private float                               knockBackForce_         = 0.0f;
    /// <summary>
    /// Unit direction the knockback moves along, as adjusted by MoveCtrl when it was set.
    /// </summary>
    private Vector3                             knockBackVector_        = Vector3.zero;

    /// <summary>
    /// Compared with knockBackLimit_ to decide whether this unit can be pushed, and used as the
    /// weight when Position knockback splits force between two units.
    /// </summary>
    [SerializeField]
    private float                               mass_                   = 0.125f;
    /// <summary>
    /// Units whose mass is at or above this value are never pushed by execKnockBack.
    /// </summary>
    private float                               knockBackLimit_         = 10000.0f;
    public int                                  enterStage              = 0;

    /// <summary>
    /// Distance the center moved since the previous alive Update; getMoveSpeedPerFrame scales it by
    /// DeltaRatio.
    /// </summary>
    public float                                moveScale;
    /// <summary>
    /// Smoothed movement per frame, eased a quarter of the way toward each new frame's movement.
    /// </summary>
    public Vector3                              moveVector              = Vector3.zero;
    /// <summary>
    /// Starts at zero, so the first alive Update measures movement from the world origin.
    /// </summary>
    private Vector3                             prevCenter_             = Vector3.zero;

    /// <summary>
    /// 使用用のハッシュ
    /// </summary>
    private PMath.Xorshift                      xorshift_               = new PMath.Xorshift();

    /// <summary>
    /// Angle checks that can reject bullet contacts; a null or empty list lets every contact
    /// through checkCollidedAngle.
    /// </summary>
    [SerializeField]
    private List<CollidedAngleCheck.CheckData>  collidedCheckTargets_   = null;

    /// <summary>
    /// Holds the value BulletParams.convAttribute returned for the two attribute numbers given to
    /// setShortWepAttribute; the long-range field works the same way.
    /// </summary>
    [SerializeField]
    private int                                 shortWepAttribute_      = 0;
    [SerializeField]
    private int                                 longWepAttribute_       = 0;

    /// <summary>
    /// When true, damage from an attacker counts only if that attacker is the current player, and
    /// non-host clients accumulate damage instead of changing hit points.
    /// </summary>
    public bool                                 isSynchronize           = false;
    /// <summary>
    /// Starts at the random Start seed and is incremented before each popup, so every emitted
    /// damage value gets a new number.
    /// </summary>
    private uint                                damageShowSeed_         = 0;

    public int                                  tension                 = 0;

    /// <summary>
    /// Effect IDs and scales are kept in two lists that are meant to run in parallel; the dec
    /// methods remove the first equal entry from each list separately.
    /// </summary>
    public List<string> hitEffectShortAddList_ { get; private set; } = new List<string>();

    public List<Vector3> hitEffectShortScaleAddList_ { get; private set; } = new List<Vector3>();

    public List<string> hitEffectLongAddList_ { get; private set; } = new List<string>();

    public List<Vector3> hitEffectLongScaleAddList_ { get; private set; } = new List<Vector3>();

    public UnitBattleParam                      getBattleParam()                        { return battleParam_; }
    private UnitBattleParam                     battleParam_            = new UnitBattleParam();

    /// <summary>
    /// Replaces the current parameter object with a fresh one built from the given data and the
    /// current level_; anything set on the old object, such as bad-status resistances, is lost.
    /// </summary>
    public void                                 setBattleParam( UnitBattleParam.BattleParamEn param )
    {
        battleParam_ = new UnitBattleParam();
        battleParam_.setup( param, level_ );
    }

    public SphereCollider BodyCollider          => bodyCollider_;
    public SphereCollider PushCollider          => pushCollider_;
    public List<CollidedAngleCheck.CheckData> CollidedCheckTargets => collidedCheckTargets_;
    /// <summary>
    /// Copied from AppTime's pause state at every Update, so it can lag one frame behind the global
    /// state.
    /// </summary>
    public bool Pause { get; private set; } = false;

    /// <summary>
    /// Latch for the FunnelCtrl getter: it becomes false the first Update the getter finds no
    /// component, after which lookups stop until OnEnable sets it true again.
    /// </summary>
    private bool                                hasFunnelCtrl_          = true;

    // Monobehavior function

    private void Awake()
    {
        // The controllers sit on the same object as this unit.
        mainCtrl_                   = mainCtrl_         ?? GetComponent< UnitMainCtrl >();
        // Serialized references set in the inspector take precedence; GetComponent fills only the
        // fields that are still null.
        lockCtrl_                   = lockCtrl_         ?? GetComponent< UnitLockCtrl >();
        lockAtCtrl_                 = lockAtCtrl_       ?? GetComponent< UnitLookAtCtrl >();
        actionCtrl_                 = actionCtrl_       ?? GetComponent< PlayerActionCtrl >();
        chargeCtrl_                 = chargeCtrl_       ?? GetComponent< UnitChargeCtrl >();
        moveCtrl_                   = moveCtrl_         ?? GetComponent< UnitMoveCtrl >();
        skillCtrl_                  = skillCtrl_        ?? GetComponent< UnitSkillCtrl >();
        avatarCtrl_                 = avatarCtrl_       ?? GetComponent< UnitAvatarCtrl >();
        badStatusCtrl_              = badStatusCtrl_    ?? GetComponent< UnitBadStatusCtrl >();
        enemyBase_                  = enemyBase_        ?? GetComponent< EnemyBase >();
        tutorialCtrl_               = tutorialCtrl_     ?? GetComponent< UnitTutorialCtrl >();
    }

    /// <summary>
    /// 初回呼び出し
    /// </summary>
    private void Start()
    {
        // ハッシュ用の値を作成する
        xorshift_.Seed              = damageShowSeed_ = (uint)UnityEngine.Random.Range( 0, 65535 );
        // Alive time restarts here, so time spent between Awake and Start is not counted.
        aliveTime_                  = 0;
    }

    private void OnEnable()
    {
        // Re-enabling the object lets the FunnelCtrl getter search for the component again.
        hasFunnelCtrl_              = true;
    }

    /// <summary>
    /// 更新
    /// </summary>
    private void Update()
    {
        // Runs before the alive check, so a knockback that started before death keeps moving the
        // body.
        updateKnockBack();

        if( isAlive )
        {
            // Alive time, warning decay and movement tracking advance only while alive; a dead
            // unit waits in the else branch for a resurrection request.
            aliveTime_              += Common.AppTime.DeltaTime;
            updateWarning();

            // 移動分ベクトル作成
            battleParam_.calcFixedParams();
            // Movement is measured from the center node when one is set, so the value follows the
            // body node, not the root transform.
            Vector3 diff            = getCenter() - prevCenter_;
            prevCenter_             = getCenter();
            moveScale               = diff.magnitude;
            // Eases a quarter of the way each frame: with moveVector at zero and diff (4,0,0),
            // moveVector becomes (1,0,0), then (1.75,0,0) if diff stays the same.
            moveVector              = Vector3.Lerp( moveVector, diff, 0.25f );
        }
        else
        {
            // The flag is cleared before resurrection() runs, so each request revives the unit
            // only once.
            if( resurrection_ )
            {
                resurrection_       = false;
                resurrection();
            }
        }

        Pause                       = Common.AppTime.Instance.IsPause;

        // Per-frame cache data is cleared only if JudgeWorkData has already created it.
        if( judgeWorkCacheData_ != null ) { judgeWorkCacheData_.clearForFrame(); }
        
        // With the flag on (the default), controllers do not need their own Unity Update: this
        // unit calls them in the order in updateComponents.
        if( debugUpdateComponentManual_g ) { updateComponents(); }
        // Checks the FunnelCtrl getter once per frame until it first returns null; from then on
        // the latch keeps it off until OnEnable.
        if( hasFunnelCtrl_ )
        {
            hasFunnelCtrl_          = FunnelCtrl != null;
        }
    }

    /// <summary>
    /// Calls each controller's update() in a fixed order, MainCtrl first and the camera-distance
    /// controller last, skipping any that are null. The camera-distance controller is updated only
    /// after something has read CameraDistanceScaleCtrl and created it.
    /// </summary>
    private void updateComponents()
    {
        MainCtrl?.update();
        EnemyBase?.update();
        FunnelCtrl?.update();
        LockCtrl?.update();
        LookAtCtrl?.update();
        ActionCtrl?.update();
        ChargeCtrl?.update();
        MoveCtrl?.update();
        SkillCtrl?.update();
        AvatarCtrl?.update();
        BadStatusCtrl?.update();
        TutorialCtrl?.update();
        cameraDistanceScaleCtrl_?.update();
    }

    /// <summary>
    /// バトルパラメータの設定
    /// </summary>
    public void setBattleParam( UnitBattleParam param )
    {
        // Stores the given object by reference without calling setup, so the caller must have
        // prepared it for this unit's level.
        battleParam_                = param;
    }

    /// <summary>
    /// レベルの設定
    /// </summary>
    public void setLevel( int level )
    {
        level_                      = level;
    }

    /// <summary>
    /// レベルの取得
    /// </summary>
    public int getLevel()
    {
        return                      level_;
    }

    /// <summary>
    /// 周回の設定
    /// </summary>
    public void setRound( int round )
    {
        // Round 0 or any negative value is stored as 1.
        round_                  = Mathf.Max(1, round);
    }

    /// <summary>
    /// 周回の取得
    /// </summary>
    public int getRound()
    {
        return                  round_;
    }

    /// <summary>
    /// 状態異常抵抗情報設定
    /// </summary>
    public void setBadStatusResist( string resistId )
    {
        // Writes into the current battleParam_, so this must follow setBattleParam; a later
        // setBattleParam call discards it.
        battleParam_.badStatusResistList =
            UnitBadStatusCtrl.getResistList( resistId );
    }

    /// <summary>
    /// ボディのコライダーの設定
    /// </summary>
    public void setBodyCollider( Transform node, float radius )
    {
        // A null node does nothing; otherwise the node gets (or reuses) a SphereCollider with the
        // given radius, becomes the center node and is moved to the "Player" layer.
        if( null != node )
        {
            bodyCollider_           = node.gameObject.getOrAddComponent_almetix< UnityEngine.SphereCollider >();
            if( null != bodyCollider_ )
            {
                bodyCollider_.radius    = radius;
            }
            centerNode              = node;
            // 生成基点ノードのコライダー設置不具合修正
            node.gameObject.layer   = LayerMask.NameToLayer( "Player" );
        }
    }

    /// <summary>
    /// Does nothing before setBodyCollider has created the collider.
    /// </summary>
    public void setEnableBodyCollider( bool enable )
    {
        if( null != bodyCollider_ )
        {
            bodyCollider_.enabled   = enable;
        }
    }

    /// <summary>
    /// 押し出しのコライダーの設定
    /// </summary>
    public void setPushCollider( Transform node, float radius )
    {
        // Like setBodyCollider, but puts the node on the "PlayerPushBack" layer and leaves the
        // center node unchanged.
        if( null != node )
        {
            pushCollider_           = node.gameObject.getOrAddComponent_almetix< UnityEngine.SphereCollider >();
            if( null != pushCollider_ )
            {
                pushCollider_.radius    = radius;
            }
            // 生成基点ノードのコライダー設置不具合修正
            node.gameObject.layer   = LayerMask.NameToLayer( "PlayerPushBack" );
        }
    }

    /// <summary>
    /// 体力の設定
    /// </summary>
    public void setHitPoint( float point )
    {
        // Stored as given, with no clamp to the maximum or to zero.
        hitPoint_ = ( PMath.Secure.Float )point;
    }

    /// <summary>
    /// 体力の取得
    /// </summary>
    public float getHitPoint()
    {
        // A linked unit reports its parent's hit points, all the way up the link chain.
        if( null != linkUnit_ )
        {
            return linkUnit_.getHitPoint();
        }
        return ( float )hitPoint_;
    }

    public float                                getHitPointRatio()
    {
        if( null != linkUnit_ )
        {
            return                  linkUnit_.getHitPointRatio();
        }

        // A maximum of 0 or less reports a full ratio of 1; otherwise, for example, 300 of 1200
        // gives 0.25. The result is not clamped, so hit points set above the maximum give more
        // than 1.
        return battleParam_.maxHitPoint <= 0 ?
            1 : ( float )hitPoint_ / battleParam_.maxHitPoint;
    }

    /// <summary>
    /// チャージの体力を取得
    /// </summary>
    public float getChargeHitPoint()
    {
        if( null != linkUnit_ )
        {
            return linkUnit_.getChargeHitPoint();
        }
        // Returns the maximum charge hit points from the battle parameters, not a current value.
        return                      battleParam_.maxChargeHitPoint;
    }

    /// <summary>
    /// Overload choice matters: an int argument adds that many points, a float argument adds that
    /// fraction of the maximum. With max 1000 and 900 current, recoverHitPoint(0.25f) gives
    /// min(1000, 1150) = 1000.
    /// </summary>
    public void                                 recoverHitPoint()               { hitPoint_ = ( PMath.Secure.Float )battleParam_.maxHitPoint; }
    public void                                 recoverHitPoint( int value )    { hitPoint_ = ( PMath.Secure.Float )Mathf.Min( battleParam_.maxHitPoint, ( float )hitPoint_ + value ); }
    public void                                 recoverHitPoint( float ratio )  { hitPoint_ = ( PMath.Secure.Float )Mathf.Min( battleParam_.maxHitPoint, ( float )hitPoint_ + ( battleParam_.maxHitPoint * ratio ) ); }

    /// <summary>
    /// Unlike recover, reset ignores current hit points: resetHitPoint(0.5f) with max 1000 sets
    /// exactly 500, and ratios above 1 are capped at the maximum.
    /// </summary>
    public void                                 resetHitPoint()                 { hitPoint_ = ( PMath.Secure.Float )battleParam_.maxHitPoint; }
    public void                                 resetHitPoint( float ratio )    { hitPoint_ = ( PMath.Secure.Float )Mathf.Min( battleParam_.maxHitPoint, ( battleParam_.maxHitPoint * ratio ) ); }

    public void                                 refreshHitPointBar()
    {
        // Only the current player's bar is updated; it shows this unit's own hit points with the
        // possibly link-forwarded ratio.
        if( this == UnitManager.Instance.getCurrentPlayer() )
        {
            BattleUI.BattleUICtrl.Instance.HpBar.set
            (
                ( Single )hitPoint_,
                getHitPointRatio()
            );
        }
    }

    public float                                getMaxHitPoint()                { return battleParam_.maxHitPoint; }

    public void setLinkUnit( UnitBase unit )
    {
        // Passing null unlinks the unit, so hit points and damage are handled locally again.
        linkUnit_ = unit;
    }

    public void setMass( float massValue )
    {
        mass_                       = massValue;
    }

    private Util.NodeCache                      nodeCache_              = null;
    /// <summary>
    /// Creates the node cache on first use; registryNode and getCacheNode both call it before
    /// touching the cache.
    /// </summary>
    protected void                              setupNodeCache()
    {
        if( nodeCache_ != null )
        {
            return;
        }
        nodeCache_                  = new Util.NodeCache();
    }

    public void                                 registryNode( string nodeName )
    {
        // Null or empty names are ignored, so the cache is not created for them.
        if( string.IsNullOrEmpty( nodeName ) ) { return; }
        setupNodeCache();
        nodeCache_.addNode( this, transform, nodeName );
    }
    public void                                 registryNode( List< string > nodeNames )
    {
        // An empty list returns early; the list itself must not be null because Count is read
        // first.
        if( nodeNames.Count == 0 ) { return; }
        setupNodeCache();
        nodeCache_.addNodes( this, transform, nodeNames );
    }

    public Transform                            getCacheNode( string nodeName )
    {
        setupNodeCache();
        // Looks the name up with this unit and its transform as the search root; the cache is
        // created here if no name was registered before.
        return                      nodeCache_.getNode( this, transform, nodeName, true );
    }

    public int                      ShortWepAttribute               { get { return shortWepAttribute_; } }
    public int                      LongWepAttribute                { get { return longWepAttribute_;  } }
    public void                     setShortWepAttribute( int first, int second )    { shortWepAttribute_ = BulletParams.convAttribute( first, second ); }
    public void                     setLongWepAttribute( int first, int second )     { longWepAttribute_  = BulletParams.convAttribute( first, second ); }

    /// <summary>
    /// Chooses which attribute slot to overwrite; the other slot is left as it was.
    /// </summary>
    public void setWepAttribute( bool isShortWep, int first, int second )
    {
        if( isShortWep )
        {
            setShortWepAttribute( first, second );
        }
        else
        {
            setLongWepAttribute( first, second );
        }
    }

    /// <summary>
    /// 削除の設定
    /// </summary>
    public bool EnableDestroy
    {
        get { return enableDestroy_; }
        set { enableDestroy_ = value; }
    }
    /// <summary>
    /// ダメージの設定
    /// </summary>
    public bool EnableDamage
    {
        // Both the local flag and the game-participation flag must be true for the unit to take
        // damage.
        get { return enableDamage_ && enableGame_; }
        set { enableDamage_ = value; }
    }
    /// <summary>
    /// バレットダメージ有効か？
    /// </summary>
    public bool EnableBulletDamage
    {
        // Reading requires EnableDamage as well. Setting false always applies. Setting true is
        // ignored when a tutorial controller exists, and for a supporter or receiver unit it
        // applies only when MainCtrl.EscortClient is set.
        get { return EnableDamage && enableBulletDamage_; }
        set
        {
            if( value )
            {
                if( TutorialCtrl != null ) { return; }
                if( MainCtrl != null )
                {
                    if( MainCtrl.Supporter ||
                        MainCtrl.Receiver )
                    {
                        if( MainCtrl.EscortClient )
                        {
                            enableBulletDamage_ = true;
                        }
                        return;
                    }
                }
                enableBulletDamage_ = true;
            }
            else
            {
                enableBulletDamage_ = value;
            }
        }
    }
    /// <summary>
    /// 死亡の設定
    /// </summary>
    public bool EnableDead
    {
        get
        {
            // With the debug no-death flag on, player units report false here, which makes
            // basicAddDamage hold them at 1 hit point.
            if( isPlayerUnit() &&
                debugPlayerNoDeadEnable_g )
            {
                return                              false;
            }
            return enableDead_;
        }
        set { enableDead_ = value; }
    }
    public bool EnableDeadForDebug
    {
        get
        {
            // Reads and writes the raw flag, without the debug override that EnableDead applies to
            // player units.
            return  enableDead_;
        }
        set
        {
            enableDead_ = value;
        }
    }
    /// <summary>
    /// ロックの設定
    /// </summary>
    public bool EnableLock
    {
        // Lock-on needs both the lock flag and game participation.
        get { return enableLock_ && enableGame_; }
        set { enableLock_ = value; }
    }
    /// <summary>
    /// ゲームに対する参加の設定
    /// </summary>
    public bool EnableGame
    {
        get { return enableGame_; }
        set { enableGame_ = value; }
    }
    /// <summary>
    /// ダメージ表示の設定
    /// </summary>
    public bool DispDamage
    {
        get { return dispDamage_; }
        set { dispDamage_ = value; }
    }
    /// <summary>
    /// インナーカメラ対象が含まれているか？
    /// </summary>
    public bool HasInnerCameraTarget
    {
        get
        {
            // True when at least one registered target reports isInnerCamera; false for an empty
            // target list.
            return 0 <= targetList_.FindIndex
            (
                t => t.isInnerCamera
            );
        }
    }

    /// <summary>
    /// ノックバック情報の設定
    /// </summary>
    public void setKnockBackParams( float force, Vector3 vector, bool checkSuperArmor=true )
    {
        // Units without MainCtrl are never knocked back here. A super-armor unit ignores the call
        // unless checkSuperArmor is false, as Self knockback passes. When MainCtrl exists,
        // MoveCtrl must exist too, since it adjusts the normalized direction.
        if( null != MainCtrl )
        {
            if( checkSuperArmor &&
                MainCtrl.isSuperArmor() )
            {
                return;
            }
            knockBackForce_         = force;
            // ロックしている対象方向へのノックバック用FUNC
            knockBackVector_ = MoveCtrl.KnockBackDirectionForLockTarget( vector.normalized );
        }
    }

    /// <summary>
    /// Stops any running knockback at once; updateKnockBack then has nothing to apply.
    /// </summary>
    public void                         resetKnockBackParams()
    {
        knockBackForce_             = 0.0f;
        knockBackVector_            = Vector3.zero;
    }

    /// <summary>
    /// ノックバック更新
    /// </summary>
    private void updateKnockBack()
    {
        // A time scale of 0 freezes knockback. Each step moves by force and keeps 75% of it: with
        // scale and ratio 1, force 4 moves 4, then 3, then 2.25, about 16 units in total, and
        // stops once the force falls below 0.01.
        if( 0 == Common.AppTime.TimeScale ) { return; }
        if( 0 < knockBackForce_ )
        {
            transform.position      += knockBackVector_ * knockBackForce_ * Common.AppTime.TimeScale * Common.AppTime.DeltaRatio;
            knockBackForce_         -= 0.25f * knockBackForce_ * Common.AppTime.TimeScale * Common.AppTime.DeltaRatio;
            if( knockBackForce_ < 0.01f )
            {
                knockBackForce_    = 0.0f;
                knockBackVector_    = Vector3.zero;
            }
        }
    }

    /// <summary>
    /// Both getters return raw state, which is zero once a knockback has finished.
    /// </summary>
    public Vector3                      getKnockBackVector()                        { return knockBackVector_; }
    public float                        getKnockBackForce()                         { return knockBackForce_; }

    // アトラクション
    public void setAttractionParams( float power, float distance, Vector3 direction )
    {
        // Forwarded to MoveCtrl; units without a move controller ignore attraction.
        MoveCtrl?.setAttractionParams( power, distance, direction );
    }

    // 引力
    public void setReveseKnockBackForceParams( float force, float distance, Vector3 direction, Vector3 position )
    {
        // Forwarded to MoveCtrl like attraction; units without a move controller ignore it.
        MoveCtrl?.setReveseKnockBackForceParams( force, distance, direction, position );
    }

    /// <summary>
    /// 中心の設定
    /// </summary>
    public void setCenter( Transform trans )
    {
        // ノードによる指定
        centerNode                  = trans;
    }

    /// <summary>
    /// If no child with that name is found, the previous center node stays in place.
    /// </summary>
    public void setCenter( string nodeName )
    {
        GameObject node = Util.FindChildObjectRecursive( transform, nodeName );
        if( null != node )
        {
            centerNode = node.transform;
        }
    }

    /// <summary>
    /// 中心の取得
    /// </summary>
    public Vector3 getCenter()
    {
        // Falls back to the root transform when no center node is set.
        if( null != centerNode )
        {
            return centerNode.position;
        }
        return transform.position;
    }
    public Transform getCenterTransform()
    {
        return                          centerNode;
    }

    /// <summary>
    /// ターゲットベクトルの取得
    /// </summary>
    public Vector3 getTargetVector( Vector3 from )
    {
        // Points from the given position to this unit's center, without normalizing.
        return getCenter() - from;
    }

    [SerializeField]
    private float centerDist_ = 0;
    public float calcDist( Vector3 position )
    {
        // Subtracts the serialized center offset, so a point within that radius of the center
        // gives a negative distance.
        return ( getCenter() - position ).magnitude - centerDist_;
    }

    /// <summary>
    /// ロックオンターゲットの設定
    /// </summary>
    public void setTargetBase( List< string > nodeList )
    {
        // The index counts only nodes that were found: for nodes [a, missing, b], a gets 1 and b
        // gets 2.
        int                             i = 0;
        for( int j = 0; j < nodeList.Count; j++ )
        {
            string                          name = nodeList[ j ];
            GameObject                      node = Util.FindChildObjectRecursive( transform, name );
            if( null == node ) { continue; }
            {
                TargetBase                      target = node.getOrAddComponent_almetix< TargetBase >();
                target.set( this, node.transform, ++i );
                targetList_.Add( target );
            }
        }
    }

    public void setTargetBase( List< string > nodeList, List< float > radiusList )
    {
        // A length mismatch adds nothing. Unlike the other overload, indexes follow list position,
        // so [a, missing, b] gives a 1 and b 3.
        if( nodeList.Count != radiusList.Count ) { return; }
        for( int i = 0; i < nodeList.Count; i++ )
        {
            string                          name    = nodeList[ i ];
            float                           radius  = radiusList[ i ];
            GameObject                      node    = Util.FindChildObjectRecursive( transform, name );
            if( null == node ) { continue; }
            {
                TargetBase                      target = node.getOrAddComponent_almetix< TargetBase >();
                target.set( this, node.transform, radius, i + 1 );
                targetList_.Add( target );
            }
        }
    }

    /// <summary>
    /// A single target registered this way gets index 0.
    /// </summary>
    public void                                 setTargetBase( Transform node )
    {
        if( null == node ) { return; }
        TargetBase                              target  = node.gameObject.getOrAddComponent_almetix< TargetBase >();
        target.set( this, node.transform, 0 );
        targetList_.Add( target );
    }
    public List< TargetBase >                   getTargetBase()         { return targetList_; }
    /// <summary>
    /// Returns null when no target has been registered.
    /// </summary>
    public TargetBase                           getTargetBaseFirst()    => 0 < targetList_.Count ? targetList_[ 0 ] : null;
    public bool                                 containsTargetBase( TargetBase targetBase ) => targetList_.Any( ( target ) => target == targetBase );

    /// <summary>
    /// 撃破数の増加
    /// </summary>
    public void                                 addDefeatCount()        { totalDefeat_++; }
    /// <summary>
    /// 撃破数の取得
    /// </summary>
    public int                                  TotalDefeatCount        => totalDefeat_;

    /// <summary>
    /// 撃破数のリセット
    /// </summary>
    public void                                 resetDefeatCount()      { totalDefeat_ = 0; }

    /// <summary>
    /// 被撃破ダメージの蓄積
    /// </summary>
    public void                                 addWreakDamage( float damage )  { totalWreakDamage_ += damage; }
    /// <summary>
    /// 被撃破ダメージのリセット
    /// </summary>
    public void                                 resetWreakDamage()              { totalWreakDamage_ = 0; }

    /// <summary>
    /// ダメージの取得
    /// </summary>
    public float                                TotalDamage             => Mathf.Max( totalDamage_, accumulatedDamage_ );
    /// <summary>
    /// 被撃破ダメージの取得
    /// </summary>
    public float                                TotalWeakDamage         => totalWreakDamage_;

    /// <summary>
    /// 攻撃ヒット数の増加
    /// </summary>
    public void                                 addAttackHitCount()     { totalAttackHitCount_++; }
    /// <summary>
    /// 攻撃ヒット数の取得
    /// </summary>
    public int                                  TotalAttackHitCount     => totalAttackHitCount_;

    /// <summary>
    /// 攻撃数の増加
    /// </summary>
    public void addAttackCount( bool isContact = false )
    {
        // Contact attacks count as short-range and all others as long-range; TotalAttackCount adds
        // the two.
        if( isContact )     { totalShortAttackCount_++; }
        else                { totalLongAttackCount_++;  }
    }

    /// <summary>
    /// バトル数の合計リセット
    /// </summary>
    public void resetBattleCount()
    {
        // Clears attack, hit, damage, defeat and dealt-damage statistics, but not
        // accumulatedDamage_, so TotalDamage can still be nonzero afterwards on a synchronized
        // client.
        totalLongAttackCount_       = 0;
        totalShortAttackCount_      = 0;
        totalAttackHitCount_        = 0;
        totalDamage_                = 0;
        resetDefeatCount();
        resetWreakDamage();
    }

    public int                                  TotalLongAttackCount    => totalLongAttackCount_;
    public int                                  TotalShortAttackCount   => totalShortAttackCount_;
    /// <summary>
    /// 攻撃数の取得
    /// </summary>
    public int                                  TotalAttackCount        => TotalLongAttackCount + TotalShortAttackCount;

    /// <summary>
    /// 移動量ベクトル取得
    /// </summary>
    public Vector3 getMoveVector()
    {
        return moveVector;
    }

    /// <summary>
    /// フレームごとの移動速度取得
    /// </summary>
    public float getMoveSpeedPerFrame()
    {
        // Turns the last movement into a per-frame speed: moveScale 0.2 with DeltaRatio 2 gives
        // 0.1. A ratio of 0 returns moveScale unchanged.
        float                           ratio = Common.AppTime.DeltaRatio;
        return 0 != ratio ?
            moveScale / ratio : moveScale;
    }

    /// <summary>
    /// 1秒ごとの移動速度取得（60 を 1秒）
    /// </summary>
    public float getMoveSpeedPerSec()
    {
        // Continuing the example, 0.1 per frame gives 6 per second.
        return getMoveSpeedPerFrame() * 60.0f;
    }

    /// <summary>
    /// Enter and Stay both go through onHit, so bullet contacts are reported on every frame the
    /// bodies touch.
    /// </summary>
    private void OnCollisionEnter( Collision collision )
    {
        onHit( collision );
    }

    private void OnCollisionStay( Collision collision )
    {
        // Repeated reports from Stay go to CollisionManager.addHitCheckTargetIfNeeded again.
        onHit( collision );
    }

    /// <summary>
    /// 接触した
    /// </summary>
    private void onHit( Collision collision )
    {
        // Objects without a CollisionAttribute are ignored. Bullets are checked first; anything
        // else is handled only if its collider is on the "PushBack" layer.
        CollisionAttribute              from = collision.gameObject.GetComponent< CollisionAttribute >();
        if( null == from ) { return; }

        if( from.isBullet() )       { onHitBullet( collision, from ); }
        else if(
            isPushBackCollision( collision )
        )                           { onHitPushBack( collision ); }
    }

    /// <summary>
    /// バレットとの接触した
    /// </summary>
    private void onHitBullet( Collision collision, CollisionAttribute from )
    {
        // This unit is expected to carry its own CollisionAttribute; isHit decides whether the two
        // attributes can interact at all.
        CollisionAttribute              to = GetComponent< CollisionAttribute >();
        if( !to.isHit( from ) )         { return; }
        if( collision.contacts.Length <= 0 ) { return; }

        var                             bullet = collision.gameObject.GetComponent< BulletBase >();
        if( null == bullet ) { return; }

        // Contacts whose bullet direction fails the angle check are dropped; the first contact
        // point becomes the hit position passed on for later damage handling.
        if( checkCollidedAngle( bullet.getHitDirectionBase() ) )
        {
            CollisionManager.Instance.addHitCheckTargetIfNeeded( bullet, this, new CollisionManager.AdditionalInfo( this, collision.contacts[ 0 ].point ) );
        }
    }

    private bool isPushBackCollision( Collision collision )
    {
        // Checks the layer of the collider on this side of the Collision.
        return LayerMask.NameToLayer( "PushBack" ) ==
                collision.collider.gameObject.layer;
    }

    /// <summary>
    /// Returns the first contact whose other collider is on the "PushBack" layer, or -1 when none
    /// is; contacts without another collider are skipped.
    /// </summary>
    private int getPushBackContactIndex( ContactPoint[] contacts )
    {
        var                             pushBackLayer   = LayerMask.NameToLayer( "PushBack" );
        for( int i = 0; i < contacts.Length; i++ )
        {
            if( null == contacts[ i ].otherCollider ) { continue; }
            if( pushBackLayer != contacts[ i ].otherCollider.gameObject.layer ) { continue; }
            return i;
        }
        return -1;
    }

    /// <summary>
    /// 押し返しとの接触した
    /// </summary>
    private void onHitPushBack( Collision collision )
    {
        // Needs MoveCtrl, and does nothing when no contact matches the push-back layer. Otherwise
        // it records the hit flag, point and contact normal for the move controller to use.
        if( null == MoveCtrl ) { return; }

        var                             index = getPushBackContactIndex( collision.contacts );
        if( -1 < index )
        {
            MoveCtrl.hitPushBack            = true;
            MoveCtrl.hitPosition            = collision.contacts[ index ].point;
            MoveCtrl.hitPushVector          = collision.contacts[ index ].normal;
            // Flattening applies only when the colliding collider's exact type is a SphereCollider
            // or CapsuleCollider, since the set is matched by Type.
            if( debugHitPushVectorOnlyXZ_g )
            {
                var                             contactType = collision.collider.GetType();
                if( sphereGroupColliderTypes_g.Contains( contactType ) )
                {
                    MoveCtrl.hitPushVector  = horizontalizeIfNeeded( MoveCtrl.hitPushVector, Battle.Instance.Defines.hitPushVectorAdjustAngleThreshold );
                }
            }
        }
    }

    /// <summary>
    /// Projects the vector onto the XZ plane, keeping its length, when it lies within the threshold
    /// angle of that plane. For (0,0.5,1), about 26.6 degrees, a threshold of 30 gives (0,0,1.118)
    /// and a threshold of 20 returns it unchanged. A straight vertical vector flattens to zero,
    /// Vector3.Angle reports 0 and the result is zero.
    /// </summary>
    public static Vector3 horizontalizeIfNeeded( Vector3 hitPushVector, float thresholdAngleMax )
    {
        var                             magnitude       = hitPushVector.magnitude;
        var                             hitPushVectorN  = hitPushVector.normalized;
        var                             hitPushVectorNY = new Vector3( hitPushVectorN.x , 0.0f , hitPushVectorN.z ).normalized;
        var                             angle           = Vector3.Angle( hitPushVectorN, hitPushVectorNY );
        if( thresholdAngleMax < angle )
        {
            return                          hitPushVector;
        }
        var                             result          = hitPushVectorNY * magnitude;
        return                          result;
    }

    /// <summary>
    /// Decides whether a hit counts in the player's hit log and clears the perfect flag. Silent
    /// bullets, units that are not player actresses, hits outside action, units without SkillCtrl,
    /// fast special skills and the exclude-perfect buff all return false, and so does a zero-damage
    /// hit during a Step combo command.
    /// </summary>
    private bool isHitBulletLog( float damage, BulletBase bullet )
    {
        if( null != bullet && bullet.getBulletParams().hitSilent ) { return false; }
        if( !isPlayerActress() )                { return false; }
        if( !Battle.Instance.IsInAction )       { return false; }
        if( null == SkillCtrl )                 { return false; }
        if( SkillCtrl.IsExecSpSkillFast )       { return false; }
        if(
            battleParam_ != null &&
            battleParam_.buffParams.isExcludePerfectCheck
        )
        { return false; }

        var attack          = ActionCtrl?.getAttackCtrl()?.getCurrentAttackBase();
        var comboPattern    = attack?.getCurrentComboPattern();
        if( comboPattern == null ) { return true; }
        if( comboPattern.commandType == (int)AttackDefine.CommandType.Step &&
            damage == 0.0f )
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Exact collider types whose push-back normal may be flattened by onHitPushBack.
    /// </summary>
    private static readonly HashSet< Type >  sphereGroupColliderTypes_g =
        new HashSet< Type >()
        {
            typeof( UnityEngine.SphereCollider  ),
            typeof( UnityEngine.CapsuleCollider )
        };

    /// <summary>
    /// ダメージを追加
    /// </summary>
    public bool addDamage( BulletBase bullet, float damage, CollisionManager.AdditionalInfo additionalInfo, bool showInfo = true, BattleUI.Resist.Type weakness = BattleUI.Resist.Type.Normal, byte? attr = null, float availabilityRatio = 0, Transform target = null )
    {
        // Applies an already computed damage value: effects and SE first, then the hit-point
        // change and scoring, then a popup, then either the damage callback or death handling. The
        // return value reports only whether basicAddDamage accepted the damage.
        if( debugDamageDisable_g ) { return false; }

        // Silent bullets still do damage but skip hit SE and the popup.
        bool isBulletHitSilent = null != bullet && bullet.getBulletParams().hitSilent;

        // ダメージ比率による演出
        if( null != bullet )
        {
            var                             battleDefines   = Battle.Instance.Defines;
            // The ratio set by hit() decides the presentation. Above the "reduceDamageSeRatio"
            // define, full hit effects and SE play; at or below it, only the reduced short or long
            // SE plays. For example, 0.3 against 0.5 gives no hit effect.
            if( battleDefines.getValue( "reduceDamageSeRatio" ) < additionalInfo.expectedDamageRatio )
            {
                // エフェクト再生
                {
                    var                             effectId    = bullet.getHitEffectId();
                    var                             effectList  = bullet.getHitEffectList();
                    if( !string.IsNullOrEmpty( effectId ) ||
                            ( effectList != null && effectList.Length > 0 ) )
                    {
                        // エフェクトの基礎方向と拡大率取得
                        var                             effectRotation  = Quaternion.LookRotation( additionalInfo.hitPosition - getCenter() );
                        // Effects face outward from the unit center toward the hit point.
                        var                             effectScale     = bullet.getHitEffectScale();
                        // Stays zero except when an enemy is hit by the current player's contact
                        // attack.
                        var                             cameraOffset    = new Vector3();
                        // カメラ補正座標取得判定
                        if( null != EnemyBase &&
                            bullet.isContactAttack() &&
                            UnitManager.Instance.isCurrentPlayer( bullet.getOwnerUnit() ) )
                        {
                            cameraOffset                    = calcWorldPosFromCameraPosOffsetVector( ref additionalInfo.hitPosition, Battle.Instance.Defines.ShortAttackHitEffectCameraOffset );
                        }
                        if( !string.IsNullOrEmpty( effectId ) )
                        {
                            playHitEffect( effectId, ref additionalInfo.hitPosition, ref cameraOffset, ref effectRotation, ref effectScale );
                        }
                        if( effectList != null && effectList.Length > 0 )
                        {
                            // Scales are indexed in step with the effect list, so the scale list
                            // must be at least as long.
                            var                             effectScaleList = bullet.getHitEffectScaleList();
                            int                             i               = 0;
                            foreach( var effId in effectList )
                            {
                                playHitEffect( effId, ref additionalInfo.hitPosition, ref cameraOffset, ref effectRotation, ref effectScaleList[ i ] );
                                i++;
                            }
                        }
                    }
                }
                // 再生
                if( !isBulletHitSilent )
                {
                    // Each SE ID of the bullet plays once per hit.
                    foreach( var id in bullet.getHitSeIds() )
                    {
                        playSE( id );
                    }
                }
            }
            else
            {
                if( false == isBulletHitSilent )
                {
                    if( bullet.isContactAttack() )
                    {
                        playSE( battleDefines.getString( "reduceDamageSeIdShort" ) );
                    }
                    else
                    {
                        playSE( battleDefines.getString( "reduceDamageSeIdLong" ) );
                    }
                }
            }
        }

        // hitPoint holds the value before this hit; BattleScoreV2 receives it as the pre-damage
        // amount.
        var                             damaged = false;
        var                             hitPoint = getHitPoint();

        // Entered for positive damage, or for zero damage from a bullet that forces bad-status
        // damage; && binds tighter than ||, so negative damage never enters.
        if( 0 < damage || bullet != null && bullet.getBulletParams().hitForceBadStatusWreak && damage >= 0 )
        {
            // Damage from a funnel is credited to the funnel's owner unit.
            var                             attacker = bullet?.getOwnerUnit();
            if( attacker != null && attacker.FunnelCtrl != null )
            {
                attacker                        = attacker.FunnelCtrl.OwnerUnit;
            }
            var                             enable      = EnableBulletDamage;

            // On a synchronized unit, only the current player's attacks pass damage through.
            if( enable &&
                isSynchronize &&
                attacker != null )
            {
                enable                          = UnitManager.Instance.isCurrentPlayer( attacker );
            }

            // A player's attack on a defense unit reports 0 damage to the callback and returns at
            // once, with no popup and no death check.
            if( attacker != null && attacker.isPlayerUnit() && isDefenseUnit() )
            {
                if( onDamageCallback != null )
                {
                    onDamageCallback( bullet, additionalInfo, additionalInfo.hitPosition, 0.0f );
                }
                return false;
            }

            // Hit points change only when bullet damage is enabled; the bullet callback and
            // scoring below run either way.
            if( enable )
            {
                // ダメージ減算
                damaged                         = basicAddDamage( damage );
            }
            
            if( null != bullet )
            {
                if( bullet.addDamageCallback != null )
                {
                    bullet.addDamageCallback( bullet, this, damage, additionalInfo.hitPosition );
                }
                if( null != attacker )
                {
                    // The attacker's dealt-damage total and the score systems receive the full
                    // damage value, whether or not it lowered hit points.
                    attacker.addWreakDamage(
                        damage
                    );
                    BattleScore.Instance.onHitPlayerBullet( attacker, bullet.getDamageRatio() );
                    BattleScore.Instance.addHitAttackPoint( attacker, bullet.getDamageRatio(), availabilityRatio );
                    BattleScoreV2.Instance.addAttackPoint( this, attacker, damage, hitPoint );
                }
            }
        }

        // Reads EnableBulletDamage again, so units that refuse bullet damage show no popup.
        if( showInfo && EnableBulletDamage &&
            !isBulletHitSilent )
        {
            showDamage( additionalInfo.hitPosition, damage, bullet, weakness, attr, target );
        }

        // Reads this unit's own hit points after the change and runs on every call, even when no
        // damage was applied; at 0 or below, death handling runs.
        if( 0 < ( float )hitPoint_ )
        {
            if( null != AvatarCtrl && 0.0f < damage )
            {
                AvatarCtrl.activeShake();
            }

            if( isHitBulletLog( damage, bullet ) )
            {

                // isHitBulletLog already required a player actress, so MainCtrl is non-null here.
                Battle.Instance.LogMan.PlayerLog.addHitBullet( objId.PlayerSlot, MainCtrl.Supporter );
                if( UnitManager.Instance.isCurrentPlayer( this ) )
                {
                    Battle.Instance.AreaMan.pushActionEvent( this, BattleScriptActionEventType.BulletHit );
                    // Any logged hit on the current player clears the perfect flag of the HP bar.
                    BattleUI.UIHPBar.isPerfect_g = false;
                }
            }
            if( onDamageCallback != null )
            {
                onDamageCallback( bullet, additionalInfo, additionalInfo.hitPosition, damage );
            }
        }
        else
        {
            onDeadUnit( bullet, additionalInfo.hitPosition );
        }

        return damaged;
    }

    /// <summary>
    /// With a death callback set, the callback, wave notification and dead-unit log run; otherwise
    /// the unit is removed only if enableDestroy_ allows it. Both paths mark the unit dead.
    /// </summary>
    public void onDeadUnit( BulletBase bullet, Vector3 hitPosition )
    {
        if( onDeadCallback != null )
        {
            onDeadCallback( bullet, hitPosition );
            WaveManager.Instance.onDestroyCallback( objId );
            UnitManager.Instance.addDeadunitLog( objId.Id );
        }
        else if( enableDestroy_ )
        {
            UnitManager.Instance.removeUnit( this );
        }
        isAlive                     = false;
    }

    /// <summary>
    /// Returns false only when EnableDamage is off. A non-host synchronized unit adds to
    /// accumulatedDamage_; otherwise hit points drop with a floor of 0, so 50 hit points and 80
    /// damage give 0 while totalDamage_ gains 80.
    /// </summary>
    public bool basicAddDamage( float damage )
    {
        if( !EnableDamage ) { return false; }

        if(
            isSynchronize &&
            !Battle.Instance.IsHost
        )
        {
            accumulatedDamage_          += damage;
        }
        else
        {
            hitPoint_                   = ( PMath.Secure.Float )Mathf.Max( ( float )hitPoint_ - damage, 0.0f );
            totalDamage_                += damage;
            if( null != MainCtrl )
            {
                // The damage log receives the value truncated to an int.
                Battle.Instance.LogMan.PlayerLog.addDamage( objId.PlayerSlot, MainCtrl.Supporter, ( int )damage );
            }
        }
        // Death is held off when death is disabled, when the tutorial forbids it, or when the
        // endure-death buff can fire. Hit points that reached 0 become 1, and endEndureDeathSkill
        // runs whichever condition held.
        if(
            !EnableDead ||
            !EnableDeadTutorial ||
            checkEndureDeathSkill()
        )
        {
            if( ( float )hitPoint_ <= 0 )
            {
                hitPoint_           = ( PMath.Secure.Float )1f;
                endEndureDeathSkill();
            }
        }

        // Returns true even on the accumulate path, where hit points did not change.
        refreshHitPointBar();
        return true;
    }

    private bool EnableDeadTutorial
    {
        // Units without a tutorial controller may always die; otherwise the controller decides.
        get
        {
            return
                null == TutorialCtrl ||
                TutorialCtrl.EnableDead;
        }
    }

    /// <summary>
    /// ダメージの表示
    /// </summary>
    public void showDamage( Vector3 position, float damage, BulletBase bullet = null, BattleUI.Resist.Type weakness = BattleUI.Resist.Type.Normal, byte? attr = null, Transform target = null)
    {
        // Negative values never show; the popup type is Player only for the current player's own
        // unit.
        if( !dispDamage_ ) { return; }
        if( damage < 0 ) { return; }

        UnitBase                        currentPlayer = UnitManager.Instance.getCurrentPlayer();
        BattleUI.UIDamageCtrl.Type      type = this == currentPlayer ?
            BattleUI.UIDamageCtrl.Type.Player : BattleUI.UIDamageCtrl.Type.Enemy;

        // The popup is credited to the funnel owner of the bullet's owner, which isShowDamage uses
        // to filter popups.
        emitDamageValue(
            damage,
            global::FunnelCtrl.getFunnelOwner( bullet, bullet?.getOwnerUnit() ),
            type,
            weakness,
            attr,
            target
        );

        // Camera shake runs only when an enemy is hit by the current player's bullet whose shake
        // time is positive.
        if( null != bullet &&
            BattleUI.UIDamageCtrl.Type.Enemy == type &&
            UnitManager.Instance.isCurrentPlayer( bullet.getOwnerUnit() ) )
        {
            var                             shakeParams = bullet.getShakeParams();
            if( 0.0f < shakeParams.time )
            {
                BattleCameraSwitcher.Instance.addShakeForce(
                    shakeParams.vector,
                    shakeParams.wait,
                    shakeParams.time
                );
            }
        }

        if( type == BattleUI.UIDamageCtrl.Type.Player )
        {
            // Only damage to the current player's unit drives the screen glitch effect.
            playDamageGlitchFxByDamage( damage );
        }
    }

    /// <summary>
    /// Tuning for the glitch effect: the strongest power, and the fraction of max hit points that
    /// reaches it.
    /// </summary>
    public static float damageGlitchPowMax_g = 0.2f;
    public static float damageGlitchHpRatio_g = 0.5f;
    
    private void playDamageGlitchFxByDamage( float damage )
    {
        float maxHp = battleParam_.maxHitPoint;
        float referenceDamage = maxHp * damageGlitchHpRatio_g;
        // Power rises linearly up to the reference damage: with max 1000 the reference is 500, so
        // 250 damage gives 0.5 × 0.2 = 0.1, and 500 or more gives 0.2.
        float glitchPower = Mathf.Clamp01( damage / referenceDamage ) * damageGlitchPowMax_g;

        BattleUI.BattleUICtrl.Instance.playDamageGlitchFx( glitchPower );
    }

    public void showRecoveryValue( float damage, UnitBase triggerUnit )
    {
        // Recovery numbers show only on the current player and only while bullet damage is
        // enabled.
        if( !UnitManager.Instance.isCurrentPlayer( this ) ) { return; }
        if( !EnableBulletDamage )                           { return; }

        emitDamageValue( damage, triggerUnit, BattleUI.UIDamageCtrl.Type.Recover, BattleUI.Resist.Type.Normal );
    }
    
    public void                                 emitDamageValue(
        float                                           damage,
        UnitBase                                        triggerUnit,
        BattleUI.UIDamageCtrl.Type                      damageType,
        BattleUI.Resist.Type                            weakness,
        byte?                                           attr    = null,
        Transform                                       target = null
    )
    {
        // Popups are anchored to this transform unless the unit is an enemy that is hidden or set
        // to change its popup; only then is the given target kept.
        if( !isShowDamage( triggerUnit ) ) { return; }
        if( null == enemyBase_ ||
            ( enemyBase_.IsVisible && !enemyBase_.isChangeDamagePopup ) )
        {
            target = null;
        }
        BattleUI.BattleUICtrl.Instance.emitDamageValue
        (
            target ?? transform,
            damage,
            damageType,
            weakness,
            ++damageShowSeed_,
            attr
        );
    }

    /// <summary>
    /// Display option: mode 1 shows only numbers involving the current player, as victim or source;
    /// mode 2 shows none; any other value shows all.
    /// </summary>
    public bool                                 isShowDamage( UnitBase triggerUnit )
    {
        switch( Config.OptionParameters.Instance.BattleDamageShowMode.Value )
        {
        case 1:
            return isCurrentPlayer() || triggerUnit?.isCurrentPlayer() == true;
        case 2:
            return false;
        default:
            return true;
        }
    }

    /// <summary>
    /// ヒット
    /// </summary>
    public bool hit( BulletBase bullet, CollisionManager.AdditionalInfo additionalInfo )
    {
        // Dead units and null bullets are rejected with false. GroupId 3 routes to execAttraction,
        // 5 to execReveseKnockBackForce, and any other value to execKnockBack. The defensive skill
        // and visual-effect triggers run both before and after the damage step.
        if( isAlive && null != bullet )
        {
            activateSkill();
            avatarCtrl_?.VisualCtrl?.activateTry( UnitCtrl.UnitVisualEffectBase.CheckTiming.Defense );
            if( bullet.GroupId == 3 )
            {
                execAttraction( bullet, additionalInfo );
            }
            else if( bullet.GroupId == 5 )
            {
                execReveseKnockBackForce( bullet, additionalInfo );
            }
            else
            {
                execKnockBack( bullet, additionalInfo );
            }
            var                             ownerUnit   = bullet.getOwnerUnit();
            if( ownerUnit != null )
            {
                // The owner's hit count grows for every accepted hit, even when no damage follows.
                ownerUnit.addAttackHitCount();
            }

            var hitForceBadStatusWreak = ( bullet != null && bullet.getBulletParams().hitForceBadStatusWreak );
            // Damage is computed only for bullets with a positive damage ratio or the forced
            // bad-status flag.
            if( bullet.getDamageRatio() > 0f || hitForceBadStatusWreak )
            {
                var                             damage      = 0.0f;
                if( calcDamage != null )
                {
                    damage                      = calcDamage( bullet, additionalInfo );
                }

                BattleUI.Resist.Type            type        = BattleUI.Resist.Type.Normal;
                byte                            attr        = 0;
                float                           ratio       = 0.0f;
                if( calcAvailability != null )
                {
                    calcAvailability( bullet, out type, out attr, out ratio );
                }

                // Damage is rounded up to a whole number, so 12.1 becomes 13.
                damage                      = Mathf.Ceil( damage );
                if( EnableBulletDamage )
                {
                    // Compares actual damage to the rounded-up expected damage: 13 against 26
                    // gives 0.5. An expected value of 0, or disabled bullet damage, gives 0, which
                    // addDamage treats as reduced damage.
                    var                         maxDmg      = Mathf.Ceil( battleParam_.calcExpectedDamage( bullet.getBulletAttackParams(), additionalInfo ) );
                    additionalInfo.expectedDamageRatio      = ( maxDmg == 0 ? 0 : damage / maxDmg );
                }
                else
                {
                    additionalInfo.expectedDamageRatio      = 0;
                }
                    
                // A linked unit passes damage to its parent with its own transform as the popup
                // target, and fires its own callback only if the chain accepted the damage.
                if( null != linkUnit_ )
                {
                    if( linkUnit_.addLinkDamage( bullet, damage, additionalInfo, type, attr, ratio , transform) )
                    {
                        if( onDamageCallback != null )
                        {
                            onDamageCallback( bullet, additionalInfo, additionalInfo.hitPosition, damage );
                        }
                    }
                }
                else
                {
                    addDamage( bullet, damage, additionalInfo, true, type, attr, ratio );
                }
            }
            
            activateSkill();
            avatarCtrl_?.VisualCtrl?.activateTry( UnitCtrl.UnitVisualEffectBase.CheckTiming.Defense );
            // Returns true for any accepted hit, including those with no damage.
            return true;
        }
        return false;
    }

    /// <summary>
    /// Walks up the link chain: the root applies addDamage with the original target, and on success
    /// each intermediate unit fires its own onDamageCallback while the recursion returns.
    /// </summary>
    private bool addLinkDamage( BulletBase bullet, float damage, CollisionManager.AdditionalInfo additionalInfo, BattleUI.Resist.Type weakness, byte? attr = null, float availabilityRatio = 0, Transform target = null  )
    {
        if( null != linkUnit_ )
        {
            if( linkUnit_.addLinkDamage( bullet, damage, additionalInfo, weakness, attr, availabilityRatio, target ) )
            {
                if( onDamageCallback != null )
                {
                    onDamageCallback( bullet, additionalInfo, additionalInfo.hitPosition, damage );
                }
                return true;
            }
            return false;
        }
        return addDamage( bullet, damage, additionalInfo, true, weakness, attr, availabilityRatio, target );
    }

    /// <summary>
    /// スキルの有効化
    /// </summary>
    private void activateSkill()
    {
        // Units without a skill controller have no defensive passive skills.
        if( null == SkillCtrl ) { return; }
        SkillCtrl.activatePassiveSkillDefenseTiming();
    }

    /// <summary>
    /// 角度衝突チェックターゲットを追加
    /// </summary>
    public void addCollidedAngleCheckTarget( CollidedAngleCheck.CheckData checkTarget )
    {
        // Null targets are ignored, the list is created on first use, and an entry already in the
        // list is not added twice.
        if( checkTarget == null )
        {
            return;
        }
        if( collidedCheckTargets_ == null )
        {
            collidedCheckTargets_ = new List< CollidedAngleCheck.CheckData >();
        }
        if( 0 <= collidedCheckTargets_.IndexOf( checkTarget ) )
        {
            return;
        }

        collidedCheckTargets_.Add( checkTarget );
    }

    /// <summary>
    /// 角度衝突チェックターゲットを削除
    /// </summary>
    public void removeCollidedAngleCheckTarget( CollidedAngleCheck.CheckData checkTarget )
    {
        // Removing from a list that was never created is a no-op.
        if( checkTarget == null )
        {
            return;
        }
        if( collidedCheckTargets_ == null )
        {
            return;
        }

        collidedCheckTargets_.Remove( checkTarget );
    }

    /// <summary>
    /// 角度衝突チェック
    /// </summary>
    public bool checkCollidedAngle( Vector3 targetWorldPos )
    {
        // With no checks registered every direction passes; otherwise the result is the negation
        // of CollidedAngleCheck.innerAngles, so a direction that innerAngles matches rejects the
        // contact in onHitBullet.
        if( collidedCheckTargets_ == null || 
            collidedCheckTargets_.Count  == 0 )
        {
            return true;
        }

        Transform tfm = getAnchorForCheckCollidedAngle();
        Vector3 targetVec = targetWorldPos - tfm.position;
        var hit = CollidedAngleCheck.innerAngles(
            tfm.rotation,
            tfm.up,
            targetVec,
            collidedCheckTargets_ );

        return !hit;
    }

    private Transform getAnchorForCheckCollidedAngle()
    {
        // Enemies with an anchor measure angles from it; all other units use their own transform.
        Transform anchorTfm = EnemyBase?.Anchor;
        if( anchorTfm != null )
        {
            return anchorTfm;
        }

        return transform;
    }

    private bool checkEndureDeathSkill()
    {
        // True only for a player actress whose endure-death buff can fire.
        if( !isPlayerActress() )            { return false; }
        if( null == battleParam_ )          { return false; }
        if( !battleParam_.buffParams.endureDeath.IsEnableInvoke )   { return false; }

        return true;
    }

    /// <summary>
    /// 根性スキルの発動処理
    /// </summary>
    private void endEndureDeathSkill()
    {
        // Fires the buff, disables the body collider for the buff's invincible time and clears bad
        // statuses; units that are not player actresses are skipped.
        if( !isPlayerActress() ) { return; }
        if( null == battleParam_ ) { return; }

        var                             buffParams = battleParam_.buffParams;
        buffParams.endureDeath.invoke();
        MainCtrl.setDisableBodyCollider( buffParams.endureDeath.invincibleTime );
        BadStatusCtrl?.reset();
    }

    /// <summary>
    /// ノックバックの実行
    /// </summary>
    private void execKnockBack( BulletBase bullet, CollisionManager.AdditionalInfo additionalInfo )
    {
        var                             force = bullet.getKnockBackForce();
        // Bullets with zero or negative knockback force do nothing.
        if( 0 >= force ) { return; }

        var                             knockBackType = bullet.getKnockBackType();
        var                             ownerUnit     = bullet.getOwnerUnit();

        switch( knockBackType )
        {
        case BulletBase.KnockBackType.Direction:
            {
                // Direction: pushes along the bullet's travel direction if this unit is light
                // enough.
                if( mass_ < knockBackLimit_ )
                {
                    setKnockBackParams( force, bullet.getDirection().normalized );
                }
                break;
            }
        case BulletBase.KnockBackType.Center:
            {
                if( mass_ < knockBackLimit_ )
                {
                    // Center: pushes from the bullet position out through this unit's center.
                    setKnockBackParams( force, ( getCenter() - bullet.getPosition() ).normalized );
                }
                break;
            }
        case BulletBase.KnockBackType.Position:
            {
                if( null == ownerUnit ) { break; }
                // Position: each unit is pushed away from the other; when both are below the
                // limit, the force is shared in proportion to the other unit's mass.
                bool                    i_ = ownerUnit.mass_ < knockBackLimit_;
                bool                    th_ = mass_ < knockBackLimit_;
                if( i_ && th_ )
                {
                    // Example: this mass 1, owner 3, force 8 gives this unit 8 × 3/4 = 6 and the
                    // owner 8 × 1/4 = 2; if only one unit is light enough, it takes the full
                    // force.
                    float totalMass = mass_ + ownerUnit.mass_;
                    setKnockBackParams( force * ( ownerUnit.mass_ / totalMass ), ( getCenter() - ownerUnit.getCenter() ).normalized );
                    ownerUnit.setKnockBackParams( force * ( mass_ / totalMass ), ( ownerUnit.getCenter() - getCenter() ).normalized );
                }
                else if( th_ )
                {
                    setKnockBackParams( force, ( getCenter() - ownerUnit.getCenter() ).normalized );
                }
                else if( i_ )
                {
                    ownerUnit.setKnockBackParams( force, ( ownerUnit.getCenter() - getCenter() ).normalized );
                }
                break;
            }
        case BulletBase.KnockBackType.Self:
            {
                if( null != ownerUnit )
                {
                    // Self: the bullet's owner recoils backward along its own forward axis,
                    // ignoring super armor.
                    ownerUnit.setKnockBackParams( force, ownerUnit.transform.forward * -1.0f, false );
                }
                break;
            }
        default:
            {
                break;
            }
        }
    }

    /// <summary>
    /// Only Center bullets attract; the direction points from this unit's center toward the bullet,
    /// and the distance goes to MoveCtrl with it.
    /// </summary>
    private void execAttraction( BulletBase bullet, CollisionManager.AdditionalInfo additionalInfo )
    {
        var                             force = bullet.getKnockBackForce();
        if( 0 >= force ) { return; }
        var                             knockBackType = bullet.getKnockBackType();
        var                             ownerUnit     = bullet.getOwnerUnit();

        switch( knockBackType )
        {
        case BulletBase.KnockBackType.Center:
            {
                Vector3                 bulletToPlayer  = bullet.getPosition() - getCenter();
                float                   distance        = bulletToPlayer.magnitude;
                setAttractionParams( force, distance, bulletToPlayer.normalized );
            }
            break;
        default:
        case BulletBase.KnockBackType.Direction:
        case BulletBase.KnockBackType.Position:
        case BulletBase.KnockBackType.Self:
            {
                break;
            }
        }
    }

    /// <summary>
    /// Same Center-only rule as attraction; the bullet position is also passed to MoveCtrl.
    /// </summary>
    private void execReveseKnockBackForce( BulletBase bullet, CollisionManager.AdditionalInfo additionalInfo )
    {
        var                             force = bullet.getKnockBackForce();
        if( 0 >= force ) { return; }
        var                             knockBackType = bullet.getKnockBackType();
        var                             ownerUnit     = bullet.getOwnerUnit();

        switch( knockBackType )
        {
        case BulletBase.KnockBackType.Center:
            {
                Vector3                 bulletToPlayer = bullet.getPosition() - getCenter();
                float                   distance = bulletToPlayer.magnitude;
                setReveseKnockBackForceParams( force, distance, bulletToPlayer.normalized, bullet.getPosition() );
            }
            break;
        default:
        case BulletBase.KnockBackType.Direction:
        case BulletBase.KnockBackType.Position:
        case BulletBase.KnockBackType.Self:
            {
                break;
            }
        }
    }

    /// <summary>
    /// メンバの削除
    /// </summary>
    private void OnDestroy()
    {
        // Coroutines stop first, and the destroy callback runs before every reference is dropped,
        // so it can still read the unit's state.
        StopAllCoroutines();

        onDestroyCallback?.Invoke( );

        isAlive                     = false;
        enableLock_                 = false;

        mainCtrl_                   = null;
        lockCtrl_                   = null;
        lockAtCtrl_                 = null;
        actionCtrl_                 = null;
        chargeCtrl_                 = null;
        moveCtrl_                   = null;
        skillCtrl_                  = null;
        avatarCtrl_                 = null;
        badStatusCtrl_              = null;
        enemyBase_                  = null;
        tutorialCtrl_               = null;
        funnelCtrl_                 = null;
        cameraDistanceScaleCtrl_    = null;
        judgeWorkCacheData_         = null;

        linkUnit_                   = null;
        bodyCollider_               = null;
        pushCollider_               = null;

        targetList_.Clear();
        aimBullets_.Clear();
        hitBullets_.Clear();
        if( collidedCheckTargets_ != null )
        {
            collidedCheckTargets_.Clear();
        }
        collidedCheckTargets_       = null;

        nodeCache_                  = null;
        battleParam_                = null;
        xorshift_                   = null;

        onDamageCallback            = null;
        onDeadCallback              = null;
        onDestroyCallback           = null;
        onResurrectionCallback      = null;
        calcDamage                  = null;
        calcAvailability            = null;
    }

    /// <summary>
    /// 蘇生
    /// </summary>
    public void resurrection()
    {
        // Restores full hit points but does not reset alive time, knockback or statistics.
        isAlive                     = true;
        hitPoint_                   = ( PMath.Secure.Float )battleParam_.maxHitPoint;

        if( onResurrectionCallback != null )
        {
            onResurrectionCallback();
        }
    }

    /// <summary>
    /// デバッグ：体力が 2 未満なら回復
    /// </summary>
    [System.Diagnostics.Conditional( "DEBUG_BUILD" )]
    private void debugAutoRecoverIfNeeded()
    {
        // The Conditional attribute makes the compiler drop calls to this method unless
        // DEBUG_BUILD is defined; it refills a player unit whose hit points fall below 2.
        if( !debugPlayerNoDeadEnable_g )    { return; }
        if( !isPlayerUnit() )               { return; }
        if( 2 <= ( float )hitPoint_ )       { return; }
        recoverHitPoint();
    }
    
    private float                   warningTime_                = 0.0f;
    private const float             WarningTimeMax              = 0.5f;
    /// <summary>
    /// Counts the warning timer down to 0 once per alive Update.
    /// </summary>
    private void                    updateWarning()
    {
        if( 0 < warningTime_ )
        {
            warningTime_            -= Common.AppTime.DeltaTime;
            if( warningTime_ < 0 )
            {
                warningTime_        = 0;
            }
        }
    }
    public void                     setShotWarning()                { warningTime_ = WarningTimeMax; }
    /// <summary>
    /// Returns the remaining fraction of the half-second warning: 0.25 seconds left gives 0.5.
    /// </summary>
    public float                    getShotWarning()                { return warningTime_ / WarningTimeMax; }

    /// <summary>
    /// With checkCurrent set, units other than the current player skip playback; this string
    /// overload then returns 0, while the uint overload returns -1.
    /// </summary>
    public int                      playSE( string seId, bool checkCurrent = false )
    {
        if( checkCurrent && !UnitManager.Instance.isCurrentPlayer( this ) )
        {
            return                          0;
        }
        return                          Sound.Player.playSE( seId );
    }

    public int                      playSE( uint seId, bool checkCurrent = false )
    {
        if( checkCurrent && !UnitManager.Instance.isCurrentPlayer( this ) )
        {
            return                          -1;
        }
        return                          Sound.Player.playSE( seId );
    }

    /// <summary>
    /// Also resets the caller's handle to -1.
    /// </summary>
    public void                     stopSE( ref int handle )
    {
        Sound.Player.stopSE( handle );
        handle                      = -1;
    }

    public void                     stopSE( int handle )
    {
        Sound.Player.stopSE( handle );
    }

    /// <summary>
    /// プレイヤーユニットであるか？
    /// </summary>
    public bool isPlayerUnit()                          { return null != mainCtrl_; }
    /// <summary>
    /// 戦闘者であるか？
    /// </summary>
    public bool isActress()                             { return null != mainCtrl_; }
    /// <summary>
    /// 操作が可能な戦闘者か？
    /// </summary>
    public bool isPlayerActress()                       { return isActress() && !mainCtrl_.EnemyActress; }
    /// <summary>
    /// AIが操る戦闘者か？
    /// </summary>
    public bool isEnemyActress()                        { return isActress() &&  mainCtrl_.EnemyActress; }
    /// <summary>
    /// 僚機か？
    /// </summary>
    public bool isFunnel()                              { return null != funnelCtrl_; }
    /// <summary>
    /// 現在の操作対象か？
    /// </summary>
    public bool isCurrentPlayer()
    {
        // Returns false when no UnitManager instance exists.
        UnitManager                     manager = UnitManager.Instance;
        return null != manager && manager.isCurrentPlayer( this );
    }
    /// <summary>
    /// サポート操作対象か？
    /// </summary>
    public bool isSupportPlayer()
    {
        // False for units without a main controller.
        if( null == MainCtrl ) { return false; }
        return                          MainCtrl.Supporter;
    }
    /// <summary>
    /// ミッション専用防御対象か？
    /// </summary>
    public bool isDefenseUnit()                         { return null != EnemyBase && EnemyBase.isDefenseUnit(); }

    /// <summary>
    /// Destroys the bad-status and skill controllers and clears their fields, so later null checks
    /// skip them.
    /// </summary>
    public void                     destroyUnusedComponentEnemy()
    {
        Destroy( BadStatusCtrl );   badStatusCtrl_  = null;
        Destroy( SkillCtrl );       skillCtrl_      = null;
    }

    /// <summary>
    /// Component references found in Awake or set in the inspector; OnDestroy clears them all.
    /// </summary>
    public UnitMainCtrl                         MainCtrl                => mainCtrl_;
    [SerializeField]
    private UnitMainCtrl                        mainCtrl_;
    public UnitLockCtrl                         LockCtrl                => lockCtrl_;
    [SerializeField]
    private UnitLockCtrl                        lockCtrl_;
    public UnitLookAtCtrl                       LookAtCtrl              => lockAtCtrl_;
    [SerializeField]
    private UnitLookAtCtrl                      lockAtCtrl_;
    public PlayerActionCtrl                     ActionCtrl              => actionCtrl_;
    [SerializeField]
    private PlayerActionCtrl                    actionCtrl_;
    public UnitChargeCtrl                       ChargeCtrl              => chargeCtrl_;
    [SerializeField]
    private UnitChargeCtrl                      chargeCtrl_;
    public UnitMoveCtrl                         MoveCtrl                => moveCtrl_;
    [SerializeField]
    private UnitMoveCtrl                        moveCtrl_;
    public UnitSkillCtrl                        SkillCtrl               => skillCtrl_;
    [SerializeField]
    private UnitSkillCtrl                       skillCtrl_;
    public UnitAvatarCtrl                       AvatarCtrl              => avatarCtrl_;
    [SerializeField]
    private UnitAvatarCtrl                      avatarCtrl_;
    public UnitBadStatusCtrl                    BadStatusCtrl           => badStatusCtrl_;
    [SerializeField]
    private UnitBadStatusCtrl                   badStatusCtrl_;
    public EnemyBase                            EnemyBase               => enemyBase_;
    [SerializeField]
    private EnemyBase                           enemyBase_;
    public UnitTutorialCtrl                     TutorialCtrl
    {
        get
        {
            return tutorialCtrl_;
        }
        private set
        {
            tutorialCtrl_           = value;
        }
    }
    [SerializeField]
    private UnitTutorialCtrl                    tutorialCtrl_;
    public FunnelCtrl                           FunnelCtrl
    {
        get
        {
            // Looks the component up once and caches it; after the Update latch turns off, it
            // returns null without searching.
            if( !hasFunnelCtrl_ ) { return null; }
            return                      funnelCtrl_ != null ?
                funnelCtrl_ : ( funnelCtrl_ = GetComponent< FunnelCtrl >() )
                ;
        }
    }
    [SerializeField]
    private FunnelCtrl                          funnelCtrl_;
    private UnitCtrl.CameraDistanceScaleCtrl    cameraDistanceScaleCtrl_    = null;
    /// <summary>
    /// Created on first access; updateComponents updates it only after that.
    /// </summary>
    public UnitCtrl.CameraDistanceScaleCtrl     CameraDistanceScaleCtrl     => cameraDistanceScaleCtrl_ ?? ( cameraDistanceScaleCtrl_ = new UnitCtrl.CameraDistanceScaleCtrl( this ) );
    private UnitCtrl.UnitJudgeWorkCacheData     judgeWorkCacheData_         = null;
    /// <summary>
    /// Created on first access and cleared once per frame in Update.
    /// </summary>
    public UnitCtrl.UnitJudgeWorkCacheData      JudgeWorkData               => judgeWorkCacheData_ ?? ( judgeWorkCacheData_ = new UnitCtrl.UnitJudgeWorkCacheData( this ) );

    private MouseCtrl                           mouseCtrl_                  = null;
    /// <summary>
    /// Returns the unit's own mouse controller only when it is in emulate mode or battle input is
    /// enabled; otherwise it returns the battle-wide one.
    /// </summary>
    public MouseCtrl                            getActiveMouseCtrl()
    {
        if( null != mouseCtrl_ )
        {
            if( mouseCtrl_.EmulateMode ||
                BattleUI.BattleInput.isEnableInput_g )
            {
                return                      mouseCtrl_;
            }
        }
        return                      Battle.Instance.getMouseCtrl();
    }
    public MouseCtrl                            getMouseCtrl()                              { return mouseCtrl_; }
    public void                                 setMouseCtrl( MouseCtrl mouseCtrl )         { mouseCtrl_ = mouseCtrl; }

    public bool                                 isActionRestrict()
    {
        // True only while the bad-status controller reports an action-restricting status.
        if( null != BadStatusCtrl && BadStatusCtrl.isActiveActionRestrict() )
        {
            return true;
        }
        return false;
    }

    private const float                         HIT_EFFECT_SCALE_RANGE_MIN  = 20;
    private const float                         HIT_EFFECT_SCALE_MIN_MIN    = 0.2f;
    private const float                         HIT_EFFECT_SCALE_MIN_MAX    = 0.35f;
    private const float                         HIT_EFFECT_SCALE_MAX_MIN    = 0.5f;
    private const float                         HIT_EFFECT_SCALE_MAX_MAX    = 0.8f;
    private const float                         HIT_EFFECT_VIEW_SCALE_MIN   = 0.5f;

    /// <summary>
    /// エフェクトを再生する
    /// </summary>
    public void                                 playHitEffect( string id, ref Vector3 basePos, ref Vector3 offsetPos, ref Quaternion baseRot, ref Vector3 baseScale )
    {
        // Plays a one-shot effect at the base position with no parent.
        EffectManager.Instance.playOneShot( id, null, basePos, baseRot, baseScale );
    }
    /// <summary>
    /// カメラ座標によるワールド座標補正
    /// </summary>
    protected Vector3                           calcWorldPosFromCameraPosOffsetVector( ref Vector3 baseWorldPos, float offsetLength ) 
    {
        // Returns a vector from the given point toward the camera, scaled to offsetLength, not a
        // world position. It tries the switcher's camera, then BattleCameraCtrl's, and returns
        // zero if neither exists; the ref argument is not modified.
        var current_camera  = BattleCameraSwitcher.Instance.CurrentCamera;
        if( current_camera == null )
        {
            current_camera  = BattleCameraCtrl.Instance.getCameraComponent();
        }
        if( current_camera == null )
        {
            return                          Vector3.zero;
        }
        var                             distanceVector  = ( current_camera.transform.position - baseWorldPos ).normalized * offsetLength;
        return                          distanceVector;
    }

    /// <summary>
    /// 近距離攻撃被弾エフェクト追加
    /// </summary>
    public void                                 addHitEffectShort( string eff, Vector3 scale )
    {
        // Adds the effect and its scale at the ends of the two parallel lists.
        hitEffectShortAddList_.Add( eff );
        hitEffectShortScaleAddList_.Add( scale );
    }

    /// <summary>
    /// 近距離攻撃被弾エフェクト削除
    /// </summary>
    public void                                 decHitEffectShort( string eff, Vector3 scale )
    {
        // Removes the first equal ID and the first equal scale separately, so duplicate entries
        // can leave the two lists paired differently.
        hitEffectShortAddList_.Remove( eff );
        hitEffectShortScaleAddList_.Remove( scale );
    }

    /// <summary>
    /// 遠距離攻撃被弾エフェクト追加
    /// </summary>
    public void                                 addHitEffectLong( string eff, Vector3 scale )
    {
        // Long-range version of the same parallel-list add.
        hitEffectLongAddList_.Add( eff );
        hitEffectLongScaleAddList_.Add( scale );
    }

    /// <summary>
    /// 遠距離攻撃被弾エフェクト削除
    /// </summary>
    public void                                 decHitEffectLong( string eff, Vector3 scale )
    {
        // Long-range version of the same separate removal.
        hitEffectLongAddList_.Remove( eff );
        hitEffectLongScaleAddList_.Remove( scale );
    }

    /// <summary>
    /// チュートリアル用コンポーネントのセットアップ
    /// </summary>
    public void                                 setupTutorialComponent()
    {
        // Adds a tutorial controller only if none exists, then binds it to this unit and resets
        // its flags.
        if( TutorialCtrl == null )
        {
            TutorialCtrl            = gameObject.AddComponent<UnitTutorialCtrl>();
        }
        if( TutorialCtrl != null )
        {
            TutorialCtrl.setParentUnit( this );
            TutorialCtrl.resetFlag();
        }
    }

    /// <summary>
    /// 根幹の戦闘者ユニットを取得
    /// </summary>
    public                                      UnitBase getOwnerUnit()
    {
        // Units that are not enemies, and enemies without an owner, are their own owner.
        if( EnemyBase == null ) { return this; }
        if( EnemyBase.GetOwnerUnit() != null ) { return EnemyBase.GetOwnerUnit(); }
        return this;
    }

    /// <summary>
    /// 根幹の戦闘者か？
    /// </summary>
    public bool                                 isOwner()
    {
        // Matches getOwnerUnit: true when no separate owner unit exists.
        if( EnemyBase == null ) { return true; }
        return EnemyBase.GetOwnerUnit() == null;
    }

    /// <summary>
    /// リンク親ユニット
    /// </summary>
    public UnitBase                             getLinkParent()
    {
        return                          linkUnit_;
    }

    /// <summary>
    /// 連結した最初の親となる戦闘者を取得
    /// </summary>
    public UnitBase                             getLinkRoot()
    {
        // Recurses to the top of the link chain; an unlinked unit is its own root.
        if( null == linkUnit_ ) { return this; }
        return                          linkUnit_.getLinkRoot();
    }

    /// <summary>
    /// ヒット判定のグループＩＤを取得
    /// </summary>
    public int                                  getHitGroupId()
    {
        // Every unit in a link chain reports the root's instance ID, so all linked parts share one
        // hit group.
        return                          null != linkUnit_ ? linkUnit_.getHitGroupId() : GetInstanceID();
    }

    public bool                                 isLinkUnit()
    {
        return                          null != linkUnit_;
    }
}
