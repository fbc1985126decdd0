/*
 * Runs a per-unit charge-shot state machine that walks None, Start, Charge, Complete, optionally
 * Keep, then Release, and back to None through Reset. Requests only write nextChargeState_, and
 * update applies at most one transition per call. Each transition starts or stops the looping
 * charge SE, fires the matching event, and drives the countdown timers. updateBuffParams derives
 * the charge duration from a base value and the parent's buffs whenever the dirty flag is set. Two
 * nested effect controllers read the resulting state every update, so setup must have created them
 * before any charge effect can appear.
 */
using Common;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnitCtrl.Skill;

/// <summary>
/// チャージコントローラー.
/// </summary>
public sealed class UnitChargeCtrl : MonoBehaviour
{
    /// <summary>
    /// Child node names that setup looks up under this unit's transform; resetChargeEffectNode can
    /// swap them for a second pair of names.
    /// </summary>
    private const string EffNode1 = "shw_eff_01";
    private const string EffNode2 = "shw_eff_03";
    private const string ChargeEffId = "eff1_0037_01";
    private const string TriggerEffId = "eff1_0039_01";
    private const string CompleteEffId = "eff1_0041_01";
    /// <summary>
    /// One uniform scale used for every effect the nested controllers spawn, both the looping
    /// effects and the one-shot effects.
    /// </summary>
    private const float ChargeEffScale = 0.5f;

    /// <summary>
    /// 親.
    /// </summary>
    private UnitBase parentUnit_;

    /// <summary>
    /// チャージ状態.
    /// </summary>
    [SerializeField]
    private ChargeState chargeState_;

    /// <summary>
    /// 次のチャージ状態.
    /// </summary>
    private ChargeState nextChargeState_;

    /// <summary>
    /// チャージ可能か?.
    /// </summary>
    [SerializeField]
    private bool isEnableCharge_ = true;

    /// <summary>
    /// チャージ時間引数とチャージ速度定数と最大チャージ時間定数からチャージ導入時間を導き
    /// チャージ導入時間を経過したらチャージ開始する処理で使用する.
    /// </summary>
    private float chargeStartSec_ = 0.5f;

    /// <summary>
    /// チャージ完了になるまでの時間.
    /// </summary>
    private float chargeCompleteSecMax_ = 0.75f;

    /// <summary>
    /// チャージが完了になるまでの時間.
    /// </summary>
    private float chargeCompleteSec_ = 0.25f;

    /// <summary>
    /// チャージキープ解除時間.
    /// </summary>
    private float chargeKeepResetSec_ = 1.0f;

    /// <summary>
    /// チャージキープ解除時間デフォルト値.
    /// </summary>
    private float chargeKeepResetDefault_ = 1.0f;

    /// <summary>
    /// チャージジャスト条件範囲.
    /// </summary>
    private ShotDefine.Range chargeJustRange_ = new ShotDefine.Range();

    /// <summary>
    /// バフ計算用チャージ時間の元になるチャージ時間.
    /// </summary>
    private float baseChargeCompleteSecMax_ = 0.75f;

    /// <summary>
    /// エフェクトコントローラ配列.
    /// </summary>
    private List<ChargeEffectCtrl> effectCtrl_ = new List<ChargeEffectCtrl>();

    /// <summary>
    /// 属性SE.
    /// </summary>
    private string attrSeId_ = string.Empty;

    /// <summary>
    /// チャージ状態.
    /// </summary>
    public enum ChargeState
    {
        None,

        Start,

        Charge,

        Complete,

        Keep,

        Release,

        /// <summary>
        /// Reset is only ever held in nextChargeState_. updateCharge turns a pending Reset straight
        /// into None in the same step, so chargeState_ never reads Reset.
        /// </summary>
        Reset,

        /// <summary>
        /// Alias with the same value as Complete, so any comparison against it behaves exactly like
        /// Complete. getChargeRatio's "&gt;= Release" test relies on this declaration order.
        /// </summary>
        CanTransition = Complete,
    }

    public bool EnableCharge
    {
        get
        {
            return this.isEnableCharge_;
        }

        set
        {
            this.isEnableCharge_ = value;
            // Turning charging off mid-charge only queues Reset, so the charge ends on the next
            // update. Turning it off while idle just blocks future chargeStart calls.
            if (!this.isEnableCharge_ && this.chargeState_ != ChargeState.None)
            {
                this.setChargeState(ChargeState.Reset);
            }
        }
    }

    public delegate void OnChargeStart();
    /// <summary>
    /// trigger is true once, on the update that enters the state. It is false on every per-frame
    /// call while the state lasts, including a second call in that same update.
    /// </summary>
    public delegate void OnChargeComplete(bool trigger);
    public delegate void OnChargeKeep(bool trigger);
    public delegate void OnChargeRelease();
    public delegate void OnChargeReset();

    /// <summary>
    /// Subscribers are kept in private delegate fields so that clearEvents can drop every handler
    /// at once.
    /// </summary>
    public event OnChargeStart onChargeStart
    {
        add
        {
            onChargeStart_ = (OnChargeStart)Delegate.Combine(onChargeStart_, value);
        }

        remove
        {
            onChargeStart_ = (OnChargeStart)Delegate.Remove(onChargeStart_, value);
        }
    }

    public event OnChargeComplete onChargeComplete
    {
        add
        {
            onChargeComplete_ = (OnChargeComplete)Delegate.Combine(onChargeComplete_, value);
        }

        remove
        {
            onChargeComplete_ = (OnChargeComplete)Delegate.Remove(onChargeComplete_, value);
        }
    }

    public event OnChargeKeep onChargeKeep
    {
        add
        {
            onChargeKeep_ = (OnChargeKeep)Delegate.Combine(onChargeKeep_, value);
        }

        remove
        {
            onChargeKeep_ = (OnChargeKeep)Delegate.Remove(onChargeKeep_, value);
        }
    }

    public event OnChargeRelease onChargeRelease
    {
        add
        {
            onChargeRelease_ = (OnChargeRelease)Delegate.Combine(onChargeRelease_, value);
        }

        remove
        {
            onChargeRelease_ = (OnChargeRelease)Delegate.Remove(onChargeRelease_, value);
        }
    }

    public event OnChargeReset onChargeReset
    {
        add
        {
            onChargeReset_ = (OnChargeReset)Delegate.Combine(onChargeReset_, value);
        }

        remove
        {
            onChargeReset_ = (OnChargeReset)Delegate.Remove(onChargeReset_, value);
        }
    }

    /// <summary>
    /// チャージジャスト状態取得.
    /// </summary>
    public ShotDefine.Range JustRange
    {
        get
        {
            return chargeJustRange_;
        }
    }

    /// <summary>
    /// パラメータ更新が必要かどうかを判定する.
    /// </summary>
    public bool IsBuffParamDirty
    {
        // Set by setChargeCompleteSecMax, and consumed and cleared by updateBuffParams on the next
        // update that runs with a positive time scale.
        get;
        set;
    }

    /// <summary>
    /// チャージ引数を編集.
    /// </summary>
    /// <param name="sec">チャージ時間 単位 秒.</param>
    public void setChargeStartSec(float sec)
    {
        // Threshold checked by chargeStart(float). With the default 0.5, an input of 0.4 does
        // nothing and an input of 0.5 requests Start.
        this.chargeStartSec_ = sec;
    }

    /// <summary>
    /// チャージ完了までの時間を設定.
    /// </summary>
    /// <param name="sec">時間 単位 秒.</param>
    public void setChargeCompleteSecMax(float sec)
    {
        // Stores only the unbuffed duration. The effective chargeCompleteSecMax_ is recomputed
        // later, and a countdown already running keeps its current remaining time.
        this.baseChargeCompleteSecMax_ = sec;
        this.IsBuffParamDirty = true;
    }

    /// <summary>
    /// 初期化処理.
    /// </summary>
    private void Start()
    {
        parentUnit_ = GetComponent<UnitBase>();

        // バトル定義データ取得.
        var defines = Battle.Instance.Defines;
        if (defines != null)
        {
            // Overrides both the live keep duration and the fallback that setChargeJust and
            // resetChargeJust return to. Without defines, both stay at 1.0.
            chargeKeepResetSec_ = defines.getValue("chargeKeepResetSec");
            chargeKeepResetDefault_ = chargeKeepResetSec_;
        }
    }

    /// <summary>
    /// 手動コンポーネント管理しない場合、毎フレーム更新する.
    /// </summary>
    private void Update()
    {
        // When the global manual flag is set, Unity's Update does nothing, and something outside
        // this class must call update each frame.
        if (UnitBase.debugUpdateComponentManual_g)
        {
            return;
        }

        update();
    }

    /// <summary>
    /// 更新.
    /// ※手動コンポーネント管理する場合は、外部から呼び出す.
    /// </summary>
    public void update()
    {
        if (!enabled)
        {
            return;
        }

        // A zero time scale freezes everything: pending requests stay queued, timers do not
        // advance, and effects are not refreshed.
        if (AppTime.TimeScale > 0.0f)
        {
            this.updateBuffParams();

            // チャージ周りの更新.
            updateCharge();

            // Effects are refreshed after updateCharge, so they react to the state reached in this
            // same update.
            foreach (var ctrl in this.effectCtrl_)
            {
                ctrl.update(this.parentUnit_, this.chargeState_);
            }
        }
    }

    private void OnDestroy()
    {
        this.parentUnit_ = null;

        this.effectCtrl_.Clear();
        this.effectCtrl_ = null;
    }

    public void setup()
    {
        // The first controller falls back to this unit's own transform when the named child is
        // missing, so it always has a node.
        var node = Util.FindChildTrans(base.transform, EffNode1);
        if (null == node)
        {
            node = this.transform;
        }

        var ctrl1 = new ChargeEffectCtrl();
        ctrl1.setup(node);
        this.effectCtrl_.Add(ctrl1);

        // The second controller is added even when its node is missing. Indices 0 and 1 then
        // always exist for resetChargeEffectNode, and a controller with no node never shows an
        // effect.
        var ctrl2 = new ChargeEffectCtrl();
        this.effectCtrl_.Add(ctrl2);
        var node2 = Util.FindChildTrans(base.transform, EffNode2);
        if (null != node2)
        {
            ctrl2.setup(node2);
        }
    }

    public void resetChargeEffectNode(bool spw=false)
    {
        var nodeIds = new string[]{ UnitChargeCtrl.EffNode1, UnitChargeCtrl.EffNode2 };
        var nodeIds_s = new string[]{ "spw_eff_01", "spw_eff_03" };
        // Only the first two controllers are rebound, matching the two names in each array.
        for (var i = 0; i < this.effectCtrl_.Count && i < 2; ++i)
        {
            var nodeSet = spw ? nodeIds_s : nodeIds;
            var id = nodeSet[i];
            var node = Util.FindChildTrans(base.transform, id);
            // Unlike setup, there is no fallback here. If the lookup yields null, that
            // controller's next update stops its effects.
            this.effectCtrl_[i].setup(node);
        }
    }

    /// <summary>
    /// チャージ中か？.
    /// </summary>
    public bool isHalfCharge()
    {
        // True while charging once less than half of the duration remains. For example, 0.3 / 0.75
        // = 0.4 returns true, while 0.5 / 0.75 = 0.67 returns false.
        if (chargeState_ == ChargeState.Charge && chargeCompleteSec_ / chargeCompleteSecMax_ < 0.5f)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// チャージ率を取得(%表示用).
    /// </summary>
    /// <returns>The charge ratio.</returns>
    public float getChargeRatio()
    {
        // Release, Reset and idle all read as an empty gauge.
        if (chargeState_ == ChargeState.None || chargeState_ >= ChargeState.Release)
        {
            return 0.0f;
        }

        if (chargeState_ == ChargeState.Complete || chargeState_ == ChargeState.Keep)
        {
            return 1.0f;
        }

        // Elapsed fraction of the countdown. With a max of 0.75 and 0.25 remaining, (0.75 - 0.25)
        // / 0.75 = 0.667. The 0.001 floor from updateBuffParams keeps the divisor above zero once
        // buffs have been applied.
        return (chargeCompleteSecMax_ - chargeCompleteSec_) / chargeCompleteSecMax_;
    }

    /// <summary>
    /// チャージジャスト管理用ゲージ取得.
    /// </summary>
    public float getChargeResetRatio()
    {
        if (chargeState_ == ChargeState.Keep)
        {
            // Remaining fraction of the keep window: 1.0 on entering Keep, falling to 0.0 when
            // Keep expires and a Reset is queued.
            return chargeKeepSec_ / chargeKeepResetSec_;
        }

        return 0.0f;
    }

    /// <summary>
    /// チャージ完了にかかる時間を取得.
    /// </summary>
    /// <returns>The charge complete sec.</returns>
    public float getChargeCompleteSec()
    {
        return chargeCompleteSecMax_;
    }

    /// <summary>
    /// ジャスト状態か取得.
    /// </summary>
    /// <returns></returns>
    public bool isChargeJust()
    {
        if (chargeJustRange_.isValid())
        {
            // Elapsed fraction of the keep window, the inverse of getChargeResetRatio. With a
            // window of 1.0 and 0.7 remaining, the ratio is 0.3, which is then tested against the
            // just range. The state is not checked here.
            var ratio = 1.0f - (chargeKeepSec_ / chargeKeepResetSec_);
            if (chargeJustRange_.isInRange(ratio))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// ジャスト状態時間を設定.
    /// </summary>
    public void setChargeJust(float keepTime, float rangeMin, float rangeMax)
    {
        // A keepTime of zero or below keeps the default from defines. The new window only takes
        // effect the next time Keep is entered, because chargeKeepSec_ is loaded at that moment.
        chargeKeepResetSec_ = keepTime > 0.0f ? keepTime : chargeKeepResetDefault_;
        chargeJustRange_.Begin = rangeMin;
        chargeJustRange_.End = rangeMax;
    }

    /// <summary>
    /// ジャスト状態をリセット.
    /// </summary>
    public void resetChargeJust()
    {
        // Zeroes both range ends so that isChargeJust only matches again after a new
        // setChargeJust.
        chargeKeepResetSec_ = chargeKeepResetDefault_;
        chargeJustRange_.Begin = 0.0f;
        chargeJustRange_.End = 0.0f;
    }

    /// <summary>
    /// チャージ状態を取得.
    /// </summary>
    public ChargeState getChargeState()
    {
        return chargeState_;
    }

    /// <summary>
    /// チャージ状態を変更する.
    /// </summary>
    public void setChargeState(ChargeState state)
    {
        // Changes are deferred. The real state, its events and its SE only change inside the next
        // updateCharge, and a later call before then overwrites this one.
        nextChargeState_ = state;
    }

    /// <summary>
    /// チャージ開始.
    /// </summary>
    public void chargeStart()
    {
        // Starts only from idle. Repeated calls during a charge are ignored, and nothing happens
        // while charging is disabled.
        if (isEnableCharge_ && chargeState_ == ChargeState.None)
        {
            setChargeState(ChargeState.Start);
        }
    }

    /// <summary>
    /// チャージ開始（チャージ時間が設定値を超えたら）.
    /// </summary>
    /// <param name="inputSec">どれだけ経過したか.</param>
    public void chargeStart(float inputSec)
    {
        if (chargeStartSec_ <= inputSec)
        {
            chargeStart();
        }
    }

    /// <summary>
    /// チャージ解放.
    /// </summary>
    public bool chargeRelease()
    {
        // A pending Reset wins over the release, so a charge already being cancelled cannot also
        // fire a release.
        if (chargeState_ == ChargeState.Complete && nextChargeState_ != ChargeState.Reset)
        {
            setChargeState(ChargeState.Release);
            return true;
        }

        // Any other state, including Charge and Keep, cancels the charge. Releasing from Keep goes
        // through requestChargeRelease instead.
        setChargeState(ChargeState.Reset);
        return false;
    }

    /// <summary>
    /// キープ状態にリクエスト.
    /// </summary>
    public void requestChargeKeep()
    {
        if (chargeState_ == ChargeState.Complete && nextChargeState_ != ChargeState.Reset)
        {
            setChargeState(ChargeState.Keep);
        }
    }

    /// <summary>
    /// チャージ解放リクエスト.
    /// </summary>
    public void requestChargeRelease()
    {
        // The only path from Keep to Release. Outside Keep, the call does nothing and does not
        // reset.
        if (chargeState_ == ChargeState.Keep && nextChargeState_ != ChargeState.Reset)
        {
            setChargeState(ChargeState.Release);
        }
    }

    /// <summary>
    /// チャージリセットリクエスト.
    /// </summary>
    public void requestChargeReset()
    {
        setChargeState(ChargeState.Reset);
    }

    /// <summary>
    /// チャージリセット即時反映.
    /// </summary>
    public void immediateChargeReset()
    {
        // Skips the one-update delay of the queued path. Because both states are set to None, the
        // next updateCharge sees no transition and does not fire reset again.
        chargeState_ = nextChargeState_ = ChargeState.None;
        this.parentUnit_.stopSE(ref this.seHandleCharge_);
        this.parentUnit_.stopSE(ref this.seHandleChargeAttr_);
        chargeCompleteTime_ = 0.0f;
        if (onChargeReset_ != null)
        {
            onChargeReset_();
        }
    }

    /// <summary>
    /// チャージ状態チェック.
    /// </summary>
    private void checkStateChange
    (
        ChargeState current,
        ChargeState next,
        ChargeState assumed
    )
    {
    }

    /// <summary>
    /// チャージ更新（チャージ状態を適切に変更.
    /// </summary>
    private void updateCharge()
    {
        // 状態変更.
        if (chargeState_ != nextChargeState_)
        {
            // Leaving idle reloads the countdown from the current buffed duration. This is the
            // only place the countdown is refilled.
            if (chargeState_ == ChargeState.None)
            {
                chargeCompleteSec_ = chargeCompleteSecMax_;
            }

            if (nextChargeState_ == ChargeState.Start)
            {
                checkStateChange(chargeState_, nextChargeState_, ChargeState.None);
                chargeState_ = nextChargeState_;
                // The handle is kept so that Reset or immediateChargeReset can stop this loop
                // later.
                this.seHandleCharge_ = this.parentUnit_.playSE("se_chg_charge_lp_01", true);
                if (this.attrSeId_ != string.Empty)
                {
                    this.seHandleChargeAttr_ = this.parentUnit_.playSE(this.attrSeId_, true);
                }
                // Queued, not applied, so the countdown only starts on the following update, one
                // update after Start.
                setChargeState(ChargeState.Charge);
                if (onChargeStart_ != null)
                {
                    onChargeStart_();
                }
            }
            else if (nextChargeState_ == ChargeState.Charge)
            {
                checkStateChange(chargeState_, nextChargeState_, ChargeState.Start);
                chargeState_ = nextChargeState_;
            }
            else if (nextChargeState_ == ChargeState.Complete)
            {
                checkStateChange(chargeState_, nextChargeState_, ChargeState.Charge);
                chargeState_ = nextChargeState_;
                this.parentUnit_.playSE("se_chg_charge_max_01", true);
                chargeCompleteTime_ = 0;
                if (onChargeComplete_ != null)
                {
                    // The per-state block below also calls this handler with false in the same
                    // update.
                    onChargeComplete_(true);
                }
            }
            else if (nextChargeState_ == ChargeState.Keep)
            {
                checkStateChange(chargeState_, nextChargeState_, ChargeState.Keep);
                chargeState_ = nextChargeState_;
                // Refills the keep timer from the current window length set by setChargeJust or
                // the defaults.
                chargeKeepSec_ = chargeKeepResetSec_;
                if (onChargeKeep_ != null)
                {
                    onChargeKeep_(true);
                }
            }
            else if (nextChargeState_ == ChargeState.Release)
            {
                checkStateChange(chargeState_, nextChargeState_, ChargeState.Complete);
                chargeState_ = nextChargeState_;
                // Release lasts for one update: the queued Reset returns the state to None on the
                // next update.
                setChargeState(ChargeState.Reset);
                if (onChargeRelease_ != null)
                {
                    onChargeRelease_();
                }
            }
            else if (nextChargeState_ == ChargeState.Reset)
            {
                // nextChargeState_ is set to None first, so the assignment below lands on None
                // directly rather than on Reset.
                setChargeState(ChargeState.None);
                chargeState_ = nextChargeState_;
                this.parentUnit_.stopSE(ref this.seHandleCharge_);
                this.parentUnit_.stopSE(ref this.seHandleChargeAttr_);
                chargeCompleteTime_ = 0;
                if (onChargeReset_ != null)
                {
                    onChargeReset_();
                }
            }
            else if (nextChargeState_ == ChargeState.None)
            {
                // Reached only when None is queued from outside. It changes the state without
                // stopping SE or firing events.
                checkStateChange(chargeState_, nextChargeState_, ChargeState.Reset);
                chargeState_ = nextChargeState_;
            }
        }

        // 各チャージ状態の更新.
        if (chargeState_ == ChargeState.Charge)
        {
            // Counts down the remaining time. With a max of 0.75 at a delta of 1/60, Complete is
            // queued after about 45 updates in Charge.
            chargeCompleteSec_ -= AppTime.DeltaTime;
            if (chargeCompleteSec_ <= 0.0f)
            {
                setChargeState(ChargeState.Complete);
            }
        }
        else if (chargeState_ == ChargeState.Complete)
        {
            // Accumulates the time since completion that getChargeCompleteCourse returns. It is
            // zeroed on entering Complete and on reset.
            chargeCompleteTime_ += AppTime.DeltaTime;
            if (onChargeComplete_ != null)
            {
                onChargeComplete_(false);
            }
        }
        else if (chargeState_ == ChargeState.Keep)
        {
            chargeKeepSec_ -= AppTime.DeltaTime;
            if (onChargeKeep_ != null)
            {
                onChargeKeep_(false);
            }

            // Clamped to zero so that the gauge and the just ratio stay within 0 to 1 during the
            // final update.
            if (chargeKeepSec_ <= 0.0f)
            {
                chargeKeepSec_ = 0.0f;
                setChargeState(ChargeState.Reset);
            }
        }
    }

    /// <summary>
    /// Drops every subscriber, including ones added through the events by other objects.
    /// </summary>
    public void clearEvents()
    {
        this.onChargeStart_ = null;
        this.onChargeReset_ = null;
        this.onChargeKeep_ = null;
        this.onChargeComplete_ = null;
        this.onChargeRelease_ = null;
    }

    /// <summary>
    /// チャージ完了からの経過時間を取得.
    /// </summary>
    public float getChargeCompleteCourse()
    {
        return chargeCompleteTime_;
    }

    /// <summary>
    /// Owns at most one looping charge effect and one looping complete effect on a single node, and
    /// switches them from the state passed in each update.
    /// </summary>
    private sealed class ChargeEffectCtrl
    {
        private Common.EffectBody chargeEffect_;
        private Common.EffectBody completeEffect_;
        private Transform chargeNode_;

        public void setup(Transform node)
        {
            this.chargeNode_ = node;
        }

        private void playEffect(string id, Transform node, ref EffectBody body, float scale=1.0f)
        {
            // The created body is written back through ref into the caller's field, so a non-null
            // field means the effect is currently playing.
            body = EffectManager.Instance.create(id, node, Vector3.zero, Quaternion.identity, Vector3.one*scale);
            body.play();
        }

        private void playOneShotEffect(string id, Transform node, float scale=1.0f)
        {
            EffectManager.Instance.playOneShot(id, node, Vector3.zero, Quaternion.identity, Vector3.one*scale);
        }

        private void stopEffect(ref EffectBody body)
        {
            body.stop();
            // Clearing the field allows the next update to create the effect again when the
            // conditions return.
            body = null;
        }

        public void update(UnitBase parent, ChargeState state)
        {
            // Without a node, any effects still playing are stopped and nothing new is created.
            if (null == this.chargeNode_)
            {
                if (null != this.chargeEffect_)
                {
                    this.stopEffect(ref this.chargeEffect_);
                }
                if (null != this.completeEffect_)
                {
                    this.stopEffect(ref this.completeEffect_);
                }
                return;
            }
            // The looping effect starts only in Charge while the shoot check holds. It ends, with
            // a one-shot burst, once the state leaves Charge or the combat check holds.
            if (null == this.chargeEffect_)
            {
                if (UnitChargeCtrl.ChargeState.Charge == state &&
                    parent.ActionCtrl.isShootMode())
                {
                    playEffect(ChargeEffId, this.chargeNode_, ref this.chargeEffect_, ChargeEffScale);
                }
            }
            else if (ChargeState.Charge != state || parent.ActionCtrl.isCombatMode())
            {
                this.stopEffect(ref this.chargeEffect_);
                playOneShotEffect(TriggerEffId, this.chargeNode_, ChargeEffScale);
            }

            // The complete effect follows the same pattern, but covers both Complete and Keep so
            // that it persists through the keep window.
            if (null == this.completeEffect_)
            {
                if (isChargeComplete(state) &&
                    parent.ActionCtrl.isShootMode())
                {
                    playEffect(CompleteEffId, this.chargeNode_, ref this.completeEffect_, ChargeEffScale);
                }
            }
            else if (!isChargeComplete(state) || parent.ActionCtrl.isCombatMode())
            {
                this.stopEffect(ref this.completeEffect_);
                playOneShotEffect(TriggerEffId, this.chargeNode_, ChargeEffScale);
            }
        }

        private bool isChargeComplete(ChargeState state)
        {
            if (state == UnitChargeCtrl.ChargeState.Complete ||
                state == UnitChargeCtrl.ChargeState.Keep)
            {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// チャージ完了からの経過時間.
    /// </summary>
    private float chargeCompleteTime_;

    /// <summary>
    /// チャージキープ残り時間.
    /// </summary>
    private float chargeKeepSec_;

    /// <summary>
    /// チャージSE用ハンドル.
    /// </summary>
    private int seHandleCharge_;

    /// <summary>
    /// 属性チャージSE用ハンドル.
    /// </summary>
    private int seHandleChargeAttr_;

    /// <summary>
    /// チャージ開始イベント.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private OnChargeStart onChargeStart_;

    /// <summary>
    /// チャージ完了イベント.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private OnChargeComplete onChargeComplete_;

    /// <summary>
    /// チャージキープ状態イベント.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private OnChargeKeep onChargeKeep_;

    /// <summary>
    /// チャージ解放イベント.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private OnChargeRelease onChargeRelease_;

    /// <summary>
    /// チャージリセットイベント.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private OnChargeReset onChargeReset_;

    /// <summary>
    /// 外部からの情報でチャージ属性を更新する
    /// </summary>
    public void setAttributeSe(byte attribute)
    {
        // Only the gravity and thunder attributes get an extra looping SE. Any other value clears
        // it, so Start then plays only the base loop. The id is read when Start is applied.
        if (attribute == (byte)AttributeIndex.gravity)
        {
            this.attrSeId_ = "se_atr_gravity_add_lp_03";
        }
        else if (attribute == (byte)AttributeIndex.thunder)
        {
            this.attrSeId_ = "se_atr_thunder_add_lp_03";
        }
        else
        {
            this.attrSeId_ = string.Empty;
        }
    }

    /// <summary>
    /// バフ計算用パラメータ更新.
    /// </summary>
    protected void updateBuffParams()
    {
        // 再計算が必要じゃないなら何もしない.
        if (!this.IsBuffParamDirty)
        {
            return;
        }
        // Cleared before recalculating, so each dirty flag is applied exactly once.
        this.IsBuffParamDirty = false;

        // バフパラメータ.
        var buffParams = this.parentUnit_.getBattleParam().buffParams;

        // チャージ時間計算.
        var timeAdd = buffParams.chargeShotTimePct;
        // While the shot controller reports IsExecSpAltShot, the buff percentage is ignored and
        // the base duration is used.
        if (null != this.parentUnit_.ActionCtrl &&
            this.parentUnit_.ActionCtrl.getShotCtrl().IsExecSpAltShot)
        {
            timeAdd = 0.0f;
        }
        this.chargeCompleteSecMax_ = SkillDetail.calcTotalPercentAdding(this.baseChargeCompleteSecMax_, timeAdd);
        // Floors the duration at 0.001 s, so the ratio divisions stay finite and a charge takes at
        // least one update.
        this.chargeCompleteSecMax_ = Mathf.Max(0.001f, this.chargeCompleteSecMax_);
    }
}
