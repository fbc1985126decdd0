/*
 * Drives a unit's movement each frame. It covers normal movement that eases toward a requested
 * force, a dash that drains stamina, timed step moves whose parameters depend on direction, event
 * moves defined by tables, and extra pushes from attraction and reverse knock-back. Each frame,
 * updateMoveCore updates dash, move, step and event-move state in that order. updatePosition then
 * adds the own-move vector, the lock-target height adjustment, attraction and knock-back, clamps
 * the result to the field limit and writes transform.position. LateUpdate turns the frame's raw
 * request flags into the public isMove and isMoveRequest values and sets one-frame "Flash" edge
 * flags by comparing with the previous frame. The *Base_ fields start at zero and are filled only
 * by setupDivisionSetting, so weight buffs are computed from those values.
 */
using System.Collections.Generic;
using System.Linq;
using UniRx;
using Common;
using BattleUI;

/// <summary>
/// Start looks up UnitBase with GetComponent on the same GameObject and stores it in parentUnit_.
/// Almost every update path dereferences that reference.
/// </summary>
public sealed class UnitMoveCtrl : MonoBehaviourEx
{
    // フィールド制限効果のオフセット
    public const float FIELD_LIMIT_EFFECT_OFFSET = 1.4f;

    // 親ユニット
    private UnitBase parentUnit_ = null;
    // 移動情報
    [UnityEngine.SerializeField]
    private bool isMove_ = false;
    public bool isAccel {
        get { return isAccel_; }
    }
    public bool isMove {
        get { return isMove_; }
    }
    /// <summary>
    /// Holds isMove_ as it was at the previous LateUpdate. It is compared with the new value to
    /// raise isFlashMove_ or isFlashNotMove_ for exactly one frame.
    /// </summary>
    private bool prevMove_ = false;
    public bool isFlashMove {
        get { return isFlashMove_; }
    }
    private bool isFlashMove_ = false;
    public bool isFlashNotMove {
        get { return isFlashNotMove_; }
    }
    /// <summary>
    /// Starts true, so before the first LateUpdate the unit reports "just stopped moving". After
    /// that, every LateUpdate clears this flag and recomputes it.
    /// </summary>
    private bool isFlashNotMove_ = true;
    /// <summary>
    /// isMoveRequest_ below is the raw flag that requestMove, requestMoveReceive and finishMove
    /// change during the frame. It stays set across frames until one of those clears it, or until
    /// LateUpdate clears it while dashing.
    /// </summary>
    [UnityEngine.SerializeField]
    // 移動リクエスト
    private bool isMoveRequest_ = false;
    /// <summary>
    /// Snapshot of isMoveRequest_ taken in LateUpdate. Readers get a stable value for the whole
    /// next frame, while the raw field may change mid-frame.
    /// </summary>
    public bool isMoveRequest {
        get;
        protected set;
    }

    /// <summary>
    /// Reset to false at the start of every LateUpdate, so it is true only on the frame where the
    /// latched request goes from false to true.
    /// </summary>
    private bool isFlashTreading_ = false;
    public bool isFlashTreading {  // 直前のフレームでisMoveRequest_==falseかつ現在フレームでisMoveRequest_==true
        get { return isFlashTreading_; }
    }

    private bool isFlashNotTreading_ = false;
    public bool isFlashNotTreading { // 直前のフレームでisMoveRequest_==true かつ現在フレームでisMoveRequest_==false
        get { return isFlashNotTreading_; }
    }

    // 加速中
    private bool isAccel_ = false;
    // 高速移動
    [UnityEngine.SerializeField]
    private bool isDash_ = false;
    // 高速移動
    public bool isDash {
        get { return isDash_; }
    }
    private bool prevDash_ = false;
    public bool isFlashDash {
        get { return isFlashDash_; }
    }
    private bool isFlashDash_ = false;
    /// <summary>
    /// Returns isFlashNotDash_, which updateDash raises for one frame when isDash_ goes from true
    /// to false.
    /// </summary>
    public bool isFlashStop {
        get { return isFlashNotDash_; }
    }
    private bool isFlashNotDash_ = false;
    // ステップ移動
    [UnityEngine.SerializeField]
    private bool isStep_ = false;
    // ステップ移動
    public bool isStep {
        get { return isStep_; }
    }

    private bool prevStep_ = false;
    public bool isFlashStep {
        get { return isFlashStep_; }
    }
    private bool isFlashStep_ = false;
    public bool isFlashNotStep {
        get { return isFlashNotStep_; }
    }
    private bool isFlashNotStep_ = false;
    // 虹ステップ
    private bool isRainbowStep_ = false;
    // 虹ステップ
    public bool isRainbowStep {
        get { return isRainbowStep_; }
    }
    // ジャストタイミングのステップ
    private bool isJustStep_ = false;
    // クイック・ターン
    private bool isQuickTurn_ = false;
    // 戦闘範囲内からのステップ移動
    private bool isCombatRangeStep_ = false;

    // ユーザー設定の有効/無効.
    public bool EnableDash { get; set; } = true;
    /// <summary>
    /// When false, updatePosition skips checkMoveLimit entirely. The unit can then leave the field,
    /// and isOverFieldLimit and isOverReasonAttack keep their last values.
    /// </summary>
    public bool CheckMoveLimit { get; set; } = true;

    // ステップからの高速移動遷移中
    private bool stepToDash_ = false;

    // 高速移動開始からの経過時間
    private float dashAccelTime_ = 0f;
    // 移動速度の倍率
    [UnityEngine.SerializeField]
    private float moveAccelRatio_ = 0.125f;
    /// <summary>
    /// Unbuffed copy set by setupDivisionSetting. updateBuffParams always recomputes
    /// moveAccelRatio_ from this copy, so repeated buff refreshes do not compound.
    /// </summary>
    private float moveAccelRatioBase_;
    // 移動停止速度の倍率
    [UnityEngine.SerializeField]
    private float moveDecelRatio_ = 0.025f;
    private float moveDecelRatioBase_;
    // 移動速度係数
    [UnityEngine.SerializeField]
    private float moveForceMax_ = 1.0f;
    // 高速移動時の倍率
    [UnityEngine.SerializeField]
    private float dashForceMax_ = 1.5f;
    private float dashForceMaxBase_;
    // 高速移動開始時の倍率
    [UnityEngine.SerializeField]
    private float dashStartForceMax_ = 3.0f;
    /// <summary>
    /// Like the other *Base_ fields, this stays 0 until setupDivisionSetting runs. A weight-buff
    /// refresh before that would compute dashStartForceMax_ from zero.
    /// </summary>
    private float dashStartForceMaxBase_ = 0f;
    // 高速移動開始の加速経過時間
    private float dashStartSec_ = 0.1f;
    private float dashStartSecBase_ = 0f;
    // 高速移動を開始するためのスタミナ最低量
    [UnityEngine.SerializeField]
    private float dashStartStaminaRatio_ = 0.5f;
    // 高速移動を維持するためのスタミナ減少にかかる秒数
    private float useDashStaminaSec_ = 5.0f;
    private float useDashStaminaSecBase_ = 0f;

    // 加速中であると判定する倍率の閾値
    [UnityEngine.SerializeField]
    private float accelForceThreshold_ = 0.01f;
    // 減速中であると判定する倍率の閾値
    [UnityEngine.SerializeField]
    private float decelForceThreshold_ = 0.01f;

    // 高速移動継続時間
    [UnityEngine.SerializeField]
    private float dashDurationTime_ = 0f;
    // 高速移動中の無入力時間（秒）
    private float noInputDashSec_ = 0f;
    /// <summary>
    /// Seconds of dash with no attack and no move input before updateDash ends the dash. Start
    /// overwrites it from battle defines.
    /// </summary>
    private float dashAbortSec_ = 1.0f;
    /// <summary>
    /// updateDashDurationTime feeds this checker the running dash time every frame. OnDestroy calls
    /// its onDestroy and then drops the reference.
    /// </summary>
    private UnitCtrl.Skill.JustCounts dashDurationTimeChecker_ = new UnitCtrl.Skill.JustCounts();
    public float DashDurationTime
    {
        get
        {
            return dashDurationTime_;
        }
    }
    public UnitCtrl.Skill.JustCounts DashDurationTimeChecker
    {
        get
        {
            return dashDurationTimeChecker_;
        }
    }

    // ステップ開始フレーム
    private bool stepTrigger_ = false;
    // ステップ経過時間
    private float stepTime_ = 0f;
    // 要求された移動速度
    private float requestMoveForce_ = 0f;
    // 現在の移動速度
    private float moveForce_ = 0f;
    // スキル用のキャンセル補正範囲
    private float correctCancelRangeForSkill_ = 0f;

    /// <summary>
    /// ステップ移動方向
    /// </summary>
    public enum StepDirection
    {
        /// <summary>
        /// These values are used as list indices into every StepParams list. Each list therefore
        /// needs four entries, in the order Left, Right, Forward, Backward.
        /// </summary>
        Left = 0,
        Right = 1,
        Forward = 2,
        Backward = 3,
    }
    // ステップ移動方向
    private StepDirection stepDirection_ = StepDirection.Forward;

    /// <summary>
    /// ステップ移動情報
    /// </summary>
    public sealed class StepParams
    {
        // ステップ移動に必要なスタミナ量
        private float needStamina_;
        // ステップ移動で消費するスタミナ量
        private float useStamina_;

        // 時間
        private List<float> time_ = new List<float>();
        /// <summary>
        /// Each per-direction list holds one value per StepDirection. Public getters return the
        /// live list, and setStepDirectionBuffParams writes into it in place.
        /// </summary>
        public List<float> Time
        {
            get { return time_; }
        }
        // ピークに達する時間
        private List<float> peakTiming_ = new List<float>();
        public List<float> PeakTiming
        {
            get { return peakTiming_; }
        }
        // 無敵時間
        private List<float> invTime_ = new List<float>();
        public List<float> InvTime
        {
            get { return invTime_; }
        }
        // 移動距離
        private List<float> moveScale_ = new List<float>();
        public List<float> MoveScale
        {
            get { return moveScale_; }
        }
        // ステップキャンセル可能なタイミング
        private List<float> enableCancelTiming_ = new List<float>();
        public List<float> EnableCancelTiming
        {
            get { return enableCancelTiming_; }
        }
        // ステップキャンセルでロックターゲットに移動する時の線形補間割合
        private List<float> correctCancelRange_ = new List<float>();
        public List<float> CorrectCancelRange
        {
            get { return correctCancelRange_; }
        }
        // 方向
        private StepDirection stepDirection_ = StepDirection.Forward;

        public float getNeedStamina()
        {
            return needStamina_;
        }

        public float getUseStamina()
        {
            return useStamina_;
        }

        /// <summary>
        /// Reads the entry for the direction last given to setStepDirection. requestStepMove sets
        /// the direction before it asks for the invincible time or the stamina cost.
        /// </summary>
        public float getInvincibleTime()
        {
            return invTime_[(int)stepDirection_];
        }

        public float getCorrectCancelRange()
        {
            return correctCancelRange_[(int)stepDirection_];
        }

        public void setStepDirection( StepDirection stepDirection )
        {
            stepDirection_ = stepDirection;
        }

        /// <summary>
        /// True once the elapsed step time has reached the duration for the current direction. A
        /// duration of 0, as in the fallback lists, makes the step end at its first check.
        /// </summary>
        public bool isFinish( float time )
        {
            return this.StepTime <= time;
        }

        public float StepTime {
            get {
                return time_[(int)this.stepDirection_];
            }
        }

        /// <summary>
        /// Compares elapsed time against the cancel timing for the current direction. Example: with
        /// a timing of 0.2, a cancel becomes allowed from 0.2 seconds onward.
        /// </summary>
        public bool isEnableCancel( float time )
        {
            return enableCancelTiming_[(int)stepDirection_] <= time;
        }


        /// <summary>
        /// Loads all step values for one table id. If the singleton table is null, nothing changes:
        /// the lists keep their current contents, and stamina costs stay at their previous values
        /// (0 on a fresh instance).
        /// </summary>
        public void setup( string id )
        {
            StepparamsTableAccessor stepPramsTable = Singleton<StepparamsTableAccessor>.Instance;
            if (stepPramsTable != null)
            {
                if (stepPramsTable.containsKey(id))
                {
                    // Resolves the id to a hash once, then reads each column by that hash. ToList
                    // makes new lists, so later buff writes change this object's copies and not
                    // the table's arrays.
                    uint hash = stepPramsTable.getHashFromKey(id);
                    needStamina_ = stepPramsTable.getNeedStamina(hash);
                    useStamina_ = stepPramsTable.getUseStamina(hash);
                    time_ = stepPramsTable.getTime(hash).ToList();
                    peakTiming_ = stepPramsTable.getPeakTiming(hash).ToList();
                    invTime_ = stepPramsTable.getInvTime(hash).ToList();
                    moveScale_ = stepPramsTable.getMoveScale(hash).ToList();
                    enableCancelTiming_ = stepPramsTable.getEnableCancelTiming(hash).ToList();
                    correctCancelRange_ = stepPramsTable.getCorrectCancelRange(hash).ToList();
                }
                else
                {
                    // An unknown id still yields four entries per list. Direction indexing and the
                    // buff writer can then work without a table row, but every step has zero
                    // length and zero movement.
                    moveScale_ = new List<float>() { 0, 0, 0, 0 };
                    time_ = new List<float>() { 0,0,0,0 };
                    peakTiming_ = new List<float>() { 0, 0, 0, 0 };
                    invTime_ = new List<float>() { 0, 0, 0, 0 };
                    enableCancelTiming_ = new List<float>() { 0, 0, 0, 0 };
                    correctCancelRange_ = new List<float>() { 0, 0, 0, 0 };
                }
            }
        }

        /// <summary>
        /// Builds a curve that eases from 0 at time 0 back to 0 at the step duration T, plus a key
        /// of value 1 at T times the peak fraction, and scales the result by moveScale. Example: T
        /// 0.4, peak 0.5, moveScale 8 gives 8 at 0.2 seconds, falling toward 0 at 0.4 seconds.
        /// </summary>
        public float calcStepSize( float stepTime )
        {
            UnityEngine.AnimationCurve curve = UnityEngine.AnimationCurve.EaseInOut( 0, 0, this.time_[(int)stepDirection_], 0 );
            curve.AddKey( new UnityEngine.Keyframe( this.time_[(int)stepDirection_] * this.peakTiming_[(int)stepDirection_], 1 ) );

            // calcMoveVector multiplies this value by DeltaTime, so moveScale acts as a per-second
            // speed at the peak and not as a total distance.
            return curve.Evaluate( stepTime ) * this.moveScale_[(int)stepDirection_];
        }

        /// <summary>
        /// Recomputes buffed values from baseStepParam rather than from this object's own values,
        /// so applying the same buff twice gives the same result. A null argument leaves the
        /// current values untouched.
        /// </summary>
        public void updateBuffParams( UnitCtrl.Skill.SkillBuffStepParams buffParam, StepParams baseStepParam )
        {
            if(buffParam == null) { return; }
            if(baseStepParam ==null) { return; }

            // Only the two stamina values are floored at 0. The direction lists written below are
            // not clamped.
            this.needStamina_ = UnityEngine.Mathf.Max(0,UnitCtrl.Skill.SkillDetail.calcTotalPercentAdding(baseStepParam.getNeedStamina(), buffParam.stepNeedStaminaRatioPct,0 ) );
            this.useStamina_ = UnityEngine.Mathf.Max(0,UnitCtrl.Skill.SkillDetail.calcTotalPercentAdding(baseStepParam.getUseStamina(), buffParam.stepUseStaminaRatioPct,0 ) );
            // Left and Right share the LR percentage, and Forward and Backward share the FB
            // percentage. Each pair is written by setStepDirectionBuffParams.
            this.setStepDirectionBuffParams( this.moveScale_, baseStepParam.MoveScale, buffParam.stepMoveScaleLRPct, buffParam.stepMoveScaleFBPct);
            this.setStepDirectionBuffParams( this.time_, baseStepParam.Time, buffParam.stepTimeLRPct, buffParam.stepTimeFBPct);
            this.setStepDirectionBuffParams( this.peakTiming_, baseStepParam.PeakTiming, buffParam.stepPeakTimingLRPct, buffParam.stepPeakTimingFBPct);
            this.setStepDirectionBuffParams( this.invTime_, baseStepParam.InvTime, buffParam.stepInvTimeLRPct, buffParam.stepInvTimeFBPct);
            this.setStepDirectionBuffParams( this.enableCancelTiming_, baseStepParam.EnableCancelTiming, buffParam.stepCancelTimingLRPct, buffParam.stepCancelTimingFBPct);
            this.setStepDirectionBuffParams( this.correctCancelRange_, baseStepParam.CorrectCancelRange, buffParam.stepCancelScaleLRPct, buffParam.stepCancelScaleFBPct);
        }

        /// <summary>
        /// Writes indices 0 to 3 directly, so both lists need at least four entries. setup
        /// guarantees this for ids it finds and for the zero fallback.
        /// </summary>
        protected void setStepDirectionBuffParams( List<float> directionList, List<float> baseDirectionList, float buffPrcLR, float buffPrcFB )
        {
            
            directionList[0] = UnitCtrl.Skill.SkillDetail.calcTotalPercentAdding(baseDirectionList[0], buffPrcLR,0); // Left
            directionList[1] = UnitCtrl.Skill.SkillDetail.calcTotalPercentAdding(baseDirectionList[1], buffPrcLR,0); // Right
            directionList[2] = UnitCtrl.Skill.SkillDetail.calcTotalPercentAdding(baseDirectionList[2], buffPrcFB,0); // Forward
            directionList[3] = UnitCtrl.Skill.SkillDetail.calcTotalPercentAdding(baseDirectionList[3], buffPrcFB,0); // Backward
        }
    }

    // ステップ移動の情報
    private StepParams stepParams_ = new StepParams();
    /// <summary>
    /// Loaded with the same id as stepParams_ but never buffed. It is the reference that
    /// stepParams_.updateBuffParams recomputes from.
    /// </summary>
    private StepParams stepBaseParams_ = new StepParams();

    // クイック・ターンの補間比率
    [UnityEngine.SerializeField]
    private float quickTurnLerpRatio_ = 0.1f;

    // クイック・ターン方向.
    private UnityEngine.Vector3 quickTurnDirection_ = UnityEngine.Vector3.zero;

    // 移動方向
    private UnityEngine.Vector3 moveDirection_ = UnityEngine.Vector3.zero;

    // 装備設定をセットアップ
    public void setupDivisionSetting( BattleDivisionSetting setting, int shortWeaponType, byte legEquipType, int legArmaListIndex )
    {
        // Each assignment sets both the live value and its base. Any weight buff applied earlier
        // is replaced by the raw value until updateBuffParams runs again after IsBuffParamDirty is
        // set.
        this.moveAccelRatio_ = this.moveAccelRatioBase_ = setting.accelRatio;
        this.moveDecelRatio_ = this.moveDecelRatioBase_ = setting.decelRatio;
        this.useDashStaminaSec_ = this.useDashStaminaSecBase_ = setting.dashStaminaSec;
        this.dashForceMax_ = this.dashForceMaxBase_ = setting.dashForceMax;
        this.dashStartForceMax_ = this.dashStartForceMaxBase_ = setting.dashStartForceMax;
        this.dashStartSec_ = this.dashStartSecBase_ = setting.dashStartSec;
        // Selects the column of dashSoundList_ in setDashMode. That table has two columns, so only
        // 0 and 1 index it.
        this.legArmaListIndex_ = legArmaListIndex;

        // Example: shortWeaponType 3 and legEquipType 1 give "step_03_01", because the D2 format
        // pads each number to two digits.
        string stepId = "step_" + shortWeaponType.ToString("D2") + "_" + legEquipType.ToString("D2");
        this.stepParams_.setup( stepId );
        this.stepBaseParams_.setup( stepId );
    }
    /// <summary>
    /// Row 0 is played once when a dash starts. Row 1 is played with its handle kept in
    /// seHandleBoost_, so setDashMode(false) can stop it. legArmaListIndex_ picks the column.
    /// </summary>
    private static readonly string[,] dashSoundList_ = new string[,]
    {
        { "se_boost_start_01" , "se_wc_fly_step", },
        { "se_boost_lp_01" , "se_wc_fly_idle", },
    };

    // ヒット座標
    public UnityEngine.Vector3 hitPosition = UnityEngine.Vector3.zero;

    // ノックバックするベクトル
    public UnityEngine.Vector3 hitPushVector = UnityEngine.Vector3.zero;

    // ノックバックする速度（暫定値）
    public float hitPushBackForce = 0.25f;

    // ノックバックするか
    public bool hitPushBack = false;

    // フィールド制限効果のインターバル（秒）
    [UnityEngine.SerializeField]
    private float fieldEffectInterval_ = 0.5f;
    // フィールド制限効果を再生するスピードの閾
    [UnityEngine.SerializeField]
    private float fieldEffectForceThreshold_ = 0.5f;
    // フィールド制限効果を再生している時間
    private float fieldEffectTime_ = 0f;
    // 攻撃中にフィールド制限効果を再生するとき、こちらを使います。
    private float fieldEffectIntervalAttack_ = 0.4f;

    // 虹ステップ
    private UnityEngine.Gradient windRainbowColorGradient_ = null;

    // レッグ装備の種類
    private int legArmaListIndex_ = 0;

    // ブーストのSE再生へのハンドル
    private int seHandleBoost_ = 0;

    /// <summary>
    /// A SerialDisposable disposes its previous inner disposable when a new one is assigned, so at
    /// most one step trail subscription stays alive.
    /// </summary>
    private SerialDisposable stepWindTrailDisposable_ = new SerialDisposable();
    /// <summary>
    /// Passed to the wind trail as a CancellationToken. It is reset before each trail starts and
    /// disposed to stop the trail.
    /// </summary>
    private WindTrail.StopDisposable stepWindTrailStopDisposable_ = new WindTrail.StopDisposable(false);
    private SerialDisposable dashWindTrailDisposable_ = new SerialDisposable();
    private WindTrail.StopDisposable dashWindTrailStopDisposable_ = new WindTrail.StopDisposable(false);

    // イベント移動による移動座標計算の超過
    public bool isOverReasonEvMove = false;
    // 攻撃中の移動による移動座標計算の超過
    public bool isOverReasonAttack = false;
    // フィールド範囲制限を超過している
    public bool isOverFieldLimit = false;

    /// <summary>
    /// Filled in Start from the evMoveSearchTarget define, cast to int and compared with 1. For
    /// example, 1.0 or 1.9 both give true.
    /// </summary>
    private bool evMoveSearchTarget_ = false;

    /// <summary>
    /// Set by requestMoveReceive when a received position should be eased toward, and cleared when
    /// the received force exceeds syncPositionForceRatio_.
    /// </summary>
    private bool receivePositionUpdate_ = false;

    /// <summary>
    /// Together with the next three fields, these accumulate attraction requests during a frame
    /// through setAttractionParams. calcAttraction reads them and clears them each frame.
    /// </summary>
    private float attractionPower_ = 0;
    private float attractionDistance_ = 0;
    private UnityEngine.Vector3 attractionVector_ = UnityEngine.Vector3.zero;
    private UnityEngine.Vector3 attractionDirection_ = UnityEngine.Vector3.zero;

    /// <summary>
    /// Together with the next three fields, these hold one reverse knock-back at a time.
    /// calcReveseKnockBackForce moves the unit toward reveseNockBackPosition_ and decays the force
    /// every frame.
    /// </summary>
    private float reveseNockBackForce_ = 0;
    private float reveseNockBackDistance_ = 0;
    private UnityEngine.Vector3 reveseNockBackPosition_ = UnityEngine.Vector3.zero;
    private UnityEngine.Vector3 reveseNockBackDirection_ = UnityEngine.Vector3.zero;

    // ノックバックベクトルの方向調整をする種別
    private UnitActionAxisType knockBackDirectionType_ = UnitActionAxisType.XYZ;

    /// <summary>
    /// Used by checkMoveLimit: once the unclamped position is within this distance of the clamped
    /// one, isOverReasonAttack is cleared even though the unit is still outside the field.
    /// </summary>
    public float resetReasonThres = 1.0f;
    /// <summary>
    /// Lerp factor checkMoveLimit uses to pull an out-of-field position back. 1.0 snaps fully onto
    /// the clamped point in one frame.
    /// </summary>
    public float adjustLerpScale = 1.0f;

    private float evMoveLimitRangeRadius_ = 20.0f;
    private float evMoveLimitRangeHeight_ = 7.5f;

    /// <summary>
    /// forceSyncPositionDistSqr_ is a squared distance: 100 means that a received position more
    /// than 10 units away is applied at once instead of eased toward.
    /// </summary>
    [UnityEngine.SerializeField]
    private float forceSyncPositionDistSqr_ = 100.0f;
    /// <summary>
    /// syncPositionForceRatio_ is a force threshold. Below it, received positions are stored for
    /// easing, and local movement must also be below it for syncReceivePosition to apply them.
    /// </summary>
    [UnityEngine.SerializeField]
    private float syncPositionForceRatio_ = 0.1f;
    /// <summary>
    /// syncPositionRatio_ is the per-frame lerp fraction. At 0.01, about 45% of a fixed gap is
    /// closed after 60 frames, because 1 − 0.99^60 ≈ 0.45.
    /// </summary>
    [UnityEngine.SerializeField]
    private float syncPositionRatio_ = 0.01f;

    private UnityEngine.Vector3 receivePosition_ = UnityEngine.Vector3.zero;

    [UnityEngine.SerializeField]
    private bool isEnableMove_ = true;
    /// <summary>
    /// When false, requestMove and the force part of requestMoveReceive are ignored. Existing
    /// moveForce_ still decays or carries on through updateMove.
    /// </summary>
    public bool EnableMove
    {
        get
        {
            return isEnableMove_;
        }
        set
        {
            isEnableMove_ = value;
        }
    }

    /// <summary>
    /// Marks that buffed values must be recomputed. updateBuffParams clears it and does the work on
    /// the next frame that is not a step.
    /// </summary>
    public bool IsBuffParamDirty
    {
        get; set;
    }
    /// <summary>
    /// Runs at the end of updateMoveCore. It is deferred while a step is active, so the step
    /// parameters cannot change partway through a step.
    /// </summary>
    protected void updateBuffParams()
    {
           if( this.isStep ) { return; }
           // The dirty flag is cleared before recomputing, so a failure below does not retry every
           // frame.
           if( !this.IsBuffParamDirty ) { return; }

           this.IsBuffParamDirty = false;
           UnitCtrl.Skill.SkillBuffParams buffParams = this.parentUnit_.getBattleParam().buffParams;
           UnitCtrl.Skill.SkillBuffWeightDivisionParams weightParams = (buffParams == null)? null:buffParams.weightParams;
           UnitCtrl.Skill.SkillBuffStepParams stepParams = (buffParams == null)? null:buffParams.stepParams;
           // Always called; a null step buff makes StepParams.updateBuffParams return early and
           // leaves the previous step values in place.
           this.stepParams_.updateBuffParams( stepParams, this.stepBaseParams_ );

            // When the weight block is null, the acceleration, deceleration and dash values keep
            // whatever they last held.
            if( weightParams != null )
            {
                this.moveAccelRatio_ = UnityEngine.Mathf.Max(0,UnitCtrl.Skill.SkillDetail.calcTotalPercentAdding(this.moveAccelRatioBase_, weightParams.weightDivisionAccelRatioPct,0 ));
                this.moveDecelRatio_ = UnityEngine.Mathf.Max(0,UnitCtrl.Skill.SkillDetail.calcTotalPercentAdding(this.moveDecelRatioBase_, weightParams.weightDivisionDecelRatioPct,0 ));
                this.useDashStaminaSec_ = UnitCtrl.Skill.SkillDetail.calcTotalPercentAdding(this.useDashStaminaSecBase_, weightParams.weightDivisionDashStaminaSecPct,0 );
                // updateDash and updateDashAssist divide by this value to get the stamina drain
                // per second, so a zero or negative result is raised to 0.001.
                this.useDashStaminaSec_ = (0 >= this.useDashStaminaSec_)? 0.001f: this.useDashStaminaSec_;
                // Unlike the acceleration ratios above, the dash force and timing values are not
                // floored at zero.
                this.dashForceMax_ = UnitCtrl.Skill.SkillDetail.calcTotalPercentAdding(this.dashForceMaxBase_, weightParams.weightDivisionDashForceMaxPct,0 );
                this.dashStartForceMax_ = UnitCtrl.Skill.SkillDetail.calcTotalPercentAdding(this.dashStartForceMaxBase_, weightParams.weightDivisionDashStartForceMaxPct,0 );
                this.dashStartSec_ = UnitCtrl.Skill.SkillDetail.calcTotalPercentAdding(this.dashStartSecBase_, weightParams.weightDivisionDashStartSecPct,0 );
           }
    }

    public UnitEventMove EventMove
    {
        get
        {
            return eventMove_;
        }
    }
    private UnitEventMove eventMove_ = new UnitEventMove();
    /// <summary>
    /// Maps a table id to its loaded event-move parameters. getEventMoveParams fills it, and
    /// clearEventMoveCache empties it.
    /// </summary>
    private Dictionary<string, UnitEventMove.EventMoveParams> evMoveCache_ = new Dictionary<string, UnitEventMove.EventMoveParams>();

    /// <summary>
    /// Values from battle defines replace the serialized defaults. If Defines is null, the
    /// inspector values stay in effect.
    /// </summary>
    void Start()
    {
        parentUnit_ = GetComponent<UnitBase>();
        moveForceMax_ = 1.0f;

        BattleDefines def = Battle.Instance.Defines;
        if (def != null)
        {
            dashStartStaminaRatio_ = def.getValue("dashStartStaminaRatio");
            dashAbortSec_ = def.getValue("dashAbortSec");

            accelForceThreshold_ = def.getValue("accelForceThreshold");
            decelForceThreshold_ = def.getValue("decelForceThreshold");

            fieldEffectInterval_ = def.getValue("fieldLimitEffectInterval");
            fieldEffectIntervalAttack_ = def.getValue("fieldLimitEffectIntervalAttack");

            evMoveLimitRangeRadius_ = def.getValue("evMoveLimitRangeRadius");
            evMoveLimitRangeHeight_ = def.getValue("evMoveLimitRangeHeight");

            evMoveSearchTarget_ = 1 == (int)(def.getValue("evMoveSearchTarget"));
        }

        // The gradient is built once and reused for every rainbow step trail.
        windRainbowColorGradient_ = makeRainbowColorGradient();
    }
    
    /// <summary>
    /// Returns hueNum colours with hues evenly spaced from 0 up to, but not including, 1. Example:
    /// 7 gives hues 0, 1/7, …, 6/7. A hueNum of 0 gives an empty list.
    /// </summary>
    public static List<UnityEngine.Color> generateColors(int hueNum, float satulation, float brightness)
    {
        List<UnityEngine.Color> colors = new List<UnityEngine.Color>();
        for (int i = 0; i < hueNum; ++i)
        {
            float hue = 1.0f / hueNum * i;
            colors.Add(UnityEngine.Color.HSVToRGB(hue, satulation, brightness));
        }

        return colors;
    }

    /// <summary>
    /// Turns the seven HSV colours into gradient keys spread evenly over time 0 to 1. Example: with
    /// seven colours the key times are 0, 1/6, …, 1. Every alpha key is fully opaque.
    /// </summary>
    private UnityEngine.Gradient makeRainbowColorGradient()
    {
        // HSV Color Model.
        List<UnityEngine.Color> hsvColors = generateColors( 7, 1.0f, 1.0f );

        UnityEngine.GradientColorKey[] colKeys = new UnityEngine.GradientColorKey[hsvColors.Count];
        UnityEngine.GradientAlphaKey[] alpKeys = new UnityEngine.GradientAlphaKey[hsvColors.Count];

        // The divisor is Count − 1, so the last colour lands exactly at time 1. The seven keys
        // also stay within the eight-key limit of a Unity Gradient.
        int hsvColorValueMax = hsvColors.Count - 1;
        for (int colorIndex = 0; colorIndex < hsvColors.Count; ++colorIndex)
        {
            float colorTime = (1.0f / hsvColorValueMax) * colorIndex;

            colKeys[colorIndex].color = hsvColors[colorIndex];
            colKeys[colorIndex].time  = colorTime;

            alpKeys[colorIndex].alpha = 1.0f;
            alpKeys[colorIndex].time  = colorTime;
        }

        UnityEngine.Gradient gradation = new UnityEngine.Gradient();
        gradation.SetKeys( colKeys, alpKeys );

        return gradation;
    }

    /// <summary>
    /// 手動更新モードでなければ更新する。
    /// </summary>
    private void Update()
    {
        // When the manual-update debug switch is on, the frame update is skipped here, and
        // update() must be called from outside.
        if (UnitBase.debugUpdateComponentManual_g)
        {
            return;
        }
        this.update();
    }

    public void update()
    {
        // The enabled check lets an external driver call update() without moving a disabled
        // component.
        if (!this.enabled) return;
        this.updateMoveCore();
    }

    private void LateUpdate()
    {
        // Position sync runs here, after updateMoveCore has written this frame's position, so the
        // network correction is applied on top of it.
        syncReceivePosition();

        if ( this.isDash_ )
        {
            // While dashing, the raw request is cleared every frame. isMoveRequest_ is then true
            // in updateDash only if move input arrived during that frame, which is what the
            // idle-dash timer relies on.
            this.isMoveRequest_ = false;
        }

        // Both edge flags are cleared first, so at most one of them is true and only for this
        // frame.
        this.isFlashTreading_ = this.isFlashNotTreading_ = false;
        if( this.isMoveRequest != this.isMoveRequest_ )
        {
            if( this.isMoveRequest_ ){
                this.isFlashTreading_ = true;
            }else{
                this.isFlashNotTreading_ = true;
            }
        }
        this.isMoveRequest = this.isMoveRequest_;

        // isMove_ combines the latched request, dash, step and any running event move. The
        // non-short-circuit | evaluates isExecEventMove every frame.
        this.isMove_ = (this.isMoveRequest | this.isDash_ | this.isStep_ | this.eventMove_.isExecEventMove());

        this.isFlashMove_ = this.isFlashNotMove_ = false;
        if( this.prevMove_ != this.isMove_ )
        {
            if( this.isMove_ ){
                this.isFlashMove_ = true;
            }else{
                this.isFlashNotMove_ = true;
            }
        }
        this.prevMove_ = this.isMove_;
    }

    /// <summary>
    /// The bullet argument is not used; the damage notice is forwarded only to the event move.
    /// </summary>
    public void onDamage( BulletBase bullet )
    {
        this.eventMove_.onDamage( this.parentUnit_ );
    }

    /// <summary>
    /// Calls the checker's onDestroy before dropping the reference, then clears the unit and step
    /// parameter references.
    /// </summary>
    private void OnDestroy()
    {
        this.dashDurationTimeChecker_.onDestroy();
        this.dashDurationTimeChecker_ = null;
        this.parentUnit_ = null;
        this.stepParams_ = null;
        this.stepBaseParams_ = null;
    }

    public bool IsCombatRangeStep
    {
        get
        {
            return this.isCombatRangeStep_;
        }
        private set
        {
            this.isCombatRangeStep_ = value;
        }
    }

    public bool IsStepToDash
    {
        get
        {
            return this.stepToDash_;
        }
        set
        {
            this.stepToDash_ = value;
        }
    }

    public bool IsJustTimingStep
    {
        get
        {
            return this.isJustStep_;
        }
        private set
        {
            this.isJustStep_ = value;
        }
    }

    /// <summary>
    /// A rainbow step may be cancelled once more than 0.033333335 seconds have passed, ignoring the
    /// table cancel timing. Other steps use the direction's cancel timing.
    /// </summary>
    public bool isEnableCancelStep()
    {//最速キャンセルなので無効させない
        if (this.isRainbowStep)
        {
            return 0.033333335f < this.stepTime_;
        }
        return this.stepParams_.isEnableCancel(this.stepTime_);
    }

    public float getCorrectCancelRange()
    {
        return this.stepParams_.getCorrectCancelRange();
    }

    public StepDirection getStepDirection()
    {
        return this.stepDirection_;
    }

    private void OnDisable()
    {
        this.resetEffect();
    }

    /// <summary>
    /// Re-arms the stop token, then starts a trail that follows this transform. The
    /// SerialDisposable disposes any previous dash trail, and AddTo ties the subscription to this
    /// GameObject. If Battle or its discharger is missing, the null-conditional chain yields null
    /// and the old trail is still disposed.
    /// </summary>
    public void playWindTrail( UnityEngine.Color col, float sec )
    {
        if (this.dashWindTrailStopDisposable_ == null)
        {
            return;
        }
        this.dashWindTrailStopDisposable_.reset();

        this.dashWindTrailDisposable_.Disposable = Battle.Instance?.WindTrailDischarger?.play(this.transform, col, null, sec, new CancellationToken(this.dashWindTrailStopDisposable_)).Subscribe().AddTo(this.gameObject);
    }

    /// <summary>
    /// Disposing the stop token ends the trail through its CancellationToken. After that,
    /// IsDashWindTrailActive reports false.
    /// </summary>
    public void stopWindTrail()
    {
        this.dashWindTrailStopDisposable_?.Dispose();
    }

    /// <summary>
    /// Reports the stop token's state. playWindTrail re-arms it, while stopWindTrail, resetEffect
    /// and requestStepMove dispose it.
    /// </summary>
    public bool IsDashWindTrailActive
    {
        get
        {
            if (this.dashWindTrailStopDisposable_ == null)
            {
                return false;
            }
            return !this.dashWindTrailStopDisposable_.IsDisposed;
        }
    }

    /// <summary>
    /// フィールド制限効果の更新
    /// </summary>
    private void updateFieldLimitEffect()
    {
        // Counts the cooldown down by frame time. It may end slightly below zero, which
        // playFieldLimitEffect also treats as expired.
        if ( fieldEffectTime_ > 0f )
        {
            fieldEffectTime_ -= AppTime.DeltaTime;
        }
    }

    /// <summary>
    /// 移動速度パラメーター → 移動値に変換
    /// </summary>
    /// <param name="param">パラメーター</param>
    /// <returns>移動値</returns>
    private float moveSpeedToMoveValue( float param )
    {
        BattleDefines def = Battle.Instance.Defines;
        float paramMin = def.getValue( "moveSpeedParamMin" );
        float paramMax = def.getValue( "moveSpeedParamMax" );

        float valueMax = def.getValue( "moveSpeedValueMax" );
        float valueMin = def.getValue( "moveSpeedValueMin" );

        float paramClamped = UnityEngine.Mathf.Max( paramMin, UnityEngine.Mathf.Min( paramMax, param ) );
        float paramRatio = paramClamped / ( paramMax - paramMin );
        float value = ( paramRatio * ( valueMax - valueMin ) ) + valueMin;

        return value;
    }

    /// <summary>
    /// フィールド制限効果の表示
    /// </summary>
    /// <param name="position">表示座標</param>
    /// <param name="rotation">回転情報</param>
    /// <param name="pushBack">ノックバックフラグ</param>
    /// <param name="isAttackState">攻撃中フラグ</param>
    public void playFieldLimitEffect(UnityEngine.Vector3 position, UnityEngine.Quaternion rotation, bool pushBack = false, bool isAttackState = false) {
        // While the cooldown from a previous play is running, both the effect and the sound are
        // skipped.
        if ( fieldEffectTime_ > 0f )
        {
            return;
        }

        EffectManager.Instance.playOneShot( "eff1_0147_01", null, position, rotation, UnityEngine.Vector3.one );
        // Attacks use their own, usually shorter, cooldown. Example: 0.4 seconds instead of 0.5
        // seconds between effects when isAttackState is true.
        fieldEffectTime_ = isAttackState ? fieldEffectIntervalAttack_ : fieldEffectInterval_;


        //SE再生
        if(!pushBack )
        {
            this.parentUnit_.playSE( "se_map_corner_01" , true );
        }else
        {
            this.parentUnit_.playSE( "se_object_collision_01" , true );
        }
    }

    public UnityEngine.Vector3 getMoveDirection()
    {
        return this.moveDirection_;
    }

    public float getMoveForce()
    {
        return this.moveForce_;
    }

    public float getRequestMoveForce()
    {
        return requestMoveForce_;
    }

    /// <summary>
    /// Changes only the direction. Force and the request flag stay as they are, so this steers a
    /// move already under way.
    /// </summary>
    public void requestMoveDirection( UnityEngine.Vector3 direction )
    {
        this.moveDirection_ = direction;
    }

    /// <summary>
    /// Any running event move is reset first, so player input always overrides scripted movement.
    /// Example: forceRatio 0.5 with moveForceMax_ 1 requests 0.5, which updateMove eases toward. A
    /// ratio of 1 or more makes updateMove try to start a dash.
    /// </summary>
    public void requestMove(UnityEngine.Vector3 direction, float forceRatio = 1.0f)
    {
        if (this.isEnableMove_)
        {
            resetEventMove();
            requestMoveForce_ = moveForceMax_ * forceRatio;
            moveDirection_ = direction;
            // A ratio of zero or less still stores the force but does not set the request flag. If
            // an earlier request is still set, the unit eases toward that lower force instead of
            // stopping.
            if (0f < forceRatio)
            {
                isMoveRequest_ = true;
            }
        }
    }

    /// <summary>
    /// An array of at least 10 entries is inline event-move data with the move type in index 0. In
    /// that case, the decel event flag and its id sit at indices 10 and 11 for MoveDirection, and
    /// at 11 and 12 for TargetPosition, because TargetPosition has one more parameter. Shorter
    /// arrays name a computed table, which eventMove_ resolves.
    /// </summary>
    public int getMoveNextShotEventId(int commandId, IList<float> farray)
    {
        // type here is only the length threshold that separates inline data from a table id, not
        // an event-move type.
        int type = 10;

        // Tabelデータタイプ
        if (type <= farray.Count ) {
            // MDかTPの
            switch ((UnitEventMove.EventMoveType)(int)farray[0]) {

            // MDであるとき
            case UnitEventMove.EventMoveType.MoveDirection :
                if (12 <= farray.Count) {
                    // Example: a MoveDirection array with farray[10] = 1 and farray[11] = 42
                    // returns 42. A flag other than 1 falls through and returns 0.
                    if ((int)farray[10] == 1) {
                        return (int)farray[11];
                    }
                }
            break;

            // TPであるとき
            case UnitEventMove.EventMoveType.TargetPosition :
                if (13 <= farray.Count) {
                    if ((int)farray[11] == 1) {
                        return (int)farray[12];
                    }
                }
            break;
            }

            // Inline data with a different type, a missing decel event or a flag other than 1 all
            // give 0.
            return 0;
        }

        // Calc
        UnitEventMove.DecelEventType type2;
        int[] nextShotId;
        this.eventMove_.getRequestNextCommand(
            this.parentUnit_, commandId,
            UnitEventMove.convertEventMoveTableId(farray.ToArray()),
            out type2, out nextShotId
        );

        // The next shot id is used when the decel event type is ShotCommand (1 in the table branches above).
        if ( type2 == UnitEventMove.DecelEventType.ShotCommand )
        {
            // Only the first id is returned when the table reports a shot command.
            return nextShotId[0];
        }

        return 0;
    }

    /// <summary>
    /// Uses the same layout as getMoveNextShotEventId. For MoveDirection, indices 1–3 are the
    /// direction, 4 the force, 5–6 the ease types and 7–9 the ease-in, keep and ease-out times. For
    /// TargetPosition, indices 1–3 are the offset, 4 the range, 5 the force, 6–7 the ease types and
    /// 8–10 the remaining values in requestTP's parameter order.
    /// </summary>
    public void requestEventMove(int commandId, float[] farray)
    {
        if (10 <= farray.Length) {
            switch ((UnitEventMove.EventMoveType)(int)farray[0]) {

            // 方向移動
            case UnitEventMove.EventMoveType.MoveDirection :
                this.eventMove_.requestMD(
                    this.parentUnit_,
                    new UnityEngine.Vector3(farray[1], farray[2], farray[3]),
                    farray[4],
                    (MathUtil.EaseType)farray[5],
                    (MathUtil.EaseType)farray[6],
                    farray[7],
                    farray[8],
                    farray[9]
                );

                // The decel event is registered only when the array also carries the flag and id
                // pair. It is tagged with commandId so later lookups can match it.
                if (12 <= farray.Length) {
                    eventMove_.requestDecelEvent(
                        (int)farray[10],
                        (int)farray[11],
                        commandId
                    );
                }
            break;

            // ターゲット移動
            case UnitEventMove.EventMoveType.TargetPosition :
                this.eventMove_.requestTP(
                    this.parentUnit_,
                    new UnityEngine.Vector3(farray[1], farray[2], farray[3]),
                    farray[4],
                    farray[5],
                    (MathUtil.EaseType)farray[6],
                    (MathUtil.EaseType)farray[7],
                    farray[8],
                    farray[9],
                    farray[10]
                );

                if (13 <= farray.Length) {
                    eventMove_.requestDecelEvent(
                        (int)farray[11],
                        (int)farray[12],
                        commandId
                    );
                }
            break;
            }

            return;
        }

        // Calc
        eventMove_.requestEventMove( this.parentUnit_, commandId, UnitEventMove.convertEventMoveTableId(farray) );
    }

    /// <summary>
    /// extra holds the time at index 0, the force at index 1, and one or more integer indices after
    /// that. Example: [0.5, 1, 3, 4] gives time 0.5, force 1 and indices {3, 4}. Fewer than three
    /// entries is ignored.
    /// </summary>
    public void requestEventNoMove(int commandId, List<float> extra)
    {
        if (extra.Count < 3)     // プロパティがない前提
        {
            return;
        }
        float time = extra[0];
        float force = extra[1];
        List<int> indices = new List<int>();
        for (int i = 2; i < extra.Count; i++)
        {
            indices.Add((int)extra[i]);
        }
        eventMove_.requestEventNoMove(parentUnit_, commandId, time, force, indices);
    }

    /// <summary>
    /// Loads on a cache miss and stores only non-null results. A table id that fails to load is
    /// retried on every call.
    /// </summary>
    public UnitEventMove.EventMoveParams getEventMoveParams(string tableId)
    {
        UnitEventMove.EventMoveParams param = null;
        if (!this.evMoveCache_.TryGetValue(tableId, out param))
        {
            param = UnitEventMove.EventMoveParams.loadEventMoveParams(tableId);
            if (param != null)
            {
                this.evMoveCache_.Add(tableId, param);
            }
        }
        return param;
    }

    /// <summary>
    /// Preloads the cache only for computed table ids. Inline arrays of 10 or more entries need no
    /// table and return at once.
    /// </summary>
    public void requestEventMoveCache(int commandId, float[] farray)
    {
        // Tabelデータタイプ
        if (10 <= farray.Length)
        {
            return;
        }

        // Calc
        string tableId = UnitEventMove.convertEventMoveTableId(farray);
        this.getEventMoveParams(tableId);
    }

    public void clearEventMoveCache()
    {
        this.evMoveCache_.Clear();
    }

    public void requestEventMoveMD(
        UnityEngine.Vector3 direction,
        float force,
        MathUtil.EaseType easeInType,
        MathUtil.EaseType easeOutType,
        float easeInTime,
        float easeKeepTime,
        float easeOutTime
    ) {
        eventMove_.requestMD(parentUnit_, direction, force, easeInType, easeOutType, easeInTime, easeKeepTime, easeOutTime);
    }

    public void requestEventMoveTP(
        UnityEngine.Vector3 offset,
        float range,
        float force,
        MathUtil.EaseType easeInType,
        MathUtil.EaseType easeOutType,
        float easeInTime,
        float easeOutTime
    ) {
        // The final argument is a fixed 99 for this entry point. Inline TargetPosition data
        // supplies that slot from farray[10] instead.
        eventMove_.requestTP(parentUnit_, offset, range, force, easeInType, easeOutType, easeInTime, easeOutTime, 99);
    }

    private void updateEventMove()
    {
        eventMove_.update(parentUnit_);
    }

    public void resetEventMove()
    {
        eventMove_.reset(parentUnit_);
    }

    public float getEventMoveAngle()
    {
        return eventMove_.getEventMoveAngle();
    }

    private void syncReceivePosition()
    {
        // During a demo, position sync is skipped, except during the boss warning.
        if (Battle.Instance.IsDemo == true && Battle.Instance.IsDemoBossWarning == false)
        {
            return;
        }

        // Easing applies only on receiver units that are nearly still locally and have a stored
        // position. Fast local movement takes priority over the received position.
        if (this.parentUnit_.MainCtrl.Receiver && this.moveForce_ < this.syncPositionForceRatio_ && this.receivePositionUpdate_)
        {
            transform.position = UnityEngine.Vector3.Lerp(transform.position, receivePosition_, syncPositionRatio_);
        }
    }

    /// <summary>
    /// The received force picks one of three cases. Above syncPositionForceRatio_, easing stops.
    /// Farther than the snap distance, the position is applied at once. Otherwise it is stored so
    /// syncReceivePosition can ease toward it. The move request below is applied the same way in
    /// all three cases.
    /// </summary>
    public void requestMoveReceive(UnityEngine.Vector3 position, UnityEngine.Vector3 direction, float force, bool dash)
    {
        if (Battle.Instance.IsDemo == true && Battle.Instance.IsDemoBossWarning == false)
        {
            return;
        }
        if (this.syncPositionForceRatio_ < force)
        {
            this.receivePositionUpdate_ = false;
        }
        else if (this.forceSyncPositionDistSqr_ < (position - transform.position).sqrMagnitude)
        {
            // The snap case leaves receivePositionUpdate_ as it was, so an earlier stored target
            // may still be eased toward afterwards.
            transform.position = position;
        }
        else
        {
            this.receivePositionUpdate_ = true;
            this.receivePosition_ = position;
        }
        if (this.isEnableMove_)
        {
            // Dash state is set before the force is stored, so a remote dash starts or stops in
            // step with the sender.
            this.setDashMode(dash);
            this.requestMoveForce_ = force;
            this.moveDirection_ = direction;
            if (0 < force)
            {
                this.isMoveRequest_ = true;
            }
            else
            {
                this.isMoveRequest_ = false;
                // A zero or negative force also ends any dash, because finishMove calls
                // setDashMode(false) after the dash flag was set above.
                this.finishMove();
            }
        }
    }

    /// <summary>
    /// Zeroes the current and requested force and the direction, but leaves the request flag and
    /// the dash state unchanged.
    /// </summary>
    public void resetMove()
    {
        this.moveDirection_ = UnityEngine.Vector3.zero;
        this.moveForce_ = 0.0f;
        this.requestMoveForce_ = 0.0f;
    }

    /// <summary>
    /// Clears the request and ends the dash, but keeps moveForce_. updateMove then slows the unit
    /// down instead of stopping it on the spot.
    /// </summary>
    public void finishMove()
    {
        this.isMoveRequest_ = false;
        this.setDashMode(false);
        this.requestMoveForce_ = 0.0f;
    }

    public void resetEffect()
    {
        //リセット時はDispose済みのため情報が破棄される。通常更新で行うとたまにこの処理がくるとエラーが起こるため、
        //削除フレーム限定で行う。
        if (Common.AppTime.DeltaTime > 0f)
        {
            // Setting the SerialDisposables to null disposes the current trail subscriptions, and
            // disposing the stop tokens stops both trails.
            stepWindTrailDisposable_.Disposable = null;
            dashWindTrailDisposable_.Disposable = null;
            dashWindTrailStopDisposable_.Dispose();
            stepWindTrailStopDisposable_.Dispose();
        }
    }

    /// <summary>
    /// Ends a step, whether it finished or was cancelled. It stops the step trail, clears the
    /// rainbow and step flags, restores the tilt, and re-enables skill buttons for the current
    /// player unless the UI blocks them. stepTime_ is not reset here; requestStepMove resets it.
    /// </summary>
    public void cancelStep()
    {
        this.stepWindTrailStopDisposable_.Dispose();
        this.isRainbowStep_ = this.isStep_ = false;
        this.resetVernierAnim();

        if (UnitManager.Instance.isCurrentPlayer(this.parentUnit_))
        {
            if( !BattleUICtrl.Instance.isRequestBlockActiveSkillUI() ) {
                BattleUICtrl.Instance.enableSkillButtons();
            }
        }

        this.IsCombatRangeStep = false;
        this.IsJustTimingStep = false;
    }

    //スタミナ足りているか
    public bool isEnableStepMove()
    {
            // needStamina is compared directly with the stamina ratio, so it is a fraction of full
            // stamina. Example: 0.2 needs at least 20%.
            return this.stepParams_.getNeedStamina() <= this.parentUnit_.MainCtrl.getStaminaRatio() ;
    }

    /// <summary>
    /// Returns true only when stamina suffices and the attack controller allows a step cancel. A
    /// refused request changes no state.
    /// </summary>
    public bool requestStepMove(UnityEngine.Vector3 direction, List<float> extraValues = null)
    {
        AttackCtrl attackCtrl = this.parentUnit_.ActionCtrl.getAttackCtrl();
        if (this.isEnableStepMove())
        {
            if (attackCtrl.isEnableStepCancel())
            {
                attackCtrl.stepAction();

                if (UnitBase.debugResetKnockBackFromAction_g)
                {
                    this.parentUnit_.resetKnockBackParams();
                }

                PlayerActionCtrl actionCtrl = this.parentUnit_.ActionCtrl;
                // Whether the step counts as a just-timing step is decided before attackCancel
                // below, while the attack controller still holds the attack's timing.
                this.IsJustTimingStep = actionCtrl.getAttackCtrl().checkJustStep();
                if (this.IsJustTimingStep)
                {
                    EffectManager.Instance.playOneShot("eff1_1022_01", null, this.parentUnit_.getCenter(), UnityEngine.Quaternion.identity, UnityEngine.Vector3.one * 2.0f);
                }

                // The attack state is captured before attackCancel, because the rainbow-step
                // decision below depends on whether the unit was attacking.
                PlayerActionCtrl.AttackState prevAttackState = actionCtrl.getAttackState();
                actionCtrl.attackCancel(true);
                // finishMove and resetMove end any dash and zero all momentum, so the step's own
                // curve is the only movement source.
                this.finishMove();
                this.resetMove();
                UnitChargeCtrl unitChargeCtrl = this.parentUnit_.ChargeCtrl;
                unitChargeCtrl?.requestChargeReset();
                PlayerActionCtrl spActionCtrl = this.parentUnit_.ActionCtrl;
                spActionCtrl?.resetShotCommandReserve();

                this.moveDirection_ = direction;
                bool isStepTerm = this.isStep_;
                this.isStep_ = true;

                // Elapsed time starts at 0 and the trigger is raised. updateStep lowers the
                // trigger once time has advanced.
                this.stepTime_ = 0f;
                this.stepTrigger_ = true;

                // 方向をキャラクターの向きから決める
                this.stepDirection_ = StepDirection.Forward;
                // The direction is turned into the unit's local space and classified by its
                // dominant axis. Example: local (0.3, 0, −0.9) gives Backward, and (0.7, 0, 0.7)
                // gives Right, because a tie between x and z goes to the left/right branch.
                UnityEngine.Vector3 toDir = UnityEngine.Quaternion.Inverse( this.transform.rotation ) * this.moveDirection_;
                UnityEngine.Vector3 stepDir = toDir.normalized;
                if( UnityEngine.Mathf.Abs( stepDir.x ) < UnityEngine.Mathf.Abs( stepDir.z ) )
                {
                    if( 0f < stepDir.z )
                    {
                        this.stepDirection_ = StepDirection.Forward;
                    }
                    else
                    {
                        this.stepDirection_ = StepDirection.Backward;
                    }
                }
                else
                {
                    if( stepDir.x < 0f )
                    {
                        this.stepDirection_ = StepDirection.Left;
                    }
                    else
                    {
                        this.stepDirection_ = StepDirection.Right;
                    }
                }

                // This must come before the stamina and invincibility reads below, because those
                // getters index by the stored direction.
                this.stepParams_.setStepDirection( stepDirection_ );

                if (null != this.parentUnit_.MainCtrl)
                {
                    // Spends the step's stamina ratio and turns off the body collider for the
                    // direction's invincible time.
                    this.parentUnit_.MainCtrl.useStaminaRatio(this.stepParams_.getUseStamina(), 0);
                    this.parentUnit_.MainCtrl.setDisableBodyCollider(this.stepParams_.getInvincibleTime());
                }

                UnitAvatarCtrl avatarCtrl = this.parentUnit_.AvatarCtrl;
                if (null != avatarCtrl)
                {
                    switch (this.stepDirection_)
                    {
                        case StepDirection.Forward:
                            avatarCtrl.requestAnim("d06", true, false, 0.20f);
                            // Only the forward step also tilts the avatar. The other directions
                            // rely on their animation alone.
                            this.setVernierAnim(UnityEngine.Vector3.forward, true);
                            break;

                        case StepDirection.Backward:
                            avatarCtrl.requestAnim("d12", true, false, 0.20f);
                            break;

                        case StepDirection.Left:
                            avatarCtrl.requestAnim("b20", true, false, 0.20f);
                            break;

                        case StepDirection.Right:
                            avatarCtrl.requestAnim("b21", true, false, 0.20f);
                            break;
                    }
                }

                UnitLockCtrl lockCtrl = this.parentUnit_.LockCtrl;
                // Side target arrows are shown only when nothing is locked. Forward and backward
                // steps show none.
                if (null != lockCtrl && null == lockCtrl.getLockTarget())
                {
                    switch (this.stepDirection_)
                    {
                    case StepDirection.Left:
                        BattleUICtrl.Instance.lookSideTarget( UITargetArrows.Zone.Left );
                        break;
                    case StepDirection.Right:
                        BattleUICtrl.Instance.lookSideTarget( UITargetArrows.Zone.Right );
                        break;
                    }
                }

                this.stepWindTrailStopDisposable_?.reset();

                UnityEngine.Gradient gradient = null;
                // The trail defaults to the unit's invincible colour. A step out of an attack
                // becomes a rainbow step, but it keeps that plain colour when an sp combo or alt
                // shot is active.
                UnityEngine.Color col = this.parentUnit_.MainCtrl.InvincibleColor;
                if (prevAttackState == PlayerActionCtrl.AttackState.Attack)
                {
                    // spコンボ、弾道スキル中はコンボステップ視認性を考えて通常利用
                    if (!(this.parentUnit_.ActionCtrl.isActiveSpCombo() || this.parentUnit_.ActionCtrl.isActiveSpAltShot()))
                    {
                        // 虹ステップ
                        gradient = this.windRainbowColorGradient_;
                        col = UnityEngine.Color.white;
                    }
                    // The rainbow flag is set for every step out of an attack, even when the
                    // gradient was not used. It enables the fast cancel in isEnableCancelStep.
                    this.isRainbowStep_ = true;
                }

                // The step trail lasts 60% of the step's duration. Example: a 0.5-second step
                // draws a 0.3-second trail. Any dash trail is stopped right after.
                this.stepWindTrailDisposable_.Disposable = Battle.Instance.WindTrailDischarger.play(this.parentUnit_.centerNode, col, gradient, this.stepParams_.StepTime * 0.6f, new CancellationToken(this.stepWindTrailStopDisposable_)).Subscribe().AddTo(this.gameObject);
                this.dashWindTrailStopDisposable_.Dispose();

                if (null != this.parentUnit_.TutorialCtrl)
                {
                    this.parentUnit_.TutorialCtrl.activateFlag( UnitTutorialCtrl.MissionType.Step );
                }

                if( !this.isDash_ )
                {
                    this.parentUnit_.playSE( "se_boost_start_01" , true );
                }

                if( UnitManager.Instance.isCurrentPlayer( this.parentUnit_ ) )
                {
                    if( !BattleUICtrl.Instance.isRequestBlockActiveSkillUI() ) {
                        BattleUICtrl.Instance.disableSkillButtons(null, false);
                    }
                }

                // このタイミングなら、一度のステップのみでボイスを再生できる
                UnitVoiceManager.Instance.stepMove(this.parentUnit_, this.stepDirection_);

                // The combat-range result is taken once, when the step starts.
                this.IsCombatRangeStep = this.parentUnit_.ActionCtrl.isCombatRange();
                resetEventMove();

                // Cancels any visual effect that is set to abort when a step begins.
                parentUnit_.AvatarCtrl.VisualCtrl.abortTry( UnitCtrl.UnitVisualEffectBase.CancelTiming.Step );

                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Only records the target direction and stops movement. updateMoveCore then turns the unit
    /// toward the direction frame by frame.
    /// </summary>
    public void quickTurn( UnityEngine.Vector3 direction )
    {
        this.isQuickTurn_ = true;

        //クイック・ターン方向.
        this.quickTurnDirection_ = direction;

        //移動を止める.
        this.finishMove();
    }

    public float getCorrectCancelRangeForSkill()
    {
        return correctCancelRangeForSkill_;
    }

    public void setCorrectCancelRangeForSkill( float range )
    {
        correctCancelRangeForSkill_ = range;
    }

    /// <summary>
    /// Blends a new attraction into the pending one, weighting each by its strength power /
    /// distance². Example: pending power 2 at distance 1 (strength 2) plus new power 1 at distance
    /// 2 (strength 0.25) gives weights 0.889 and 0.111. The result is power ≈ 1.89 and distance ≈
    /// 1.11. With nothing pending, the new values are taken as they are.
    /// </summary>
    public void setAttractionParams( float power, float distance, UnityEngine.Vector3 direction )
    {
        float sqrDist1 = this.attractionDistance_;
        if( sqrDist1 < 0.01f ){ sqrDist1 = 0.01f; }

        float sqrDist2 = distance;
        if( sqrDist2 < 0.01f ){ sqrDist2 = 0.01f; }

        float vec1 = this.attractionPower_ / ( sqrDist1 * sqrDist1 );
        float vec2 = power / ( sqrDist2 * sqrDist2 );

        float sumVec = vec1 + vec2;
        // When both strengths are close to zero there is nothing to weight, so the pending values
        // are kept.
        if( sumVec <= 0.0001f ){ return; }
        float weight1 = vec1 / sumVec;
        float weight2 = vec2 / sumVec;

        this.attractionPower_ = (this.attractionPower_ * weight1) + ( power * weight2 );
        this.attractionDistance_ = (this.attractionDistance_ * weight1) + ( distance * weight2 );
        this.attractionDirection_ = (this.attractionDirection_ * weight1) + ( direction * weight2 );
        // Only the blended direction is normalized. Power and distance stay as weighted averages.
        this.attractionDirection_.Normalize();
    }

    public void resetAttractionParams()
    {
        this.attractionPower_ = 0;
        this.attractionDistance_ = 0;
        this.attractionDirection_ = UnityEngine.Vector3.zero;
        this.attractionVector_ = UnityEngine.Vector3.zero;
    }

    private UnityEngine.Vector3 calcAttraction()
    {
        UnityEngine.Vector3 result = UnityEngine.Vector3.zero;

        // ポーズ中はスキップ
        if( AppTime.TimeScale == 0.0f ){ return result; }

        // With a pending distance, the strength is power / distance², capped at the distance
        // itself. Example: power 4 at distance 2 gives 1. Without a pending request, the previous
        // vector shrinks to 25% each frame.
        float mag = 0.0f;
        if( this.attractionDistance_ > 0.0f )
        {
            if( this.attractionDistance_ < 0.01f ){ this.attractionDistance_ = 0.01f; }
            mag = this.attractionPower_ / ( this.attractionDistance_ * this.attractionDistance_ );
            mag = UnityEngine.Mathf.Min( this.attractionDistance_, mag );
            // A fresh request replaces the old vector instead of adding to it.
            this.attractionVector_ = UnityEngine.Vector3.zero;
        }
        else
        {
            this.attractionVector_ *= 0.25f;
        }

        this.attractionVector_ += this.attractionDirection_ * mag;

        ////////////////////
        // 変数リセット
        this.attractionPower_ = 0;
        // The accumulators are cleared every frame, so an attraction must be requested again each
        // frame to keep full strength.
        this.attractionDistance_ = 0;
        this.attractionDirection_ = UnityEngine.Vector3.zero;
        ////////////////////

        if( this.attractionVector_.sqrMagnitude < 0.01f )
        {
            // Below a length of 0.1 (squared length 0.01), all state is reset. Example: 1 → 0.25 →
            // 0.0625 ends the tail in three frames.
            this.resetAttractionParams();
            return result;
        }

        // Scaled by TimeScale rather than by DeltaRatio. A paused frame (TimeScale 0) returned
        // earlier and kept its accumulators.
        result = this.attractionVector_ * AppTime.TimeScale;

        return result;
    }

    public void setReveseKnockBackForceParams( float force, float distance, UnityEngine.Vector3 direction, UnityEngine.Vector3 position ) {
        // A request is accepted only when the force does not exceed the distance. It replaces the
        // current one only if none is active or the new target is no farther away.
        if( force <= distance )
    {
        if( ( this.reveseNockBackDistance_ <= 0.0f ) || ( this.reveseNockBackDistance_ >= distance ) )
        {
            this.reveseNockBackForce_ = force;
            this.reveseNockBackDistance_ = distance;
            this.reveseNockBackDirection_ = direction.normalized;
            this.reveseNockBackPosition_ = position;
        }
    }
    }

    public void resetReveseKnockBackForceParams()
    {
        this.reveseNockBackForce_ = 0;
        this.reveseNockBackDistance_ = 0;
        this.reveseNockBackPosition_ = UnityEngine.Vector3.zero;
        this.reveseNockBackDirection_ = UnityEngine.Vector3.zero;
    }

    /// <summary>
    /// Each frame, the distance to the stored position is measured again from the unit's center.
    /// The push direction stays the one fixed in setReveseKnockBackForceParams.
    /// </summary>
    private UnityEngine.Vector3 calcReveseKnockBackForce()
    {
        UnityEngine.Vector3 result = UnityEngine.Vector3.zero;

        if( this.reveseNockBackForce_ <= 0.0f )
        {
            return result;
        }

        // ポーズ中はスキップ
        if( AppTime.TimeScale == 0.0f ){ return result; }

        UnityEngine.Vector3 diff = this.reveseNockBackPosition_ - this.parentUnit_.getCenter();
        this.reveseNockBackDistance_ = diff.magnitude;

        // Within 0.1 units of the target position, the knock-back ends and its state is cleared.
        if( this.reveseNockBackDistance_ <= 0.1f )
        {
            this.resetReveseKnockBackForceParams();
            return result;
        }

        if( this.reveseNockBackDistance_ > 0.0f )
        {
            if( this.reveseNockBackDistance_ < 0.01f ){ this.reveseNockBackDistance_ = 0.01f; }
            // The force is capped at the remaining distance, so one unit of DeltaRatio cannot
            // carry the unit past the target point.
            this.reveseNockBackForce_ = UnityEngine.Mathf.Min( this.reveseNockBackDistance_, this.reveseNockBackForce_ );
        }
        else
        {
            this.reveseNockBackForce_ = 0.0f;
        }

        result = this.reveseNockBackDirection_ * this.reveseNockBackForce_ * AppTime.DeltaRatio;

        // The force loses 25% of itself per DeltaRatio. Example: 1 → 0.75 → 0.5625. It is cleared
        // once it falls below 0.01.
        this.reveseNockBackForce_ -= 0.25f * this.reveseNockBackForce_ * AppTime.DeltaRatio;
        if( this.reveseNockBackForce_ < 0.01f )
        {
            this.resetReveseKnockBackForceParams();
        }

        return result;
    }

    // アバターを傾ける処理
    public void setVernierAnim( UnityEngine.Vector3 direction, bool isLocal )
    {
        if (null != this.parentUnit_.AvatarCtrl)
        {
            UnityEngine.Vector3 toDir = direction;
            if( isLocal == false )
            {
                // ローカル
                toDir = UnityEngine.Quaternion.Inverse( this.transform.rotation ) * direction;
                toDir.Normalize();
            }

            if( UnityEngine.Mathf.Abs( toDir.x ) < UnityEngine.Mathf.Abs( toDir.z ) )
            {
                // 前後
                if( 0f < toDir.z )
                {
                    // 前
                    this.parentUnit_.AvatarCtrl.getProvider().setVernierAnim("a02");
                }
                else
                {
                    // 後
                    this.parentUnit_.AvatarCtrl.getProvider().setVernierAnim("a03");
                }
            }
            else
            {
                // 左右
                if( toDir.x < 0f )
                {
                    // 左
                    this.parentUnit_.AvatarCtrl.getProvider().setVernierAnim("a04");
                }
                else
                {
                    // 右
                    this.parentUnit_.AvatarCtrl.getProvider().setVernierAnim("a05");
                }
            }
        }
    }

    // 傾きを戻す処理
    private void resetVernierAnim()
    {
        // Sets the neutral tilt; it is called whenever a dash or step ends.
        if (null != this.parentUnit_.AvatarCtrl)
        {
            this.parentUnit_.AvatarCtrl.getProvider().setVernierAnim("a01");
        }
    }

    /// <summary>
    /// Does nothing when the state would not change. Starting a dash also needs EnableDash and a
    /// lock target; without a lock target the call does nothing. With EnableDash false, a request
    /// to enable runs the disable branch below.
    /// </summary>
    public void setDashMode(bool enable)
    {
        if( this.isDash_ != enable )
        {
            if( enable && this.EnableDash )
            {
                if(null != this.parentUnit_.LockCtrl.getLockTarget()) {
                    this.isDash_ = true;
                    UnitMainCtrl mainCtrl = this.parentUnit_.MainCtrl;
                    // Stamina stops recovering for the whole dash. The disable branch turns
                    // recovery back on.
                    mainCtrl.StaminaRecover = false;

                    this.parentUnit_.playSE( dashSoundList_[ 0, legArmaListIndex_ ], true );
                    // Keeps the looping sound's handle so the disable branch can stop it with
                    // stopSE.
                    this.seHandleBoost_ = this.parentUnit_.playSE( dashSoundList_[ 1, legArmaListIndex_ ], true );
                    this.setVernierAnim( this.getMoveDirection(), false );

                    this.noInputDashSec_ = 0f;

                    PlayerActionCtrl actionCtrl = this.parentUnit_.ActionCtrl;
                    actionCtrl?.resetShotCommandReserve();
                }

            }
            else
            {
                this.isDash_ = false;
                // Resetting the accel time means the next dash starts again with
                // dashStartForceMax_.
                this.dashAccelTime_ = 0f;
                this.parentUnit_.MainCtrl.StaminaRecover = true;
                this.parentUnit_.stopSE(ref this.seHandleBoost_);
                this.resetVernierAnim();

                this.noInputDashSec_ = 0f;
            }
        }
    }

    /// <summary>
    /// Copies the locked target's knock-back axis type. With no lock, the last copied type stays in
    /// effect.
    /// </summary>
    private void updateKnockBackDirectionType()
    {
        UnitLockCtrl lockCtrl = parentUnit_.LockCtrl;
        TargetBase target = lockCtrl.getLockTarget();
        if (target == null)
        {
            return;
        }
        this.knockBackDirectionType_ = target.knockBackDirectionType;
    }

    /// <summary>
    /// 移動処理
    /// </summary>
    private void updateMoveCore()
    {
        // The order matters. Dash runs first and may raise requestMoveForce_; updateMove skips
        // while dashing or stepping; step and event moves update next; updatePosition then uses
        // the resulting force. Buffs are recomputed last, so changes take effect on the next
        // frame.
        this.updateKnockBackDirectionType();

        // 高速移動
        this.updateDash();
        // 通常移動
        this.updateMove();
        // ステップ移動
        this.updateStep();
        // イベント用移動再生
        this.updateEventMove();
        // 適用座標計算
        this.updatePosition();
        // マップ移動範囲制限効果のインターバル消化
        this.updateFieldLimitEffect();


        this.updateBuffParams();

        // Angle in degrees at which a quick turn counts as finished.
        float elimitAngle = 5.0f;

        //クイック・ターン処理.
        if ( this.isQuickTurn_ ) {

            UnityEngine.Vector3 _currentDirection       = this.transform.forward;
            // A quick turn rotates only without a lock target. With a lock target it ends at once
            // and keeps the current facing.
            if (!this.parentUnit_.LockCtrl.getLockTarget()) {
                float _forContinueAngle = UnityEngine.Vector3.Angle(_currentDirection, this.quickTurnDirection_);
                if (elimitAngle <= _forContinueAngle) {
                    UnityEngine.Quaternion _q = UnityEngine.Quaternion.LookRotation( this.quickTurnDirection_ );
                    // Each frame covers quickTurnLerpRatio_ of the remaining rotation, scaled by
                    // TimeScale. Example: at 0.1 and TimeScale 1, a 90° gap becomes 81°, then
                    // 72.9°.
                    this.transform.rotation = UnityEngine.Quaternion.Lerp( this.transform.rotation, _q, this.quickTurnLerpRatio_ * Common.AppTime.TimeScale );
                } else {
                    //まっすぐむきあったら状態をもとにもどす.
                    this.isQuickTurn_       = false;
                    this.quickTurnDirection_= _currentDirection;
                }
            } else {
                //クイック ・ターン終了.
                this.isQuickTurn_           = false;
                this.quickTurnDirection_    = _currentDirection;
            }
        }
    }

    private void updateDash()
    {
        // 高速継続時間の増加.
        updateDashDurationTime();

        this.isFlashDash_ = this.isFlashNotDash_ = false;
        if( this.prevDash_ != this.isDash_ )
        {
            if( this.isDash_ ){
                this.isFlashDash_ = true;
            }else{
                this.isFlashNotDash_ = true;
            }
        }
        this.prevDash_ = this.isDash_;

        // アシストダッシュ中は専用の処理を行う
        if (parentUnit_.MainCtrl.AssistDashEnd)
        {
            // When assist dash is active, updateDashAssist handles the dash instead of the code
            // below; the edge flags above have already been updated.
            this.updateDashAssist();
            return;
        }

        if( ! this.isStep_ )
        {
            if( this.isDash_ )
            {
                UnitMainCtrl mainCtrl = this.parentUnit_.MainCtrl;
                {
                    // A requested force below 1 ends the dash in the else branch. Once dashing,
                    // the force is raised to the start or continuing value, which keeps it at or
                    // above 1 unless a caller lowers it.
                    if (1.0f <= this.requestMoveForce_)
                    {
                        // dashAccelTime_ is read before it grows, so at 60 frames per second and a
                        // dashStartSec_ of 0.1, about six frames use the start force.
                        if (this.dashAccelTime_ < this.dashStartSec_)
                        {
                            // 開始演算するとき
                            this.requestMoveForce_ = this.dashStartForceMax_;
                        }
                        else
                        {
                            // 継続演算をするとき
                            this.requestMoveForce_ = this.dashForceMax_;
                        }

                        this.dashAccelTime_ += AppTime.DeltaTime;
                        // The dash continues only while stamina is above zero. At zero, the else
                        // branch ends it.
                        if (null != mainCtrl && 0f < mainCtrl.getStaminaRatio())
                        {
                            this.moveForce_ = UnityEngine.Mathf.Lerp(this.moveForce_, this.requestMoveForce_, this.moveAccelRatio_ * AppTime.DeltaRatio);
                            // The stamina drain per second is 1 / useDashStaminaSec_. Example: 5
                            // seconds drains 0.2 of full stamina per second, so a full bar lasts 5
                            // seconds.
                            mainCtrl.useStaminaRatio((1.0f / this.useDashStaminaSec_) * AppTime.DeltaTime, 0);
                            // The idle timer is checked before it is updated, so the dash ends on
                            // the first frame after it reaches dashAbortSec_.
                            if ( this.dashAbortSec_ <= this.noInputDashSec_ )
                            {
                                this.setDashMode( false );

                                this.finishMove();
                            }
                            else
                            {
                                PlayerActionCtrl actionCtrl = this.parentUnit_.ActionCtrl;
                                if (null != actionCtrl)
                                {
                                    PlayerActionCtrl.AttackState attackState = actionCtrl.getAttackState();
                                    // Idle time grows only with no attack and no move input this
                                    // frame, because LateUpdate clears isMoveRequest_ during a
                                    // dash. Any input or attack resets it.
                                    if (attackState == PlayerActionCtrl.AttackState.None && !this.isMoveRequest_)
                                    {
                                        this.noInputDashSec_ += AppTime.DeltaTime;
                                    }
                                    else
                                    {
                                        this.noInputDashSec_ = 0f;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // スタミナ切れで解除
                            this.setDashMode( false );
                        }

                        this.isAccel_ = true;
                    }
                    else
                    {
                        // 解除した瞬間、ブーストSEを止める
                        this.setDashMode( false );
                        this.isAccel_ = true;
                    }
                }
            }

            UnitTutorialCtrl tutorialCtrl = this.parentUnit_.TutorialCtrl;
            if (null != tutorialCtrl)
            {
                if( this.isDash_ )
                {
                    tutorialCtrl.progressActivateTime(UnitTutorialCtrl.MissionType.Dash, AppTime.DeltaTime);
                }
                else
                {
                    tutorialCtrl.resetActivateTime(UnitTutorialCtrl.MissionType.Dash);
                }
            }
        }
    }

    private void updateDashAssist()
    {
        if (!this.isStep_)
        {
            if (this.isDash_)
            {
                UnitMainCtrl mainCtrl = this.parentUnit_.MainCtrl;
                {
                    if (1.0f <= this.requestMoveForce_)
                    {
                        if (this.dashAccelTime_ < this.dashStartSec_)
                        {
                            // 開始演算するとき
                            this.requestMoveForce_ = this.dashStartForceMax_;
                        }
                        else
                        {
                            // 継続演算をするとき
                            this.requestMoveForce_ = this.dashForceMax_;
                        }

                        // Unlike updateDash, this path has no idle timer. Instead, the assist dash
                        // ends once the swipe is no longer held and stamina is too low for a step.
                        this.dashAccelTime_ += AppTime.DeltaTime;
                        if (null != mainCtrl && 0f < mainCtrl.getStaminaRatio())
                        {
                            this.moveForce_ = UnityEngine.Mathf.Lerp(this.moveForce_, this.requestMoveForce_, this.moveAccelRatio_ * AppTime.DeltaRatio);
                            mainCtrl.useStaminaRatio((1.0f / this.useDashStaminaSec_) * AppTime.DeltaTime, 0);
                            if (this.parentUnit_.getActiveMouseCtrl().Swipe != MouseCtrl.State.Keep && !this.isEnableStepMove())
                            {
                                this.setDashMode(false);
                            }
                        }
                        else
                        {
                            // スタミナ切れで解除
                            this.setDashMode(false);
                        }

                        this.isAccel_ = true;
                    }
                    else
                    {
                        // 解除した瞬間、ブーストSEを止める
                        this.setDashMode(false);
                        this.isAccel_ = true;
                    }
                }
            }

            UnitTutorialCtrl tutorialCtrl = this.parentUnit_.TutorialCtrl;
            if (null != tutorialCtrl)
            {
                if (this.isDash_)
                {
                    tutorialCtrl.progressActivateTime(UnitTutorialCtrl.MissionType.Dash, AppTime.DeltaTime);
                }
                else
                {
                    tutorialCtrl.resetActivateTime(UnitTutorialCtrl.MissionType.Dash);
                }
            }
        }
    }

    /// <summary>
    /// ダッシュ継続時間の更新処理。
    /// </summary>
    private void updateDashDurationTime()
    {
        // Grows only while dashing and returns to 0 on any non-dash frame. The checker sees a
        // fresh count for each dash.
        if (this.isDash_ == true)
        {
            this.dashDurationTime_ += AppTime.DeltaTime;
        }
        else
        {
            this.dashDurationTime_ = 0f;
        }

        this.dashDurationTimeChecker_.update(this.dashDurationTime_, false);
    }

    /// <summary>
    /// Runs only when neither stepping nor dashing. A request below moveForceMax_ eases toward it.
    /// A request at or above the maximum starts a dash, but only when stamina exceeds
    /// dashStartStaminaRatio_; otherwise moveForce_ is left unchanged this frame.
    /// </summary>
    private void updateMove()
    {
        if( ! this.isStep_ && ! this.isDash_ )
        {
            UnitMainCtrl mainCtrl = this.parentUnit_.MainCtrl;
            if (this.isMoveRequest_)
            {
                if (this.requestMoveForce_ < this.moveForceMax_)
                {
                    // Example: accel 0.125, current 0, request 0.5 and DeltaRatio 1 give 0.0625 on
                    // the first frame.
                    this.moveForce_ = UnityEngine.Mathf.Lerp(this.moveForce_, this.requestMoveForce_, this.moveAccelRatio_ * AppTime.DeltaRatio);

                    // Once within accelForceThreshold_ of the request, the force snaps to it, so
                    // the lerp does not creep forever.
                    if (this.requestMoveForce_ - this.accelForceThreshold_ < this.moveForce_)
                    {
                        this.moveForce_ = this.requestMoveForce_;
                    }
                }
                else if (this.dashStartStaminaRatio_ < mainCtrl.getStaminaRatio()) {
                    // The force is set to the maximum at once before setDashMode. If no target is
                    // locked, the dash does not start and the unit keeps moving at full normal
                    // speed.
                    this.moveForce_ = this.moveForceMax_; // 加速完了
                    this.setDashMode(true);
                }
                this.isAccel_ = true;
            }
            else
            {
                if (this.moveForce_  < decelForceThreshold_)
                {
                    // On stopping, the direction is reset to the unit's facing, so the next small
                    // move starts from where the unit looks.
                    this.moveForce_ = 0f; // 停止完了
                    this.moveDirection_ = this.transform.forward;
                }
                else
                {
                    // Deceleration also scales by the engine's Time.timeScale. Example: decel
                    // 0.025 at scale 1 takes 1.0 to 0.975.
                    this.moveForce_ = UnityEngine.Mathf.Lerp(this.moveForce_, 0f, UnityEngine.Time.timeScale * this.moveDecelRatio_ * AppTime.DeltaRatio);
                }
                this.isAccel_ = false;
            }

            if( this.parentUnit_.MainCtrl.OverHeat ){
                // Overheat caps the force at a fraction of the maximum, whichever branch ran
                // above.
                this.moveForce_ = UnityEngine.Mathf.Min( this.moveForce_, this.moveForceMax_ * this.parentUnit_.MainCtrl.OverheatSpeedRatio );
            }

            UnitTutorialCtrl tutorialCtrl = this.parentUnit_.TutorialCtrl;
            if (null != tutorialCtrl)
            {
                if( this.isAccel_ == true )
                {
                    tutorialCtrl.progressActivateTime(UnitTutorialCtrl.MissionType.Move, AppTime.DeltaTime);
                }
                else
                {
                    tutorialCtrl.resetActivateTime(UnitTutorialCtrl.MissionType.Move);
                }
            }
        }
    }

    private void updateStep()
    {
        // The step edge flags are computed against the previous frame before this frame's finish
        // check. A step ending now shows isFlashNotStep on the next frame.
        this.isFlashStep_ = this.isFlashNotStep_ = false;
        if( this.prevStep_ != this.isStep_ )
        {
            if( this.isStep_ ){
                this.isFlashStep_ = true;
            }else{
                this.isFlashNotStep_ = true;
            }
        }
        this.prevStep_ = this.isStep_;

        if( this.isStep_ )
        {
            // The finish check comes before time advances. A step whose duration is already
            // reached ends without another movement frame.
            if( this.stepParams_.isFinish( this.stepTime_ ) )
            {
                this.cancelStep();
            }
            else
		    {
			    if( this.stepTime_ < 0f )
			    {
				    this.stepTime_ = 0f;
			    }
                // The trigger stays true on the first updated frame, while time is still 0, and
                // clears on the frame after.
                if( 0f < this.stepTime_ )
                {
                    this.stepTrigger_ = false;
                }

                this.stepTime_ += AppTime.DeltaTime;
		    }
        }
    }

    private void updateStepAssist()
    {
        if (this.isStep_)
        {
            if (this.stepParams_.isEnableCancel(this.stepTime_) && this.dashStartStaminaRatio_ < this.parentUnit_.MainCtrl.getStaminaRatio())
            {
                bool isDashToStep = this.IsCombatRangeStep;
                if (isDashToStep == false && this.parentUnit_.ActionCtrl.isCombatRange())
                {
                    isDashToStep = true;
                }

                if (isDashToStep == true)
                {
                    this.IsStepToDash = isDashToStep;
                    this.cancelStep();
                    return;
                }
            }

            if (this.stepParams_.isFinish(this.stepTime_))
            {
                this.cancelStep();
            }
            else
            {
                if (this.stepTime_ < 0f)
                {
                    this.stepTime_ = 0f;
                }
                if (0f < this.stepTime_)
                {
                    this.stepTrigger_ = false;
                }

                this.stepTime_ += AppTime.DeltaTime;
            }
        }
    }

    public static bool moveCtrlDebug = false;
    // 適用座標計算
    private void updatePosition ()
    {
        // A pending hit push is used once: it applies the knock-back, plays the limit effect with
        // the push sound, clears the flag and zeroes the momentum.
        if ( this.hitPushBack )
        {
            this.parentUnit_.setKnockBackParams( this.hitPushBackForce, hitPushVector, true );
            this.playFieldLimitEffect( hitPosition, UnityEngine.Quaternion.LookRotation( hitPushVector ), true, false );
            this.hitPushBack = false;

            // ダメージで止める場合は加速速度を止める
            this.moveForce_ = 0;
        }

        // どんな状態でもかかる前提の力
        UnityEngine.Vector3 adjustAttraction = this.calcAttraction();
        //ノックバック力
        UnityEngine.Vector3 applyReveseKnockBackForce = this.calcReveseKnockBackForce();

        // 各条件
        UnityEngine.Vector3 currentPosition = this.transform.position;
        // Only the unit's own move goes through the lock-target height adjustment. Attraction and
        // knock-back are added after it and are not adjusted.
        UnityEngine.Vector3 adjustMoveVector = this.calcMoveVector();
        UnityEngine.Vector3 adjustPosition = currentPosition + adjustMoveVector; // 自分の力

        adjustPosition = adjustYForLockTargetIfNeeded(currentPosition, adjustPosition);
        adjustPosition += adjustAttraction; // 吸引
        adjustPosition += applyReveseKnockBackForce; // ノックバック


        // フィールド制限
        if (this.CheckMoveLimit)
        {
            // The field limit sees the fully combined position, so attraction and knock-back are
            // clamped too.
            this.checkMoveLimit( ref adjustPosition );
        }

        // 座標反映
        transform.position = adjustPosition;
    }

    // 適用移動量計算
    private UnityEngine.Vector3 calcMoveVector()
    {
        if ( ! isStep )
        {
            // The normal move is direction × force × TimeScale × the speed value from
            // moveSpeedToMoveValue × DeltaRatio. Example: a unit direction, force 1 and speed
            // value 1.2 give 1.2 per unit of DeltaRatio.
            if ( 0f < moveForce_ ) // 移動しているなら
            {
                UnityEngine.Vector3 normalVector = moveDirection_ * moveForce_ * AppTime.TimeScale; // 移動量
                return normalVector * moveSpeedToMoveValue( this.parentUnit_.getBattleParam().fixedMoveSpeed ) * AppTime.DeltaRatio;
            }
            return UnityEngine.Vector3.zero;
        }
        else
        {
            // A step uses the curve value times DeltaTime along moveDirection_. The length of the
            // requested direction therefore scales the step distance.
            float stepVector = this.stepParams_.calcStepSize( this.stepTime_ ) * AppTime.DeltaTime;
            return stepVector * this.moveDirection_;
        }
    }

    // フィールド移動範囲制限
    private void checkMoveLimit( ref UnityEngine.Vector3 currentPosition )
    {
        PlayerActionCtrl actionCtrl = this.parentUnit_.ActionCtrl;
        bool failedRadius, failedHeight;
        // The clamped position is always computed, but it is used only in the plain-movement
        // branch below.
        UnityEngine.Vector3 position = clampMoveLimitPosition( currentPosition, out failedRadius, out failedHeight );

        bool lerp = false;
        if ( failedRadius || failedHeight )
        {
            UnityEngine.Quaternion rotation = UnityEngine.Quaternion.identity;
            UnityEngine.Vector3 effectPosition = currentPosition;

            calcMoveLimitEffectPosition(
                failedRadius, failedHeight, this.parentUnit_.getCenterTransform().position.y,
                ref effectPosition, ref rotation
            );

            // 攻撃中は座標を戻さずにエフェクトを再生
            if( actionCtrl.checkAttackState( PlayerActionCtrl.AttackState.Attack ) )
            {
                // During an attack the position is not pulled back. The flag stays set until the
                // unit is within resetReasonThres of the clamped point or back inside.
                this.isOverReasonAttack = true;
                this.playFieldLimitEffect( effectPosition, rotation, false, false );
            }
            // イベント移動中は座標を戻さずにエフェクトを再生
            else if ( eventMove_.isExecEventMove() )
            {
                this.playFieldLimitEffect( effectPosition, rotation, false, false );
            }
            else
            {
                // 速度値が出てるか、当たり判定でノックバックしているとき
                if ( fieldEffectForceThreshold_ < this.moveForce_ || 0f < this.parentUnit_.getKnockBackForce() )
                {
                      // Outside attacks and event moves, the effect plays only when moving faster
                      // than the threshold, while knocked back or while actions are restricted.
                      // The pull-back happens in every case.
                      this.playFieldLimitEffect( effectPosition, rotation, false, false );
                }
                else if ( this.parentUnit_.isActionRestrict() )
                {
                    this.playFieldLimitEffect( effectPosition, rotation, false, false );
                }
                lerp = true;
            }

            // The comparison uses squared values. Example: resetReasonThres 1 clears the flag
            // within 1 unit of the boundary point.
            if ((currentPosition - position).sqrMagnitude <= resetReasonThres * resetReasonThres) {
                isOverReasonAttack = false;
            }
            isOverFieldLimit = true;
        } else {
            isOverFieldLimit = false;
            isOverReasonAttack = false;
        }

        if (lerp) {
            // With adjustLerpScale 1 the unit lands exactly on the boundary. Smaller values let it
            // stay partly outside each frame.
            currentPosition = UnityEngine.Vector3.Lerp( currentPosition, position, adjustLerpScale );
        }
    }

    public bool checkSecondLimit()
    {
        // Tests the current position against the fixed movable bounds from UnitManager.
        return checkSecondLimitPosition(this.transform.position, 10.0f, 5.0f);
    }

    private static UnityEngine.Vector3 getYAdjustVector(UnityEngine.Vector3 moveVec, UnityEngine.Vector3 toTargetVec)
    {
        BattleDefines def = Battle.Instance.Defines;

        // Rotates the move into a frame where the direction to the target is forward, so x
        // measures sideways movement across the line to the target.
        UnityEngine.Vector3 horizontalMoveVector = UnityEngine.Quaternion.FromToRotation(toTargetVec, UnityEngine.Vector3.forward) * moveVec;

        // 水平方向に対する角度で高さをいじる
        float horizontalToHeightAdjustPower = UnityEngine.Mathf.Abs(horizontalMoveVector.x) * def.lockTargetYAdjustHorizontalToYRatio;
        // Sideways movement pulls the height toward the target's. MoveTowards never passes
        // toTargetVec.y. Example: sideways 0.5 with ratio 0.4 moves 0.2 toward a target 3 units
        // above.
        float yAdjustVector = UnityEngine.Mathf.MoveTowards(0, toTargetVec.y, horizontalToHeightAdjustPower);

        float dot = UnityEngine.Vector3.Dot( moveVec, toTargetVec );
        float forwardAdjustVector;
        // Moving toward the target scales the move's own vertical part by the forward ratio, so
        // the adjustment adds moveVec.y × (ratio − 1).
        if(0f <= dot) {
            forwardAdjustVector = moveVec.y * (def.lockTargetYAdjustForwardRatio - 1.0f);
        } else {
            float distance = def.lockTargetYAdjustBackDistanceThreshold;
            // Moving away blends the back ratio by squared distance. Mathf.Lerp clamps t to [0,
            // 1], so beyond the threshold distance the end ratio applies.
            float t = toTargetVec.sqrMagnitude / (distance * distance);
            float start = def.lockTargetYAdjustBackRatioS;
            float end = def.lockTargetYAdjustBackRatioE;
            float ratio = UnityEngine.Mathf.Lerp(start, end, t);
            forwardAdjustVector = moveVec.y * (0 - (1.0f - ratio));
        }

        float total = yAdjustVector + forwardAdjustVector;
        // When the total points the same way as the target's height offset, it is capped at that
        // offset, so the adjustment cannot overshoot the target's height.
        if(0f < toTargetVec.y * total) {
            float abs = UnityEngine.Mathf.Abs(toTargetVec.y);
            total = UnityEngine.Mathf.Clamp(total, 0 - abs, abs);
        }

        return new UnityEngine.Vector3(0, total, 0);
    }

    private static LockTargetYAdjustType getYAdjustType(TargetBase lockCtrl)
    {
        // No target means no adjustment (Weak). Otherwise the defines decide: per-target type,
        // Strong for all, or off.
        if (lockCtrl == null)
        {
            return LockTargetYAdjustType.Weak;
        }

        switch (Battle.Instance.Defines.lockTargetYAdjustApplyRangeType)
        {
            case LockTargetYAdjustApplyRangeType.Part: return lockCtrl.yAdjustType;
            case LockTargetYAdjustApplyRangeType.All: return LockTargetYAdjustType.Strong;
            case LockTargetYAdjustApplyRangeType.None:
            default: return LockTargetYAdjustType.Weak;
        }
    }

    /// <summary>
    /// Changes only the step from prePos to curPos. With no lock target, or when the adjust type is
    /// Weak, curPos is returned as it is.
    /// </summary>
    private UnityEngine.Vector3 adjustYForLockTargetIfNeeded(UnityEngine.Vector3 prePos, UnityEngine.Vector3 curPos)
    {
        UnitLockCtrl lockCtrl = this.parentUnit_.LockCtrl;

        TargetBase target = lockCtrl.getLockTarget();
        if (target == null) return curPos;

        LockTargetYAdjustType yAdjustType = getYAdjustType(target);
        if (yAdjustType == LockTargetYAdjustType.Weak) return curPos;

        UnityEngine.Vector3 targetPos = lockCtrl.getLastTargetPosition();
        {
            switch (yAdjustType) {
                case LockTargetYAdjustType.Ground: {
                        //ターゲット座標は接地しているので、0。
                        float targetFieldY = 0f;

                        // The Ground case ignores the target position and steers the vertical part
                        // of the move toward field height 0.
                        UnityEngine.Vector3 dif = curPos - prePos;
                        UnityEngine.Vector3 xzVec = dif;
                        xzVec.y = 0;
                        float yVec = dif.y;
                        float yVecAbs = UnityEngine.Mathf.Abs(yVec);

                        float targetFieldToPreDist = targetFieldY - prePos.y;
                        float targetFieldDistAbs = UnityEngine.Mathf.Abs(targetFieldToPreDist);
                        float targetFieldDistSign = UnityEngine.Mathf.Sign(targetFieldToPreDist);

                        // 平行移動のYが、目標から地面までの距離を上回ってるなら
                        // XZ平面上での移動値に加算し、Y上での移動値を
                        // 目標から地面までの距離と平行移動のYの小さい方にし目標の真下で止まらせる
                        float extraDist = yVecAbs - targetFieldDistAbs;
                        // When the vertical move would pass height 0, the excess is added to
                        // horizontal distance and the vertical move stops at 0. Example: prePos.y
                        // 1, move (2, −3, 0) becomes (4, −1, 0).
                        if (0 < extraDist)
                        {
                            xzVec += xzVec.normalized * extraDist;
                            yVec = UnityEngine.Mathf.Min(targetFieldDistAbs, yVecAbs) * targetFieldDistSign;
                        }
                        else {
                            // 移動量に応じて地面方向への補正量を決める
                            float clampYVecAbs = dif.magnitude * Battle.Instance.Defines.lockTargetGroundYAdjustRatio;
                            // Otherwise the vertical move is at least distance moved × ratio and
                            // always points toward 0, even if the raw move went up. Example:
                            // prePos.y 4, move (1, 0, 0), ratio 0.5 gives y −0.5.
                            clampYVecAbs = UnityEngine.Mathf.Max(clampYVecAbs, yVecAbs);
                            yVec = UnityEngine.Mathf.Min(targetFieldDistAbs, clampYVecAbs) * targetFieldDistSign;
                        }

                        // The step is rebuilt from prePos, so the Y-adjusted move replaces the
                        // original one.
                        curPos = prePos + new UnityEngine.Vector3(xzVec.x, yVec, xzVec.z);
                    }
                    break;

                case LockTargetYAdjustType.Strong: {
                        float movableHeightMargin = Battle.Instance.Defines.lockTargetYAdjustMovableHeightMargin;
                        float movableHeight = UnitManager.Instance.MovableHeight;
                        // Subtracting the margin from the movable height keeps units from being
                        // lifted right up to the ceiling.
                        float adjustableHeight = UnityEngine.Mathf.Max(0f, movableHeight - movableHeightMargin); // マージン調整を入れて持ち上がりをストップ
                        float adjustableArea = adjustableHeight - UnityEngine.Mathf.Abs(targetPos.y);             // 移動可能エリアにおけるターゲットの位置
                        // A target whose height is beyond the adjustable band turns off the Strong
                        // adjustment for this frame.
                        if (adjustableArea < 0f)
                        {
                            //持ち上がりを止める
                            return curPos;
                        }

                        UnityEngine.Vector3 moveVec = (curPos - prePos);
                        UnityEngine.Vector3 toTargetVec = targetPos - curPos;
                        // Uses the target's last recorded position from the lock controller and
                        // adds only a vertical correction.
                        curPos += getYAdjustVector(moveVec, toTargetVec);
                    }
                    break;
            }
        }

        return curPos;
    }

    /// <summary>
    /// Reshapes a knock-back direction using the type copied from the lock target. XZ drops the
    /// vertical part and renormalizes, and Y keeps only the vertical part. A direction that loses
    /// all its parts becomes a zero vector.
    /// </summary>
    public UnityEngine.Vector3 KnockBackDirectionForLockTarget(UnityEngine.Vector3 preDir)
    {
        UnitActionAxisType type = this.knockBackDirectionType_;

        switch (type) {
            case UnitActionAxisType.XYZ: return preDir;
            case UnitActionAxisType.XZ: {
                   UnityEngine.Vector3 dir_ = preDir;
                   dir_.y = 0;
                   return dir_.normalized;
                }
            case UnitActionAxisType.Y: {
                   UnityEngine.Vector3 dir_ = preDir;
                   dir_.x = 0;
                   dir_.z = 0;
                   return dir_.normalized;
                }
            default: return preDir;
        }
    }

    public float getEvMoveLimitRangeRadius() {
        return evMoveLimitRangeRadius_;
    }

    public float getEvMoveLimitRangeHeight() {
        return evMoveLimitRangeHeight_;
    }

    public bool EvMoveSearchTarget {
        get {
            return evMoveSearchTarget_;
        }
    }

    /// <summary>
    /// The movable area is a cylinder around the world origin: |y| ≤ movableHeight and an XZ
    /// distance ≤ movableRadius. Example: radius 10 and point (12, y, 16) give (6, y, 8), because
    /// (12, 16) is scaled to length 10.
    /// </summary>
    public static UnityEngine.Vector3 clampMoveLimitPosition(
        UnityEngine.Vector3 position,
        out bool failedRadius,
        out bool failedHeight
    ) {
        float movableHeight = UnitManager.Instance.MovableHeight;
        float movableRadius = UnitManager.Instance.MovableRadius;
        UnityEngine.Vector3 result = UnityEngine.Vector3.zero;

        // Height is checked first, and the clamped height is used in both radius branches below.
        // The two failure flags are reported separately.
        failedHeight = true;
        float posY = position.y;
        if (posY < (-movableHeight)) {
            posY = -movableHeight;
        }
        else if (movableHeight < posY) {
            posY = movableHeight;
        }
        else {
            failedHeight = false;
        }

        failedRadius = false;
        UnityEngine.Vector2 positionXZ = new UnityEngine.Vector2(position.x, position.z);
        if ( (movableRadius * movableRadius) < positionXZ.sqrMagnitude ) {
            UnityEngine.Vector2 position2D = positionXZ.normalized * movableRadius;
            result = new UnityEngine.Vector3(position2D.x, posY, position2D.y);
            failedRadius = true;
        }
        else {
            result = new UnityEngine.Vector3(positionXZ.x, posY, positionXZ.y);
        }

        return result;
    }

    public static bool checkSecondLimitPosition(UnityEngine.Vector3 position, float radiusPlus, float heightPlus)
    {
        // Checks against UnitManager's fixed bounds and returns true when the position is outside
        // them.
        float fixedMovableHeight = UnitManager.Instance.FixedMovableHeight;
        float fixedMovableRadius = UnitManager.Instance.FixedMovableRadius;

        // 画面外
        if (position.y < -fixedMovableHeight || fixedMovableHeight < position.y)
        {
            return true;
        }

        UnityEngine.Vector2 positionXZ = new UnityEngine.Vector2(position.x, position.z);
        if ((fixedMovableRadius * fixedMovableRadius) < positionXZ.sqrMagnitude)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// For a radius overflow, returns a ratio that falls from 1 toward 0.01 as the overshoot nears
    /// rangeRadius. Example: overshoot 5 with range 20 gives 1 − 0.99 × 0.25 = 0.7525. In every
    /// other case it returns 1.
    /// </summary>
    public static float calcFieldOverMoveRatio(
        UnityEngine.Vector3 position, bool failedRadius, bool failedHeight,
        float rangeRadius, float rangeHeight
    ) {
        if ( failedRadius )
        {
            UnityEngine.Vector3 posXZ = new UnityEngine.Vector3(position.x, 0.0f, position.z);
            return UnityEngine.Mathf.Lerp( 1.0f, 0.01f, UnityEngine.Mathf.Min(posXZ.magnitude - UnitManager.Instance.MovableRadius, rangeRadius) / rangeRadius );
        }
        else if ( failedHeight )
        {
        }
        return 1.0f;
    }

    protected void calcMoveLimitEffectPosition (
        bool failedRadius, bool failedHeight, float radiusOffsetY,
        ref UnityEngine.Vector3 position, ref UnityEngine.Quaternion rotation
    ) {
        // When both limits fail, the radius effect is used. It faces the world origin, sits 1.4
        // units beyond the boundary point and takes the given height (the unit's center).
        if ( failedRadius )
        {
            rotation = UnityEngine.Quaternion.LookRotation( position * -1.0f ); // ワールド原点の方向が障害物
            position.y = 0;
            position = position + position.normalized * FIELD_LIMIT_EFFECT_OFFSET;
            position.y = radiusOffsetY;
        }
        else if ( failedHeight )
        {
            // The height effect is rotated 90° about X. It is pushed 1.4 units further out: up
            // when above 0, down otherwise.
            rotation = UnityEngine.Quaternion.Euler( 90, 0, 0 );
            position.y = position.y + (0f < position.y ? FIELD_LIMIT_EFFECT_OFFSET : -1.4f);
        }
    }
}
