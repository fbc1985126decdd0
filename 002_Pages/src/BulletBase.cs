/*
 * A pooled, per-bullet projectile controller. setup() caches components and the BulletParams
 * source, and play() rebuilds every runtime field from those params and picks a movement mode.
 * After that the caller assigns owner, target, position and buffs, because reset clears them. Each
 * update() call follows any attach node, enforces lifetime, applies pending hits, moves the bullet
 * by trajectory type, then runs the one-shot finish logic (child event bullets, skill buffs, end
 * effects) and the scale and mesh fades. Hits arrive through Unity trigger and collision callbacks
 * or through CollisionManager. Per-target hit logs throttle repeat damage, and isDestroy_ marks
 * the bullet for release once its fade time has passed.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using CoreDraft.UnityEngineExt;

using Sound;
using Btl.BulletCtrl;
using UnitCtrl.Skill;
using Diagnostics;
using Core.Mesh;
using PigeonCoopToolkit.Effects.Trails;

/// <summary>
/// Most serialized fields are overwritten from BulletParams in reset() on every play(), so their
/// inspector values matter only before the first play.
/// </summary>
public sealed class BulletBase : MonoBehaviourEx
{

  // 弾の種類.
  public enum Type {
    /// <summary>
    /// updateMove dispatches on this value. Fixed does not move. Satellite orbits via
    /// updateSatellite. GhostTarget and GhostTargetV2 steer through updateGhostTarget. Every other
    /// type runs updateCorrect plus straight-line movement, and Orthogonal additionally arms the
    /// orthogonal-crossing check in play().
    /// </summary>
    Simple,      // シンプル x simple
    Homing,      // 追尾(急カーブ) x simple
    Fixed,       // 固定(配置型) x simple
    Satellite,   // 衛星型 x simple
    GhostTarget, //追尾型の最高速に達する可能性のある弾道.
    Orthogonal, //直交.
    GhostTargetV2, //追尾型の最高速に達する可能性のある弾道V2(玉速度もプレイヤー移動方向に影響).
    VHoming,     // V字型追尾 x homing
  }
  /// <summary>
  /// Set to None in setup(); execEventBullet copies the parent's value onto each child bullet.
  /// </summary>
  public enum ShotCauseType
  {
    None = 0,
    Normal,
    ActiveSkill,
    SpecialSkill,
  }

  /// <summary>
  /// Global switch for updateSatellite. When true, the bullet faces along its displacement since
  /// the previous frame and skips turning when it has not moved; when false, it uses the older
  /// LookAt call.
  /// </summary>
  public static bool isEnableSatelliteRotationV2_g = true;

  public delegate void DeleteCallback();
  /// <summary>
  /// reset() sets this to null on every play(), so it must be assigned after play().
  /// </summary>
  public DeleteCallback deleteCallback; //削除時に呼ぶコールバック.

  // for camera shake.
  public class ShakeParams
  {
    public float time = 0f;
    public float wait = 0f;
    public Vector2 vector = Vector2.zero;
    const int ParamMax = 4;
    
    public ShakeParams() {
      resetParams();
    }

    public ShakeParams(float[] ary) {
      setParams(ary);
    }

    /// <summary>
    /// Needs at least four values, in the order time, wait, vector x, vector y; a shorter array
    /// zeroes all three. For example, {0.3, 0.1, 1, 0} gives time 0.3, wait 0.1 and vector (1, 0).
    /// </summary>
    public void setParams(float[] ary) {
      if (ParamMax <= ary.Length) {
        time = ary[0];
        wait = ary[1];
        vector = new Vector2(ary[2], ary[3]);
      } else {
        resetParams();
      }
    }

    public void resetParams() {
      time = 0f;
      wait = 0f;
      vector = Vector2.zero;
    }
  }

  /// <summary>
  /// execEventBullet binds a child bullet's callback to the owner's MainCtrl.onAddDamage; reset()
  /// clears it on each play().
  /// </summary>
  public delegate void OnAddDamageCallback(BulletBase bullet, UnitBase target, float damage, Vector3 hitPosition);
  public OnAddDamageCallback addDamageCallback; //ヒット時のコールバック.

  /// <summary>
  /// Accumulates DeltaTime in update(). It restarts at zero on play and again when the finish
  /// trigger is processed, so after finishing it measures time since the finish, which updateFinish
  /// compares with destroySec_.
  /// </summary>
  private float processTime_ = 0f; // プロセス時間.

  [SerializeField]
  private Type type_ = Type.Simple; // 種類.
  [SerializeField]
  private bool isContactAttack_ = false; //［接触攻撃］. 攻撃継続.

  // ベロシティ情報
  [SerializeField]
  private float angle_ = 0f; // 最初に飛ばす方向.
  [SerializeField]
  private float angleZOpt_ = 0f; //常に回転させる角度.
  /// <summary>
  /// Each frame the bullet advances speed_ * DeltaRatio units, times 2.5 when UseFasterBullet is
  /// on. updateSatellite instead reads it as revolutions per second.
  /// </summary>
  [SerializeField]
  private float speed_ = 0f; // 移動速度[km/h].
  /// <summary>
  /// In the code this is added to speed_ every frame (scaled by DeltaRatio) once processTime_
  /// reaches accelStart_, with speedMax_ as the cap; CalcDeviationForward predicts with speedMax_
  /// whenever accel_ is positive.
  /// </summary>
  [SerializeField]
  private float accel_ = 0.25f;       //［加速度］. 方向転換の力.
  [SerializeField]
  private float accelStart_ = 0f;     //［加速開始時間］. 現在の弾速が反映されるまでの時間.
  [SerializeField]
  private float speedMax_ = 999f;     //［最高速度］.

  /// <summary>
  /// When processTime_ exceeds this value, update() finishes the bullet; updateGhostTarget also
  /// uses the time left to plan its steering.
  /// </summary>
  [SerializeField]
  private float lifeTime_ = 999f;   // 生存時間[s].
  /// <summary>
  /// Caps moveDistance_: the last straight step is shortened so the bullet stops exactly at this
  /// distance. It is also the denominator of both distance-decay ratios.
  /// </summary>
  [SerializeField]
  private float rangeMax_ = 999f;  // 射程最大[m].
  /// <summary>
  /// updateOrthogonal does nothing until moveDistance_ reaches this distance.
  /// </summary>
  [SerializeField]
  private float rangeMin_ = 0f;     // 射程最小[m]. 最小はターゲット貫通.

  // カーブ情報
  [SerializeField]
  private float correctRatio_ = 0.5f;  // 現在の軌道とターゲットとの相対位置を向くようにするためのradio.
  /// <summary>
  /// While homing is Active, correctRatio_ grows by correctAdd_ * DeltaRatio each frame and is
  /// clamped at correctMax_.
  /// </summary>
  [SerializeField]
  private float correctAdd_ = 0f;      //［軌道の反映上限値増加速度］. correctAddVal.
  [SerializeField]
  private float correctMax_ = 1.0f;    // 現在の軌道とターゲットとの相対位置を向くようにするためのradio値の上限値.
  [SerializeField]
  private float correctStart_ = 0f;    // 軌道が変更されるまでの時間.
  [SerializeField]
  private float correctTime_ = 0f;     // 軌道が変更される時間.
  /// <summary>
  /// Used twice. In checkCorrectRange, homing ends once the target is within this radius (0
  /// disables the check). In updateGhostTarget, the bullet finishes once it is this close to the
  /// ghost target position.
  /// </summary>
  [SerializeField]
  private float correctEndRange_ = 0f; // ターゲットとの距離が設定値以下なら軌道が変更されない.
  /// <summary>
  /// A zero value from params is replaced in reset() by the battle-wide default from
  /// Battle.Instance.Defines; the same applies to the start distance below.
  /// </summary>
  [SerializeField]
  private float correctEndRangeStartTime_ = 0f; //［弾道補正停止を始める時間］.
  [SerializeField]
  private float correctEndRangeStartDist_ = 0f; //［弾道補正停止を始める距離］.
  /// <summary>
  /// Degrees per unit of DeltaRatio that one homing step may turn; 0 means no angular cap.
  /// </summary>
  [SerializeField]
  private float correctAngleMax_ = 0f; // ターゲットの方を向く最大角度.
  /// <summary>
  /// When positive, homing stops once moveDistance_ reaches this value, and the per-frame
  /// correction ratio is multiplied by ShotDefine.calcDeviationDecay(correctDistMax_,
  /// correctDistDecay_, moveDistance_).
  /// </summary>
  [SerializeField]
  private float correctDistMax_ = 0f; // 弾道補正の最大距離.
  [SerializeField]
  private float correctDistDecay_ = 0f; // 弾道補正減衰開始距離. 距離短縮減衰ではない.

  // 減衰情報
  [SerializeField]
  private float decayStartRatio_ = 1f; // ダメージ量の減衰開始割合.
  /// <summary>
  /// With decayStartRatio_, this drives calcDecayBulletDamageRatio; a start ratio of 1 or more, or
  /// a max of 0 or less, disables damage decay.
  /// </summary>
  [SerializeField]
  private float decayMaxRatio_ = 0f; // ダメージ量の最大減衰割合.

  [SerializeField]
  private float decayBSTStartRatio_ = 1f; // 追加効果の減衰開始割合.
  [SerializeField]
  private float decayBSTEndRatio_ = 0f; // 追加効果の減衰終了割合.
  [SerializeField]
  private float decayBSTMaxRatio_ = 0f; // 追加効果の最大減衰割合.

  //Satellite
  private Vector3 satelliteCenter_ = Vector3.zero;
  /// <summary>
  /// Orbit frame for Satellite bullets. setupSatellite captures it from the owner's cache node, and
  /// updateSatellite refreshes it every frame when satelliteAttach is set.
  /// </summary>
  private Quaternion satelliteRotate_ = Quaternion.identity;
  private Transform satelliteNode_ = null;
  private float satelliteAngle_ = 0f;
  /// <summary>
  /// Set by setupSatellite, so the first orbit step re-initialises bulletCollider_ at the real
  /// orbit position instead of the spawn point.
  /// </summary>
  private bool satelliteFirst_ = false;

  // ノックバックの種類.
  public enum KnockBackType
  {
    None = 0,
    Direction,
    Center,
    Position,
    Self,
  }

  [SerializeField]
  private float damageRatio_ = 1f; // 攻撃力係数.
  [SerializeField]
  private KnockBackType knockBackType_ = KnockBackType.None;
  [SerializeField]
  private float knockBackForce_ = 0f; // ノックバック力.
  [SerializeField]
  private float blowOutTime_ = 0f; // 吹っ飛び時間.
  [SerializeField]
  private float blowOutForce_ = 0f; // 吹っ飛び力.
  /// <summary>
  /// When true, the first hit finishes the bullet (onHit), any later hit on an already-logged key
  /// passes checkHitLog for non-Fixed bullets, and child event bullets spawn at hitPosition_.
  /// </summary>
  [SerializeField]
  private bool hitDelete_ = false; // ヒット時、弾を削除.
  /// <summary>
  /// Minimum seconds between two accepted hits on the same hit-log key.
  /// </summary>
  [SerializeField]
  private float hitDelay_ = 0.25f; // ヒット間隔.
  /// <summary>
  /// Maximum accepted hits per hit-log key; 0 means unlimited.
  /// </summary>
  [SerializeField]
  private int hitCountMax_ = 0; // ヒット数.

  /// <summary>
  /// Pierce limit for bullets without hitDelete_: updateMove finishes the bullet once hitCount_
  /// reaches it; 0 disables the limit.
  /// </summary>
  [SerializeField]
  private int hitLife_ = 0; // 貫通回数.
  [SerializeField]
  private string hitEffectId_ = string.Empty; // ヒットエフェクト.（敵毎に切り替える時に使用）
  [SerializeField]
  private Vector3 hitEffectScale_ = Vector3.one; // ヒットエフェクトのスケール.
  //複数の場合使ってます.
  private string[] addHitEffectIdList_ = null; // アドオンヒットエフェクトIDリスト.

  /// <summary>
  /// Parallel to addHitEffectIdList_; both arrays are set together by addHitEffectIdList and handed
  /// unchanged to child event bullets.
  /// </summary>
  private Vector3[] addHitEffectScaleList_ = null; // アドオンヒットエフェクトスケールリスト.
  [SerializeField]
  private List<uint> hitSeIds_ = new List<uint>(); // ヒットSE.
  [SerializeField]
  private List<float> hitStop_ = new List<float>(); // ヒットストップ.

  /// <summary>
  /// One instance per bullet, refilled by setParams in each reset() and returned by reference from
  /// getShakeParams.
  /// </summary>
  private ShakeParams shakeParams_ = new ShakeParams();

  private byte attribute1st_ = 0; // 攻撃属性1.
  /// <summary>
  /// Overwritten from params on reset. setupChildAttackParams treats byte.MaxValue as "no secondary
  /// attribute".
  /// </summary>
  private byte attribute2nd_ = 4;

  private string badStatusWreak_ = string.Empty; // 状態異常蓄積値.
  /// <summary>
  /// Values 0–2 spawn a child via execEventBullet when the bullet finishes, and 10–12 route the
  /// same conditions to ShotCtrl.execEvShotEvent. HitNonDelete never fires at finish; it fires only
  /// from onHitCallbackFromCollisionManager. reset() forces None whenever the event bullet id is
  /// empty.
  /// </summary>
  public enum EventType{
    None = 255, //eventTypeが無い場合.
    Finish = 0, //消滅時に弾発動.
    Hit = 1, //ヒット時に弾発動.
    NoHitFinish = 2, //ヒットしなかった場合に弾発動.

    FinishShot = 10, //消滅時に衝撃弾発動.
    HitShot = 11, //ヒット時に衝撃弾発動.
    NoHitFinishShot = 12, //ヒットしなかった場合に衝撃弾発動.
    HitNonDelete = 20, //ヒット時に発動、貫通する弾用.
  }

  // Extensions.
  public static class EventTypeHelper {
    /// <summary>
    /// Only the three "Shot" variants return true; every other value, including None and
    /// HitNonDelete, returns false.
    /// </summary>
    public static bool isShot(EventType self) {
      switch (self) {
      case EventType.FinishShot:
      case EventType.HitShot:
      case EventType.NoHitFinishShot:
        return true;
      }
      return false;
    }
  }

  /// <summary>
  /// Any int is cast without range checks; a value that matches no listed member simply returns
  /// false.
  /// </summary>
  public static bool isEventShot(int eventType) {
    return isEventShot((EventType)eventType);
  }

  public static bool isEventShot(EventType evType) {
    return EventTypeHelper.isShot(evType);
    
  }

  /// <summary>
  /// True only for HitNonDelete, the one event type that fires on each CollisionManager hit instead
  /// of at finish.
  /// </summary>
  public static bool isEventBulletNonDelete(int eventType) {
    return isEventbulletNonDelete((EventType)eventType);
  }
  public static bool isEventbulletNonDelete(EventType evType) {
    return EventType.HitNonDelete == evType;
  }

  /// <summary>
  /// Numbered differently from EventType (Finish is 1 here, 0 there), so values of the two enums
  /// cannot be swapped.
  /// </summary>
  public enum SkillEventType{
    None = 0, //発動無し.
    Finish = 1, //消滅時に発動.
    Hit = 2, //ヒット時に発動.
    NoHitFinish = 3, //ヒットしなかった場合に発動.
  }
  [SerializeField]
  private EventType eventType_ = EventType.None; // イベント弾.
  [SerializeField]
  private BulletParams.EventDirType eventDirType_;
  [SerializeField]
  private string eventBullet_ = string.Empty; // イベント弾ID.
  /// <summary>
  /// Sound id played after a child event bullet is spawned; 0 means no sound.
  /// </summary>
  private uint eventBulletSe_ = 0;
  /// <summary>
  /// Key into the owner's SyncBulletPersonalDic, so bullets sharing this id reuse one personal
  /// number when granting skill buffs.
  /// </summary>
  private uint hashBulletId_ = 0;
  /// <summary>
  /// Non-zero while this bullet is linked to an event-shot coroutine on shotCtrl_. LateUpdate keeps
  /// the destroy request pending while that shot is active, and freePoolCallback aborts it.
  /// </summary>
  private int evShotId_ = 0;
 
  public int evShotId {
    get { return evShotId_; }
    set { evShotId_ = value; }
  }

  /// <summary>
  /// Passed to BulletManager to choose the prefab and instance for event bullets, and copied to
  /// each child.
  /// </summary>
  private int shotCauseAttribute_;
  /// <summary>
  /// Handed out once per play by getSkillPointRatio, on the first damage only.
  /// </summary>
  public float skillPointRatio { get; set; }
  public ShotCauseType ShotCause { get; set; }
  [SerializeField]
  private SkillEventType skillEventType_ = SkillEventType.Finish;  // 弾スキルイベント.
  private List<uint> skillEventIds_ = new List<uint>(); // 弾スキルイベントスキルID.
  /// <summary>
  /// Secondary-attribute attack from enemy params; reset() zeroes it, and execEventBullet forwards
  /// it so children can add it to their own attr2nd.
  /// </summary>
  public float Attribute2ndAttack { get; private set; }

  [SerializeField]
  private UnitBase ownerUnit_ = null; // 発射したユニット.
  [SerializeField]
  private ShotCtrl shotCtrl_ = null; // 発射したユニットの制御.
  [SerializeField]
  private TargetBase targetBase_ = null; // 狙っているターゲット.
  /// <summary>
  /// While set and the owner is alive, update() moves the bullet to node position plus node-rotated
  /// attachOffset_ every frame before movement runs.
  /// </summary>
  [SerializeField]
  private Transform attachNode_ = null; // アタッチ先がある場合アタッチされる.
  [SerializeField]
  private Vector3 attachOffset_ = Vector3.zero; // アタッチオフセット.
  [SerializeField]
  private Quaternion attachRotate_ = Quaternion.identity; // アタッチ回転.
  /// <summary>
  /// With a living target, the attached bullet looks at the target instead of using node rotation
  /// times attachRotate_.
  /// </summary>
  [SerializeField]
  private bool attachLookTarget_ = false; // アタッチノードの向き上書きをターゲットに向ける（pref弾用）.
  [SerializeField]
  private bool attachEndLifeTimeEffect_ = false; // アタッチノードの位置にアタッチしたエフェクト(pref弾用).

  /// <summary>
  /// Unit travel direction. setDirection normalises it, updateCorrect and updateGhostTarget rewrite
  /// it each frame, and straight movement adds direction_ * length.
  /// </summary>
  [SerializeField]
  private Vector3 direction_ = Vector3.forward; // 向き.

  /// <summary>
  /// Destination for GhostTarget trajectories; execEventBullet supplies the target position, or a
  /// point rangeMax ahead.
  /// </summary>
  private Vector3 ghostTargetPosition_ = Vector3.zero; //追尾型の目標位置.

  /// <summary>
  /// Extra aim offset added in getTargetPosition; it is non-zero only when the target's unit is a
  /// defense unit.
  /// </summary>
  private Vector3 errorOffsetForDefense_ = Vector3.zero; //防衛ユニットの場合は修正.

  /// <summary>
  /// Compared with the current player's level in isNeedVanishBulletForEnemy; a bullet whose owner
  /// is gone vanishes when its level is at or below the player's.
  /// </summary>
  private int ownerLevel_ = 1; // 発射したユニットのレベル.

  /// <summary>
  /// Blocks vanishing in isNeedVanishBulletForEnemy and lets canEventBullet pass even when the
  /// owner forces bullets to vanish; children inherit it.
  /// </summary>
  private bool undeletable_ = false; // イベント弾であっても消滅しない.

  private Vector3 prevTargetPosition_ = Vector3.zero; // 前回のターゲット位置.

  /// <summary>
  /// Filled from collision contacts or the pending trigger position; used as the child spawn point
  /// when a hitDelete_ bullet is hit.
  /// </summary>
  private Vector3 hitPosition_ = Vector3.zero; // ヒット位置.

  /// <summary>
  /// Path length travelled. A value of zero or less marks the first move of the flight, so
  /// updateMove records startPosition_ then.
  /// </summary>
  private float moveDistance_ = 0f; // ターゲットと弾が移動した距離.

  // 距離減衰.
  private float addDamageRatio_ = 0f; // 加算ダメージ量.
  private float addEffectScale_ = 1.0f; // 加算エフェクトスケール
  private MathUtil.EaseType scaleEaseType_ = MathUtil.EaseType.EaseOut;
  /// <summary>
  /// 0 disables scale easing. Otherwise updateScale eases from scaleEaseStart_ to scaleEaseEnd_
  /// over this many seconds and multiplies the result by effectScale_.
  /// </summary>
  private float scaleEaseTime_ = 0;
  private Vector3 scaleEaseSrc_ = Vector3.one;
  private Vector3 scaleEaseValue_ = Vector3.one * 2.5f;
  private Vector3 scaleEaseStart_ = Vector3.one;
  private Vector3 scaleEaseEnd_ = Vector3.one;

  /// <summary>
  /// Last scale applied by updateScale or setupSkillBuff. The setoff capsule logic restores
  /// transform.localScale to this when no intercept is found.
  /// </summary>
  private Vector3 lastEffectScale_ = Vector3.one;
  private Vector3 effectScale_ = Vector3.one; // エフェクトスケール.
  /// <summary>
  /// Set on the first onHit of a non-Fixed bullet. It ends homing and selects which Hit or NoHit
  /// events fire at finish.
  /// </summary>
  private bool isHit_ = false; // ヒットフラグ.
  /// <summary>
  /// play() sets it for every trajectory type and toFinish clears it; without it updateMove only
  /// records positions.
  /// </summary>
  private bool isMove_ = false; // 移動開始.
  private bool isFirstUpdate_ = true; // 最初の更新か.

  /// <summary>
  /// isFinish_ stays set until the next play(); finishTrigger_ is a one-frame flag that
  /// updateFinish consumes to run the finish side effects once.
  /// </summary>
  private bool isFinish_ = false; // 完了.
  private bool finishTrigger_ = false;
  /// <summary>
  /// Cleared by the first getSkillPointRatio call, so skill points are credited once per play.
  /// </summary>
  private bool isFirstDamage_ = true;   // 初回ダメージフラグ.
  /// <summary>
  /// Release request. update() does nothing while it is set. It is set by stop, deleteBullet or the
  /// fade timer in updateFinish, and cleared again in LateUpdate unless an event shot is still
  /// active.
  /// </summary>
  [SerializeField]
  private bool isDestroy_ = false; //プール開放リクエスト.

  //軌道修正.
  public enum CorrectState
  {
    /// <summary>
    /// None for types without homing, as decided by BulletTypeHelper. Ready holds until
    /// correctStart_ seconds pass, Active runs while checkCorrect holds, and Finish is permanent
    /// for the flight.
    /// </summary>
    None = 0,
    Ready = 1,
    Active,
    Finish,
  }
  private CorrectState correctState_ = CorrectState.None;
  /// <summary>
  /// Set when the last step is clipped to rangeMax_, so the bullet is drawn at full range for one
  /// frame before the next updateMove finishes it.
  /// </summary>
  private bool isRangeOver_ = false; //射程オーバーフラグ.
  /// <summary>
  /// Counted in checkHitLog(hrObj, ...) for each accepted hit; compared with hitLife_ for piercing.
  /// </summary>
  private int hitCount_ = 0; // ヒット回数.

  /// <summary>
  /// One record per hit key (object hash or hit group id): hit count, time of the last accepted
  /// hit, order within its link group and the resulting link damage ratio.
  /// </summary>
  public sealed class HitLog
  {
    public int count = 0; //!< カウント.
    public float time = 0f; //!< 最終時間.
    public int ingroupIndex = 0; //!< ヒットユニットの優先度.
    public float linkDamageRatio = 0f; //!< 連鎖ダメージ割合.
  }
  /// <summary>
  /// Counts how many distinct members of one hit group this bullet has already hit, so the next
  /// member receives the next ingroup index.
  /// </summary>
  public sealed class GroupHitLog
  {
    public int childCount = 0;
  }
  //ヒットログ.
  private Dictionary<int, HitLog> hitLog_ = new Dictionary<int, HitLog>();
  //グループのヒットログ.
  private Dictionary<int, GroupHitLog> groupHitLog_ = new Dictionary<int, GroupHitLog>();

  /// <summary>
  /// fadeScale_ runs from 0 to 1 for fade in and from 1 to 0 for fade out; fadeTime_ counts down
  /// the remaining seconds of the current fade.
  /// </summary>
  private bool fadeIn_ = true; // フェイドイン.
  private float fadeScale_ = 0f; // 表示割合.
  private float fadeTime_ = 0f; // フェード経過時間.

  [SerializeField]
  private float fadeInTime_ = 0.025f; // フェードイン時間.
  [SerializeField]
  private float fadeOutTime_ = 0.16f; // フェードアウト時間.
  /// <summary>
  /// Set in reset to the largest of fadeOutTime_, the trail time and the Trail lifetime, so the
  /// mesh fade and destroySec_ last until the trails have faded.
  /// </summary>
  private float curFadeOutTime_ = 0f; //現在のフェードアウト時間.
  /// <summary>
  /// When the effect animator drives alpha, mesh cutoff fading is skipped and the bullet is marked
  /// for release on the frame its finish is processed.
  /// </summary>
  private bool isEffectAnimFade_ = false; //エフェクトアニメーション種類フェードか.

  /// <summary>
  /// Compared with specific values elsewhere: 1 switches setupSkillBuff to the group-1 scale
  /// percentage, and a child with 4 always gets the parent's forward direction in getEventDir.
  /// </summary>
  private sbyte groupId_ = 0; //弾のグループID.

  // セットオフ
  private ShotDefine.SetoffType setoffType_;
  //f セットオフ誘爆半径.
  private float setoffRadius_ = 2.5f;
  //f セットオフ誘爆時間.
  private float setoffLength_ = 0f;
  //f セットオフ削除方式.
  private ShotDefine.SetoffDeleteType setoffDeleteType_;
  //i setoffコライダー.
  private SetoffCollider setoffCollider_ = null;

  //直交判定用.
  public enum OrthogonalState
  {
    /// <summary>
    /// play() sets Ready for Orthogonal bullets and the first check past rangeMin_ changes it to
    /// Trace; any non-None value enables updateOrthogonal.
    /// </summary>
    None = 0,
    Ready,
    Trace,
  }
  private OrthogonalState orthogonalState_ = OrthogonalState.None;

  /// <summary>
  /// Position where the current flight began; updateOrthogonal measures the crossing line from
  /// here.
  /// </summary>
  private Vector3 startPosition_ = Vector3.zero;
  private Vector3 prevPosition_ = Vector3.zero; // 1フレーム前の位置.
  /// <summary>
  /// Reference point for the back-hit test in addHitInfoToCollisionManagerIfNeeded. Non-contact
  /// bullets refresh it to the previous position each move, while contact attacks keep the owner
  /// position recorded by setPosition.
  /// </summary>
  private Vector3 hitDirectionBase_ = Vector3.zero;
  /// <summary>
  /// Seconds after the finish until isDestroy_ is set; updateFinish overwrites it with 0 or the
  /// fade-out time.
  /// </summary>
  [SerializeField]
  private float destroySec_ = 2.0f; // 削除開始までの秒数.

  // Cache.
  private MeshRenderer[] meshes_ = null;
  [SerializeField]
  private CollisionAttribute collisionAttribute_ = null;
  [SerializeField]
  private Collider collider_ = null;
  [SerializeField]
  private List<uint> muzzleSeIds_ = null; // マズルフラッシュSE.
  [SerializeField]
  private string muzzleEffectId_ = string.Empty; // マズルフラッシュエフェクト.
  private Vector3 muzzleEffectScale_ = Vector3.one;

  [SerializeField]
  private TrailRenderer trail_ = null;
  [SerializeField]
  private Trail piTrail_ = null;

  [SerializeField]
  private ParticleSystem particle_ = null;
  private Rigidbody rigidBody_ = null;
  private Common.EffectBody effectBody_ = null;
  private BulletParams bulletParams_ = null;

  /// <summary>
  /// Original TrailRenderer.time, restored after a pause during which update() sets the trail time
  /// to float.MaxValue.
  /// </summary>
  private float trailFadeTime_ = 0f; //トレイルのフェード時間.

  private CapsuleCollider capsuleCollider_ = null;
  /// <summary>
  /// Ensures setup() re-collects components only once. Components destroyed by play() therefore
  /// stay null for every later use of this pooled bullet.
  /// </summary>
  private bool isCollectComponent_ = false;

  [SerializeField]
  private BulletCollider bulletCollider_ = null;

  //f 半径(コライダー用).
  private float colliderRadius2_ = 1.0f;

  //i 距離誘爆用判定管理. 誘爆半径に1回当たったら、距離誘爆対象から除外.
  private bool onHitTrigger_ = false;
  /// <summary>
  /// Set with onHitTrigger_ by onHitCollider. While that flag is set, update() copies this position
  /// into hitPosition_ and calls onHit each frame; onHit only acts the first time.
  /// </summary>
  private Vector3 onHitTriggerPos_ = Vector3.zero;

  //キャラクターオイルを塗った用.
  private PropertyBlockBinder cutOffBlockBinder_ = null;

  //状態異常付与理な追加効果.
  [SerializeField]
  private Dictionary<string, float> badstatusWreakListAdd_ = null;
  [SerializeField]
  private Dictionary<string, float> badstatusWreakListDamageRatioAdd_ = null;

  /// <summary>
  /// Roll applied after each LookAt in movement. reset restores identity, so setFixedRotation must
  /// be called after play().
  /// </summary>
  private Quaternion fixedRotation_ = Quaternion.identity; //回転補正.

  /// <summary>
  /// Throttles the setoff effect in updateScaleHitSetoffCollider: it replays only after more than
  /// 0.2 s of area play time have passed since the last play.
  /// </summary>
  private float setoffUpdatedDelay_ = 0.2f; // 距離セットオフのエフェクト再生更新時間.
  private float setoffUpdatedTime_ = 0.2f;

  /// <summary>
  /// Attack values resolved by the setup*AttackParams methods and copied into child bullets;
  /// reset() does not clear it.
  /// </summary>
  private UnitBattleParam.BulletAttackParams bulletAttackParams = new UnitBattleParam.BulletAttackParams();
  /// <summary>
  /// Frame-scaling factor; forced to 0 while DeltaTime is not positive, so speed, homing and
  /// straight movement freeze during pause.
  /// </summary>
  private static float DeltaRatio
  {
    get {
      if (0f < Common.AppTime.DeltaTime) {
        return Common.AppTime.DeltaRatio;
      }
      return 0f;
    }
  }

  /// <summary>
  /// Collected handles are checked in stopShootSe, which stops the looping ones when the bullet
  /// finishes or returns to the pool.
  /// </summary>
  public void AddShootSE(int handle)
  {
    shootSEIds.Add(handle);
  }
  public sbyte GroupId
  {
    get {
      return groupId_;
    }
  }
  /// <summary>
  /// Must be called after play(), since reset() restores identity.
  /// </summary>
  public void setFixedRotation(Quaternion quat)
  {
    fixedRotation_ = quat;
  }

  /// <summary>
  /// The ?? chains keep serialized references and look components up only when a field is empty;
  /// the cutoff binder targets the "_Cutoff" material property used by fadeMesh.
  /// </summary>
  private void collectComponent()
  {
    collisionAttribute_ = collisionAttribute_ ?? GetComponent<CollisionAttribute>();
    collider_ = collider_ ?? GetComponentInChildren<Collider>();
    meshes_ = meshes_ ?? GetComponentsInChildren<MeshRenderer>();

    trail_ = trail_ ?? GetComponentInChildren<TrailRenderer>();
    if (null != trail_)
    {
      trailFadeTime_ = trail_.time;
    }

    piTrail_ = piTrail_ ?? GetComponentInChildren<Trail>();
    particle_ = particle_ ?? GetComponentInChildren<ParticleSystem>();
    rigidBody_ = rigidBody_ ?? GetComponent<Rigidbody>();

    effectBody_ = effectBody_ ?? GetComponentInChildren<Common.EffectBody>();
    cutOffBlockBinder_ = cutOffBlockBinder_ ?? new PropertyBlockBinder("_Cutoff");

    capsuleCollider_ = capsuleCollider_ ?? GetComponent<CapsuleCollider>();
  }

  void Awake()
  {
    collectComponent();
  }

  /// <summary>
  /// Must run before play(), because reset() reads every field from bulletParams_. Trail
  /// autodestruct is disabled and the effect body stopped so the pooled object stays reusable.
  /// </summary>
  public void setup(BulletParams param)
  {
    if (param == null) {
      Error.stop("param is null");
    }
    bulletParams_ = param;

    if (false == isCollectComponent_) {
      collectComponent();

      isCollectComponent_ = true;
    }

    ShotCause = ShotCauseType.None;

    if (null != trail_) {
      trail_.autodestruct = false;
    }

    if (null != effectBody_) {
      effectBody_.stop();
    }
  }

  /// <summary>
  /// Call after setOwnerUnit and setTargetBase. The owner position becomes the initial back-hit
  /// reference, and the defense offset is recomputed from owner and target.
  /// </summary>
  public void setPosition(Vector3 pos)
  {
    transform.position = pos;
    prevPosition_ = pos;
    hitDirectionBase_ = ((null != ownerUnit_) ? ownerUnit_.transform.position : pos);

    bulletCollider_?.setup(this, pos, colliderRadius2_, (ShotDefine.SetoffType.Bullet == setoffType_));

    if (null != trail_) {
      trail_.Clear();
    }

    setupErrorOffsetForDefense();
  }

  /// <summary>
  /// Zero unless the target's unit is a defense unit. Then the ShotDefine offset from shooter to
  /// target is rotated by the owner's rotation, or by the bullet's own rotation when there is no
  /// owner.
  /// </summary>
  private void setupErrorOffsetForDefense()
  {
    errorOffsetForDefense_ = Vector3.zero;
    if (targetBase_ != null
      && targetBase_.getUnitBase() != null && targetBase_.getUnitBase().isDefenseUnit())
    {
      Transform ownerPosition = transform;
      if (null != ownerUnit_)
      {
        ownerPosition = ownerUnit_.transform;
      }
      errorOffsetForDefense_ = ownerPosition.rotation
        * ShotDefine.calcErrorOffsetForDefense(ownerPosition.position, targetBase_.transform.position);
    }
  }

  public Vector3 getPosition()
  {
    return transform.position;
  }
  /// <summary>
  /// With a BulletCollider, the previous position is the collider's start point rather than
  /// prevPosition_; both hit position and hit direction use it.
  /// </summary>
  public Vector3 getPrevPosition()
  {
    if (null != bulletCollider_) {
      return bulletCollider_.getColliderStart();
    }
    return prevPosition_;
  }
  public Vector3 getHitDirectionBase()
  {
    return hitDirectionBase_;
  }

  /// <summary>
  /// Stores the normalised direction and turns the transform toward a point one direction-length
  /// ahead, so rotation matches travel before the first move.
  /// </summary>
  public void setDirection(Vector3 dir)
  {
    direction_ = dir.normalized;
    transform.LookAt(dir + transform.position);
  }

  public Vector3 getDirection()
  {
    return direction_;
  }

  public void setAngleZOpt(float angleZ)
  {
    angleZOpt_ = angleZ;
  }

  /// <summary>
  /// Roll in degrees added to the local Z euler angle each move frame; setAngleZOpt supplies the
  /// extra part, which reset() zeroes.
  /// </summary>
  public float TotalAngleZ { get { return angle_ + angleZOpt_; } }

  public void setTargetBase(TargetBase target)
  {
    targetBase_ = target;
    setupErrorOffsetForDefense();
  }

  public KnockBackType getKnockBackType()
  {
    return knockBackType_;
  }

  public float getKnockBackForce()
  {
    return knockBackForce_;
  }

  public float getBlowOutTime()
  {
    return blowOutTime_;
  }

  public float getBlowOutForce()
  {
    return blowOutForce_;
  }

  public float getRangeMin()
  {
    return rangeMin_;
  }
  
  public float getRangeMax()
  {
    return rangeMax_;
  }
  
  /// <summary>
  /// A BulletCollider is used for non-effect bullets missing either a Rigidbody or a Collider.
  /// After play() destroys those components under UseBulletCollider, this is true for every later
  /// play.
  /// </summary>
  private bool useBulletCollider()
  {
    if (isBulletEffect_) {
      return false;
    }
    if (null == rigidBody_ || null == collider_) {
      return true;
    }
    return false;
  }

  private bool isBulletEffect_ = false; //弾エフェクト.

  /// <summary>
  /// Order matters: reset() rebuilds state from params first, then movement and homing state are
  /// chosen, physics components are stripped or replaced with pooled colliders, and the hit log is
  /// cleared.
  /// </summary>
  public void play(bool isBulletEffect = false)
  {
    reset(bulletParams_);

    orthogonalState_ = OrthogonalState.None;
    switch (type_) {
      case Type.Simple:
        isMove_ = true;
        break;
      case Type.VHoming:
      case Type.Homing:
        isMove_ = true;
        break;
      case Type.Fixed:
        isMove_ = true;
        break;
      case Type.Satellite:
        isMove_ = true;
        break;
      case Type.GhostTarget:
      case Type.GhostTargetV2:
        isMove_ = true;
        break;
      case Type.Orthogonal:
        isMove_ = true;
        orthogonalState_ = OrthogonalState.Ready;
        break;
    }

    // BulletTypeHelper decides which trajectory types start in Ready and can home.
    correctState_ = (BulletTypeHelper.hasCorrectState(type_) ? CorrectState.Ready : CorrectState.None);

    if (null != effectBody_) {
      effectBody_.play();
    } else if (null != particle_) {
      particle_.Play();
    }

    // Mesh fade-in restarts only for moving bullets whose effect does not animate alpha itself.
    if (isMove_) {
      moveDistance_ = 0f;

      if (false == isEffectAnimFade_) {
        fadeInMesh();
      }
    }

    isBulletEffect_ = isBulletEffect;

    // When the manager runs its own bullet collision, the Unity physics parts are destroyed and
    // their fields nulled, so OnTrigger and OnCollision callbacks stop and collision goes through
    // BulletCollider.
    if (BulletManager.Instance.UseBulletCollider) {
      if (null != rigidBody_) {
        Destroy(rigidBody_);
        rigidBody_ = null;
      }
      if (null != collider_) {
        Destroy(collider_);
        collider_ = null;
      }
    }

    // allocCollider may return null; the bullet then has no BulletCollider, and the ?. calls below
    // skip it.
    if (useBulletCollider()) {
      bulletCollider_ = BulletManager.Instance.allocCollider();
      if (null != bulletCollider_) {
        bulletCollider_.setAttribute(collisionAttribute_.attribute);

        transform.localScale = effectScale_;
        bulletCollider_?.setRadius(colliderRadius2_);
        bulletCollider_?.setScale(1f);
      }
    }

    // Fixed setoff bullets get a pooled SetoffCollider linked back to this bullet; toFinish frees
    // it.
    if (setoffType_ == ShotDefine.SetoffType.Fixed) {
      setoffCollider_ = BulletManager.Instance.allocSetoffCollider();
      if (null != setoffCollider_) {
        setoffCollider_.setup(transform, collisionAttribute_.attribute, setoffRadius_, setoffLength_, lifeTime_);
        setoffCollider_.setLinkBullet(this);
        setoffCollider_.setDeleteType(setoffDeleteType_);
      }
    }

    if ((null != piTrail_))
    {
      piTrail_.restart();
    }

    // ヒットログは攻撃開始時にクリア.
    clearHitLog();
    isRangeOver_ = false;

    bulletCollider_?.setEnable(true);
  }

  public bool isFinish()
  {
    return isFinish_;
  }

  public void stop()
  {
    isDestroy_ = true;
  }

  /// <summary>
  /// Pool release hook: stops looping sounds, aborts a still-running event shot on the owner's
  /// ShotCtrl and returns the BulletCollider to its pool.
  /// </summary>
  public void freePoolCallback()
  {
    stopShootSe();

    if (null != ownerUnit_ && 0 < evShotId) {
      shotCtrl_.abortEvShotCoroutine(ownerUnit_, evShotId);
      evShotId = 0;
    }

    if (null != bulletCollider_) {
      bulletCollider_.free();
      bulletCollider_ = null;
    }
  }

  /// <summary>
  /// play() passes bulletParams_, so effectScale_ from bulletParams_ and the rest from param come
  /// from the same object.
  /// </summary>
  private void reset(BulletParams param)
  {
    effectScale_ = bulletParams_.effectScale;
    transform.localScale = effectScale_;
    lastEffectScale_ = effectScale_;
    fixedRotation_ = Quaternion.identity; //回転の補正初期化.
    transform.localPosition = Vector3.zero;
    transform.localRotation = Quaternion.identity;
    scaleEaseSrc_ = param.effectScale;
    transform.SetPositionAndRotation(Vector3.zero, Quaternion.identity);

    angle_ = param.angle;
    angleZOpt_ = 0f;
    type_ = param.typeId;
    addDamageCallback = null;
    deleteCallback = null;
    groupId_ = param.groupId;
    isContactAttack_ = param.contactAttack;
    speed_ = param.speed;
    accel_ = param.accel;
    accelStart_ = param.accelStart;
    speedMax_ = param.speedMax;
    lifeTime_ = param.lifeTime;
    rangeMax_ = param.rangeMax;
    rangeMin_ = param.rangeMin;
    correctRatio_ = param.correctRatio;
    correctAdd_ = param.correctAdd;
    correctMax_ = param.correctMax;
    correctStart_ = param.correctStart;
    correctTime_ = param.correctTime;
    correctEndRange_ = param.correctEndRange;
    correctEndRangeStartTime_ = param.correctEndRangeStartTime;
    // A zero start time or distance in params falls back to the battle-wide defaults, so 0 cannot
    // mean "check immediately" here.
    if (0f == correctEndRangeStartTime_) {
      correctEndRangeStartTime_ = Battle.Instance.Defines.testBallisticsCorrectEndRangeStartTime;
    }
    correctEndRangeStartDist_ = param.correctEndRangeStartDist;
    if (0f == correctEndRangeStartDist_) {
      correctEndRangeStartDist_ = Battle.Instance.Defines.ballisticsCorrectEndRangeStartDist;
    }
    correctAngleMax_ = param.correctAngleMax;
    correctDistMax_ = param.correctDistMax;
    correctDistDecay_ = param.correctDistDecay;

    // 減衰情報.
    decayStartRatio_ = param.decayStartRatio;
    decayMaxRatio_ = param.decayMaxRatio;

    decayBSTStartRatio_ = param.decayBSTStartRatio;
    decayBSTEndRatio_ = param.decayBSTEndRatio;
    decayBSTMaxRatio_ = param.decayBSTMaxRatio;

    damageRatio_ = param.damageRatio;
    knockBackType_ = (KnockBackType)param.knockBackType;
    knockBackForce_ = param.knockBackForce;
    blowOutTime_ = param.blowOutTime;
    blowOutForce_ = param.blowOutForce;
    hitDelete_ = param.hitDelete;
    hitDelay_ = param.hitDelay;
    hitCountMax_ = param.hitCountMax;

    hitLife_ = param.hitLife;
    hitEffectId_ = param.hitEffectId;
    hitEffectScale_ = param.hitEffectScale;
    hitSeIds_ = param.hitSeIds;
    hitStop_ = param.hitStop;
    
    // An empty event bullet id forces None, so no child or event shot can fire without an id.
    eventType_ = (string.Empty != param.eventBulletId) ? (EventType)param.eventType : EventType.None;
    eventDirType_ = param.eventDirType;
    eventBullet_ = param.eventBulletId;
    hashBulletId_ = param.hashBulletId;
    eventBulletSe_ = param.eventBulletSeId;
    evShotId_ = 0;

    skillEventType_ = (SkillEventType)param.skillEventType;
    skillEventIds_ = param.skillEventIds;

    scaleEaseTime_ = param.scaleEaseTime;
    scaleEaseType_ = param.scaleEaseType;
    scaleEaseValue_ = param.scaleEaseValue;
    scaleEaseStart_ = param.scaleEaseStartValue;
    scaleEaseEnd_ = param.scaleEaseEndValue;

    shakeParams_.setParams(param.shakeParams);

    attribute1st_ = param.attribute1st;
    attribute2nd_ = param.attribute2nd;

    badStatusWreak_ = param.badStatusWreak;

    muzzleEffectId_ = param.muzzleEffectId;
    muzzleEffectScale_ = param.muzzleEffectScale;
    muzzleSeIds_ = param.muzzleSeIds;

    colliderRadius2_ = param.collisionRadius2;

    //セットオフの設定.
    setoffCollider_ = null;
    setoffType_ = param.setoffType_;
    setoffRadius_ = param.setoffValues_.x;
    setoffLength_ = param.setoffValues_.y;
    setoffDeleteType_ = param.setoffDeleteType_;

    // Owner, target and attach data are cleared on each play; callers and execEventBullet set them
    // again afterwards.
    Attribute2ndAttack = 0f;
    ownerUnit_ = null;
    targetBase_ = null;
    attachNode_ = null;
    attachOffset_ = Vector3.zero;
    attachRotate_ = Quaternion.identity;
    direction_ = Vector3.forward;
    ghostTargetPosition_ = Vector3.zero;
    errorOffsetForDefense_ = Vector3.zero;
    ownerLevel_ = 1;
    undeletable_ = false;

    processTime_ = 0f;
    prevTargetPosition_ = Vector3.zero;
    hitPosition_ = Vector3.zero;
    moveDistance_ = 0f;
    addDamageRatio_ = 0f;
    addEffectScale_ = 1.0f;
    isFirstUpdate_ = true;
    isHit_ = false;
    isMove_ = false;
    isDestroy_ = false;
    isFinish_ = false;
    finishTrigger_ = false;
    isFirstDamage_ = true;

    fadeIn_ = true;
    fadeScale_ = 0f;
    fadeTime_ = fadeInTime_;
    curFadeOutTime_ = fadeOutTime_;
    // Extends the fade-out so a trail longer than fadeOutTime_ has time to disappear before
    // release.
    if (null != trail_) {
      curFadeOutTime_ = Mathf.Max(curFadeOutTime_, trail_.time);
    }

    if (null != piTrail_)
    {
      curFadeOutTime_ = Mathf.Max(curFadeOutTime_, piTrail_.TrailData.Lifetime);
    }

    if (null != collider_) {
      collider_.enabled = true;
    }

    if (null != effectBody_) {
      isEffectAnimFade_ = effectBody_.IsAnimatorUseAlpha;
    }

    hitCount_ = 0;
    onHitTrigger_ = false;

    // A reused Rigidbody is zeroed and frozen on all axes, so physics does not move the bullet;
    // movement comes from transform writes.
    if (null != rigidBody_) {
      rigidBody_.velocity = Vector3.zero;
      rigidBody_.angularVelocity = Vector3.zero;
      rigidBody_.position = Vector3.zero;
      rigidBody_.rotation = Quaternion.identity;
      rigidBody_.constraints = RigidbodyConstraints.FreezePositionX
        | RigidbodyConstraints.FreezePositionY
        | RigidbodyConstraints.FreezePositionZ
        | RigidbodyConstraints.FreezeRotationX
        | RigidbodyConstraints.FreezeRotationY
        | RigidbodyConstraints.FreezeRotationZ;
    }

    // Clears the buff copy from the previous use; setupSkillBuff re-applies it when buffs exist.
    var buffParams = BuffBulletParams;
    if (null != buffParams) {
      buffParams.reset();
    }
  }

  //プールから出さずに破壊された場合に残ったメンバ変数参照をクリアして参照遮断.
  void OnDestroy()
  {
    //開放し損ねたであろうメンバ変数をクリア.
    ownerUnit_ = null;
    shotCtrl_ = null;
    targetBase_ = null;
    collisionAttribute_ = null;
    collider_ = null;
    meshes_ = null;
    trail_ = null;
    piTrail_ = null;
    particle_ = null;
    rigidBody_ = null;
    effectBody_ = null;
    bulletParams_ = null;
    bulletCollider_ = null;
    cutOffBlockBinder_ = null;
    bulletAttackParams = null;
    capsuleCollider_ = null;
  }

  /// <summary>
  /// Buffs come from the owner's buff params for commandId, or from a parent's BuffBulletParams for
  /// child bullets (only if isApply). Each stat is combined with its percent and additive terms
  /// through SkillDetail, so calling twice compounds. Must follow play(), since reset() overwrites
  /// these fields.
  /// </summary>
  public void setupSkillBuff(
    int commandId,
    bool isChildBullet,
    SkillBuffBulletParams sbbp = null,
    bool isAltShot = false)
  {
    if(isAltShot){return;}
    SkillBuffBulletParams shotBulletParams = null;

    if (false == isChildBullet) {
      if (null == ownerUnit_) {
        return;
      }
      UnitBattleParam battleParam = ownerUnit_.getBattleParam();
      if (null == battleParam || null == battleParam.buffParams) {
        return;
      }
      shotBulletParams = battleParam.buffParams.getShotBulletParams(commandId);
      if (null == shotBulletParams) {
        return;
      }
    } else {
      if (null == sbbp) {
        return;
      }
      if (sbbp.isApply == false) {
        return;
      }
      shotBulletParams = sbbp;
    }

    // The buff may replace the trajectory type, keeping the current one when it has no override.
    type_ = shotBulletParams.getBallisticsTypeId(type_);

    speed_          = SkillDetail.calcTotalPercentAdding(speed_         , shotBulletParams.speedPct         , shotBulletParams.speedAdd);
    accel_          = SkillDetail.calcTotalPercentAdding(accel_         , shotBulletParams.accelPct         , shotBulletParams.accelAdd);
    accelStart_     = SkillDetail.calcTotalPercentAdding(accelStart_    , shotBulletParams.accelStartPct    , shotBulletParams.accelStartAdd);
    speedMax_       = SkillDetail.calcTotalPercentAdding(speedMax_      , shotBulletParams.speedMaxPct      , shotBulletParams.speedMaxAdd);
    lifeTime_       = SkillDetail.calcTotalPercentAdding(lifeTime_      , shotBulletParams.lifeTimePct      , shotBulletParams.lifeTimeAdd);
    rangeMax_       = SkillDetail.calcTotalPercentAdding(rangeMax_      , shotBulletParams.rangeMaxPct      , shotBulletParams.rangeMaxAdd);
    decayStartRatio_= SkillDetail.calcTotalPercentAdding(decayStartRatio_   , shotBulletParams.decayStartRatioPct  , shotBulletParams.decayStartRatioAdd);
    decayMaxRatio_  = SkillDetail.calcTotalPercentAdding(decayMaxRatio_, shotBulletParams.decayMaxRatioPct, shotBulletParams.decayMaxRatioAdd);
    correctRatio_   = SkillDetail.calcTotalPercentAdding(correctRatio_  , shotBulletParams.correctRatioPct  , shotBulletParams.correctRatioAdd);
    correctAdd_     = SkillDetail.calcTotalPercentAdding(correctAdd_    , shotBulletParams.correctAccelPct  , shotBulletParams.correctAccelAdd);
    correctMax_     = SkillDetail.calcTotalPercentAdding(correctMax_    , shotBulletParams.correctMaxPct    , shotBulletParams.correctMaxAdd);
    correctStart_   = SkillDetail.calcTotalPercentAdding(correctStart_  , shotBulletParams.correctStartPct  , shotBulletParams.correctStartAdd);
    correctTime_    = SkillDetail.calcTotalPercentAdding(correctTime_   , shotBulletParams.correctTimePct   , shotBulletParams.correctTimeAdd);
    correctEndRange_ = SkillDetail.calcTotalPercentAdding(correctEndRange_, shotBulletParams.correctEndRangePct, shotBulletParams.correctEndRangeAdd);

    // Clamps after buffing: times, lifetime and range cannot go negative, and the decay start
    // ratio stays in 0–1.
    accelStart_     = Mathf.Max(accelStart_, 0.0f);
    lifeTime_       = Mathf.Max(lifeTime_,0.0f);
    rangeMax_       = Mathf.Max(rangeMax_,0.0f);
    decayStartRatio_= Mathf.Clamp01(decayStartRatio_);
    correctStart_   = Mathf.Max(correctStart_, 0.0f);
    correctTime_    = Mathf.Max(correctTime_, 0.0f);

    Vector3 invalidScale = Vector3.one;   // 無効値.
    Vector3 orgEffectScale = effectScale_; // 元弾スケール.
    var orgRadius = colliderRadius2_;
    var orgMuzzleScale = muzzleEffectScale_;

    // Scale buff as original + original*pct + one*add; for example, original (1,1,1), pct 0.2 and
    // add 0.1 give (1.3,1.3,1.3). The collider radius receives the same percent and additive
    // terms.
    effectScale_ = orgEffectScale + (orgEffectScale * shotBulletParams.effectScalePct) + (invalidScale * shotBulletParams.effectScaleAdd);
    colliderRadius2_ = SkillDetail.calcTotalPercentAdding(orgRadius, shotBulletParams.effectScalePct, shotBulletParams.effectScaleAdd);
    // Group 1 bullets recompute the scale from the group-1 percentage alone, dropping the generic
    // percent and additive terms.
    if (1 == groupId_)
    {
      effectScale_ = orgEffectScale + (orgEffectScale * shotBulletParams.bulletGroup1EffectScalePct);
    }
    effectScale_.z += SkillDetail.calcPercentAdding(orgEffectScale.z, shotBulletParams.effectScaleZPct, shotBulletParams.effectScaleZAdd);
    muzzleEffectScale_ = muzzleEffectScale_ + (muzzleEffectScale_ * shotBulletParams.muzzleEffectScalePct) + (invalidScale * shotBulletParams.muzzleEffectScaleAdd);

    damageRatio_    = SkillDetail.calcTotalPercentAdding(damageRatio_   , shotBulletParams.damageRatioPct   , shotBulletParams.damageRatioAdd   );

    // スケールを補正.
    if (effectScale_.sqrMagnitude == 0)
    {
      // A buff that shrinks the scale to exactly zero falls back to the unbuffed scale; the muzzle
      // scale below does the same.
      effectScale_ = orgEffectScale;// 0になっていたら元のサイズに合わせる.
    }
    if (muzzleEffectScale_.sqrMagnitude == 0)
    {
      muzzleEffectScale_ = orgMuzzleScale;
    }

    damageRatio_    = Mathf.Max(damageRatio_   , 0.0f);

    transform.localScale = effectScale_;

    if (null != bulletCollider_) {
      bulletCollider_.setRadius(colliderRadius2_);
    }

    lastEffectScale_ = effectScale_;

    // Stored so child event bullets can apply the same buffs through setupSkillBuff(0, true,
    // BuffBulletParams).
    if (BuffBulletParams == null) {
      BuffBulletParams = SkillBuffBulletParams.clone(shotBulletParams);
    } else {
      BuffBulletParams.copy(shotBulletParams);
    }

    BuffBulletParams.isApply = true;
    BuffBulletParams.isAltShot = isAltShot;
  }



  public SkillBuffBulletParams BuffBulletParams { get; private set; }

  /// <summary>
  /// Needs ownerUnit_. If the cache node is not found, center, rotation and start angle are not
  /// updated; updateSatellite later finishes an attached satellite with no node.
  /// </summary>
  public void setupSatellite()
  {
    if (null == ownerUnit_) {
      return;
    }
    satelliteNode_ = ownerUnit_.getCacheNode(bulletParams_.satelliteNode);
    if (null != satelliteNode_) {
      satelliteCenter_ = satelliteNode_.position + (satelliteNode_.rotation * bulletParams_.satelliteOffset);
      satelliteRotate_ = satelliteNode_.rotation;
      satelliteAngle_ = bulletParams_.satelliteAngleStart;
    }
    satelliteFirst_ = true;
  }

  public void setupGhostTarget(Vector3 ghostTargetPos)
  {
    ghostTargetPosition_ = ghostTargetPos;
  }

  /// <summary>
  /// Applies the scale for processTime_ 0 (the ease start scale times effectScale_) and clears any
  /// trail left from the previous position, so a configured child starts clean.
  /// </summary>
  public void setupFinish()
  {
    updateScale();
    if (null != trail_) {
      trail_.Clear();
    }
  }

  /// <summary>
  /// Order per frame: attach follow, lifetime check, pending trigger hit, pause handling, movement,
  /// the finish step, scale and mesh fade. Finishing inside movement is processed the same frame by
  /// updateFinish.
  /// </summary>
  public void update()
  {
    if (isDestroy_) {
      return;
    }

    float deltaTime = Common.AppTime.DeltaTime;

    processTime_ += deltaTime;

    // Attachment is followed only while the owner lives; once it dies, the bullet stays where it
    // was last placed.
    if (null != attachNode_ && null != ownerUnit_ && ownerUnit_.isAlive) {
      Vector3 pos = attachNode_.position + attachNode_.rotation * attachOffset_;
      if (attachLookTarget_ && null != targetBase_ && targetBase_.getUnitBase().isAlive) {
        var rot = Quaternion.LookRotation(getTargetPosition() - attachNode_.position);
        transform.SetPositionAndRotation(pos, rot);
      } else {
        Quaternion rot = attachNode_.rotation * attachRotate_;
        transform.SetPositionAndRotation(pos, rot);
      }
    }

    // Lifetime expiry only requests the finish; its side effects run later in this frame in
    // updateFinish.
    if(isFinish_ == false && lifeTime_ < processTime_){
      toFinish();
    }

    // onHitTrigger_ stays set until reset, so this repeats each frame; onHit ignores every call
    // after the first.
    if (onHitTrigger_) {
      hitPosition_ = onHitTriggerPos_;
      onHit();
    }

    // ポーズ.
    bool isPause = (deltaTime <= 0f);
    if (null != effectBody_) {
      effectBody_.setPause(isPause);
    }

    // During pause the trail time is made effectively infinite so the trail does not shrink, then
    // the cached value is restored.
    if (null != trail_) {
      trail_.time = isPause ? float.MaxValue : trailFadeTime_;
    }

    updateMove();

    updateFinish();

    updateScale();

    updateMeshFade();

    isFirstUpdate_ = false;
  }

  /// <summary>
  /// Returns true when the owner forces bullets to vanish, or when an owner that is missing, dead
  /// or vanishing-bullets has an attached bullet or a level not above the current player's.
  /// undeletable_ overrides every case.
  /// </summary>
  private bool isNeedVanishBulletForEnemy()
  {
    if (undeletable_) {
      return false;
    }

    // 設定による消去.
    bool unitVanish = ((null != ownerUnit_) ? ownerUnit_.isForceVanishBullet : false);
    if (unitVanish) {
      return true;
    }

    if (null == ownerUnit_ || (ownerUnit_.isAlive == false) || ownerUnit_.isVanishBullet) {
      
      //連鎖弾の時消えないように.
      if(this.attachNode_!=null){
        return true;
      }
      // With no current player the level counts as 0, so only bullets with ownerLevel_ 0 or less
      // vanish through this branch.
      UnitBase currentPlayer = UnitManager.Instance.getCurrentPlayer();
      int currentPlayerLevel = ((currentPlayer != null) ? currentPlayer.getLevel() : 0);
      //オーナーの生存の有無、ログイン情報によって弾の表示を削除.
      if (ownerLevel_ <= currentPlayerLevel) {
        return true;
      }
    }
    return false;
  }
  /// <summary>
  /// Event bullets may fire for undeletable or ownerless bullets, and otherwise only when the owner
  /// does not force bullets to vanish.
  /// </summary>
  private bool canEventBullet()
  {
    if(undeletable_){
      return true;
    }
    if(ownerUnit_ == null){
      return true;
    }
    return (ownerUnit_.isForceVanishBullet == false);
  }
  /// <summary>
  /// Acceleration starts after accelStart_ seconds. For example, speed 1, accel 0.25 and DeltaRatio
  /// 1 give 1.25, 1.5, … up to speedMax_.
  /// </summary>
  private void updateSpeed()
  {
    if (processTime_ < accelStart_) {
      return ;
    }
    speed_ += accel_ * DeltaRatio;
    if (speedMax_ < speed_) {
      speed_ = speedMax_;
    }
  }

  private void updateMove()
  {
    // The range-clipped step happened last frame, so the bullet now finishes without moving again.
    if(isRangeOver_){
      toFinish();
      return ;
    }
    // 移動前の位置を記憶.
    Vector3 position = transform.position;
    if(moveDistance_ <= 0f){
      startPosition_ = position;
    }
    prevPosition_ = position;

    // Non-contact bullets judge back hits from where they were, not from the owner.
    if (isContactAttack_ == false) {
      hitDirectionBase_ = getPrevPosition();
    }

    if (isMove_) {
      // A vanished bullet may award score and spawn SP pickups at its pre-move position when
      // addBulletDestroyPoint reports success.
      if (isNeedVanishBulletForEnemy()) {
        toFinish();
        if (BattleScore.Instance.addBulletDestroyPoint(ownerUnit_)) {
          var defines = Battle.Instance.Defines;
          WaveManager.Instance.createSpPoint(prevPosition_, defines.VanishBulletSPCount, defines.VanishBulletSPUp);
        }
      }

      // Player bullets finish when their owner dies or the area reaches game over.
      if (null != ownerUnit_ && ownerUnit_.isPlayerUnit()) {
        if (!ownerUnit_.isAlive || Battle.Instance.AreaMan.FinishCondition.IsGameOver) {
          toFinish();
        }
      }

      if (type_ == Type.Fixed) {
        // NOP.
      } else if (type_ == Type.Satellite) {
        // サテライト.
        updateSatellite();
      } else if (type_ == Type.GhostTarget || type_ == Type.GhostTargetV2) {
        // 追尾型の目標位置に100％適中する弾.
        updateGhostTarget();
      } else {
        // その他の共通部分.
        updateCorrect();

        // Re-reads the position because updateCorrect may have changed direction_; then faces the
        // new direction, applies the roll correction and the Z angle.
        position = transform.position;
        // 角度を更新.
        transform.LookAt(direction_ + position);
        // ロール方向に回転させる.
        transform.rotation = transform.rotation * fixedRotation_;

        var angle = TotalAngleZ;
        if (0f != angle) {
          transform.localEulerAngles += (Vector3.forward * angle);
        }

        //貫通数を超えたら削除.
        if ((hitDelete_ == false) && (0 < hitLife_) && (hitLife_ <= hitCount_))
        {
          // hitCount_ counts hits accepted by checkHitLog; hitDelete_ bullets are finished in
          // onHit instead.
          toFinish();
        }

        updateSpeed();

        if (speed_ <= 0f)
        {
          toFinish();
        }
        else {
          // 位置を更新.
          float length = speed_ * DeltaRatio;
          // 衝撃弾が早すぎるので2.5倍のスピードを出せるように調整.
          if (BulletManager.Instance.UseFasterBullet) { length *= 2.5f; }
          // Clips the final step to the range. For example, rangeMax_ 10, moveDistance_ 9.5 and a
          // step of 1 give a step of 0.5 and set isRangeOver_.
          if (rangeMax_ < (moveDistance_ + length))
          {
            length = (rangeMax_ - moveDistance_);
            isRangeOver_ = true;
          }
          position = position + (direction_ * length);
          transform.position = position;
          moveDistance_ += length;

          // With faster bullets the clip above still applies, so moveDistance_ cannot exceed
          // rangeMax_ and this extra limit never triggers in that path.
          if (BulletManager.Instance.UseFasterBullet) {
            if (rangeMax_ * 2.5f < moveDistance_)
            {
              toFinish();
            }
          }
        }
        // Runs after the straight move so the crossing test sees this frame's segment from
        // startPosition_.
        if(orthogonalState_ != OrthogonalState.None){
          updateOrthogonal(startPosition_, position, transform.rotation);
        }
      }
      // Keeps the pooled collider in step with the transform for every moving type, including
      // Fixed and Satellite.
      bulletCollider_?.update(transform.position);
    }

    // Restarts the Trail on the first frame so no segment connects the pool position to the spawn
    // point.
    if (isFirstUpdate_)
    {
      if ((null != piTrail_))
      {
        piTrail_.restart();
      }
    }
  }

  /// <summary>
  /// Needs a target and at least rangeMin_ travelled. MathUtil.isOverOrthogonalLineXZ tests whether
  /// the XZ path has crossed the line through the target; on a crossing the bullet snaps to the
  /// returned point and finishes.
  /// </summary>
  private void updateOrthogonal(Vector3 startPos, Vector3 curPos, Quaternion curRot)
  {
    if (targetBase_ == null)
    {
      return;
    }

    if (moveDistance_ < rangeMin_) {
      return;
    }

    Vector3 orthogonalPos;
    Vector3 tgtPos = getTargetPosition();
    // satelliteRadius is reused here as an offset along the bullet's current forward axis from the
    // target position.
    float yoffset = bulletParams_.satelliteRadius; //Y軸オフセット.
    if (0f != yoffset) {
      tgtPos = tgtPos + (curRot * new Vector3(0f, 0f, yoffset));
    }

    if (orthogonalState_ == OrthogonalState.Ready) {
      orthogonalState_ = OrthogonalState.Trace;
    }

    if (false == MathUtil.isOverOrthogonalLineXZ(
      startPos, curPos, curRot, tgtPos, out orthogonalPos)) {
      return;

    }
    curPos = orthogonalPos;
    transform.position = curPos;
    toFinish();
  }

  /// <summary>
  /// Constant-acceleration steering to land on ghostTargetPosition_ when the lifetime runs out.
  /// With T remaining frames, r the offset to the target and v the velocity, acceleration a = 2(r −
  /// vT)/T², from r = vT + aT²/2.
  /// </summary>
  private void updateGhostTarget()
  {
    //行きたい場所.
    var target = ghostTargetPosition_;

    var position = transform.position;

    //角度を更新.
    transform.LookAt(direction_ + position);
    //ロール方向に回転させる.
    transform.rotation = transform.rotation * fixedRotation_;

    var angle = TotalAngleZ;
    if (0f != angle) {
      transform.localEulerAngles += (Vector3.forward * angle);
    }

    //残り稼働フレーム数.
    float remainTimeFrame = lifeTime_ - processTime_;

    //ゴールに達したら終了.
    if (remainTimeFrame <= 0.0f) {
      transform.position = ghostTargetPosition_;
      speed_ = 0f;
      toFinish();
      return;
    }

    // Converts remaining seconds to frames at 60 per second, matching speed_ and acceleration
    // measured per DeltaRatio frame.
    remainTimeFrame *= 60;

    // Worked case: target 10 units ahead, speed 0, T = 10 frames gives a = 2·10/100 = 0.2 per
    // frame², which reaches 10 units in 10 frames.
    const float corr = 2.0f;

    // 下記コメント式にて必要となる追加加速量.
    // 追加加速量 = (rn-(vn・5t)) * 2/5t*5t
    Vector3 amount = new Vector3(0f, 0f, 0f);

    //追加加速量計算.
    amount += new Vector3(
      (target.x - position.x) - ((direction_.x * speed_) * remainTimeFrame),
      (target.y - position.y) - ((direction_.y * speed_) * remainTimeFrame),
      (target.z - position.z) - ((direction_.z * speed_) * remainTimeFrame)
      ) * corr;
    amount.x /= (remainTimeFrame * remainTimeFrame);
    amount.y /= (remainTimeFrame * remainTimeFrame);
    amount.z /= (remainTimeFrame * remainTimeFrame);

    // 速度を更新.
    Vector3 length
      = new Vector3(direction_.x * speed_, direction_.y * speed_, direction_.z * speed_) + amount * DeltaRatio;

    // The new velocity is split back into a unit direction and a scalar speed, with speed capped
    // at speedMax_; the cap can make the bullet arrive later than planned.
    direction_ = length.normalized;
    speed_ = length.magnitude;

    if (speedMax_ < speed_) {
      speed_ = speedMax_;
    }

    if(speed_<=0){
      toFinish();
      return;
    }

    float speed = speed_ * DeltaRatio;

    position.x += (direction_.x) * speed;
    position.y += (direction_.y) * speed;
    position.z += (direction_.z) * speed;
    transform.position = position;
    moveDistance_ += speed;
    // Finishes early inside correctEndRange_ of the destination (compared squared); with a range
    // of 0 this never fires and the time limit ends the flight.
    if ((ghostTargetPosition_ - position).sqrMagnitude < correctEndRange_ * correctEndRange_)
    {
      toFinish();
      return;
    }
  }

  private void updateCorrect()
  {
    // Types without homing never leave None. Ready switches to Active once processTime_ reaches
    // correctStart_; when checkCorrect fails, the state becomes Finish and never returns to
    // Active.
    if (CorrectState.None == correctState_) {
      return;
    }

    // 軌道変更の準備だった間は時間経過で開始.
    if (CorrectState.Ready == correctState_ && correctStart_ <= processTime_) {
      // Active切り替え.
      correctState_ = CorrectState.Active;
    }

    // 軌道変更中の間は半径以内なら終了.
    if (CorrectState.Active == correctState_) {
      // 各種条件が成立している間は継続.
      if (checkCorrect()) {
        //軌道を反映する補正割合値を加算.
        correctRatio_ = Mathf.Min(correctRatio_ + (correctAdd_ * DeltaRatio), correctMax_);
        // 弾道減衰.
        if (0f < correctDistMax_) {
          // correctRatio_ is stored across frames, so this decay multiplier compounds every frame
          // that homing runs past the decay distance.
          var devi = ShotDefine.calcDeviationDecay(correctDistMax_, correctDistDecay_, moveDistance_);
          correctRatio_ *= devi;
        }

        Vector3 targetDir;
        // 横方向にしかターゲットにむかないV字弾道.
        if (BulletTypeHelper.hasVHoming(type_)) {
          // V-homing keeps the current horizontal heading and only corrects the vertical
          // component: the flattened forward is stretched to the horizontal distance to the
          // target, given the target's height difference and normalised.
          Vector3 targetPosition = getTargetPosition();
          Vector3 toTargetVec = (targetPosition - transform.position);
          Vector2 toXZ = new Vector2(toTargetVec.x, toTargetVec.z);
          float lenXZ = toXZ.magnitude;

          Vector3 forwardXZ = transform.forward;
          forwardXZ.y = 0;
          forwardXZ.Normalize();
          Vector3 toTargetXZ = forwardXZ * lenXZ;
          toTargetXZ.y = toTargetVec.y;
          toTargetXZ.Normalize();
          targetDir = toTargetXZ;
        }
        // ターゲットに向く.
        else {
          // Ordinary homing aims straight at the target position, including any defense offset.
          Vector3 targetPosition = getTargetPosition();
          Vector3 distanceVec = (targetPosition - transform.position);
          targetDir = distanceVec.normalized;
        }

        // Blends the current direction toward the target by correctRatio_ * DeltaRatio; a factor
        // of 1 or more turns fully onto the target in one frame.
        var lhs = Vector3.Lerp(direction_, targetDir, correctRatio_ * DeltaRatio).normalized;


        //回転を角度で制限する場合の補正.
        if(0 < correctAngleMax_)
        {
          // Angle cap per frame. For example, correctAngleMax_ 5, DeltaRatio 1 and a blended turn
          // of 12° rotate 5° toward the target instead; 0.017453292 converts degrees to radians
          // for RotateTowards.
          float m = correctAngleMax_ * DeltaRatio;
          float n = Vector3.Angle(direction_, lhs);
          if (m < n)
            lhs = Vector3.RotateTowards(direction_, targetDir, 0.017453292f * m, 1.0f);
        }
        direction_ = lhs;
      } else {
        // 終了.
        correctState_ = CorrectState.Finish;
        // Homing ends for good; the direction is re-normalised and straight flight continues.
        direction_ = direction_.normalized;
      }
    }
  }

  /// <summary>
  /// Orbit: a point at satelliteRadius on the XY circle at satelliteAngle_ is rotated so +Z maps
  /// onto satelliteAxis, rotated by the node rotation and offset from the center.
  /// </summary>
  private void updateSatellite()
  {
    updateSpeed();

    if (bulletParams_.satelliteAttach) {
      if (null == satelliteNode_)
      {
        toFinish();
        return;
      }
      satelliteCenter_ = satelliteNode_.position + (satelliteNode_.rotation * bulletParams_.satelliteOffset);
      satelliteRotate_ = satelliteNode_.rotation;
    }

    //向き.
    Vector3 fwd
      = (Quaternion.AngleAxis(satelliteAngle_, Vector3.forward) * Vector3.right) * bulletParams_.satelliteRadius;
    //軸.
    Vector3 up = (Quaternion.FromToRotation(Vector3.forward, bulletParams_.satelliteAxis)) * fwd;

    transform.position = (satelliteRotate_ * up) + satelliteCenter_;

    // 時間差弾道ではこのフラグは通らない.
    if (satelliteFirst_ == true) {
      satelliteFirst_ = false;
      bulletCollider_?.setup(this, transform.position, colliderRadius2_, (ShotDefine.SetoffType.Bullet == setoffType_));
    }

    // speed_ is revolutions per second here, and this uses DeltaTime rather than DeltaRatio: speed
    // 0.5 advances 180° per second.
    satelliteAngle_ += (speed_) * 360f * Common.AppTime.DeltaTime;

    // Keeps the angle below 360 so it does not grow without bound; negative angles are not
    // wrapped.
    if (360f <= satelliteAngle_) {
      satelliteAngle_ %= 360f;
    }

    //移動前から移動後へ方向を向ける.
    if(isEnableSatelliteRotationV2_g){
      // Faces along the displacement from the previous frame; the zero-length guard avoids a
      // LookAt at the bullet's own position when the orbit did not move.
      Vector3 currentPos = transform.position;
      Vector3 lookAtVec = (currentPos - prevPosition_);

      //移動している場合だけ向く.
      if(0.0f < lookAtVec.sqrMagnitude){
        transform.LookAt(currentPos+lookAtVec);
      }

    }else{
      //元々が入っていた奴.
      transform.LookAt(transform.position - prevPosition_);
    }
  }

  //軌道補正出来る条件.
  private bool checkCorrect()
  {
    // Checks run in order: any hit, missing or dead target, travelled distance, time window, then
    // the end range. The first failure stops homing permanently in updateCorrect.
    if (isHit_) {
      return false;
    }

    if (null == targetBase_ || false == targetBase_.getUnitBase().isAlive) {
      return false;
    }

    if (false == checkCorrectDistance()) {
      return false;
    }

    if (false == checkCorrectTime()) {
      return false;
    }

    if (false == checkCorrectRange()) {
      return false;
    }

    return true;
  }

  private bool checkCorrectTime()
  {
    // 0 means no time limit. Otherwise homing lasts until correctStart_ + correctTime_; for
    // example, start 0.2 and time 0.5 keep homing until 0.7 s.
    if (0f == correctTime_
      || (0f != correctTime_ && (processTime_ < (correctStart_ + correctTime_)))) {
      return true;
    }
    return false;
  }

  private bool checkCorrectDistance()
  {
    // A limit of zero or less disables the distance check.
    if (correctDistMax_ <= 0f) {
      return true;
    }

    if (correctDistMax_ <= moveDistance_) {
      return false;
    }

    return true;
  }

  private bool checkCorrectRange()
  {
    // Before the start distance or start time, the range never stops homing.
    if (0f == correctEndRange_) {
      return true;
    }
    
    if (moveDistance_ < correctEndRangeStartDist_) {
      return true;
    }

    if (processTime_ < correctEndRangeStartTime_) {
      return true;
    }
    
    // The stop radius grows to the target's step cancel range while it is stepping, and to its
    // skill cancel range, so dodges can shake off homing.
    float range = correctEndRange_;
    UnitMoveCtrl moveCtrl = getTargetMoveCtrl();
    if (null != moveCtrl) {
      if (moveCtrl.isStep) {
        range = Mathf.Max(range, moveCtrl.getCorrectCancelRange());
      }
      range = Mathf.Max(range, moveCtrl.getCorrectCancelRangeForSkill());
    }

    // 到達判定.
    float distance = (getTargetPosition() - transform.position).sqrMagnitude;
    // Compared squared: with range 2, homing continues only while the squared distance is above 4.
    float invalidRangeSq = (range * range);
    if (invalidRangeSq < distance) {
      return true;
    }

    return false;
  }

  /// <summary>
  /// Requires targetBase_; every caller either checks it first or runs only with a target set.
  /// </summary>
  private Vector3 getTargetPosition(){
    return targetBase_.transform.position + errorOffsetForDefense_;
  }

  private UnitMoveCtrl getTargetMoveCtrl()
  {
    if (null != targetBase_) {
      UnitBase targetUnit = targetBase_.getUnitBase();
      if (null != targetUnit) {
        return targetUnit.MoveCtrl;
      }
    }
    return null;
  }

  public void requestToFinish()
  {
    toFinish();
  }

  /// <summary>
  /// Idempotent: only the first call disables colliders, zeroes speed, frees the setoff collider
  /// and raises finishTrigger_; later calls do nothing until the next play().
  /// </summary>
  private void toFinish()
  {
    if (false == isFinish_) {
      if (null != collider_) {
        collider_.enabled = false;
      }
      speed_ = 0f;
      isMove_ = false;
      isFinish_ = true;
      finishTrigger_ = true;
      bulletCollider_?.setEnable(false);

      if (null != setoffCollider_) {
        setoffCollider_.freeRequest();
        setoffCollider_ = null;
      }
      scaleEaseSrc_ = transform.localScale;
    }
  }

  /// <summary>
  /// First block runs once per finish: release the BulletCollider, fire the event bullet or event
  /// shot, grant skill buffs, play the end effect, stop sounds and start the fade. The second block
  /// runs every frame afterwards and decides when to release the bullet.
  /// </summary>
  private void updateFinish()
  {
    if (finishTrigger_)
    {
      bulletCollider_?.free();
      bulletCollider_ = null;

      // The event condition (finish, hit or no hit) is checked first; canEventBullet then blocks
      // events for bullets forced to vanish.
      if (checkEventBullet() && canEventBullet()) {
        if (isEventShot(eventType_)) {
          execEventShot();
        }
        else {
          execEventBullet();
        }
      }

      if (canSkillEvent()) {
        foreach (var skillId in skillEventIds_) {
          // The first bullet with a given hashBulletId_ draws a personal number and stores it;
          // later bullets with the same id reuse it, so their buffs share one number.
          byte personal = 0;
          UnitSkillCtrl skillCtrl = ownerUnit_.SkillCtrl;
          Dictionary<uint, byte> syncBPDic = skillCtrl.SyncBulletPersonalDic;
          if (false == syncBPDic.TryGetValue(hashBulletId_, out personal)) {
            skillCtrl.settingSyncPersonalNumber(ref personal);
            syncBPDic.Add(hashBulletId_, personal);
          }
          skillCtrl.addUnitBuff(skillId, personal);
        }
      }
      playEndLifeTimeEffectIfNeeded();

      stopShootSe();

      if (null != particle_) {
        particle_.Stop();
      }
      // With animator alpha fading, release can happen on the next check; otherwise release waits
      // for the mesh and trail fade-out.
      if (isEffectAnimFade_) {
        destroySec_ = 0f;
      } else {
        fadeOutMesh();
        destroySec_ = curFadeOutTime_;
      }
      // Restarts the clock so destroySec_ is measured from the finish.
      processTime_ = 0f;
      finishTrigger_ = false;
    }

    if (isFinish_)
    {
      if ((null != trail_) && trail_.enabled)
      {
        trail_.autodestruct = false;
        if (null != rigidBody_) {
          rigidBody_.constraints = RigidbodyConstraints.FreezePositionX
          | RigidbodyConstraints.FreezePositionY
          | RigidbodyConstraints.FreezePositionZ
          | RigidbodyConstraints.FreezeRotationX
          | RigidbodyConstraints.FreezeRotationY
          | RigidbodyConstraints.FreezeRotationZ;
        }
      }
      else if ((null != piTrail_) && piTrail_.enabled)
      {
        if (0 < piTrail_.NumSegments()) {
          //NOP
        } else if (destroySec_ <= processTime_) {
          isDestroy_ = true;
        }
      }
      else if (null != particle_)
      {
        particle_.Stop();
        if (0 == particle_.particleCount && destroySec_ <= processTime_) {
          isDestroy_ = true;
        }
      }

      // Whichever branch ran above, the bullet is marked for release once destroySec_ has elapsed,
      // even if trail segments or particles remain.
      if (destroySec_ <= processTime_) {
        isDestroy_ = true;
      }
    }
  }

  /// <summary>
  /// Drops the reference without freeing it, so toFinish will not free it again.
  /// </summary>
  public void removeSetoffCollider()
  {
    setoffCollider_ = null;
  }
  
  /// <summary>
  /// Plays only for bullets that finish without hitting and have an end effect id. With
  /// attachEndLifeTimeEffect_ and an attach node, the position is passed relative to that node.
  /// </summary>
  private void playEndLifeTimeEffectIfNeeded()
  {
    if (isHit_) {
      return;
    }

    var effectId = bulletParams_.endLifeTimeEffectId;
    if (string.IsNullOrEmpty(effectId)) {
      return;
    }

    Vector3 pos = transform.position;
    Quaternion rot = transform.rotation;

    Transform attachTarget = null;
    if (attachEndLifeTimeEffect_ && attachNode_ != null) {
      attachTarget = attachNode_;
      pos -= attachTarget.position;
      rot = Quaternion.FromToRotation(attachTarget.rotation.eulerAngles, rot.eulerAngles);
    }

    EffectManager.Instance.playOneShot(
      effectId,
      attachTarget,
      pos, rot,
      bulletParams_.endLifeTimeEffectScale);
  }

  /// <summary>
  /// Sound handles registered through AddShootSE for this bullet's lifetime.
  /// </summary>
  private List<int> shootSEIds = new List<int>();
  /// <summary>
  /// Only handles that the ADX player reports as looping are stopped; the list is cleared in every
  /// case, so one-shot sounds play out.
  /// </summary>
  public void stopShootSe()
  {
    CorePlayerAdx corePlayerAdx = Configs.SoundCorePlayer as CorePlayerAdx;

    for (int i = 0; i < shootSEIds.Count; i ++)
    {
      int handle = shootSEIds[i];

      if (null != corePlayerAdx && corePlayerAdx.IsLoopSE(handle))
      {
        Player.stopSE(handle);
      }
    }
    shootSEIds.Clear();
  }

  /// <summary>
  /// HitNonDelete and None return false here, so they never fire at finish.
  /// </summary>
  private bool checkEventBullet()
  {
    switch (eventType_) {
    case EventType.Finish:      // 消滅時に弾発動.
    case EventType.FinishShot:  // 消滅時に弾発動(ShotEvent用).
      return true;

    case EventType.Hit:         // ヒット時に弾発動.
    case EventType.HitShot:     // ヒット時に弾発動(ShotEvent用).
      return isHit_;

    case EventType.NoHitFinish:    // ヒットしなかった場合に弾発動.
    case EventType.NoHitFinishShot:// ヒットしなかった場合に弾発動(ShotEvent用).
      return (false == isHit_);
    }

    return false;
  }

  /// <summary>
  /// Skill buffs follow their own enum: Finish always fires, Hit only after a hit, NoHitFinish only
  /// without one.
  /// </summary>
  private bool canSkillEvent()
  {
    if (skillEventType_ != SkillEventType.None) {
      switch (skillEventType_) {
      case SkillEventType.Finish:
        // 消滅時に弾発動.
        return true;

      case SkillEventType.Hit:
        // ヒット時に弾発動.
        return isHit_;

      case SkillEventType.NoHitFinish:
        // ヒットしなかった場合に弾発動.
        return (false == isHit_);
      }
    }
    return false;
  }

  /// <summary>
  /// The event shot needs a living owner and a ShotCtrl; otherwise nothing fires.
  /// </summary>
  private void execEventShot()
  {
    if (null != ownerUnit_ && ownerUnit_.isAlive && shotCtrl_ != null) {
      shotCtrl_.execEvShotEvent(ownerUnit_, eventBullet_, this);
    }
  }

  /// <summary>
  /// Direction for a child event bullet; setDirection normalises the result, so unnormalised
  /// vectors are fine.
  /// </summary>
  private Vector3 getEventDir(BulletBase bullet) {
    var tp = eventDirType_;
    switch (tp) {

    case BulletParams.EventDirType.Extend:
      //発射してきた方向.
      return transform.forward;

    // Target90 asks MathUtil.getSideForwardCornerXZ for a corner point beside the target and aims
    // at it.
    case BulletParams.EventDirType.Target90: {
      //ターゲット方向からの90度直交出し.
      var ownerRot = transform.rotation;
      if (null == targetBase_) {
        return ownerRot * Vector3.one;
      }
      Vector3 ownerPos = transform.position;
      var wpos = MathUtil.getSideForwardCornerXZ(
        ownerPos, ownerRot, getTargetPosition());

      var toWpos = (wpos - ownerPos).normalized;
      return toWpos;
    }

    // Auto aims from the parent at the target, except for children in group 4 or when there is no
    // target, which keep the parent's forward.
    case BulletParams.EventDirType.Auto:
    default:
      if (null == targetBase_) {
        return transform.forward;
      }

      if (bullet.GroupId == 4) { //interceptgroup.
        return transform.forward;
      }

      return (getTargetPosition() - transform.position);
    }
  }

  private void execEventBullet()
  {
    BulletManager manager = BulletManager.Instance;

    var attr = ShotCauseAttribute;

    // Missing prefab or allocation failure silently skips the child.
    if (false == manager.isExistBulletPrefab(eventBullet_, attr)) {
      return;
    }

    GameObject newObject = manager.allocGameObject(eventBullet_, attr);

    if (null == newObject) {
      return;
    }

    var newBullet = newObject.GetComponent<BulletBase>();

    // 無駄な処理ではあるが、そうしないとしない連鎖弾が出ない.
    newBullet.play();
    // The child is played before anything else is set, because play() resets owner, target and
    // buffs. The setters below then configure it, with setPosition after setTargetBase so the
    // defense offset uses the target.
    newBullet.setOwnerUnit(ownerUnit_);
    newBullet.setOwnerLevel(ownerUnit_);
    newBullet.setUndeletable(undeletable_);
    newBullet.setTargetBase(targetBase_);
    newBullet.skillPointRatio = this.skillPointRatio;
    newBullet.BadstatusWreakListAdd = badstatusWreakListAdd_;
    newBullet.BadstatusWreakListDamageRatioAdd = badstatusWreakListDamageRatioAdd_;
    newBullet.ShotCause = this.ShotCause;

    // 子弾に伝える.
    newBullet.ShotCauseAttribute = this.ShotCauseAttribute;
    // Children inherit the parent's buffs only when the parent applied them; commandId is ignored
    // for children.
    newBullet.setupSkillBuff(
      0, true, BuffBulletParams);

    newBullet.setDirection(getEventDir(newBullet));
    newBullet.setAngleZOpt(newBullet.angleZOpt_);

    newBullet.addHitEffectIdList(addHitEffectIdList_, addHitEffectScaleList_);

    // A hit-and-delete parent spawns its child at the hit point; otherwise at its current
    // transform.
    Vector3 pos;
    if (isHit_ && hitDelete_) {
      pos = hitPosition_;
    } else {
      pos = transform.position;
    }
    newBullet.setPosition(pos);

    // Copies the parent's resolved attack values, then overrides them with the child's own
    // attribute and damage ratio.
    newBullet.setupChildAttackParams(bulletAttackParams, Attribute2ndAttack);

    var newBulletType = newBullet.getTrajectType();
    switch (newBulletType) {
    case Type.GhostTarget:
    case Type.GhostTargetV2: {
      Vector3 target;
      if (null != targetBase_) {
        target = getTargetPosition();
      } else {
        // Without a target, a ghost-target child heads to a point its own maximum range ahead
        // along the parent's forward.
        target = pos + (transform.forward * newBullet.getRangeMax());
      }
      // 子弾に伝える.
      newBullet.setupGhostTarget(target);
    }break;

    default:break;
    }

    if (null != ownerUnit_ && null != ownerUnit_.MainCtrl) {
      newBullet.addDamageCallback = new OnAddDamageCallback(ownerUnit_.MainCtrl.onAddDamage);
    }
    // Applies the child's start scale and clears its trail once it is fully configured.
    newBullet.setupFinish();

    if (eventBulletSe_ != 0)
    {
      Player.playSE(eventBulletSe_);
    }
  }

  private void updateScale()
  {
    if (isFinish_) {
      //NOP.
    } else {
      // Example: scaleEaseTime_ 0.5 and processTime_ 0.25 give ratio 0.5; with a linear ease,
      // start (1,1,1) and end (2,2,2) that is (1.5,1.5,1.5) before multiplying by effectScale_.
      // The Y component also scales the collider and the setoff radius.
      if (0 < scaleEaseTime_)
      {
        float ratio = Mathf.Clamp01(processTime_/scaleEaseTime_);
        float easeRatio = MathUtil.easeRatio(scaleEaseType_, ratio);
        Vector3 scale = Vector3.LerpUnclamped(scaleEaseStart_, scaleEaseEnd_, easeRatio);
        transform.localScale = Vector3.Scale(scale, effectScale_);
        bulletCollider_?.setRadius(colliderRadius2_);
        bulletCollider_?.setScale(scale.y);
        lastEffectScale_ = transform.localScale;
        if (null != setoffCollider_) {
          setoffCollider_.setRadius(scale.y * setoffRadius_);
        }
      }
      updateScaleHitSetoffCollider();
    }
  }

  private class HitSetoffCollider
  {
    public SetoffCollider setoff;
    public Vector3 point;
    public HitSetoffCollider(SetoffCollider setoffCollider, Vector3 hitPoint)
    {
      setoff = setoffCollider;
      point = hitPoint;
    }
  }

  /// <summary>
  /// For Fixed bullets with a capsule collider, sphere-casts along the capsule's length for
  /// intercepting SetoffColliders on the opposing layer and shortens the Z scale to the nearest
  /// hit, restoring lastEffectScale_ when none is found. It returns false in every case.
  /// </summary>
  private bool updateScaleHitSetoffCollider()
  {
    if (null != collider_ && type_ == Type.Fixed) {
      var capsuleCollider = capsuleCollider_
        = capsuleCollider_ ?? GetComponent<CapsuleCollider>();

      if (null != capsuleCollider) {
        // スケール更新、カプセルコライダーに反映　設置と誘爆タイミングが違うためここに必要.
        // カプセルに対して距離誘爆が発生した時の座標.
        bool bf_intercept = false;
        Vector3 pos = transform.position;
        Vector3 normal = transform.forward;
        float dist = capsuleCollider.radius * lastEffectScale_.y;
        float height = capsuleCollider.height * lastEffectScale_.z;
        // Player bullets look for the Enemy layer and every other attribute looks for the Player
        // layer, including trigger colliders.
        int evObjLayerId = collisionAttribute_.attribute ==
          CollisionAttribute.Attribute.PlayerBullet ?
          LayerMask.NameToLayer("Enemy") :
          LayerMask.NameToLayer("Player");
        QueryTriggerInteraction QT = QueryTriggerInteraction.Collide;
        RaycastHit[] hits = Physics.SphereCastAll(pos, dist, normal, height, 1 << evObjLayerId, QT);

        if (0 < hits.Length) {
          List<HitSetoffCollider> colliders = new List<HitSetoffCollider>();
          foreach (var hit in hits) {
            SetoffCollider setoffCollider
              = hit.collider.GetComponent<SetoffCollider>();
            if (null != setoffCollider && setoffCollider.IsIntercept) {
              colliders.Add(new HitSetoffCollider(setoffCollider, hit.point));
            }
          }
          if (0 < colliders.Count) {
            // Starts the nearest search at (height + dist)², so hits at least that far from the
            // bullet's position are ignored.
            float minDist = ((height + dist) * (height + dist));
            Vector3 minPoint = Vector3.zero;
            foreach (var col in colliders) {
              float distance;
              Vector3 subThis = col.point - transform.position;
              distance = subThis.sqrMagnitude;
              if (distance < minDist) {
                minDist = distance;
                minPoint = col.point;
                bf_intercept = true;
              }
            }
            if (bf_intercept) {
              //従来のカプセル判定用のレンジを小さくして、距離レイキャスト検知用に見せかける.
              var realDist = Mathf.Sqrt(minDist);
              // Example: dist 1, height 9, nearest hit 4 away and Z scale 1 give dRate 4·1/10 =
              // 0.4, so the capsule reaches only to the hit.
              var dRate = (realDist * lastEffectScale_.z / (height + dist));
              transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y, dRate);
              //距離誘爆エフェクト再生.
              var setoffTimeNow = Common.AppTime.Instance.AreaPlayTime;
              if (setoffUpdatedDelay_ + setoffUpdatedTime_ < setoffTimeNow) {
                EffectManager.Instance.playOneShot("eff1_1022_01", null, minPoint, Quaternion.identity, Vector3.one * 2f);
                setoffUpdatedTime_ = setoffTimeNow;
              }
            }
          } else {
            // Only non-intercepting setoffs were hit, so the full length is restored.
            transform.localScale = lastEffectScale_;
          }
        } else {
          transform.localScale = lastEffectScale_;
        }
      }
    }

    return false;
  }

  /// <summary>
  /// Plays the setoff effect at the hit point only for bullets that delete on hit.
  /// </summary>
  public void hitSetoffCollider(Vector3 hitPosition)
  {
    if (isHitDelete()) {
      EffectManager.Instance.playOneShot("eff1_1022_01", null, hitPosition, Quaternion.identity, Vector3.one * 2f);
    }
  }

  void LateUpdate()
  {
    if (isDestroy_) {

      // The destroy request stays pending while the linked event shot is active, so the bullet is
      // not cleared mid-shot.
      if (0 != evShotId && shotCtrl_.isActiveEvShot(evShotId_)) {
        return;
      }

      isDestroy_ = false;

      if (null != effectBody_) {
        effectBody_.stop();
      }

      clearHitLog();
    }
  }

  public void deleteBullet()
  {
    isDestroy_ = true;
  }

  //remake fiexdは壁等を貫通して当たる.
  //remake配置型はヒットしない.
  private void onHit()
  {
    // Only the first hit of a non-Fixed bullet counts. Delete-on-hit bullets finish, and bullets
    // that keep existing stop their Rigidbody at the hit point.
    if (false == isHit_ && false == (type_ == Type.Fixed)) {
      isHit_ = true;
      if (hitDelete_) {
        toFinish();
      }
      if (false == isHitDelete() && null != rigidBody_) {
        rigidBody_.velocity = Vector3.zero;
        rigidBody_.MovePosition(hitPosition_);
      }
    }
  }

  /// <summary>
  /// Uses the closest point on the other collider's bounds to the previous position as the hit
  /// point.
  /// </summary>
  public void OnTriggerEnter(Collider collider)
  {
    var hitPos = calcHitPosition(getPrevPosition(), collider);
    onHitCollider(collider, hitPos);
  }

  static Vector3 calcHitPosition(Vector3 ownPosition, Collider otherCollider)
  {
    var clpBounds = otherCollider.ClosestPointOnBounds(ownPosition);
    return clpBounds;
  }

  /// <summary>
  /// A hit is either handed to CollisionManager, which calls back for damage, or queued as a
  /// trigger hit that update() applies on the next frame.
  /// </summary>
  private void onHitCollider(Collider collider, Vector3 hitPosition)
  {
    bool isNeedOnHitTrigger;
    addHitInfoToCollisionManagerIfNeeded(collider, hitPosition, out isNeedOnHitTrigger);

    if (isNeedOnHitTrigger) {
      onHitTrigger_ = true;
      onHitTriggerPos_ = hitPosition;
    }
  }

  /// <summary>
  /// Without a BulletCollider the method returns with the trigger flag still set, so physics-driven
  /// bullets rely on onHit. With one, hits on bullets, objects without a CollisionAttribute or back
  /// hits are dropped.
  /// </summary>
  private void addHitInfoToCollisionManagerIfNeeded(Collider collider, Vector3 hitPosition, out bool isNeedOnHitTrigger)
  {
    isNeedOnHitTrigger = true;
    if (null == bulletCollider_) {
      return;
    }
    var target = collider.attachedRigidbody.gameObject;
    if (null == target) {
      return;
    }
    var col_attr = target.GetComponent<CollisionAttribute>();
    if (null == col_attr) {
      return;
    }
    if (col_attr.isBullet()) {
      return ;
    }
    var hrObj = target.getComponentForInterface_almetix<CollisionManager.HitResponseObject>();

    //オブジェクト破壊時もnull来るように.
    UnitBase targetUnit = hrObj as UnitBase;
    // The unit rejects the hit when approached from behind, measured from getHitDirectionBase.
    if (null != targetUnit && targetUnit.checkCollidedAngle(getHitDirectionBase()) == false) {
      // 背後からの当たり判定は発生させない.
      return;
    }

    var addInfo = new CollisionManager.AdditionalInfo(
      hrObj, hitPosition);
    CollisionManager.Instance.addHitCheckTargetIfNeeded(this, hrObj, addInfo);

    // A BulletRadar hit is registered with CollisionManager but does not count as an actual hit
    // for this bullet.
    if (hrObj is BulletRadar) {
      isNeedOnHitTrigger = false;
    }
  }

  /// <summary>
  /// Called per hit confirmed by CollisionManager; only HitNonDelete spawns a child here, once per
  /// confirmed hit.
  /// </summary>
  public void onHitCallbackFromCollisionManager()
  {
    switch (eventType_) {
    case EventType.HitNonDelete:
      // 貫通しない場合はここじゃできない（原因はquadtreeで貫通先に当たり判定するため. また、接触攻撃の場合の後ろ判定も）.
      execEventBullet();
      break;
    default:
      break;
    }
  }

  /// <summary>
  /// Called when the collider is reclaimed elsewhere, so this bullet stops using it without freeing
  /// it again.
  /// </summary>
  public void onFreeCollider()
  {
    bulletCollider_ = null;
  }

  /// <summary>
  /// Unlike the collision callbacks, this does not update hitPosition_.
  /// </summary>
  private void OnTriggerStay(Collider collider)
  {
    onHit();
  }
  /// <summary>
  /// Records the first contact point before onHit so a child spawned at the hit uses it.
  /// </summary>
  private void OnCollisionEnter(Collision collision)
  {
    if (0 < collision.contacts.Length)
    {
      hitPosition_ = collision.contacts[0].point;
    }
    onHit();
  }
  private void OnCollisionStay(Collision collision)
  {
    if (0 < collision.contacts.Length) {
      hitPosition_ = collision.contacts[0].point;
    }
    onHit();
  }

  public void setOwnerUnit(UnitBase owner)
  {
    ownerUnit_ = owner;
  }
  public void setOwnerLevel(int level)
  {
    ownerLevel_ = level;
  }
  /// <summary>
  /// A null owner leaves the previous level, which reset() sets to 1.
  /// </summary>
  public void setOwnerLevel(UnitBase owner)
  {
    if (null != owner) {
      ownerLevel_ = owner.getLevel();
    }
  }

  public void setUndeletable(bool undeletable)
  {
    undeletable_ = undeletable;
  }

  public void setShotCtrl(ShotCtrl shotCtrl)
  {
    shotCtrl_ = shotCtrl;
  }

  public UnitBase getOwnerUnit()
  {
    return ownerUnit_;
  }

  public Type getTrajectType()
  {
    return type_;
  }

  public bool isContactAttack()
  {
    return isContactAttack_;
  }

  public float getSpeed()
  {
    return speed_;
  }

  public void setAttachNode(Transform node, Vector3 offset)
  {
    setAttachNode(node, offset, Quaternion.identity, false, false);
  }
  /// <summary>
  /// Stores where and how update() should follow a node; lookTarget replaces the node rotation with
  /// a look at the target.
  /// </summary>
  public void setAttachNode(Transform node, Vector3 offset, Quaternion rotate, bool lookTarget = false, bool attachEndLifeTimeEffect = false)
  {
    attachNode_ = node;
    attachOffset_ = offset;
    attachRotate_ = rotate;
    attachLookTarget_ = lookTarget;
    attachEndLifeTimeEffect_ = attachEndLifeTimeEffect;
  }
  public bool isHitDelete()
  {
    return hitDelete_;
  }
  public float getDamageRatio()
  {
    return damageRatio_;
  }

  public void setDamageRatio(float ratio)
  {
    damageRatio_ = ratio;
  }
  public byte Attribute1st
  {
    get { return attribute1st_; }
    set { attribute1st_ = value; }
  }
  public byte Attribute2nd
  {
    get { return attribute2nd_; }
    set { attribute2nd_ = value; }

  }
  public int ShotCauseAttribute
  {
    get { return shotCauseAttribute_; }
    set { shotCauseAttribute_ = value; }
  }
  public string BadStatusWreak
  {
    get { return badStatusWreak_; }
    set { badStatusWreak_ = value; }
  }
  public string getMuzzleEffectId()
  {
    return muzzleEffectId_;
  }
  public Vector3 getMuzzleEffectScale()
  {
    return muzzleEffectScale_;
  }
  public List<uint> getMuzzleSeIds()
  {
    return muzzleSeIds_;
  }
  public string getHitEffectId()
  {
    return hitEffectId_;
  }
  public Vector3 getHitEffectScale()
  {
    return hitEffectScale_;
  }
  public List<uint> getHitSeIds()
  {
    return hitSeIds_;
  }
  public List<float> getHitStop()
  {
    return hitStop_;
  }
  public void addHitEffectIdList(string[] hitEffectId, Vector3[] scale) {
    addHitEffectIdList_ = hitEffectId;
    addHitEffectScaleList_ = scale;
  }
  public string[] getHitEffectList() {
    return addHitEffectIdList_;
  }

  public Vector3[] getHitEffectScaleList() {
    return addHitEffectScaleList_;
  }
  public ShakeParams getShakeParams()
  {
    return shakeParams_;
  }
  /// <summary>
  /// The setter stores its own copy and turns a null or empty dictionary into null; the getter
  /// returns the stored reference. The damage-ratio property below follows the same rules.
  /// </summary>
  public Dictionary<string, float> BadstatusWreakListAdd
  {
    get {
      return badstatusWreakListAdd_;
    }
    set {
      badstatusWreakListAdd_ = null;
      if (null != value && 0 != value.Count) {
        badstatusWreakListAdd_ = new Dictionary<string, float>(value);
      }
    }
  }
  public Dictionary<string, float> BadstatusWreakListDamageRatioAdd
  {
    get {
      return badstatusWreakListDamageRatioAdd_;
    }
    set {
      badstatusWreakListDamageRatioAdd_ = null;
      if (null != value && 0 != value.Count) {
        badstatusWreakListDamageRatioAdd_ = new Dictionary<string, float>(value); ;
      }
    }
  }

  /// <summary>
  /// Only Simple bullets are lead-aimed. The intercept uses speed_ and the target's movement
  /// (zeroed when deviation is false) around the target position plus shake, and any other type
  /// keeps forward.
  /// </summary>
  public Vector3 CalcDeviationForwardShake(
    Vector3 forward, Vector3 nodePosition,
    TargetBase targetBase, Vector3 shake,
    float limitAngle = 15f, bool deviation = true)
  {
    if (Type.Simple == type_) {
      Vector3 target = Vector3.zero;
      bool result = MathUtil.CalcDeviationPosition(
        out target,
        nodePosition,
        speed_,
        ShotDefine.calcTargetPosition(nodePosition, targetBase) + shake,
        targetBase.getUnitBase().getMoveVector().normalized,
        (false == deviation) ? 0 : targetBase.getUnitBase().getMoveSpeedPerFrame());
      if (result) {
        // limitAngle 360 or more disables the cap. Otherwise an aim more than limitAngle off
        // forward is lerped by limitAngle/angle: 30° off with limit 15 lerps halfway, which only
        // approximates 15°.
        if (360f <= limitAngle) {
          return (target - nodePosition);
        }
        Vector3 temporaryVector, targetVector, resultVector;
        targetVector = (target - nodePosition);
        temporaryVector = targetVector.normalized;
        float val = Vector3.Angle(forward, temporaryVector);
        if (limitAngle < val) {
          float limitValue = limitAngle / val;
          resultVector = Vector3.Lerp(forward, temporaryVector, limitValue);
          return resultVector;
        }
        return (target - nodePosition);
      }
    }
    return forward;
  }

  /// <summary>
  /// Skips types that BulletTypeHelper excludes. Uses speedMax_ for accelerating bullets so the
  /// lead matches their eventual speed, and aims straight at the target when deviation is false.
  /// </summary>
  public Vector3 CalcDeviationForward(
    Vector3 forward, Vector3 nodePosition,
    TargetBase targetBase, float limitAngle = 15f, 
    bool deviation = true, bool isPlayer = true)
  {
    if (false == BulletTypeHelper.isEnableAdjustForwardToTarget(type_)) {
      return forward;
    }
    float localSpeed = (accel_ <= 0.0f) ? speed_ : speedMax_;
    Vector3 target = ShotDefine.calcTargetPosition(nodePosition, targetBase);
    bool result = true;
    if (deviation) {
      result = MathUtil.CalcDeviationPosition(
        out target,
        nodePosition,
        localSpeed,
        target,
        targetBase.getUnitBase().getMoveVector().normalized,
        targetBase.getUnitBase().getMoveSpeedPerFrame());
    }
    if (result) {
      if (360f <= limitAngle) {
        return (target - nodePosition);
      }
      Vector3 temporaryVector, targetVector, resultVector;
      targetVector = (target - nodePosition);
      temporaryVector = targetVector.normalized;
      float val = Vector3.Angle(forward, temporaryVector);
      if (limitAngle < val) {
        float limitValue = limitAngle / val;
        resultVector = Vector3.Lerp(forward, temporaryVector, limitValue);
        return resultVector;
      }
      return (target - nodePosition);
    }
    return forward;
  }

  private void updateMeshFade()
  {
    if (isEffectAnimFade_) {
      return;
    }

    if (null != meshes_) {
      if (fadeIn_) {
        if (fadeScale_ < 1f) {
          fadeTime_ -= Common.AppTime.DeltaTime;
          if (fadeTime_ < 0f) {
            fadeTime_ = 0f;
          }
          // Fade-in example: fadeInTime_ 0.025 with 0.0125 s elapsed leaves fadeTime_ 0.0125, so
          // fadeScale_ 0.5. Fade-out uses fadeTime_ / curFadeOutTime_ in the same way.
          fadeScale_ = 1f - (fadeTime_ / fadeInTime_);
          fadeMesh(fadeScale_);
        }
      } else {
        if (0f < fadeScale_ && 0f < curFadeOutTime_) {
          fadeTime_ -= Common.AppTime.DeltaTime;
          if (fadeTime_ < 0f) {
            fadeTime_ = 0f;
          }
          fadeScale_ = fadeTime_ / curFadeOutTime_;
          fadeMesh(fadeScale_);
        }
      }
    }
  }

  /// <summary>
  /// Writes ratio * 0.5 to the "_Cutoff" property of every cached mesh renderer, so a fully visible
  /// ratio of 1 yields 0.5.
  /// </summary>
  private void fadeMesh(float ratio)
  {
    if (null == meshes_)
    {
      return;
    }
    //キャラクターオイル適応.
    cutOffBlockBinder_.Float = ratio * 0.5f;
    cutOffBlockBinder_.bind(meshes_);
  }

  /// <summary>
  /// Starts the fade-in from ratio 0 at once, so the mesh does not show for a frame at its previous
  /// cutoff.
  /// </summary>
  private void fadeInMesh()
  {

    fadeIn_ = true;
    fadeScale_ = 0f;
    fadeTime_ = fadeInTime_;

    fadeMesh(0f);
  }

  /// <summary>
  /// Begins at full scale; updateMeshFade then counts down over curFadeOutTime_.
  /// </summary>
  private void fadeOutMesh()
  {
    fadeIn_ = false;
    fadeScale_ = 1f;
    fadeTime_ = curFadeOutTime_;
  }

  //ヒットログチェック.
  public bool checkHitLog(CollisionManager.HitResponseObject hrObj, float time, out HitLog hitLog)
  {
    // Single-damage link types key the log by hit group, so a whole linked group shares one log;
    // other types key by object hash. Only accepted hits increase hitCount_ and join link groups.
    var linkType = hrObj.getLinkType();
    int hashCode;
    if (EnemyLinkTypeHelepr.isSingleDamage(linkType)) {
      hashCode = hrObj.getHitGroupId();
    } else {
      hashCode = hrObj.GetHashCode();
    }

    bool isOk = checkHitLog(hashCode, time, out hitLog);
    if (false == isOk) {
      return false;
    }

    attachToGroupHitIfNeeded(hitLog, hrObj.getHitGroupId(), linkType, time);

    hitCount_++;
    return true;
  }
  //ヒットログチェック.
  public bool checkHitLog(int hashCode, float time, out HitLog hitLog)
  {
    // The first hit on a key is always accepted. Non-Fixed delete-on-hit bullets accept any
    // repeat, and otherwise hitCountMax_ and hitDelay_ apply. Example: delay 0.25 and last hit at
    // 1.0 reject 1.2 and accept 1.3 with count 2.
    bool isOk = hitLog_.TryGetValue(hashCode, out hitLog);
    if (false == isOk) {
      hitLog = new HitLog();
      hitLog.time = time;
      hitLog.count = 1;
      hitLog.linkDamageRatio = 1.0f;
      hitLog_.Add(hashCode, hitLog);
      return true;
    }

    if (type_ != Type.Fixed && hitDelete_) {
      return true;
    }

    if (0 < hitCountMax_ && hitCountMax_ <= hitLog.count) {
      return false;
    }

    float laseTime = hitLog.time;
    if (time < (laseTime + hitDelay_)) {
      return false;
    }

    hitLog.time = time;
    hitLog.count++;

    return true;
  }

  /// <summary>
  /// Builds a decreasing ratio list starting at 1. Example: ratio1 0.8, ratio2 0.5 and min 0.2 give
  /// [1, 0.8, 0.4, 0.2]. If ratio1 is already at or below the minimum, the list is [1, ratio1].
  /// </summary>
  public static float[] createLinkDamageList(float ratio1, float ratio2, float ratioMin)
  {
    var result = new List<float>();
    result.Add(1.0f);
    float cur = ratio1;
    result.Add(cur);
    while (ratioMin < cur) {
      cur = Mathf.Max(cur * ratio2, ratioMin);
      result.Add(cur);
    }
    if (ratioMin < result[result.Count-1]) {
      result.Add(ratioMin);
    }

    return result.ToArray();
  }

  /// <summary>
  /// Runs only for link types with link damage and only on the first hit of a key. Each new member
  /// gets the next index in its group, and its ratio is taken from the battle link damage list.
  /// </summary>
  public void attachToGroupHitIfNeeded(HitLog hitLog, int hitGroupId, EnemyLinkType linkType, float time)
  {
    if (false == EnemyLinkTypeHelepr.hasLinkDamageRatio(linkType)) {
      return;
    }

    // 1個目以外は見ない.
    bool needAttachToGroup = (hitLog.count == 1);
    if (false == needAttachToGroup) {
      return;
    }
    GroupHitLog groupHitLog = null;
    if (false == groupHitLog_.TryGetValue(hitGroupId, out groupHitLog)) {
      groupHitLog = new GroupHitLog();
      groupHitLog.childCount = 0;
      groupHitLog_.Add(hitGroupId, groupHitLog);
    }
    //優先度を伝える.
    hitLog.ingroupIndex = groupHitLog.childCount;
    //優先度から係数を割り出して伝える.
    hitLog.linkDamageRatio = getLinkDamageRatio(hitLog.ingroupIndex);
    //優先度増やす.
    groupHitLog.childCount++;
  }


  /// <summary>
  /// Indices past the end reuse the last entry, so the list's final value is the floor for every
  /// later member.
  /// </summary>
  public static float getLinkDamageRatio(int ingroupIndex)
  {
    float[] list = Battle.Instance.Defines.LinkDamageList;
    var index = Mathf.Clamp(ingroupIndex, 0, list.Length-1);
    return list[index];
  }



  /// <summary>
  /// Returns the ratio only on the first call after play(); every later call returns 0.
  /// </summary>
  public float getSkillPointRatio(UnitBase target)
  {
    if (isFirstDamage_) {
      isFirstDamage_ = false;
      return this.skillPointRatio;
    }
    return 0f;
  }

  /// <summary>
  /// Both logs are cleared together, because group indices only make sense alongside the per-key
  /// logs.
  /// </summary>
  public void clearHitLog()
  {
    hitLog_.Clear();
    groupHitLog_.Clear();
  }

  // 距離減衰量を算出.
  public float calcDecayBulletDamageRatio()
  {
    // Example: start 0.5, max 0.4, rangeMax_ 10 and 8 travelled give ratio 0.8, t = 0.3/0.5 = 0.6,
    // so damage × (1 − 0.24) = 0.76. Before the start ratio, damage is unchanged.
    if ((1f <= decayStartRatio_) || (decayMaxRatio_ <= 0f)) {
      return 1.0f;
    }

    float distanceRatio = moveDistance_ / rangeMax_;  // 最大値を超えない.
    if (decayStartRatio_ <= distanceRatio) {
      float distanceRatioT = (distanceRatio - decayStartRatio_) / (1f - decayStartRatio_);
      return (1f - Mathf.Lerp(0f, decayMaxRatio_, distanceRatioT));
    } else {
      return 1f;
    }

  }
  //状態異常率を減衰させる.
  public float calcDecayBadstatusRatio()
  {
    // Example: start 0.2, end 0.6, max 0.5 and distance ratio 0.4 give progress 0.5, so status ×
    // 0.75. At or past the end ratio the full 1 − max applies, and a max of 0 disables decay.
    if (1f <= decayBSTStartRatio_) {
      return 1.0f;
    }

    if (0f == decayBSTMaxRatio_) {
      return 1.0f;
    }

    float distanceRatio = Mathf.Clamp01( moveDistance_ / rangeMax_ );  // 最大値を超えない.

    // 開始前.
    if (distanceRatio < decayBSTStartRatio_) {
      return 1.0f;
    }

    // 終了後.
    if (decayBSTEndRatio_ <= distanceRatio ) {
      return (1.0f - decayBSTMaxRatio_);
    }

    // 開始後終了前.
    distanceRatio -= decayBSTStartRatio_;
    float offsetRatios = decayBSTEndRatio_ - decayBSTStartRatio_;

    float endMaxRatio = Mathf.Clamp01( (distanceRatio / offsetRatios) );
    return Mathf.Max(0f, (1.0f + (-decayBSTMaxRatio_ * endMaxRatio)) );
  }

  public UnitBattleParam.BulletAttackParams getBulletAttackParams()
  {
    return bulletAttackParams;
  }

  /// <summary>
  /// With weapon data the weapon values are combined into the attack params; without it the unit's
  /// attack is used with unitParamScale.
  /// </summary>
  public void setupAttackParams(
    bool isShot,
    UnitBattleParam.UnitAttackParams unitParam,
    UnitBattleParam.WeaponAttackParams weaponParam,
    SkillBuffParams buffParam,
    float unitParamScale)
  {
    // 武器情報がある場合は加算する.
    if (weaponParam != null) {
      bulletAttackParams.setupBulletAttackParams(isShot, unitParam, weaponParam, attribute1st_, damageRatio_, buffParam);
    }
    // 武器情報が無い場合は攻撃力の割合を増加させる
    else {
      setupAttackParams(isShot, unitParam, buffParam, unitParamScale);
    }
  }
  public void setupAttackParams(
    bool isShot,
    UnitBattleParam.UnitAttackParams unitParam,
    SkillBuffParams buffParam,
    float unitParamScale)
  {
    bulletAttackParams.setupBulletAttackParams(isShot, unitParam, attribute1st_, damageRatio_, buffParam, unitParamScale);
  }

  public void setupShotAttackParams(
    UnitBattleParam.UnitAttackParams unitParam,
    UnitBattleParam.WeaponAttackParams weaponParam = null,
    SkillBuffParams buffParam = null,
    float unitParamScale = 1.0f)
  {
    setupAttackParams(true, unitParam, weaponParam, buffParam, unitParamScale);
  }

  public void setupCombatAttackParams(
    UnitBattleParam.UnitAttackParams unitParam,
    UnitBattleParam.WeaponAttackParams weaponParam = null,
    SkillBuffParams buffParam = null,
    float unitParamScale = 1.0f)
  {
    setupAttackParams(false, unitParam, weaponParam, buffParam, unitParamScale);
  }

  /// <summary>
  /// Enemy bullets count as shots unless they are contact attacks, and the enemy's attribute attack
  /// is kept for child bullets.
  /// </summary>
  public void setupEnemyAttackParams(
    UnitBattleParam.EnemyAttackParams enemyParam,
    SkillBuffParams buffParam = null)
  {
    Attribute2ndAttack = enemyParam.attrAtk;

    bulletAttackParams.setupBulletAttackParams(
        (!isContactAttack()), enemyParam, attribute1st_, attribute2nd_, damageRatio_, buffParam);
  }

  /// <summary>
  /// Children copy the parent's params, then take their own attribute and damage ratio.
  /// </summary>
  public void setupChildAttackParams(
    UnitBattleParam.BulletAttackParams parentParam,
    float enemyAttribute2ndAttack = 0.0f)
  {
    bulletAttackParams.copyParam(parentParam);
    bulletAttackParams.attr1st = attribute1st_;
    bulletAttackParams.ratio = damageRatio_;

    // A child with a valid secondary attribute the parent lacks gets a new attr2nd holding only
    // that attribute at the enemy attribute attack; a 0 attack or a matching parent attribute
    // keeps the copied map.
    if (byte.MaxValue != attribute2nd_
      && 0 < enemyAttribute2ndAttack
      && false == parentParam.attr2nd.ContainsKey(attribute2nd_)) {
      bulletAttackParams.attr2nd = new Dictionary<byte, float>();
      bulletAttackParams.attr2nd[attribute2nd_] = enemyAttribute2ndAttack;
    }
  }

  /// <summary>
  /// Returns None for a bullet without a CollisionAttribute.
  /// </summary>
  public CollisionAttribute.Attribute getBulletCollisionAttribute()
  {
    if (null != collisionAttribute_) {
      return collisionAttribute_.attribute;
    }
    return CollisionAttribute.Attribute.None;
  }

  public ShotDefine.SetoffDeleteType getSetoffDeleteType()
  {
    return setoffDeleteType_;
  }

  public BulletParams getBulletParams()
  {
    return bulletParams_;
  }
}
