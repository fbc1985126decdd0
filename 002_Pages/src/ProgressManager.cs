/*
 * Runs one battle, from loading through its areas to leaving for a result page, as a state machine
 * whose phase methods each take a state code: the -3 case starts the phase's work, the -2 case
 * holds the checks that move to the next phase, and the -1 case mostly reports load progress.
 * Awake puts the machine in an idle phase, and nothing moves until setup stores the battle inputs
 * and enters phaseSetup. The normal path is setup, stage load, bullet pool, player sync, area
 * battle, area clear, then either the area change result and back to battle or the end API and
 * quit. Retry, stock retry, exit and disconnect branch off the area battle or Update and meet the
 * same end or reload phases. Callbacks from UniRx streams, synchronizer waits and server requests
 * only set shared flags such as goNext_, isRunning_, isEnded_ and isSending_, and the polling
 * cases read these flags to decide when to move on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UniRx;
using Common;
using Fx;
using IO;
using Sub;
using WebApi;
using WebApi.Decoder;
using FSMBase = StateMachineBase.FSMBase;
using Decoder = WebApi.Decoder;
using UniversalFader = Common.UniversalFader;

/// <summary>
/// バトルのオブザーバー
/// </summary>
public sealed class ProgressManager : MonoBehaviour
{
    /// <summary>
    /// Log slot used by makeAreaResult for any supporter unit in place of its PlayerSlot, so all
    /// supporter stats go to this one index.
    /// </summary>
    private const int DEFAULT_SUPPORTER_SLOT_ID = 3;
    private const int AREAMAXCOUNT = 8;


    ///////////////////////////////////////////////////////////////////////////
    // パブリックメンバ変数

    /// <summary>
    /// エリアマネージャー
    /// </summary>
    [SerializeField]
    private AreaManager areaManager_ = null;

    /// <summary>
    /// エリア情報
    /// </summary>
    public BattleAreaInfo AreaInfo
    {
        // Returns the same object that setup, startFunction and startFunctionClearPool fill in
        // place; assigning a new one makes later setup calls fill the new instance.
        get { return areaInfo_; }
        set { areaInfo_ = value; }
    }

    /// <summary>
    /// ウェーブマネージャー
    /// </summary>
    [SerializeField]
    private WaveManager waveManager_ = null;

    /// <summary>
    /// 開始設定
    /// </summary>
    private BattleStartSetting setting_ = null;

    /// <summary>
    /// 行軍情報
    /// </summary>
    private MarchInfo marchInfo_ = null;

    /// <summary>
    /// バトルルール情報
    /// </summary>
    private BattleRuleBuffs buffs_ = null;

    /// <summary>
    /// 結果
    /// </summary>
    private BattleResult result_ = null;

    /// <summary>
    /// バトル警告
    /// </summary>
    private BattleWarning warning_ = null;

    /// <summary>
    /// 現在のエリア
    /// </summary>
    private int nowArea_ = 0;

    /// <summary>
    /// 総エリア数
    /// </summary>
    private int areaNum_ = 0;

    /// <summary>
    /// 現在エリア情報
    /// </summary>
    private BattleAreaInfo areaInfo_ = null;
    
    /// <summary>
    /// ステートマシン取得
    /// </summary>
    private MyFSM state_ = null;
    /// <summary>
    /// Holds the loading overlay that the area result starts in online mode; closeTips clears it,
    /// and a new assignment disposes the previous one.
    /// </summary>
    private SerialDisposable areaResultHandle_ = new SerialDisposable();
    /// <summary>
    /// Subscription to the area manager's setup notice; phaseAreaBattle disposes and replaces it
    /// each time it is entered.
    /// </summary>
    private IDisposable areaSetupHandle_;
    /// <summary>
    /// Loading effect started in Awake and again by both retry phases; closeTips disposes it and
    /// sets it to null so a later call does nothing.
    /// </summary>
    private LoadingEffect.Handle handle_ = null;


    /////////////////////////////////////
    // ステージフラグ

    public byte[] stageFlags;


    ///////////////////////////////////////////////////////////////////////////
    // プライベートメンバ変数

    /// <summary>
    /// 準備が完了したか
    /// </summary>
    private bool isReady_ = false;

    /// <summary>
    /// クリアしたかどうか
    /// </summary>
    private bool isClear_ = false;

    /// <summary>
    /// 終了するかどうか（もうGameに飛んだかどうか）
    /// </summary>
    private bool isQuit_ = false;

    /// <summary>
    /// 実行中かどうか
    /// </summary>
    private bool isRunningAreaResult_ = false;
    
    /// <summary>
    /// バトル離脱
    /// </summary>
    private bool isAbort_ = false;

    /// <summary>
    /// 同期をとるかどうか
    /// </summary>
    private bool isDisableSyncUnit_ = false;

    /// <summary>
    /// 強制退出リクエスト状態
    /// </summary>
    private bool isRequestForceExit_ = false;

    /// <summary>
    /// 切断リクエスト状態
    /// </summary>
    private bool isRequestDisconnect_ = false;

    /// <summary>
    /// BOSS撤退リクエスト状態
    /// </summary>
    private bool isRequestBossEscape_ = false;

    /// <summary>
    /// 次へ
    /// </summary>
    private bool goNext_ = false;

    /// <summary>
    /// 終了まで待つ
    /// </summary>
    private bool isRunning_ = false;

    /// <summary>
    /// 終了した
    /// </summary>
    private bool isEnded_ = false;

    /// <summary>
    /// 送信した
    /// </summary>
    private bool isSending_ = false;
    /// <summary>
    /// Holds the timer and icon from playDelayedConnectingIcon; each new assignment or a stop call
    /// disposes whatever was there before.
    /// </summary>
    private SerialDisposable delayedConnectingIconDisposable_ = new SerialDisposable();

    /// <summary>
    /// リトライ種別
    /// </summary>
    private int retryType_ = 10;

    /// <summary>
    /// Screen mode captured in Awake before it is forced off; phaseQuitBattle and
    /// phaseDisconnectBattle put it back before leaving the battle.
    /// </summary>
    private bool prev9x16mode_ = false;

    /// <summary>
    /// Empty subclass so the manager can own a concrete FSMBase instance; all phase logic lives in
    /// this class's methods.
    /// </summary>
    private class MyFSM : FSMBase
    {

    }

    ///////////////////////////////////////////////////////////////////////////
    // ローカルメソッド

    /// <summary>
    /// 起動
    /// </summary>
    private void Awake()
    {
        //ローカルで保持しているAreaInfoの初期化
        nowArea_ = 1;
        // Elapsed quest time starts at zero and only grows in updateInAction; phaseRetry and
        // phaseStockRetry reset it again.
        QuestTotalElapsedTime = 0.0f;
        // Filled later by setup and by each area load; it must exist before setup calls
        // areaInfo_.setup on it.
        areaInfo_ = new BattleAreaInfo();

        /////////////////////////////////////
        // ステージフラグ

        stageFlags = new byte[4];

        // Every battle flag starts false so a reused component does not carry state from an
        // earlier battle.
        isReady_ = false;
        isClear_ = false;
        isRunningAreaResult_ = false;
        isAbort_ = false;
        isDisableSyncUnit_ = false;
        isRequestForceExit_ = false;
        isRequestDisconnect_ = false;
        isRequestBossEscape_ = false;
        goNext_ = false;
        isRunning_ = false;
        isEnded_ = false;
        isSending_ = false;

        // The tutorial branch of phaseQuitBattle notes that this same call hides the screen in
        // black; here it covers the screen while the battle loads.
        Foreground.Instance.UniversalFader.play(1.0f, 0.0f);

        // This loading effect stays up until closeTips disposes it, which happens when the first
        // area is ready or on disconnect.
        handle_ = LoadingEffect.play(LoadingEffect.Type.SetupBattle);

        // The current forced 9x16 value is saved before being turned off, so leaving the battle
        // can restore exactly what was set before.
        prev9x16mode_ = Core.SafeArea.AutoSafeAreaRectTransform.ForceSet9x16Raw;
        Core.SafeArea.AutoSafeAreaRectTransform.setForceSet9x16(false);

        //ステート登録
        state_ = new MyFSM();
        // phaseNone has empty cases, so the battle idles here until setup switches to phaseSetup.
        state_.transition(new FSMBase.State(phaseNone));
    }

    private void OnDestroy()
    {
        // Both serial holders are disposed so a pending loading overlay or delayed connecting icon
        // does not outlive the manager.
        if (areaResultHandle_ != null)
        {
            areaResultHandle_.Dispose();
        }
        if (delayedConnectingIconDisposable_ != null)
        {
            delayedConnectingIconDisposable_.Dispose();
        }
        delayedConnectingIconDisposable_ = null;

        if (null != areaManager_)
        {
            // Guarded because the serialized area manager may be unassigned; the other calls here
            // do not depend on it.
            areaManager_.ClearAreaNumChecker.onDestroy();
        }

        // Matches the BattleScore.initialize done in setup; both score systems are torn down even
        // if the battle ended early.
        BattleScore.terminate();
        BattleScoreV2.terminate();
    }

    /// <summary>
    /// 更新
    /// </summary>
    private void Update()
    {
        // A disconnect request from requestDisconnect is handled here, before state_.update(), so
        // the disconnect phase replaces whatever phase was running this frame.
        if (isRequestDisconnect_)
        {
            // The flag is cleared first so one request causes only one transition, even if the
            // request is made again later.
            isRequestDisconnect_ = false;

            // ステートを切断に変更
            state_.transition(new FSMBase.State(phaseDisconnectBattle));
        }

        //ステート更新
        state_.update();
    }

    /// <summary>
    /// Entry point called after Awake, which must already have created areaInfo_ and state_; it
    /// stores the battle inputs, starts scoring and the sound player, and starts the phase chain.
    /// </summary>
    public void setup(BattleStartSetting setting, BattleResult result, BattleRuleBuffs buffs, MarchInfo marchInfo)
    {
        setting_ = setting;
        marchInfo_ = marchInfo;
        buffs_ = buffs;
        result_ = result;

        warning_ = new BattleWarning();

        // Cleared here because only some end API responses fill them; a tutorial end leaves
        // canFollow false and only the march end sets march.
        result_.canFollow = false;
        result_.march = null;

        Stage_Data_TableAccessor.Line dat = Battle.Instance.NowStageDataLine;

        int limitScore = dat.stageTimeScore;
        // areaNum_ is the count of areas in the stage; phaseClearBattle ends the quest once
        // nowArea_ passes it.
        areaNum_ = dat.areas.Count;
        IsEnableTimeSaving = dat.IsEnableTimeSaving;
        IsEnableResetBossPosition = dat.ISEnableResetBossPosition;

        if (setting_.isDebugMode)
        {
            // In debug mode the start area comes from the setting but is kept in range, e.g. with
            // 3 areas areaNo 0 becomes 1 and areaNo 9 becomes 3.
            nowArea_ = Mathf.Clamp(setting.areaNo, 1, areaNum_);
        }

        // Scoring is given the area count, the start area and the stage's time score limit before
        // any area runs.
        BattleScore.initialize(areaNum_, nowArea_, limitScore);

        // A supporter is attached for any support type except NoSupport; the same test is repeated
        // in both start functions.
        bool attachSupporter = setting_.supportType != (int)Quest_LevelTableAccessor.SupportType.NoSupport;

        // Area info is built here once so it is ready before phaseSetup; startFunction builds it
        // again when the stage loads.
        areaInfo_.setup(setting_, nowArea_, attachSupporter, buffs_, marchInfo_);

        BattleSoundPlayer.Instance.setup(dat.IsEnableChangeFadeMusic);

        //ステート変更
        state_.transition(new FSMBase.State(phaseSetup));
    }

    /// <summary>
    /// Loads the first area: builds area info for nowArea_, passes it to the area manager, and sets
    /// up the area talk; phaseLoadStageData calls it once.
    /// </summary>
    private void startFunction()
    {
        bool attachSupporter = setting_.supportType != (int)Quest_LevelTableAccessor.SupportType.NoSupport;
        areaInfo_.setup(setting_, nowArea_, attachSupporter, buffs_, marchInfo_);
        areaManager_.setup(areaInfo_);
        Battle.Instance.CommTalk.setupArea(nowArea_);
    }

    /// <summary>
    /// Same as startFunction but unloads every pooled prefab first, so the previous area's assets
    /// are dropped; used between areas and on both retries.
    /// </summary>
    private void startFunctionClearPool()
    {
        bool attachSupporter = setting_.supportType != (int)Quest_LevelTableAccessor.SupportType.NoSupport;
        ServiceLocator<PrefabPoolManager>.Instance.unloadAllPrefab();
        areaInfo_.setup(setting_, nowArea_, attachSupporter, buffs_, marchInfo_);
        areaManager_.setup(areaInfo_);
        Battle.Instance.CommTalk.setupArea(nowArea_);
    }

    /// <summary>
    /// Returns true while the caller should keep waiting; startBattleFxAreaResultCoroutine loops
    /// while it returns true.
    /// </summary>
    public delegate bool WaitFunction();
    /// <summary>
    /// Returns true while bullet loads, effect loads or the area manager's readiness are still
    /// pending, checked in that order, and false only when all three are done.
    /// </summary>
    private bool checkFunction()
    {
        if (!BulletManager.Instance.isLoadRequestComplete())
        {
            return true;
        }

        if (!EffectManager.Instance.isLoadRequestComplete())
        {
            return true;
        }
        return (!areaManager_.IsReady) ? true : false;
    }

    /// <summary>
    /// バトル結果作成
    /// </summary>
    private void makeBattleResult()
    {
        // Does nothing when setup never ran, because result_ is only set there.
        if (result_ == null)
        {
            return;
        }

        // isClear_ is only set true when the last area is cleared, so an exit, disconnect or debug
        // end reports false.
        result_.isCleared = isClear_;

        //スコア回り
        result_.scoreInfo = BattleScore.Instance.ScoreInfo;
        result_.totalScore = BattleScore.Instance.TotalScore;

        // Total time is floored to whole seconds, e.g. a summed clear time of 83.7 is stored as
        // 83.
        result_.totalTime = Mathf.Floor(Battle.Instance.LogMan.PlayerLog.getTotalAreaClearTime());
    }

    /// <summary>
    /// バトル警告セットアップ
    /// </summary>
    public void setupBattleWarning(float limitTime)
    {
        // Any limit below -1 becomes ten hours in seconds (36000); -1 and all larger values are
        // kept as given, e.g. -5 becomes 36000 while -1 stays -1.
        limitTime = (-1.0f <= limitTime) ? limitTime : (float)TimeSpan.FromHours(10).TotalSeconds;

        BattleDefines defines = Battle.Instance.Defines;
        // The rest time and HP ratio thresholds are read from the battle defines by name.
        warning_.setup(limitTime,
            defines.getValue("warningTimeRest"), defines.getValue("warningHpRatio")
            );
    }

    /// <summary>
    /// バトル警告更新
    /// </summary>
    private void updateWarning()
    {
        // The warning follows the area's limit timer, using the elapsed time the finish condition
        // reports.
        AreaFinishCondition.OutputLimitTime info = AreaMan.FinishCondition.LimitTimeInfo;
        warning_.update(info.ElapsedTime);
        // The UI may not exist yet, so the warning flag is only pushed when there is an instance.
        if ( BattleUI.BattleUICtrl.Instance!=null ) BattleUI.BattleUICtrl.Instance.setTimeWarningActive(warning_.IsWarning);
    }

    public void stopWarning()
    {
        // Public so outside code can clear the warning; the clear, retry and exit phases call the
        // same reset through warning_ directly.
        warning_.reset();
    }

    /// <summary>
    /// ゲーム中更新
    /// </summary>
    private void updateInAction()
    {
        // Warning, score and quest time all pause whenever the area is not in action, such as
        // during demos or results.
        if (!areaManager_.IsInAction)
        {
            return;
        }

        updateWarning();

        //バトルスコア更新
        BattleScore.Instance.update();

        // Quest time grows by the app's frame delta, so it follows whatever scaling AppTime
        // applies.
        QuestTotalElapsedTime += AppTime.DeltaTime;
    }

    /// <summary>
    /// ステート無しフェーズ
    /// </summary>
    private int phaseNone(int state)
    {
        // All cases are empty, so this phase holds the machine still until setup moves it on.
        switch (state)
        {
            case -3:
                {
                    break;
                }

            case -2:
                {
                    break;
                }

            case -1:
                {
                    break;
                }
        }

        return 0;
    }

    private int phaseSetup(int state)
    {
        switch (state)
        {
            case -3:
                {
                    // goNext_ turns true only when the battle UI has been created and its setup
                    // callback runs; the -2 case waits for it.
                    goNext_ = false;
                    BattleUI.BattleUICtrl.createBattleUI().Subscribe(_ =>
                    {
                        BattleUI.BattleUICtrl.Instance.setup(() => goNext_ = true);
                    });

                    /////////////////////////////////////
                    // 演出用のbattleデータをセット

                    int playerNum = Battle.Instance.MyPlayerNum;

                    // Actress ids stay 0 when this player's slot in playerSettings is null, and
                    // the cut manager is still set up with them.
                    uint actressId = 0;
                    uint exActressId = 0;
                    if (setting_.playerSettings[playerNum] != null)
                    {
                        actressId = setting_.playerSettings[playerNum].Character.ActressId;
                        exActressId = setting_.playerSettings[playerNum].Character.ExActressId;
                    }

                    AreaMan.CutMan.setupStageData(setting_.stageCode, actressId, exActressId);
                    break;
                }

            case -2:
                {
                    // Both the UI and the cut manager's stage data must be ready before loading
                    // the stage.
                    if (goNext_ && AreaMan.CutMan.IsReadyStage)
                    {
                        // All battle effects are made inactive before stage data starts loading.
                        BattleUI.Fx.BattleFxCtrl.Instance.InActiveAllFx();
                        state_.transition(new FSMBase.State(phaseLoadStageData));
                        // goNext_ is reset after the transition so later phases that reuse the
                        // flag start from false.
                        goNext_ = false;
                    }

                    break;
                }
            case -1:
                {
                    Battle btl = Battle.Instance;
                    // Each loading phase reports its own name to the battle's load progress; the
                    // null-conditional skips the call if there is no battle instance.
                    btl?.addLoadProgress(nameof(ProgressManager)+"."+ nameof(phaseSetup));
                    break;
                }
        }

        return 0;
    }

    /// <summary>
    /// ステージ読み込みフェーズ
    /// </summary>
    private int phaseLoadStageData(int state)
    {
        switch (state)
        {
            case -3:
                {
                    // Retry state and stage flags are cleared and score areas set before
                    // startFunction loads the area.
                    preparationStageBattle();
                    startFunction();
                    break;
                }

            case -2:
                {
                    // checkFunction returns false only when bullets, effects and the area manager
                    // are all ready.
                    if (!checkFunction())
                    {
                        state_.transition(new FSMBase.State(phaseExecuteBulletPool));
                    }

                    break;
                }
            case -1:
                {
                    Battle btl = Battle.Instance;
                    btl?.addLoadProgress(nameof(ProgressManager)+"."+ nameof(phaseLoadStageData));
                    break;
                }
        }

        return 0;
    }

    /// <summary>
    /// エフェクト、バレットの実行フェーズ
    /// </summary>
    private int phaseExecuteBulletPool(int state)
    {
        switch (state)
        {
            case -3:
                {
                    // Pool requests are fixed before they are executed; the -2 case then waits for
                    // both loads to finish.
                    BulletManager.Instance.fixRequestCreatePool();
                    BulletManager.Instance.executeCreatePool();
                    break;
                }

            case -2:
                {
                    // エフェクトのロードが完了していなかったら
                    if (!EffectManager.Instance.isLoadRequestComplete())
                    {
                        // Breaks without changing state, so the same checks run again on the next
                        // poll.
                        break;
                    }

                    // バレットのビジュアルが完了していなかったら
                    if (!BulletManager.Instance.isLoadRequestComplete())
                    {
                        break;
                    }

                    // The first stock snapshot stores only the current player ids; later area
                    // clears also store unit status through debugPushStockData.
                    debugPushStockDataFirst();

                    state_.transition(new FSMBase.State(phaseWaitSetting));
                    break;
                }
            case -1:
                {
                    Battle btl = Battle.Instance;
                    btl?.addLoadProgress(nameof(ProgressManager)+"."+ nameof(phaseExecuteBulletPool));
                    break;
                }
        }

        return 0;
    }

    /// <summary>
    /// セットアップのために通信待ちフェーズ
    /// </summary>
    private int phaseWaitSetting(int state)
    {
        switch (state)
        {
            case -3:
                {
                    // isEnded_ is set only in the begin action below, once every player has
                    // reached WaitBattle and any memory unload has finished.
                    isEnded_ = false;

                    Synchronizer2.Instance.waitSameAllProgress(SyncStatus.WaitBattle, () =>
                    {
                        Action begin = () =>
                        {
                            isEnded_ = true;

                            // Loading priority drops to low and the battle camera is turned on
                            // just before the battle starts.
                            IO.Loader.LoadingPriority = IO.Loader.LoadingPriorityType.Low;

                            BattleCameraSwitcher.Instance.setCameraRender(true);
                        };

                        // On devices whose memory size type is below Middle, resources are unloaded
                        // before the camera turns on. Other devices begin at once.
                        if (AppInfo.SystemMemorySizeType < AppInfo.MemorySizeType.Middle)
                        {
                            RegularGarbageCollector.unloadResources().Subscribe(__ =>
                            {
                                begin();
                            });

                        }
                        else
                        {
                            begin();
                        }
                    });
                    break;
                }

            case -2:
                {
                    // Polls the flag set by the synchronizer callback, since that callback only
                    // starts the battle and does not switch phases itself.
                    if (isEnded_)
                    {
                        state_.transition(new FSMBase.State(phaseAreaBattle));
                    }

                    break;
                }
            case -1:
                {
                    Battle btl = Battle.Instance;
                    btl?.addLoadProgress(nameof(ProgressManager)+"."+ nameof(phaseWaitSetting));
                    break;
                }
        }

        return 0;
    }

    /// <summary>
    /// ゲームフェーズ
    /// </summary>
    private int phaseAreaBattle(int state)
    {
        switch (state)
        {
            case -3:
                {
                    //これからオンライン切断
                    // バトルで終了していたら、切断フェーズに飛ばしてダイアログを閉じることをトリガーに終了する
                    if(Battle.Instance.checkOnlineDisp()){
                        // phaseWaitDisconnectBattle does nothing, so the battle stays there until
                        // a disconnect request sends it to phaseDisconnectBattle.
                        state_.transition(new FSMBase.State(phaseWaitDisconnectBattle));
                        break;
                    }

                    // Resets per-area state such as time ratio, player units, start params, exit
                    // type and retry flag before the area starts.
                    preparationAreaBattle();

                    /////////////////////////////////////
                    // 演出等の準備完了時通知をサブクラスのFSM遷移に使う

                    if (areaSetupHandle_ != null)
                    {
                        // This phase is entered for each area and after retries, so the earlier
                        // subscription is disposed before a new one replaces it.
                        areaSetupHandle_.Dispose();
                    }

                    // isReady_ turns true in both branches; tips are closed only when no dialog is
                    // shown, and only after the cut manager says the animation can play.
                    areaSetupHandle_ = areaManager_.OnSetupAsObservable().Subscribe(_ => 
                    {
                        if (!Battle.Instance.IsDisplayDialog)
                        {
                            isReady_ = true;

                            IDisposable handle = null;
                            handle = Battle.Instance.CutMan.IsAnimationPlayReady.Subscribe(r =>
                            {
                                if (r)
                                {
                                    // The inner subscription disposes itself on the first true
                                    // value so tips are closed once.
                                    if (handle != null)
                                    {
                                        handle.Dispose();
                                        handle = null;
                                    }

                                    closeTips(null, 0.25f, () => { }, false);
                                }
                            });
                            
                        }
                        else
                        {
                            isReady_ = true;
                        }
                    }).AddTo(gameObject);
                    break;
                }

            case -2:
                {
                    // Checks run in priority order: area end wins over exit, exit over retry, and
                    // only when none apply does in-action updating run.
                    if (areaManager_.IsEndArea)
                    {
                        state_.transition(new FSMBase.State(phaseClearBattle));
                    }

                    /////////////////////////////////////
                    // 離脱通知
                    else if (Battle.Instance.IsExit)
                    {
                        state_.transition(new FSMBase.State(phaseExitBattle));
                    }

                    /////////////////////////////////////
                    // リトライ通知
                    else if(Battle.Instance.IsRetry)
                    {
                        state_.transition(new FSMBase.State(phaseRetryWait));
                    }

                    else
                    {
                        updateInAction();
                    }

                    break;
                }
            case -1:
                {
                    // Readiness is cleared on leaving so IsReady is false outside the area battle
                    // phase.
                    isReady_ = false;
                    break;
                }
        }

        return 0;
    }

    /// <summary>
    /// エリアクリアフェーズ
    /// </summary>
    private int phaseClearBattle(int state)
    {
        switch (state)
        {
            case -3:
                {
                    // The area ends by stopping sounds and player control, and enemy pause is
                    // cleared.
                    Sound.Player.stopAllSE();

                    //プレイヤーのUnit動き停止
                    UnitManager.Instance.disableCtrlPlayerUnit();
                    UnitManager.enemyPause_g = false;

                    // Area stats are logged before areaManager_.clear() so unit data and timers
                    // are still readable.
                    makeAreaResult();
                    // After each clear the current unit status and player ids are pushed for a
                    // later stock retry.
                    debugPushStockData();
                    warning_.reset();

                    Battle.Instance.CommTalk.clearArea();
                    areaManager_.clear();

                    // Moves to the next area; e.g. with 3 areas, clearing area 3 makes nowArea_ 4,
                    // which is above 3, so the quest is marked cleared and ends, while clearing
                    // area 1 makes it 2 and shows the area result.
                    nowArea_++;
                    if (nowArea_ > areaNum_)
                    {
                        isClear_ = true;

                        state_.transition(new FSMBase.State(phaseCallEndApi));

                    }
                    else
                    {
                        state_.transition(new FSMBase.State(phaseAreaChangeResult));
                    }

                    break;
                }
            case -1:
                // No -2 work: the -3 case always picks the next phase at once.
                break;
        }
        return 0;
    }

    /// <summary>
    /// エリア変更リザルトフェーズ
    /// </summary>
    private int phaseAreaChangeResult(int state)
    {
        switch (state)
        {
            case -3:
                {
                    // The navigator restarts and all bullets and effects are freed before the next
                    // area is loaded.
                    BattleNavigator.NavigatorManager.Instance.battleRestart();

                    //バレット全消し
                    BulletManager.Instance.freeAll(true);

                    //エフェクト全消し
                    EffectManager.Instance.freeAll(true);

                    // プレイヤー全員の数値を即時更新
                    foreach (UnitBase unit in UnitManager.Instance.getPlayerList())
                    {
                        // Each link of unit, avatar and visual controller is checked, and any null
                        // only skips that unit.
                        if (unit == null)
                        {
                            continue;
                        }

                        UnitAvatarCtrl ava = unit.AvatarCtrl;
                        if (ava == null)
                        {
                            continue;
                        }

                        UnitCtrl.UnitVisualCtrl vis = ava.VisualCtrl;
                        if (vis == null)
                        {
                            continue;
                        }

                        vis.refresh();
                    }

                    // Both score systems are moved to the new area number before its load starts.
                    BattleScore.Instance.setCurrentAreaNumber(nowArea_);
                    BattleScoreV2.Instance.setCurrentAreaNumber(nowArea_);

                    goNext_ = false;
                    // The area result coroutine loads the next area with startFunctionClearPool,
                    // waits on checkFunction, and sets goNext_ when the whole sequence ends.
                    startBattleFxAreaResult(startFunctionClearPool, checkFunction, () => goNext_ = true);
                    break;
                }

            case -2:
                {
                    // Both the area manager and the result sequence must be done before the pools
                    // for the new area are built.
                    if (areaManager_.IsReady && goNext_)
                    {
                        // The cut manager's player is set up again before returning to battle.
                        AreaMan.CutMan.initPlayer();
                        state_.transition(new FSMBase.State(phaseExecuteBulletPoolAdd));
                    }

                    break;
                }

            case -1:
                {
                    break;
                }
        }

        return 0;
    }

    /// <summary>
    /// リトライに関して
    /// </summary>
    private void retryApiCallback()
    {
        // Clears the flag that phaseCallRetryApi polls; every retry branch, direct or by
        // coroutine, ends here.
        isRunning_ = false;
    }

    /// <summary>
    /// リトライ演出待ち
    /// </summary>
    private int phaseRetryWait(int state)
    {
        switch (state)
        {
            // Player control stops and unit sync is turned off, which makes IsDemo true while the
            // retry is prepared.
            case -3:
                //行動止める
                UnitManager.Instance.disableCtrlPlayerUnit();
                setDisableSyncUnit(true);

                Battle.Instance.CommTalk.clearArea();
    
                Foreground.Instance.UniversalFader.play(1.0f, 0.0f);
                break;

            case -2:
                {
                    // The area is only cleared once the wave manager has stopped running.
                    if (!AreaMan.WaveMan.IsRunning)
                    {
                        Battle.Instance.CommTalk.clearArea();

                        areaManager_.clear();

                        isClear_ = false;

                        Sound.Player.stopAllSE();
                        BattleSoundPlayer.Instance.stopBGM(0.0f);

                        // A stock retry restores stocked data locally; any other retry type goes
                        // through the retry API first.
                        if(Battle.Instance.RetryType == Battle.RetryActionType.StockRetry)
                        {
                            state_.transition(new FSMBase.State(phaseStockRetry));
                        }
                        else 
                        { 
                            state_.transition(new FSMBase.State(phaseCallRetryApi));
                        }
                    }

                    break;
                }

            case -1:
                {

                    break;
                }
        }

        return 0;
    }

    /// <summary>
    /// リトライAPIのコール
    /// </summary>
    private int phaseCallRetryApi(int state)
    {
        switch (state)
        {
            case -3:
                // isRunning_ is set before the branch so even the immediate callbacks below leave
                // it false by the time -2 checks it.
                isRunning_ = true;

                // Branch order matters: debug is checked first, then march, frontier and tutorial,
                // then online, and only the rest send a single quest retry.
                if (setting_.isDebugMode)
                {
                    retryApiCallback();
                }
                else if (setting_.IsMarchMode)
                {
                    StartCoroutine(retryStageMarch(result_.gameId, retryType_, retryApiCallback));
                }
                else if(setting_.IsFrontierMode)
                {
                    StartCoroutine(retryStageFrontier(result_.gameId, retryType_, retryApiCallback));
                }
                else if (setting_.IsTutorialMode)
                {
                    retryApiCallback();
                }
                else if (Battle.Instance.IsOnlineMode)
                {
                    retryApiCallback();
                }
                else
                {
                    StartCoroutine(retryStageSingle(result_.gameId, retryType_, retryApiCallback));
                }

                break;

            case -2:
                {
                    // Waits for the API call or immediate callback to finish before syncing
                    // players.
                    if (!isRunning_)
                    {
                        state_.transition(new FSMBase.State(phaseSyncRetry));
                    }

                    break;
                }
            case -1:
                {
                    break;
                }
        }

        return 0;
    }

    /// <summary>
    /// リトライ同期
    /// </summary>
    private int phaseSyncRetry(int state)
    {
        switch (state)
        {
            case -3:
                // The switch to phaseRetry happens in the synchronizer callback, once all players
                // reach ForceRetry; the -2 case has nothing to poll.
                Synchronizer2.Instance.waitSameAllProgress(SyncStatus.ForceRetry, () =>
                {
                    state_.transition(new FSMBase.State(phaseRetry));
                });
                break;

            case -2:
                break;

            case -1:

                break;
        }

        return 0;
    }

    /// <summary>
    /// リトライ
    /// </summary>
    private int phaseRetry(int state)
    {
        switch (state)
        {
            // Full retry from the first area: units, cut scenes, logs, scores and UI are reset,
            // then the stage is loaded again.
            case -3:
                {
                    Sound.Player.stopAllSE();

                    UnitManager.Instance.instantlyChangePlayer();

                    UnitManager.Instance.disableCtrlPlayerUnit();

                    Battle.Instance.CutMan.stopAll();
                    Battle.Instance.CutMan.stopFade();

                    // Stats of the area being left are logged before the area is cleared, as in
                    // the clear phase.
                    makeAreaResult();
                    warning_.reset();

                    areaManager_.CutMan.clearAreaData();
                    Battle.Instance.CommTalk.clearArea();
                    areaManager_.clear();

                    //初期化
                    nowArea_ = 1;
                    QuestTotalElapsedTime = 0.0f;
                    BattleNavigator.NavigatorManager.Instance.retryReset();

                    //バレット全消し
                    BulletManager.Instance.freeAll(true);

                    //エフェクト全消し
                    EffectManager.Instance.freeAll(true);

                    // プレイヤー全員の数値を即時更新
                    foreach (UnitBase unit in UnitManager.Instance.getPlayerList())
                    {
                        if (unit == null)
                        {
                            continue;
                        }

                        UnitAvatarCtrl ava = unit.AvatarCtrl;
                        if (ava == null)
                        {
                            continue;
                        }

                        UnitCtrl.UnitVisualCtrl vis = ava.VisualCtrl;
                        if (vis == null)
                        {
                            continue;
                        }

                        vis.refresh();
                    }

                    // Coroutines on the unit manager are stopped before enemy units are removed
                    // and player units are reset.
                    UnitManager.Instance?.StopAllCoroutines();

                    UnitManager.Instance.removeUnitList(UnitManager.Type.Enemy);

                    areaManager_.ClearAreaNumChecker.onRetryReset();
                    UnitManager.Instance.resetGameRetryPlayerUnit();
                    UnitManager.enemyPause_g = false;

                    // In march mode the stored player unit status is popped back for the restart.
                    if (setting_.IsMarchMode)
                    {
                        // 行軍データの再開用uiDataを初期化
                        setting_.March.popPlayerUnitStatus();
                    }

                    // ゲームログ初期化
                    Battle.Instance.LogMan.reset();

                    // バトルスコアの復帰
                    BattleScore.restart(nowArea_);
                    BattleScoreV2.restart(nowArea_);

                    // UIリスタート
                    BattleUI.BattleUICtrl.Instance.restart();

                    areaManager_?.EndSlowMotion();

                    // goNext_ becomes true only after the fader texture reset finishes and the
                    // loading effect, stage preparation and area load have been started.
                    goNext_ = false;
                    //受オバレイ用素材を空にする
                    Foreground.Instance.UniversalFader.UniversalFadeCtrl.resetTexture(UniversalFader.UniversalFadeCtrl.TexType.Rule)
                        .Subscribe(_ =>
                        {
                            handle_ = LoadingEffect.play(LoadingEffect.Type.SetupBattle);
                            preparationStageBattle();

                            //エリア回りを読み込む
                            startFunctionClearPool();

                            goNext_ = true;
                        });
                    break;
                }
            case -2:
                {
                    //バレットの初期化待ち
                    if (areaManager_.IsReady && goNext_)
                    {
                        state_.transition(new FSMBase.State(phaseExecuteBulletPoolAdd));
                    }

                    break;
                }
            case -1:
                {
                    break;
                }
        }
        return 0;
    }

    /// <summary>
    /// ストックからの挑戦
    /// </summary>
    private int phaseStockRetry(int state)
    {
        switch (state)
        {
            case -3:
                {
                    // ストックデータの上書きを行う
                    if (IsFirstArea)
                    {
                        Battle.Instance.initStockRetry();
                    }
                    Sound.Player.stopAllSE();

                    UnitManager.Instance.instantlyChangePlayer();

                    UnitManager.Instance.disableCtrlPlayerUnit();

                    Battle.Instance.CutMan.stopAll();
                    Battle.Instance.CutMan.stopFade();

                    makeAreaResult();
                    warning_.reset();

                    areaManager_.CutMan.clearAreaData();
                    Battle.Instance.CommTalk.clearArea();
                    areaManager_.clear();

                    
                    // nowArea_ is not reset here, so a stock retry replays the current area.
                    QuestTotalElapsedTime = 0.0f;
                    BattleNavigator.NavigatorManager.Instance.retryReset();

                    //バレット全消し
                    BulletManager.Instance.freeAll(true);

                    //エフェクト全消し
                    EffectManager.Instance.freeAll(true);

                    // プレイヤー全員の数値を即時更新
                    foreach (UnitBase unit in UnitManager.Instance.getPlayerList())
                    {
                        if (unit == null)
                        {
                            continue;
                        }

                        UnitAvatarCtrl ava = unit.AvatarCtrl;
                        if (ava == null)
                        {
                            continue;
                        }

                        UnitCtrl.UnitVisualCtrl vis = ava.VisualCtrl;
                        if (vis == null)
                        {
                            continue;
                        }

                        vis.refresh();
                    }

                    UnitManager.Instance?.StopAllCoroutines();

                    UnitManager.Instance.removeUnitList(UnitManager.Type.Enemy);

                    areaManager_.ClearAreaNumChecker.onRetryReset();
                    UnitManager.Instance.resetGameRetryPlayerUnit();
                    UnitManager.enemyPause_g = false;

                    if (setting_.IsMarchMode)
                    {
                        //行軍データの再開用uiDataを初期化
                        setting_.March.popPlayerUnitStatus();
                    }

                    // プレイヤーのキャラID等のストックを戻す
                    debugPopStockData();

                    // ゲームログ初期化
                    Battle.Instance.LogMan.reset();

                    // バトルスコアの復帰
                    BattleScore.resetAreaData(nowArea_);
                    BattleScoreV2.resetAreaData(nowArea_);

                    // The UI is told this is a stock retry instead of the full restart used by
                    // phaseRetry.
                    BattleUI.BattleUICtrl.Instance.stockRetry();

                    areaManager_?.EndSlowMotion();

                    goNext_ = false;
                    //受オバレイ用素材を空にする
                    Foreground.Instance.UniversalFader.UniversalFadeCtrl.resetTexture(UniversalFader.UniversalFadeCtrl.TexType.Rule)
                        .Subscribe(_ =>
                        {
                            handle_ = LoadingEffect.play(LoadingEffect.Type.SetupBattle);
                            preparationStageBattle();

                            //エリア回りを読み込む

                            startFunctionClearPool();

                            // Same gate as phaseRetry: set once the texture reset callback has
                            // started loading the area.
                            goNext_ = true;
                        });
                    break;
                }
            case -2:
                {
                    //バレットの初期化待ち
                    if (areaManager_.IsReady && goNext_)
                    {
                        state_.transition(new FSMBase.State(phaseExecuteBulletPoolAdd));
                    }

                    break;
                }
            case -1:
                {
                    break;
                }
        }
        return 0;
    }


    /// <summary>
    /// エフェクト、バレットの実行フェーズ
    /// </summary>
    private int phaseExecuteBulletPoolAdd(int state)
    {
        switch (state)
        {
            case -3:
                {
                    // Same pool build as phaseExecuteBulletPool, used after area changes and
                    // retries; it skips the first stock snapshot and returns straight to the area
                    // battle.
                    BulletManager.Instance.fixRequestCreatePool();
                    BulletManager.Instance.executeCreatePool();
                    break;
                }

            case -2:
                {
                    //エフェクトのロードが完了していなかったら
                    if (!EffectManager.Instance.isLoadRequestComplete())
                    {
                        break;
                    }

                    //バレットのビジュアルが完了していなかったら
                    if (!BulletManager.Instance.isLoadRequestComplete())
                    {
                        break;
                    }

                    // Only reached when both effect and bullet loads are complete.
                    state_.transition(new FSMBase.State(phaseAreaBattle));
                    break;
                }
            case -1:
                {
                    break;
                }
        }

        return 0;
    }

    /// <summary>
    /// 中断中
    /// </summary>
    private int phaseExitBattle(int state)
    {
        switch(state)
        {
            case -3:
                {
                    //これからオンライン切断
                    // バトルで終了していたら、切断フェーズに飛ばしてダイアログを閉じることをトリガーに終了する
                    if (Battle.Instance.checkOnlineDisp())
                    {
                        state_.transition(new FSMBase.State(phaseWaitDisconnectBattle));
                        break;
                    }

                    // Set before the sync and cleared in its callback once all players reach
                    // ForceExit.
                    isRunning_ = true;

                    Synchronizer2.Instance.waitSameAllProgress(SyncStatus.ForceExit, () =>
                    {
                        isRunning_ = false;
                    });
                }

                break;

            case -2:
                {
                    //これからオンライン切断
                    // バトルで終了していたら、切断フェーズに飛ばしてダイアログを閉じることをトリガーに終了する
                    if (Battle.Instance.checkOnlineDisp())
                    {
                        state_.transition(new FSMBase.State(phaseWaitDisconnectBattle));
                        break;
                    }

                    //強制退出リクエストの完了をチェック。
                    if( !isRunning_ )
                    {
                        // After the sync the battle is marked as aborted and torn down like an
                        // area end, but with isClear_ false, before calling the end API.
                        IsAbort = true;

                        Sound.Player.stopAllSE();

                        BattleNavigator.NavigatorManager.Instance.battleEnd();

                        makeAreaResult();

                        UnitManager.Instance.disableCtrlPlayerUnit();
                        warning_.reset();
                        // Covers the screen with the same fader call used when loading starts.
                        Foreground.Instance.UniversalFader.play(1.0f, 0.0f);

                        Battle.Instance.CommTalk.clearArea();
                        areaManager_.clear();

                        isClear_ = false;
                        state_.transition(new FSMBase.State(phaseCallEndApi));
                    }
                }

                break;

            case -1:
                {
                    break;
                }
        }

        return 0;
    }

    /// <summary>
    /// 終了に関して
    /// </summary>
    private void apiCallback()
    {
        // Clears the flag that phaseCallEndApi polls; every end branch, direct or by coroutine,
        // ends here.
        isRunning_ = false;
    }

    //オーバーレイ関連で不正があるとプロセスを終了する
    private void checkInvalidPermission()
    {
        // Loops while overlay permission is reported: each pass sends an exception report with the
        // stack trace and asks the native side to kill the process.
        while (Native.hasOverlayPermission())
        {
            CrashlyticsReporter.ReportException("hasOverlayPermission", Environment.StackTrace);
            Native.ProcessKillCommit();
        }
    }

    /// <summary>
    /// 終了APIのコール
    /// </summary>
    private int phaseCallEndApi(int state)
    {
        switch (state)
        {
            case -3:
                // Runs before any end API request, in debug mode too.
                checkInvalidPermission();

                // Debug battles skip score totals, log syncing and every server call.
                if (setting_.isDebugMode)
                {
                    apiCallback();
                }
                else
                {
                    // Both score systems compute their totals with the final clear flag before the
                    // logs are read.
                    BattleScore.Instance.calcTotalScore(isClear_);
                    BattleScoreV2.Instance.calcTotalScore(isClear_);

                    // ログの生成終了
                    Battle.Instance.LogMan.syncSelfUnitBattleLog();

                    isRunning_ = true;

                    // Branch order decides the API: march, then frontier, then tutorial, then
                    // online multi, then single; e.g. a tutorial battle sends the tutorial end
                    // even when online mode is set.
                    if (setting_.IsMarchMode)
                    {
                        StartCoroutine(endStageMarch(apiCallback));
                    }
                    else if (setting_.IsFrontierMode)
                    {
                        StartCoroutine(endStageFrontier(apiCallback));
                    }
                    else if (setting_.IsTutorialMode)
                    {
                        StartCoroutine(endStageTutorial(apiCallback));
                    }
                    else if (Battle.Instance.IsOnlineMode)
                    {
                        StartCoroutine(endStageMulti(apiCallback));
                    }
                    else
                    {
                        StartCoroutine(endStageSingle(apiCallback));
                    }
                }

                break;

            case -2:
                {
                    if (!isRunning_)
                    {
                        // Battle members are always cleared, but the full synchronizer reset only
                        // runs for tutorial or offline battles.
                        Synchronizer2.Instance.clearBattleMember();
                        // オンラインマルチ時には終了後もログからマイページへ遷移するように切断シーケンスを修正したため
                        // ここでsync系の初期化を実施しない。
                        if (setting_.IsTutorialMode || !Battle.Instance.IsOnlineMode)
                        {
                            Synchronizer2.Instance.reset();
                        }

                        state_.transition(new FSMBase.State(phaseQuitBattle));
                    }

                    break;
                }
        }

        return 0;
    }

    /// <summary>
    /// シングルバトル終了
    /// </summary>
    private IEnumerator endStageSingle(Action callback)
    {
        // Logs and score are gathered before the request is queued.
        var defeats = Battle.Instance.LogMan.DefeatLog.toListForApi();
        var logs = Battle.Instance.LogMan.PlayerLog.toApiData();
        int score = Battle.Instance.LogMan.PlayerLog.getSlotTotalScore();

        // The coroutine yields each frame while isSending_ is true; only the response handler
        // clears it, and then the callback runs.
        isSending_ = true;
        Client.createQueue(client =>
        {
            client.singleQuestEndStage(
               setting_.questType,
               ((BattleStartSetting.QuestNmlInfo)setting_.questInfo).secId,
               ((BattleStartSetting.QuestNmlInfo)setting_.questInfo).level,
               result_.gameId,
               score,
               isClear_,
               defeats,
               logs,
               result =>
               {
                   var results = (Decoder.Api.Singlequest.EndStage)result;
       
                   result_.endBattle = new BattleResult.EndBattleData(results.Result.Detail);

                   result_.missionProg = results.Result.Detail.StageMissionProgresses;
                   // canFollow is true only when the forecast value equals 1.
                   result_.canFollow = results.Result.Detail.FollowForecast.Value == 1;

                   isSending_ = false;
               });
        });

        while (isSending_)
        {
            yield return null;
        }

        if (callback != null)
        {
            callback();
        }
    }

    /// <summary>
    /// Sends the single quest retry with the stored game id and stores the returned drop plan on
    /// the wave manager before calling back.
    /// </summary>
    private IEnumerator retryStageSingle(string gameId, int retryType, Action callback)
    {
        isSending_ = true;
        Client.createQueue(client =>
        {
            client.singleQuestRetryStage(
                result_.gameId,
                retryType,
                result =>
                {
                    var results = (Decoder.Api.Singlequest.RetryStage)result;
                    waveManager_.setDropPlan(results.Result.Detail.DropPlan);
                    isSending_ = false;
                });
        });

        while (isSending_)
        {
            yield return null;
        }

        if (callback != null)
        {
            callback();
        }
    }

    /// <summary>
    /// チュートリアルクエ終了
    /// </summary>
    private IEnumerator endStageTutorial(Action callback)
    {
        // Like endStageSingle but without a score, and canFollow is not set, so it stays false
        // from setup.
        var defeats = Battle.Instance.LogMan.DefeatLog.toListForApi();
        var logs = Battle.Instance.LogMan.PlayerLog.toApiData();

        isSending_ = true;
        Client.createQueue(client =>
        {
            client.tutorialEndStage(
                setting_.questType,
                ((BattleStartSetting.QuestNmlInfo)setting_.questInfo).secId,
                ((BattleStartSetting.QuestNmlInfo)setting_.questInfo).level,
                result_.gameId,
                isClear_,
                defeats,
                logs,
                result =>
                {

                    var results = (Decoder.Api.Tutorial.EndStage)result;
                    result_.endBattle = new BattleResult.EndBattleData(results.Result.Detail);

                    result_.missionProg = results.Result.Detail.StageMissionProgresses;

                    isSending_ = false;
                });
        });

        while (isSending_)
        {
            yield return null;
        }

        if (callback != null)
        {
            callback();
        }
    }

    /// <summary>
    /// フロンティアバトル終了
    /// </summary>
    private IEnumerator endStageFrontier(Action callback)
    {
        var defeats = Battle.Instance.LogMan.DefeatLog.toListForApi();
        var logs = Battle.Instance.LogMan.PlayerLog.toApiData();

        isSending_ = true;
        Client.createQueue(client =>
        {
            client.frontierEndStage(
                result_.gameId,
                isClear_,
                defeats,
                logs,
                result =>
                {

                    var results = (Decoder.Api.Frontier.EndStage)result;
                    // The frontier result is built from the whole result, not its detail, and
                    // mission progress is set to null.
                    result_.endBattle = new BattleResult.EndBattleData(results.Result);

                    result_.missionProg = null;
                    result_.canFollow = results.Result.Detail.FollowForecast.Value == 1;

                    isSending_ = false;
                });
        });

        while (isSending_)
        {
            yield return null;
        }

        if (callback != null)
        {
            callback();
        }
    }

    /// <summary>
    /// フロンティアリトライ処理
    /// </summary>
    private IEnumerator retryStageFrontier(string gameId, int retryType, Action callback)
    {
        isSending_ = true;
        Client.createQueue(client =>
        {
            client.frontierRetryStage(
                result_.gameId,
                retryType,
                result =>
                {
                    var results = (Decoder.Api.Frontier.RetryStage)result;
                    waveManager_.setDropPlan(results.Result.Detail.DropPlan);

                    // 現在の完全实行情報を更新する
                    CommonPerfectBonusInfo info = results.Result.Detail.PerfectBonusInfo;
                    // The perfect bonus info in the setting is only replaced when the response
                    // contains it.
                    if (info != null)
                    {
                        setting_.perfectInfo = new BattleStartSetting.PerfectInfo((int)info.SuccessNumber, (int)info.ConsecutiveSuccessNumber, (int)info.SuccessNumberToGachapoint);
                    }
                    isSending_ = false;
                });
        });

        while (isSending_)
        {
            yield return null;
        }

        if (callback != null)
        {
            callback();
        }
    }

    /// <summary>
    /// 廃墟マルチクエ終了
    /// </summary>
    private IEnumerator endStageMarch(Action callback)
    {
        var btl = Battle.Instance;


        var defeats = btl.LogMan.DefeatLog.toListForApi();
        var logs = btl.LogMan.PlayerLog.toApiData();

        // A retire resets the march unit data; any other exit pushes unit status with the given
        // offsets, before the party values are read for the request.
        if (Battle.Instance.ExitType == Battle.ExitActionType.Retire)
        {
            // 途中リタイアの場合はデータをリセット
            resetData();
        }
        else
        {
            // 再開用データのスタック
            stockData(-1, 1);
        }

        var continuations = btl.Setting.March.party.getApiValue();
        // withDraw is 1 for a retire and 0 otherwise, and is sent with the end request.
        int withDraw = Battle.Instance.ExitType == Battle.ExitActionType.Retire ? 1 : 0;

        isSending_ = true;
        Client.createQueue(client =>
        {
            client.marchFrontierEndStage(
                result_.gameId,
                isClear_,
                continuations,
                defeats,
                logs,
                result =>
                {
                    var results = (Decoder.Api.Frontier.EndStage)result;
                    result_.endBattle = new BattleResult.EndBattleData(results.Result);

                    result_.missionProg = null;
                    result_.canFollow = results.Result.Detail.FollowForecast.Value == 1;
                    // Only the march end stores the march data from the response.
                    result_.march = results.Result.Detail.March;

                    isSending_ = false;

                }, withDraw);//強制退出
        });

        while (isSending_)
        {
            yield return null;
        }

        if (callback != null)
        {
            callback();
        }
    }

    /// <summary>
    /// 廃墟マルチクエリトライ
    /// </summary>
    private IEnumerator retryStageMarch(string gameId, int retryType, Action callback)
    {
        // Uses the frontier retry request and, like retryStageFrontier, updates the drop plan and,
        // when present, the perfect info.
        isSending_ = true;
        Client.createQueue(client =>
        {
            client.frontierRetryStage(
                result_.gameId,
                retryType,
                result =>
                {

                    var results = (Decoder.Api.Frontier.RetryStage)result;
                    waveManager_.setDropPlan(results.Result.Detail.DropPlan);

                    // 現在の完全实行情報を更新する
                    CommonPerfectBonusInfo info = results.Result.Detail.PerfectBonusInfo;
                    if (info != null)
                    {
                        setting_.perfectInfo = new BattleStartSetting.PerfectInfo((int)info.SuccessNumber, (int)info.ConsecutiveSuccessNumber, (int)info.SuccessNumberToGachapoint);
                    }
                    isSending_ = false;
                });
        });

        while (isSending_)
        {
            yield return null;
        }

        if (callback != null)
        {
            callback();
        }
    }

    /// <summary>
    /// Clears any earlier icon, then starts a timer that shows the connecting effect after delay
    /// seconds; e.g. with 0.5 and a response in 0.3, stopDelayedConnectingIcon runs first, the
    /// timer is disposed, and the icon never appears.
    /// </summary>
    public IDisposable playDelayedConnectingIcon(float delay)
    {
        delayedConnectingIconDisposable_.Disposable = null;

        SingleAssignmentDisposable loadIconDisposable = new SingleAssignmentDisposable();
        // The composite disposes the timer if it has not fired and the icon's handle if it has, so
        // one dispose covers both cases.
        delayedConnectingIconDisposable_.Disposable = new CompositeDisposable(
            Observable.Timer(TimeSpan.FromSeconds(delay)).Subscribe(_ =>
                loadIconDisposable.Disposable = LoadingEffect.play(LoadingEffect.Type.Connecting)),
            loadIconDisposable
       );

        return delayedConnectingIconDisposable_;
    }

    public void stopDelayedConnectingIcon()
    {
        // Setting null disposes the current timer and icon through the serial holder.
        delayedConnectingIconDisposable_.Disposable = null;
    }

    /// <summary>
    /// マルチクエ終了
    /// </summary>
    private IEnumerator endStageMulti(Action callback)
    {
        // The connecting icon only appears if the steps below take longer than half a second.
        playDelayedConnectingIcon(0.5f);

        //  同期:集計結果
        var sync1 = Synchronizer2.Instance.autoWaitSameAllProgress(SyncStatus.CollectResult).ToYieldInstruction();
        while (!sync1.IsDone)
        {
            yield return null;
        }


        //ゲームスコアの同期
        BattleScore.Instance.setMultiSyncDataResultAndLog(isClear_);
        BattleScoreV2.Instance.setMultiSyncDataResultAndLog(isClear_);

        Synchronizer2.Instance.initMyResult();


        //API:終了
        var defeats = Battle.Instance.LogMan.DefeatLog.toListForApi();
        var logs = Battle.Instance.LogMan.PlayerLog.toApiData();

        // Only the host sends the prepare request, and waits for its response.
        if (Battle.Instance.IsHost)
        {
            isSending_ = true;
            Client.createQueue(client =>
            {
                client.multiquestPrePareEndStage(
                    result_.gameId,
                    isClear_,
                    defeats,
                    logs,
                    result =>
                    {
                        isSending_ = false;
                    });
            });

            while (isSending_)
            {
                yield return null;
            }
        }

        //EndStageが終わったら
        yield return Synchronizer2.Instance.autoWaitSameAllProgress(SyncStatus.Barrier);

        //全プレイヤー分の情報を取得
        isSending_ = true;
        // Every player fetches the final result; the server's IsWin replaces the local clear value
        // in result_.
        Client.createQueue(client =>
        {
            client.multiquestEndStage(
                result_.gameId,
                result =>
                {
                    var results = (Decoder.Api.Multiquest.EndStage)result;
                    result_.endBattle = new BattleResult.EndBattleData(results.Result);
                    result_.isPlayed = true;
                    result_.isCleared = results.Result.Detail.IsWin;

                    isSending_ = false;
                });
        });

        // The host updates game progress while the request is still in flight.
        if (Battle.Instance.IsHost)
        {
            Synchronizer2.Instance.requestUpdateGameProgress(string.Empty);
        }

        while (isSending_)
        {
            yield return null;
        }

        stopDelayedConnectingIcon();

        //待機状態をメインに戻す
        Synchronizer2.Instance.requestSyncMainStatus(90);

        if (callback != null)
        {
            callback();
        }
    }

    /// <summary>
    /// リトライやコンティニュー時にTipsを閉じる。
    /// </summary>
    public UnityEngine.Coroutine closeTips( Action callback = null, float sec = 0.25f, Action callback2 = null, bool isCallGC = true )
    {
        // Drops any loading overlay the area result started, then the loading effect from Awake or
        // a retry.
        areaResultHandle_.Disposable = null;

        if (null != handle_)
        {
            handle_.Dispose();
            handle_ = null;
        }

        UnityEngine.Coroutine coroutine = null;
        UniversalFader.Tips tips_ = UniversalFader.Tips.Instance;
        // Tips are only closed when the fader has a current target; otherwise the returned
        // coroutine is null.
        if ( tips_.Fader.CurrentTarget )
        {
            coroutine = tips_.close( callback, sec, callback2, isCallGC );
        }

        Common.ConnectionStatus.Overlay.Handler.Instance?.hide();

        // Ends the battle's load progress tracking whether or not tips were open.
        Battle.Instance.endBattleLoadProgress();

        return coroutine;
    }

    private int phaseWaitDisconnectBattle(int state)
    {
        // Every case is empty: the battle waits here until a disconnect request from Update moves
        // it to phaseDisconnectBattle.
        switch (state)
        {
            case -3:
                break;

            case -2:
                break;

            case -1:
                break;
        }

        return 0;
    }

    ///////////////////////////////////
    // 切断

    private int phaseDisconnectBattle(int state)
    {
        switch (state)
        {
            case -3:
                // Sets a normal exit, blacks out both faders, marks the battle as aborted and
                // closes tips at once.
                Battle.Instance.setExitType(true, Battle.ExitActionType.Normal);

                //画面黒でMAX停止
                Foreground.Instance.UniversalFader.play(0.0f, 0.0f);
                ServiceLocator<Fx.Fader>.Instance.play(0.0f, 0.0f);
                IsAbort = true;

                closeTips(null, 0.0f);

                Sound.Player.stopAllSE();

                makeAreaResult();

                // Null-conditionals here allow this phase to run from any earlier phase, including
                // before everything is set up.
                UnitManager.Instance?.disableCtrlPlayerUnit();

                warning_?.reset();

                Singleton<Pages.Frame.BattleRoom.BattleRoomController>.Instance.reset();

                Battle.Instance?.CommTalk?.clearArea();
                areaManager_?.clear();

                isClear_ = false;

                // The result is built after isClear_ is forced false, so a disconnect always
                // reports not cleared.
                makeBattleResult();

                AreaMan?.CutMan?.reset();

                UnitManager.Instance?.StopAllCoroutines();
                UnitManager.Instance?.removeAllUnit();
                BattleUI.BattleUICtrl.removeBattleUI();

                BattleSoundPlayer.Instance.stopBGM(0.0f);

                AreaMan?.clearStage();
                AreaMan?.CutMan?.clearStageData();

                ServiceLocator<PrefabPoolManager>.Instance.unloadAllPrefab();

                Synchronizer2.Instance.clearBattleMember();
                break;

            case -2:
                {
                    // Leaves for the multi top page only once no dialog is shown, restoring the
                    // screen mode and clearing asset proxies first.
                    if (!Battle.Instance.IsDisplayDialog)
                    {
                        Core.SafeArea.AutoSafeAreaRectTransform.setForceSet9x16(prev9x16mode_);
                        Singleton<PremiseAssetProxy>.Instance.clear();
                        Foreground.Instance.UniversalFader.play(1.0f, 0.0f);

                        Game.Instance.createForceTopMultiTopPage();
                    }
                }

                break;

            case -1:
                break;
        }

        return 0;
    }

    //ストック情報
    private void stockData(int tensionOffset, int enterStageOffset)
    {
        // Only march mode keeps resume data; other modes return without change.
        if (!setting_.IsMarchMode)
        {
            return;
        }

        BattleStartSetting.MarchData march = setting_.March;

        march.pushPlayerUnitStatus(tensionOffset, enterStageOffset);
    }
    private void resetData()
    {
        // Same march-only guard as stockData, but clears the stored unit status.
        if (!setting_.IsMarchMode)
        {
            return;
        }

        BattleStartSetting.MarchData march = setting_.March;
        march.resetPlayerUnitStatus();
    }

    private void debugPushStockDataFirst()
    {
        // Stocks only the current player ids, used once before the first area.
        BattleStartSetting.PartyData party = Battle.Instance.stockRetry;
        //現在のデータをストックする
        party.pushCurrentPlayerId();

        //UIの更新
        BattleUI.BattleUICtrl.Instance?.updateStockRetry();
    }

    private void debugPushStockData()
    {
        // Pushes unit status with zero offsets and then player ids; debugPopStockData pops both in
        // the same order.
        BattleStartSetting.PartyData party = Battle.Instance.stockRetry;
        //現在のデータをストックする
        party.pushPlayerUnitStatus(0, 0);
        party.pushCurrentPlayerId();

        //UIの更新
        BattleUI.BattleUICtrl.Instance?.updateStockRetry();
    }

    private void debugPopStockData()
    {
        // Pops the pair pushed by debugPushStockData at the last area clear.
        BattleStartSetting.PartyData party = Battle.Instance.stockRetry;
        party.popPlayerUnitStatus();
        party.popCurrentPlayerId();
    }

    /// <summary>
    /// 終了フェーズ
    /// </summary>
    private int phaseQuitBattle(int state)
    {
        switch (state)
        {
            case -3:
                {
                    // The result is built and every unit, UI, sound, bullet, effect and stage
                    // asset is removed before goNext_ lets the -2 case leave.
                    makeBattleResult();

                    AreaMan.CutMan.reset();
                    UnitManager.Instance?.StopAllCoroutines();
                    UnitManager.enemyPause_g = false;
                    UnitManager.Instance.removeAllUnit();
                    BattleUI.BattleUICtrl.removeBattleUI();

                    BattleSoundPlayer.Instance.stopBGM(0.0f);
                    BulletManager.Instance.freeAll(true);
                    EffectManager.Instance.freeAll(true);

                    // プレイヤー全員の数値を即時更新
                    foreach (UnitBase unit in UnitManager.Instance.getPlayerList())
                    {
                        if (unit == null)
                        {
                            continue;
                        }

                        UnitAvatarCtrl ava = unit.AvatarCtrl;
                        if (ava == null)
                        {
                            continue;
                        }

                        UnitCtrl.UnitVisualCtrl vis = ava.VisualCtrl;
                        if (vis == null)
                        {
                            continue;
                        }

                        vis.refresh();
                    }

                    AreaMan.clearStage();
                    AreaMan.CutMan.clearStageData();

                    ServiceLocator<PrefabPoolManager>.Instance.unloadAllPrefab();

                    // Set at the end of the cleanup so the page change happens in the -2 case,
                    // after teardown.
                    goNext_ = true;
                    break;
                }

            case -2:
                {
                    if (goNext_)
                    {
                        Core.SafeArea.AutoSafeAreaRectTransform.setForceSet9x16(prev9x16mode_);
                        Singleton<PremiseAssetProxy>.Instance.clear();
                        // Debug battles start a new battle, tutorials go to the tutorial or its
                        // result page, and all others go to a multi or single result page.
                        if (setting_.isDebugMode)
                        {
                            Game.Instance.DStartData.gotoBattle = true;
                            Game.Instance.createBattle();
                        }
                        else if (setting_.IsTutorialMode)
                        {
                            // 裏にある画面がなくなるので、黒で隠しておく
                            Foreground.Instance.UniversalFader.play(1.0f, 0.0f);
                            ServiceLocator<Fx.Fader>.Instance.play(0.0f, 0.0f);

                            // Topにいくために上げておいた進行度を上げる
                            UserStatus.Instance.tutorialData.advanceMainNext();

                            // 初回バトルの場合
                            if (setting_.IsTutorialFirstStage)
                            {
                                // チュートリアルへ
                                Game.Instance.createForceTutorial();
                            }
                            else // それ以降
                            {
                                //結果画面へ戻る
                                Game.Instance.createForceTutorialStageResultPage();
                            }
                        }
                        else if (isClear_)
                        {
                            // Both this branch and the one below pick the same page, so the clear
                            // flag does not change where the battle goes.
                            if (Battle.Instance.IsOnlineMode)
                            {
                                Game.Instance.createForceTopMultiStageResultPage();
                            }
                            else
                            {
                                Game.Instance.createForceTopSingleStageResultPage();
                            }
                        }
                        else if (Battle.Instance.IsOnlineMode)
                        {
                            Game.Instance.createForceTopMultiStageResultPage();
                        }
                        else
                        {
                            Game.Instance.createForceTopSingleStageResultPage();
                        }
                    }

                    break;
                }

            case -1:
                {
                    break;
                }
        }

        return 0;
    }

    /// <summary>
    /// ステージ開始準備
    /// </summary>
    private void preparationStageBattle()
    {
        // A pending retry flag is cleared before the stage loads.
        if (Battle.Instance.IsRetry)
        {
            Battle.Instance.clearRetry();
        }

        // Every stage flag is reset to zero for the new load.
        for (int i = 0; i < stageFlags.Length; ++i)
        {
            stageFlags[i] = 0;
        }

        // Both score systems are pointed at nowArea_ before the area loads.
        BattleScore.Instance.setCurrentAreaNumber(nowArea_);
        BattleScoreV2.Instance.setCurrentAreaNumber(nowArea_);
    }

    /// <summary>
    /// エリア開始前の準備
    /// </summary>
    private void preparationAreaBattle()
    {
        // Time ratio, player units and start params are reset before the area is marked as
        // started.
        ServiceLocator<AppTime>.Instance.resetDeltaRatio();
        UnitManager.Instance.resetAreaChangePlayerUnit();
        waveManager_.setPlayerStartParam();
        areaManager_.IsStarted = true;

        // Exit type and retry flag are cleared so a request from the previous area does not end
        // this one.
        Battle.Instance.setExitType(false, Battle.ExitActionType.Normal);
        Battle.Instance.clearRetry();
        BattleUI.BattleUICtrl.Instance.reset();
        // A boss escape request from the previous area is dropped.
        isRequestBossEscape_ = false;
    }

    /// <summary>
    /// エリア結果作成
    /// </summary>
    private void makeAreaResult()
    {
        List<UnitBase> playerList = Battle.Instance.UnitMan.getPlayerList();

        PlayerLog log = Battle.Instance.LogMan.PlayerLog;
        // Each player unit's HP and attack, hit and defeat counts go to the log under its slot, or
        // the supporter slot.
        for (int num = 0; num < playerList.Count; num++)
        {
            UnitBase unit = playerList[num];

            float hp = unit.getHitPoint();
            bool isSupporter = unit.MainCtrl.Supporter;
            int idx = isSupporter ? DEFAULT_SUPPORTER_SLOT_ID : unit.objId.PlayerSlot;

            // HP is truncated to an integer, e.g. 152.8 is logged as 152.
            log.setRemainedHp(idx, isSupporter, (int)hp);
            log.setAttackCount(idx, isSupporter, unit.TotalAttackCount);
            log.setAttackHitCount(idx, isSupporter, unit.TotalAttackHitCount);
            log.setDefeatCount(idx, isSupporter, unit.TotalDefeatCount);
        }

        // Clear time is the in-action time capped at the limit when one applies, e.g. 95 seconds
        // with a 90 second limit logs 90.
        float sec = AreaMan.InActionElapsedTime;
        if (AreaMan.FinishCondition.LimitTimeInfo.IsValid)
        {
            sec = Mathf.Min(sec, AreaMan.FinishCondition.LimitTimeInfo.Second);
        }

        log.setClearTime(nowArea_, sec);

        // Any additional time from the limit is added to both scores; the null-conditionals skip a
        // missing instance.
        BattleScore.Instance?.addAdditionalTime(AreaMan.FinishCondition.LimitTimeInfo.AdditionalTime);
        BattleScoreV2.Instance?.addAdditionalTime(AreaMan.FinishCondition.LimitTimeInfo.AdditionalTime);
    }

    /// <summary>
    /// バトルエリアリザルト演出実行
    /// </summary>
    public void startBattleFxAreaResult(Action startFunc, WaitFunction waitFunc, Action callback)
    {
        // Runs the area result sequence as a coroutine on this component.
        StartCoroutine(startBattleFxAreaResultCoroutine(startFunc, waitFunc, callback));
    }

    /// <summary>
    /// バトルエリアリザルト演出コルーチン
    /// </summary>
    private IEnumerator startBattleFxAreaResultCoroutine(Action startFunc, WaitFunction waitFunc, Action callback)
    {
        // This flag makes IsDemo true for the whole sequence.
        isRunningAreaResult_ = true;

        BattleUI.Fx.BattleFxCtrl fxCtrl = BattleUI.Fx.BattleFxCtrl.Instance;

        // Loading priority is raised and the battle camera is off during the result.
        IO.Loader.LoadingPriority = IO.Loader.LoadingPriorityType.Midlle;

        BattleCameraSwitcher.Instance.setCameraRender(false);

        BattleUI.Fx.AreaResult.FxAreaResult result = fxCtrl.getFxBase(BattleUI.Fx.BattleFxCtrl.FxType.AreaResult) as BattleUI.Fx.AreaResult.FxAreaResult;

        bool isCutDemoStart = false;
        // The flag is set when the result effect reports its cut demo start; the loop below waits
        // on it.
        IDisposable cutDemoStartDispose = result.OnCutDemoStartAsObservable().Subscribe(_ =>
        {
            isCutDemoStart = true;
        }).AddTo(gameObject);

        // Bustshot icons must finish loading before the result effect starts.
        var waitLoadTex = BattleUI.BattleUICtrl.Instance.Textures.loadAllUnitIcons(BattleUI.UITextures.LoadType.Bustshot).ToYieldInstruction();
        while (!waitLoadTex.IsDone)
        {
            yield return null;
        }

        yield return null;

        //リザルト演出FX起動
        fxCtrl.startFx(BattleUI.Fx.BattleFxCtrl.FxType.AreaResult);

        //　バトル再生開始まで待機
        var waitPlay = Battle.Instance.CutMan.IsAnimationPlayTiming.First(i => i).ToYieldInstruction();
        while (!waitPlay.IsDone)
        {
            yield return null;
        }

        yield return null;

        // areaInfo_ still describes the finished area here, since startFunc has not run yet; its
        // areaNum plus one is passed with the last area number, score and clear time.
        int idx = areaInfo_.areaNum;
        result.setAreaInfo(idx + 1, areaInfo_.lastAreaNum, AreaMan.getClearScore(0), AreaMan.ClearTime);

        while (!isCutDemoStart)
        {
            yield return null;
        }

        cutDemoStartDispose?.Dispose();

        //リザルト演出再生開始待ち
        yield return new WaitForSeconds(0.1f);

        // Unit sync is turned back on before the next area starts loading.
        isDisableSyncUnit_ = false;
        if (startFunc != null)
        {
            startFunc();
        }

        // A fixed one second wait after the load is started and before load checks begin.
        WaitForSeconds waitSec = new WaitForSeconds(1.0f);
        yield return waitSec;

        //終了待ち(ロード完了)
        if (waitFunc != null)
        {
            // Loops while waitFunc returns true; with checkFunction that means until bullets,
            // effects and the area manager are ready.
            while (waitFunc())
            {
                yield return null;
            }
        }

        //終了待ち(同期完了)
        isRunning_ = true;
        // All players must reach AreaResult before the second demo plays.
        Synchronizer2.Instance.waitSameAllProgress(SyncStatus.AreaResult, () =>
        {
            isRunning_ = false;
        });

        while (isRunning_)
        {
            yield return null;
        }

        Battle.Instance.CutMan.changeAnimationPlay(Battle.Instance.CutMan.AreaResultDemoId2);

        IO.Loader.LoadingPriority = IO.Loader.LoadingPriorityType.Low;

        BattleCameraSwitcher.Instance.setCameraRender(true);

        // Devices whose memory size type is below Middle unload resources before waiting for the
        // animation to end.
        if (AppInfo.SystemMemorySizeType < AppInfo.MemorySizeType.Middle)
        {
            yield return RegularGarbageCollector.unloadResources().StartAsCoroutine();
        }

        while (!CutDemoManager.isAnimationEnd_g)
        {
            yield return null;
        }

        BattleCameraSwitcher.Instance.setCameraRender(true);

        // isRunning_ is held until the result effect's end callback runs; in online mode that
        // callback also starts a loading overlay kept until closeTips.
        isRunning_ = true;

        

        result.endAreaResult(() =>
        {
            if (setting_.isOnlineMode)
            {
                areaResultHandle_.Disposable = LoadingEffect.playAsObservable(LoadingEffect.Type.Loading, 0.25f).Subscribe();
            }

            isRunning_ = false;
        });

        while (isRunning_)
        {
            yield return null;
        }

        //非表示化
        result.remove();

        // Bustshot textures loaded for the result are released after the effect is removed.
        BattleUI.BattleUICtrl.Instance.Textures.onRemove(BattleUI.UITextures.LoadType.Bustshot);

        //ガベージコレクトを促す
        if (AppInfo.SystemMemorySizeType < AppInfo.MemorySizeType.Middle)
        {
            yield return RegularGarbageCollector.unloadResources().StartAsCoroutine();
        }

        yield return null;

        // The demo flag is cleared just before the callback, which the area change phase uses to
        // set goNext_.
        isRunningAreaResult_ = false;

        if (callback != null)
        {
            callback();
        }
    }

    /// <summary>
    /// 切断を行う
    /// </summary>
    public void requestDisconnect()
    {
        // Only sets the flag; Update reads it on the next frame and switches to the disconnect
        // phase.
        isRequestDisconnect_ = true;
    }

    /// <summary>
    /// 強制退出リクエスト
    /// </summary>
    public void requestForceExit()
    {
        isRequestForceExit_ = true;
    }

    /// <summary>
    /// エリアマネージャー取得
    /// </summary>
    public AreaManager AreaMan
    {
        get { return areaManager_; }
    }

    /// <summary>
    /// 先頭エリアか
    /// </summary>
    public bool IsFirstArea
    {
        // True only for area 1; phaseStockRetry uses it to decide whether to reset stock data.
        get { return (nowArea_ == 1); }
    }

    /// <summary>
    /// 最終エリアか
    /// </summary>
    public bool IsFinalArea
    {
        // Uses >= so it stays true once nowArea_ has passed the last area.
        get { return (nowArea_ >= areaNum_); }
    }

    /// <summary>
    /// クエスト開始してから
    /// </summary>
    public float QuestTotalElapsedTime { get; private set; }

    /// <summary>
    /// バトル離脱
    /// </summary>
    public bool IsAbort
    {
        get { return isAbort_; }
        private set { isAbort_ = value; }
    }

    /// <summary>
    /// 準備完了か
    /// </summary>
    public bool IsReady
    {
        // Set by the area setup notice in phaseAreaBattle and cleared when that phase is left.
        get { return isReady_; }
    }

    /// <summary>
    /// 時間短縮が有効化
    /// </summary>
    public bool IsEnableTimeSaving { get; private set; }

    /// <summary>
    /// ボスリセットで敵出現リセットが有効化
    /// </summary>
    public bool IsEnableResetBossPosition { get; private set; }

    /// <summary>
    /// 同期処理を無効化するか設定
    /// </summary>
    public void setDisableSyncUnit(bool status)
    {
        // Set true by phaseRetryWait and false by the area result sequence; read by IsDemo.
        isDisableSyncUnit_ = status;
    }

    /// <summary>
    /// 演出中か
    /// </summary>
    public bool IsDemo
    {
        // True while unit sync is off, the cut manager is running, or the area result sequence is
        // running.
        get { return (isDisableSyncUnit_ || AreaMan.CutMan.IsRunning || isRunningAreaResult_); }
    }

    /// <summary>
    /// 撤退リクエスト
    /// </summary>
    public bool IsRequestBossEscape
    {
        // Settable from outside; preparationAreaBattle clears it at the start of each area.
        get { return isRequestBossEscape_; }
        set { isRequestBossEscape_ = value; }
    }
}
