/*
 * Runs one battle scene as a MonoBehaviour whose static Instance lives from Awake to OnDestroy and
 * exposes its managers, start settings and state flags. setup starts the setupMain coroutine,
 * which resets per-battle state and asks the server to start the stage by the path matching the
 * mode (march, frontier, tutorial, single or multi). It then stores the returned game id and
 * party, loads units, voices, camera and bullet pools, and enters phaseMain. A period, game id or
 * connection failure instead leads to a phase that freezes app time and shows a single modal
 * dialog guarded by isDisp_; the period and game id phases then leave through ForceExitBattle.
 * Update ticks collisions, then the state machine.
 */
using BattleNavigator;
using Brarovik.KtbWebSocket;
using Common;
using Fx;
using IO;
using Sound;
using Sub.UI.SimpleWindow;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UI;
using UniRx;
using UnityEngine;

/*****************************************************************************/
#region Battle 本体
/// <summary>
/// バトル
/// </summary>
public sealed class Battle : MonoBehaviour
{
    //----------------------------------------

    /// <summary>
    /// ステートマシン
    /// </summary>
    private class MyFSM : StateMachineBase.FSMBase
    {
    }

    /// <summary>
    /// 時間判定
    /// </summary>
    private enum PERIOD_TYPE
    {
        WITHIN  = 0,        //!< 内側
        /// <summary>
        /// checkOutsidePeriod compares a start-stage response status against this value only; a
        /// status of 1 marks the quest as outside its period, and any other status, 0 included,
        /// counts as inside unless isDebugPeriod is set.
        /// </summary>
        OUTSIDE = 1,        //!< 外側
    }

    //----------------------------------------

    public enum RetryActionType
    {
        /// <summary>
        /// None is what clearRetry and the end of setupMain restore; the other members reach
        /// RetryType only through requestRetry, and their numeric values are not used in this
        /// class.
        /// </summary>
        None = 0,
        PauseRetry = 0x0a,
        FailedRetry = 0x14,
        StockRetry = 30,
    }
    /// <summary>
    /// Stored together with IsExit by setExitType, whose exitType parameter defaults to Normal.
    /// </summary>
    public enum ExitActionType
    {
        Normal = 0,
        Retire = 1,
        Failed = 2
    }

    // 静的なインスタンス
    private static Battle instance_g = null;

    public static bool isSelectPlayerSkill_g = false;

    /// <summary>
    /// Gets the instance.
    /// </summary>
    public static Battle Instance
    {
        // Assigned in Awake and set back to null in OnDestroy, so it is null before the first
        // Battle wakes and after it is destroyed; a second Battle waking would replace the
        // reference.
        get { return instance_g; }
    }

    /// <summary>
    /// バトル定義
    /// </summary>
    private BattleDefines defines_ = new BattleDefines();

    /// <summary>
    /// ルール判定
    /// </summary>
    private BattleRuleBuffs ruleBuffs_ = new BattleRuleBuffs();

    /// <summary>
    /// キャラ楽曲リスト
    /// </summary>
    public List<String> charaMusicList = new List<String>();

    /// <summary>
    /// リトライ用のパーティ情報
    /// </summary>
    public BattleStartSetting.PartyData stockRetry = new BattleStartSetting.PartyData(null);

    /// <summary>
    /// テクスチャ集約家領域マネージャ
    /// </summary>
    public TexClusterForImage.ManagerRoot TexClusterManager
    {
        // Forwards to Game.TexManager on every access; Battle keeps no reference of its own.
        get { return Game.TexManager; }
    }

    /// <summary>
    /// シューティングモード
    /// </summary>
    [SerializeField]
    private bool shootingMode_ = false;    // シューティングモード

    /// <summary>
    /// 風きりトレイル放電.
    /// </summary>
    public WindTrailDischarger WindTrailDischarger{ get; private set; }

    /// <summary>
    /// 変幻自在クローン放電.
    /// </summary>
    public TransAmCloneDischarger TransAmCloneDischarger{ get; private set; }

    /// <summary>
    /// 共有マテリアルのキャッシュ.
    /// </summary>
    public CachedSharedMaterials CachedSharedMaterials{ get; private set; }

    /// <summary>
    /// バトルのステート
    /// </summary>
    MyFSM state_ = new MyFSM();

    /// <summary>
    /// 面のマネージャ
    /// </summary>
    [SerializeField]
    private ProgressManager progressManager_ = null;

    /// <summary>
    /// 進行管理
    /// </summary>
    public ProgressManager ProgressMan
    {
        get { return progressManager_; }
    }

    /// <summary>
    /// エリア管理
    /// </summary>
    public AreaManager AreaMan
    {
        // Each of these accessors walks the chain from progressManager_ on every call, so they
        // throw a NullReferenceException if the serialized ProgressManager was never assigned.
        get { return progressManager_.AreaMan;  }
    }

    /// <summary>
    /// ウェーブ管理
    /// </summary>
    public WaveManager WaveMan
    {
        get { return progressManager_.AreaMan.WaveMan; }
    }

    /// <summary>
    /// 演出デモ管理
    /// </summary>
    public CutDemoManager CutMan
    {
        get { return progressManager_.AreaMan.CutMan; }
    }

    /// <summary>
    /// ユニットマネージャ
    /// </summary>
    [SerializeField]
    private UnitManager unitManager_ = null;

    /// <summary>
    /// ユニット管理
    /// </summary>
    public UnitManager UnitMan
    {
        get { return unitManager_;  }
    }

    /// <summary>
    /// 弾マネージャ
    /// </summary>
    [SerializeField]
    private BulletManager bulletManager_ = null;

    /// <summary>
    /// ギミックマネージャ
    /// </summary>
    [SerializeField]
    private GimmickManager gimmickManager_ = null;

    /// <summary>
    /// 会話
    /// </summary>
    [SerializeField]
    private CommunicateTalk commTalk_ = null;

    /// <summary>
    /// 会話
    /// </summary>
    public CommunicateTalk CommTalk
    {
        get { return commTalk_; }
    }

    /// <summary>
    /// バトル定義
    /// </summary>
    public BattleDefines Defines
    {
        get { return defines_; }
    }

    /// <summary>
    /// ルール判定
    /// </summary>
    public BattleRuleBuffs RuleBuffs
    {
        get { return ruleBuffs_; }
    }

    /// <summary>
    /// バトルログ管理
    /// </summary>
    private BattleLogManager battleLogManager_ = null;

    /// <summary>
    /// バトルログ管理
    /// </summary>
    public BattleLogManager LogMan
    {
        // Null until setupMain creates and sets up a new BattleLogManager; OnDestroy releases it
        // and clears the field, so callers must expect null outside a running battle.
        get { return battleLogManager_; }
    }

    /// <summary>
    /// フォローアップカメラ
    /// </summary>
    [SerializeField]
    private FollowupCameraCtrl followCamera_ = null;

    /// <summary>
    /// ストーリーデモ管理
    /// </summary>
    [SerializeField]
    private Scenario.ScenarioPlayerBattle scenarioBattle_ = null;

    /// <summary>
    /// バトル用ストーリープレイヤー
    /// </summary>
    public Scenario.ScenarioPlayerBattle ScenarioBattle
    {
        get { return scenarioBattle_; }
    }

    /// <summary>
    /// 当たり判定全般を管理しているコンポーネント
    /// </summary>
    [SerializeField]
    private CollisionManager collisionManager_ = null;

    /// <summary>
    /// マウス操作
    /// </summary>
    [SerializeField]
    private MouseCtrl mouseCtrl_ = null;

    public MouseCtrl getMouseCtrl()
    {
        // Returns the serialized reference, or after Start the MouseCtrl found on the same
        // GameObject when the inspector left it empty.
        return mouseCtrl_;
    }

    /// <summary>
    /// シューティングモードならtrueを返す。
    /// </summary>
    public bool ShootingMode
    {
        // True when the inspector flag is set or when the current area reports itself as a
        // shooting area, so it can change as areas change during the battle.
        get { return shootingMode_ || (null != AreaMan && AreaMan.IsShootingArea); }
    }

    /// <summary>
    /// リトライ中
    /// </summary>
    public bool IsRetry { get; private set; }

    /// <summary>
    /// リトライ種別
    /// </summary>
    public RetryActionType RetryType { get; private set; }

    /// <summary>
    /// リトライフラグ消去.
    /// </summary>
    public void clearRetry()
    {
        // Resets both retry fields at once; setupMain also does this just before entering
        // phaseMain, so a new battle never starts in retry.
        IsRetry  = false;
        RetryType = RetryActionType.None;
    }

    /// <summary>
    /// リトライ要求
    /// </summary>
    /// <param name="retryType"></param>
    public void requestRetry(RetryActionType retryType)
    {
        // Only records the request; acting on IsRetry and RetryType is left to whoever reads them.
        IsRetry = true;
        RetryType = retryType;
    }

    /// <summary>
    /// 退場状態をリクエスト.
    /// </summary>
    public bool  IsExitRequest { get; set; }

    /// <summary>
    /// 退場中
    /// </summary>
    public bool IsExit { get; private set; }

    /// <summary>
    /// 退場種別
    /// </summary>
    public ExitActionType ExitType { get; private set; }

    /// <summary>
    /// 退場フラグをseetingする
    /// </summary>
    /// <param name="status"></param>
    /// <param name="exitType"></param>
    public void setExitType(bool status, ExitActionType exitType = ExitActionType.Normal)
    {
        // Overwrites ExitType even when status is false, so calling setExitType(false) also resets
        // the type to Normal.
        IsExit    = status;
        ExitType = exitType;
    }

    /// <summary>
    /// 退場中 とそのリクエスト
    /// </summary>
    public bool IsExitOrRequest
    {
        // Lets callers treat an exit as under way from the moment IsExitRequest is set, before
        // setExitType has marked IsExit.
        get { return IsExit || IsExitRequest; }
    }

    /// <summary>
    /// Synchronizer2
    /// </summary>
    private Synchronizer2 synchronizer_ = null;

    /// <summary>
    /// オンラインモードフラグ
    /// </summary>
    private bool isOnlineMode_ = false;

    /// <summary>
    /// 難易度
    /// </summary>
    private int highDifficulty_ = 0;

    /// <summary>
    /// 自分のクリエイトID
    /// </summary>
    private int myPlayerNum_ = 0;

    /// <summary>
    /// 自分のユニットリスト上の位置.
    /// </summary>
    private int myUnitIndex_ = 0;

    /// <summary>
    /// オンラインモード.
    /// </summary>
    public bool IsOnlineMode
    {
        // Copied from the start setting in setupMain; Awake resets it to false, so it reads false
        // until setup has run.
        get { return isOnlineMode_; }
    }

    /// <summary>
    /// 高難度
    /// </summary>
    public bool IsHighDifficultyMode
    {
        // highDifficulty_ is copied from the stage data line in setupMain; any non-zero value
        // counts as high difficulty.
        get { return (0 != highDifficulty_); }
    }

    /// <summary>
    /// ホストさま
    /// </summary>
    public bool IsHost
    {
        // Reads the Synchronizer2 singleton directly rather than synchronizer_, so it works even
        // before setupMain stores that field.
        get { return Synchronizer2.Instance.IsGameHost; }
    }

    /// <summary>
    /// 自分のID.
    /// </summary>
    public int MyPlayerNum
    {
        // Zero-based: setupMain stores Synchronizer2.BattlePlayerSlotNum minus one, so slot number
        // 2 gives 1.
        get { return myPlayerNum_; }
    }

    /// <summary>
    /// 自分が入っているユニットリスト上の位置.
    /// </summary>
    public int MyListIndex
    {
        // Online, this counts only players that exist: if slots 0 and 2 hold players and this
        // player is slot 2, the value is 1. Offline, setupPlayerUnit always leaves it at 0.
        get { return myUnitIndex_; }
    }

    /// <summary>
    /// プレイヤー最大数
    /// </summary>
    public int BattlePlayerMax
    {
        // Used as the loop bound only in the online branches of setupPlayerUnit and
        // setupPlayerVoice; the offline branches loop over playerSettings.Length instead.
        get { return isOnlineMode_ ? 4 : 1; }
    }

    /// <summary>
    /// ゲームID
    /// </summary>
    public string GameId
    {
        get
        {
            // Returns an empty string instead of null both when no result is held and when its
            // game id is missing, so setupMain can test it with IsNullOrEmpty to choose
            // phaseGameIdFailed.
            if (result_ == null)
            {
                return string.Empty;
            }

            if (string.IsNullOrEmpty(result_.gameId))
            {
                return string.Empty;
            }
            return result_.gameId;
        }
    }

    /// <summary>
    /// Assigned in setupMain; IsTutorial, IsPractice, IsMarchMode, NowStageDataLine and the demo
    /// table getters dereference it without a null check, so they throw if read before setup.
    /// </summary>
    private BattleStartSetting setting_ = null;

    /// <summary>
    /// Stays null unless the march start-stage response creates it; it is passed to
    /// progressManager_.setup either way.
    /// </summary>
    private MarchInfo marchInfo_ = null;

    /// <summary>
    /// The caller's BattleResult, filled in place by setupMain and the start-stage responders, and
    /// rewritten by ForceExitBattle.
    /// </summary>
    private BattleResult result_ = null;

    /// <summary>
    /// デバッグでストーリープレイヤーは強制的に初回時を再生
    /// </summary>
    public static  bool isDebugPeriod = false;

    /// <summary>
    /// デバッグでゲームID取得失敗
    /// </summary>
    public static bool isDebugGameIdFailed = false;

    /// <summary>
    /// オンライン切断.
    /// </summary>
    private bool    isDisconnected_   = false;

    /// <summary>
    /// オンライン切断.
    /// </summary>
    private bool    isHostLosted_   = false;

    /// <summary>
    /// バトル外か.
    /// </summary>
    private bool isOutsidePeriod_ = false;

    /// <summary>
    /// デバッグのコンビニネーション効果
    /// </summary>
    public static  bool isDebugCombiEffect = false;    // コンビネーション

    /// <summary>
    /// 戦闘開始設定
    /// </summary>
    public BattleStartSetting Setting
    {
        get { return setting_; }
    }

    /// <summary>
    /// クエスト情報
    /// </summary>
    public BattleStartSetting.QuestInfo QuestInfo
    {
        get
        {
            // Null-safe, unlike most other setting_ getters.
            return (setting_ != null) ? setting_.questInfo : null;
        }
    }
    /// <summary>
    /// ハード
    /// </summary>
    public bool IsHard
    {
        get
        {
            var info = setting_?.questInfo as BattleStartSetting.QuestNmlInfo;
            var lv = info?.level;

            // Anything other than level 1 returns true, including a quest info that is not
            // QuestNmlInfo: the as-cast yields null, lv is treated as 0, and 0 != 1. Level 1 gives
            // false, level 2 gives true.
            return (((lv == null) ? 0 : lv) != 1); // ハード以外はFalse
        }
    }

    /// <summary>
    /// ステージID
    /// </summary>
    public string StageId
    {
        get
        {
            return setting_?.stageCode;
        }
    }

    /// <summary>
    /// デバッグモード
    /// </summary>
    public bool IsDebugMode
    {
        get
        {
            // Comparing with true turns a missing setting_ into false instead of a null result.
            return (setting_?.isDebugMode == true);
        }
    }

    /// <summary>
    /// スロットにプレイヤーデータが存在するかどうか.
    /// </summary>
    /// <param name="slot"></param>
    /// <returns></returns>
    public bool isExistPlayer(int slot)
    {
        // The slot must be a valid index into playerSettings or the array access throws. A null
        // entry is never a player; online, the synchronizer is asked with slot + 1 because its
        // room members are numbered from 1 (slot 0 is member 1); offline every non-null entry
        // counts as present.
        bool is_exist = false;
        UserData.Unit[] settingList = setting_.playerSettings;
        UserData.Unit unit = settingList[slot];
        if (unit == null)
        {
            return is_exist;
        }
        if (isOnlineMode_)
        {
            is_exist = Synchronizer2.Instance.isExistRoomMember(slot + 1);
        }
        else
        {
            is_exist = true;  // シングルは常に存在する.
        }
        return is_exist;
    }

    public int getCollaboLegListIndex(int slot)
    {
        // Absent slots return 0 without calling Collabo, so callers cannot tell an absent slot
        // from a present one whose index is 0.
        if (isExistPlayer(slot) == false)
        {
            return 0;
        }

        return Collabo.getLegListIndex(setting_.playerSettings[slot]);
    }

    /** セットアップが終了したか */            private bool isSetup_                   = false;
    /** リング表示をするか */                  private Common.LoadingEffect.Handle progressDotHandle_ = null;
                                               /// <summary>
                                               /// Set and cleared together with progressDotHandle_
                                               /// by begin/endBattleLoadProgress; while it is null,
                                               /// addLoadProgress does nothing.
                                               /// </summary>
                                               private Common.ProgressDot progressDot_ = null;
    /** 終了待ちか */                          private bool isQuit_          = false;

    /** Update用の時間 */                      private const float DEFAULT_WAIT_TIME = 0.2f;
    /** 終了までの待ち時間 */                  private float waitTime_ = 0f;
    /** ウィンドウの基準表示位置 */            [SerializeField]
    private RectTransform windowRoot_ = null;
    /** モーダルウィンドウ表示状態 */          private bool      isDisp_  = false;

    /** 表示位置 */                            private RectTransform windowPos_ = null;
    /** 演出中か */                            public bool IsDemo
                                               {
                                                   get { return ProgressMan.IsDemo; }
                                               }
    /** BOSS警告中か */                        public bool IsDemoBossWarning
                                               {
                                                   get { return AreaMan.IsDemoBossWarning; }
                                               }

    /// <summary>
    /// ターゲット破壊待機中か
    /// </summary>
    public bool IsWaitTargetDestruction
    {
        // Null-checks CutMan, unlike IsDemoBossWarning and IsBossDestroyed, which throw if the
        // area manager is missing.
        get { return (null != CutMan && CutMan.IsWaitTargetDestruction); }
    }

    /// <summary>
    /// BOSSが破壊されたか
    /// </summary>
    public bool IsBossDestroyed
    {
        get 
        {
            return AreaMan.IsBossDestroyed;
        }
    }

    /// <summary>
    /// バトル中か
    /// </summary>
    public bool IsinBattle
    {
        get
        {
            // Needs a running wave, no demo and IsEnableUI all at once; IsEnableUI starts true and
            // is only changed from outside.
            return WaveMan.IsRunningWave && !ProgressMan.IsDemo && IsEnableUI;
        }
    }

    /// <summary>
    /// 操作不能時間.
    /// </summary>
    public bool IsInAction
    {
        get { return AreaMan.IsInAction; }
    }

    /// <summary>
    /// プレイヤの入力許可時間か
    /// </summary>
    public bool IsEnablePlayerInput
    {
        get { return AreaMan.IsEnablePlayerInput; }
    }

    /// <summary>
    /// 中断中か
    /// </summary>
    public bool IsAbort
    {
        get { return ProgressMan.IsAbort; }
    }

    /// <summary>
    /// 失敗ロゴ表示中か.
    /// </summary>
    /// <returns></returns>
    public bool isDispFailed()
    {
        // Returns false when the FX controller does not exist, when it has no Failed effect, or
        // when that effect is inactive.
        bool is_disp = false;
        BattleUI.Fx.BattleFxCtrl fx_ctrl = BattleUI.Fx.BattleFxCtrl.Instance;
        if (null == fx_ctrl)
        {
            return is_disp;
        }

        BattleUI.Fx.BattleFxBase fx_base = fx_ctrl.getFxBase(BattleUI.Fx.BattleFxCtrl.FxType.Failed);
        if (null != fx_base && true == fx_base.IsActive)
        {
            is_disp = true;
        }

        return is_disp;
    }

    /// <summary>
    /// フォローアップカメラを取得
    /// </summary>
    public FollowupCameraCtrl FollowupCam
    {
        get { return followCamera_; }
    }

    /// <summary>
    /// StartSetting.
    /// </summary>
    public BattleStartSetting StartSetting
    {
        get { return setting_; }
    }

    /// <summary>
    /// チュートリアル？
    /// </summary>
    public bool IsTutorial
    {
        get { return setting_.IsTutorialMode; }
    }

    /// <summary>
    /// チュートリアル第一ステージ
    /// </summary>
    public bool IsTutorialFirstStage
    {
        get { return setting_.IsTutorialFirstStage; }
    }

    /// <summary>
    /// プラクティスモードか.
    /// </summary>
    public bool IsPractice
    {
        get { return setting_.IsPractice; }
    }

    /// <summary>
    /// 攻撃禁止設定
    /// </summary>
    public bool IsEnableUI { get; set; } = true;

    /// <summary>
    /// オートモードかどうか
    /// </summary>
    public bool IsAutoMove { get; set; }

    /// <summary>
    /// マーチドモードかどうか
    /// </summary>
    public bool IsMarchMode { get { return setting_.IsMarchMode; } }

    /// <summary>
    /// 雑魚警報演出が許可されているかどうか
    /// </summary>
    /// <returns>雑魚警報演出を行う場合はtrueを返す</returns>
    public bool IsEnableCautionAegis(uint actressHash)
    {
        // Stage demo type 1 forces the caution on and 2 forces it off; any other value falls
        // through to the actress's member type, where only 1 enables it. Example: stage type 0
        // with member type 1 gives true, with member type 2 gives false.
        var stageDemoType = NowStageDataLine.stageDemoType;
        if (stageDemoType == 1)
        {
            return true;
        }
        if (stageDemoType == 2)
        {
            return false;
        }
        var memberType = Singleton<ActressTableAccessor>.Instance.getMemberType(actressHash);
        if (memberType == 1)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 雑魚警報演出が許可されているかどうか.
    /// </summary>
    /// <returns></returns>
    public bool IsEnableCautionAegis()
    {
        // Uses the current player's character to find the actress id, so it needs a current player
        // unit to exist.
        UnitBase unit = UnitManager.Instance.getCurrentPlayer();

        uint actress_id = Singleton<Chara_BaseTableAccessor>.Instance.getActressId(unit.charaBaseId);

        return IsEnableCautionAegis(actress_id);
    }

    public static string getMultiDisconnectMessageId()
    {
        // messageTable is fetched but only id strings are chosen here; displayDisconnect turns the
        // id into text.
        MessageTableAccessor messageTable = Singleton<MessageTableAccessor>.Instance;
        Synchronizer2 sync2 = Synchronizer2.Instance;
        // The generic disconnect id is kept whenever the device has no network or no synchronizer
        // exists.
        string msg_disconnect_string_id = "SYSTEM_MSG_COMM_DISCONNECT";

        if (UnityEngine.Application.internetReachability != NetworkReachability.NotReachable && sync2 != null)
        {
            // Checks run in order and the first match wins: an app timeout gives the host the
            // generic id and other members the timeout id; a broken room comes next; otherwise any
            // error that is not a disconnect error picks the room-disconnect id, while a
            // disconnect error leaves the generic id.
            if (sync2.IsAppTimeoutError)
            {
                msg_disconnect_string_id = (sync2.IsGameHost) ? "SYSTEM_MSG_COMM_DISCONNECT" : "P_QUESTTOP_MSG_MULTI_APP_TIMEOUT";
            }
            else if (sync2.IsRoomBroken)
            {
                msg_disconnect_string_id = "P_QUESTTOP_MSG_MULTI_ROOM_BROKEN";
            }
            else if (!sync2.IsDisconnectError)
            {
                msg_disconnect_string_id = "P_QUESTTOP_MSG_MULTI_ROOM_DISCONNECT";
            }
        }
        return msg_disconnect_string_id;
    }

    /// <summary>
    /// 通信が切断されました
    /// </summary>
    public void displayDisconnect()
    {
        // isDisp_ lets only one modal dialog exist at a time; a second call while one is shown
        // returns without resetting the synchronizer or faders.
        if (isDisp_)
        {
            return;
        }

        // The synchronizer is reset and tips closed before the message is built, so nothing keeps
        // syncing behind the dialog.
        Synchronizer2.Instance.reset();
        ProgressMan.closeTips();
        Foreground.Instance.UniversalFader.play(0f, 0f );
        ServiceLocator<Fx.Fader>.Instance.play(0f, 0f, false, null);
        MessageTableAccessor messageTable = Singleton<MessageTableAccessor>.Instance;
        string			msgErrorTitle	= messageTable.getMessage("SYSTEM_MSG_COMM_ERROR");
        string msgDisconnect = messageTable.getMessage(getMultiDisconnectMessageId());
        // Falls back to the generic disconnect text when the chosen id has no message in the
        // table.
        if (string.IsNullOrEmpty(msgDisconnect)) {
          msgDisconnect = messageTable.getMessage("SYSTEM_MSG_COMM_DISCONNECT");
        }

        // Set before the dialog exists, so calls arriving during the frame's wait already hit the
        // guard; only the OK callback clears it.
        isDisp_ = true;
        windowPos_ = Foreground.Instance.FrontWindowRoot;
        // Only this dialog tells the progress manager to disconnect; the outside-period and game
        // id dialogs do not.
        ProgressMan.requestDisconnect();
        Foreground.Instance.UniversalFader.play( 1f, 0f );
        // The dialog is created one frame later; AddTo(gameObject) disposes the subscription if
        // the Battle object is destroyed first, so in that case no dialog appears and isDisp_
        // stays true.
        Observable.NextFrame().Subscribe(
            (_) =>
            {
                SimpleDialog.createOk(
                    windowPos_,
                    msgErrorTitle,
                    msgDisconnect,
                    (SimpleDialog arg) =>
                    {
                        isDisp_ = false;
                        return true;
                    },
                    null, windowPos_.gameObject.layer);
            }).AddTo(gameObject);
    }

    /// <summary>
    /// timeoutを反映したクエスト結果画面に遷移し、マルチ募集ページに遷移する
    /// </summary>
    private void ForceExitBattle()
    {
        // The quest info is passed on as it is, whatever its kind. The game id is cleared so the result
        // screen never reports this battle as played.
        BattleStartSetting.QuestInfo qInfo = setting_.questInfo;
        result_.questType = setting_.questType;
        result_.questInfo = qInfo;
        result_.gameId = string.Empty;

        // Frontier is tested first, so an online frontier battle still goes to the quest top; any
        // other online battle resets the battle room controller before going to the multi top, and
        // the rest go to the quest top. This needs setting_ and result_ to be set.
        if (setting_.IsFrontierMode)
        {
            Game.Instance.createForceTopQuestTopPage();

        }
        else if (Instance.IsOnlineMode)
        {
            Singleton<Pages.Frame.BattleRoom.BattleRoomController>.Instance.reset();
            Game.Instance.createForceTopMultiTopPage();
        }
        else
        {
            Game.Instance.createForceTopQuestTopPage();
        }
    }

    /// <summary>
    /// バトル外です.
    /// </summary>
    public void displayOutsidePeriod(System.Action callback)
    {
        // Follows the same pattern as displayDisconnect but uses the outside-period text, does not
        // notify the progress manager, and runs callback once the player confirms.
        if (isDisp_)
        {
            return;
        }

        Foreground.Instance.UniversalFader.play(0f, 0f, null, true);
        ServiceLocator<Fx.Fader>.Instance.play(0f, 0f, false, null);

        Synchronizer2.Instance.reset();
        ProgressMan.closeTips();
        MessageTableAccessor messageTable = Singleton<MessageTableAccessor>.Instance;
        string msgErrorTitle    = messageTable.getMessage("SYSTEM_MSG_COMM_ERROR");
        string msgDisconnect    = messageTable.getMessage("SYSTEM_MSG_COMM_OUTSIDE_PERIOD");

        isDisp_ = true;
        windowPos_ = Foreground.Instance.FrontWindowRoot;
        Foreground.Instance.UniversalFader.play( 1f, 0f );
        Observable.NextFrame().Subscribe(
            (_) =>
            {
                SimpleDialog.createOk(
                    windowPos_,
                    msgErrorTitle,
                    msgDisconnect,
                    (SimpleDialog arg) =>
                    {
                        isDisp_ = false;
                        // isDisp_ is cleared before callback runs, so the callback could open
                        // another dialog.
                        if (null != callback) callback.Invoke();
                        return true;
                    },
                    null, windowPos_.gameObject.layer);
            }).AddTo(gameObject);
    }

    /// <summary>
    /// Displaies the game id failed.
    /// </summary>
    /// <param name="callback">Callback.</param>
    private void displayGameIdFailed(System.Action callback)
    {
        // Same flow as displayOutsidePeriod, with the game id failure text; phaseGameIdFailed
        // passes the callback that starts the exit countdown.
        if (isDisp_)
        {
            return;
        }

        Foreground.Instance.UniversalFader.play(0f, 0f, null, true);
        ServiceLocator<Fx.Fader>.Instance.play(0f, 0f, false, null);

        Synchronizer2.Instance.reset();
        ProgressMan.closeTips();
        MessageTableAccessor messageTable = Singleton<MessageTableAccessor>.Instance;
        string msgErrorTitle	= messageTable.getMessage("SYSTEM_MSG_COMM_ERROR");
        string msgDisconnect    = messageTable.getMessage("SYSTEM_MSG_COMM_GAMEID_FAILED");

        isDisp_ = true;
        windowPos_ = Foreground.Instance.FrontWindowRoot;
        Foreground.Instance.UniversalFader.play( 1f, 0f );
        Observable.NextFrame().Subscribe(
            (_) =>
            {
                SimpleDialog.createOk(
                    windowPos_,
                    msgErrorTitle,
                    msgDisconnect,
                    (SimpleDialog arg) =>
                    {
                        isDisp_ = false;
                        if (null != callback) callback.Invoke();
                        return true;
                    },
                    null, windowPos_.gameObject.layer);
            }).AddTo(gameObject);
    }

    /// <summary>
    /// オンライン状態の確認.
    /// </summary>
    /// <returns></returns>
    private bool checkOnline()
    {
        // Always false offline. Online, a missing socket, a closed connection or leaving the room
        // sets isDisconnected_, and a host that is no longer enabled sets isHostLosted_. Both
        // flags are only cleared at the start of setupMain, so once set this keeps returning true.
        if (!isOnlineMode_)
        {
            return false;
        }

        bool isResult = false;

        KtbWebSocket3 socket = WebSocketServer.Instance.Socket;
        if (null == socket || false == socket.IsConnected || false == socket.IsInRoom)
        {
            isDisconnected_ = true;
        }

        var sync2 = Synchronizer2.Instance;
        if (false == sync2.IsEnableHost)
        {
            isHostLosted_ = true;
        }

        // 切断したら復帰はしない.
        if (isDisconnected_ || isHostLosted_)
        {
            isResult = true;
        }

        return isResult;
    }

    /// <summary>
    /// モーダルダイアログ表示中.
    /// </summary>
    public bool IsDisplayDialog
    {
        // Mirrors isDisp_, true from the moment a dialog is requested until its OK button is
        // handled.
        get { return isDisp_; }
    }

    public bool checkOnlineDisp()
    {
        // Checks the connection only while a cut demo is running and no dialog is shown. phaseMain
        // checks only when no cut demo is running, so together they cover both cases.
        if (isDisp_) return false;
        if (!CutMan.IsRunning) return false;

        var is_break = checkOnline();
        if (is_break)
            state_.transition(phaseQuitBattle);

        return is_break;
    }

    /// <summary>
    /// ステージデータ
    /// </summary>
    public Stage_Data_TableAccessor.Line NowStageDataLine
    {
        // Looked up again on every access by converting stageCode with StrId.cnv; a missing line
        // is reported through Diagnostics.Error.stop, and if that call returns, null is returned.
        get
        {
            Stage_Data_TableAccessor.Line line = setting_.stageTable.get(StrId.cnv(setting_.stageCode));
            if (line == null)
            {
                Diagnostics.Error.stop(string.Format("指定のステージが見つからない. stageCode: '{0}'", setting_.stageCode));
            }
            return line;
        }
    }

    /// <summary>
    /// アクトレスのステージデモテーブル.
    /// </summary>
    public Actress_Stage_DemoTableAccessor ActressStartDemoTable
    {
        get
        {
            return setting_.actressStartDemoTable;
        }
    }
    
    /// <summary>
    /// アクトレスのステージデモテーブル.
    /// </summary>
    public Actress_Stage_DemoTableAccessor ActressEndDemoTable
    {
        get
        {
            return setting_.actressEndDemoTable;
        }
    }
    
    /// <summary>
    /// Cleared in Awake; setEasyMode can only turn it on, so it stays on for the rest of that
    /// Battle's life.
    /// </summary>
    private bool isEasyMode_ = false;
    public void setEasyMode()
    {
        isEasyMode_ = true;
    }
    public bool IsEasyMode { get { return isEasyMode_; } }

	/// <summary>
	/// Cleared in Awake and otherwise changed only through setDisableAutoPilot.
	/// </summary>
	private bool isDisableAutoPilot_ = false;
	public void setDisableAutoPilot( bool status )
	{
		isDisableAutoPilot_ = status;
	}
	public bool IsDisableAutoPilot { get { return isDisableAutoPilot_; } }

    /// <summary>
    /// プレイヤ順序回転インデックス.
    /// </summary>
    public int[] reverseList_ = new int[4];

    /// <summary>
    /// Fills reverseList_, which maps a zero-based player slot to its position among present
    /// players; setupMain calls it before setupPlayerUnit, which reads it through
    /// getPlayerId2StuffId.
    /// </summary>
    void makeIndex()
    {
        if (false == isOnlineMode_)
        {
            // Offline the map is the identity, 0 to 3.
            for (int i = 0; i < 4; i++)
            {
                reverseList_[i] = i;
            }
        }
        else
        {
            // Online, every slot starts at -1 so absent slots stay marked.
            for (int i = 0; i < 4; i++)
            {
                reverseList_[i] = -1;
            }
            // Sorting a copy keeps the synchronizer's own member list in its original order.
            List<KtbWebSocket3.Member> memberList = new List<KtbWebSocket3.Member>(synchronizer_.MemberList);
            // Ascending by Slot, so list positions are handed out in slot order.
            memberList.Sort((KtbWebSocket3.Member a, KtbWebSocket3.Member b) =>
            {
                return (a.Slot - b.Slot);
            });
            int listIndex = 0;
            for (int i = 0; i < memberList.Count; i++)
            {
                KtbWebSocket3.Member member = memberList[i];
                if (false == member.IsValid)
                {
                    continue;
                }
                // Member slots start at 1, so they must be 1 to 4 to fit the array. Example: valid
                // members in slots 1 and 3 give reverseList_ = [0, -1, 1, -1].
                int playerId = memberList[i].Slot - 1;
                reverseList_[playerId] = listIndex;
                listIndex++;
            }
        }
    }
    /// <summary> プレイヤ順序. </summary>
    public int getPlayerId2StuffId(int playerId)
    {
        // Ids outside 0 to 3 return -1, the same value an absent online slot holds.
        if (playerId < 0 || playerId >= 4)
        {
            return -1;
        }
        return reverseList_[playerId];
    }

    #region お便利
    public void initStockRetry()
    {
        // March battles take the retry party from the march data, others from the whole setting;
        // setupPlayerUnit makes the same choice after units are generated.
        if (setting_.IsMarchMode)
        {
            stockRetry.init(setting_.March.party);
        }
        else
        {
            stockRetry.init(setting_);
        }
    }
    #endregion

	#region State

    /// <summary>
    /// 状態・なし
    /// </summary>
    /// <param name="signal">The signal.</param>
    /// <returns></returns>
    int phaseNone(int signal)
    {
        // Placeholder state set in Awake and kept until setupMain chooses another phase; it does
        // nothing on any signal.
        switch (signal)
        {
            case StateMachineBase.FSMBase.ENTER:
                break;

            case StateMachineBase.FSMBase.UPDATE:
                break;

            case StateMachineBase.FSMBase.LEAVE:
                break;
        }

        return StateMachineBase.FSMBase.NONE;
    }

    /// <summary>
    /// 状態・バトル
    /// </summary>
    /// <param name="signal">The signal.</param>
    /// <returns></returns>
    int phaseMain(int signal)
    {
        switch (signal)
        {
            case StateMachineBase.FSMBase.ENTER:
                break;

            case StateMachineBase.FSMBase.UPDATE:
                {
                    // Online, the connection is checked only once progress is ready and no cut
                    // demo runs; checkOnlineDisp handles the time during demos.
                    if (isOnlineMode_)
                    {
                        if (ProgressMan.IsReady && !CutMan.IsRunning)
                        {
                            if (checkOnline())
                            {
                                // The transition does not end this update: the navigator and
                                // voices below are still updated this frame.
                                state_.transition(phaseQuitBattle);
                            }
                        }
                    }
                    // The navigator and unit voices get the app delta time rather than Unity's
                    // Time.deltaTime.
                    float deltaTime = Common.AppTime.DeltaTime;
                    BattleNavigator.NavigatorManager.Instance.update(deltaTime);
                    UnitVoiceManager.Instance.update(deltaTime);
                }
                break;

            case StateMachineBase.FSMBase.LEAVE:
                break;
        }

        return StateMachineBase.FSMBase.NONE;
    }

    int phaseQuitBattle(int signal)
    {
        switch (signal)
        {
            case StateMachineBase.FSMBase.ENTER:
                // App time scale drops to 0 on entry; both connection flags lead to the same
                // disconnect dialog, and when neither is set (as after an empty multi game id) no
                // dialog is shown.
                Common.AppTime.timeScale_g = 0f;
                // 通信エラー表示
                if (isDisconnected_)
                {
                    displayDisconnect();
                }
                else if (isHostLosted_)
                {
                    displayDisconnect();
                }
                break;

            case StateMachineBase.FSMBase.UPDATE:
                // Null-conditional because the navigator singleton may already be released.
                BattleNavigator.NavigatorManager.Instance?.update(Common.AppTime.DeltaTime);
                break;

            case StateMachineBase.FSMBase.LEAVE:
                break;
        }
        return StateMachineBase.FSMBase.NONE;
    }

    int phaseOutsidePeriod(int signal)
    {
        switch (signal)
        {
            case StateMachineBase.FSMBase.ENTER:
                // Both faders are played before the dialog, then the app time scale is set to 0.
                Foreground.Instance.UniversalFader.play(0f, 0f, null, true);
                ServiceLocator<Fx.Fader>.Instance.play(0f, 0f, false, null);
                Common.AppTime.timeScale_g = 0f;
                // The OK callback starts the exit countdown by setting isQuit_ and loading
                // DEFAULT_WAIT_TIME.
                displayOutsidePeriod(() =>
                {
                    isQuit_ = true;
                    waitTime_ = DEFAULT_WAIT_TIME;
                });
                break;

            case StateMachineBase.FSMBase.UPDATE:
                BattleNavigator.NavigatorManager.Instance?.update(Common.AppTime.DeltaTime);
                if (isQuit_)
                {
                    // Counts down with Unity's Time.deltaTime, so it keeps running even though app
                    // time scale is 0; 0.2 seconds is about a dozen frames at 60 fps before
                    // ForceExitBattle runs.
                    waitTime_ -= Time.deltaTime;
                    if (waitTime_ < 0f)
                    {
                        waitTime_ = 0f;
                        ForceExitBattle();
                    }
                }
                break;

            case StateMachineBase.FSMBase.LEAVE:
                break;
        }
        return StateMachineBase.FSMBase.NONE;
    }

    /// <summary>
    /// ゲームIDを受け取れず.
    /// </summary>
    /// <param name="signal"></param>
    /// <returns></returns>
    int phaseGameIdFailed(int signal)
    {
        switch (signal)
        {
            case StateMachineBase.FSMBase.ENTER:
                Foreground.Instance.UniversalFader.play(0f, 0f, null, true);
                ServiceLocator<Fx.Fader>.Instance.play(0f, 0f, false, null);
                Common.AppTime.timeScale_g = 0f;
                // The countdown flags are cleared on entry so nothing exits before the player
                // confirms the dialog.
                isQuit_ = false;
                waitTime_ = 0f;
                displayGameIdFailed(() =>
                {
                    isQuit_ = true;
                    waitTime_ = DEFAULT_WAIT_TIME;
                });
                break;

            case StateMachineBase.FSMBase.UPDATE:
                BattleNavigator.NavigatorManager.Instance?.update(Common.AppTime.DeltaTime);
                if (isQuit_)
                {
                    waitTime_ -= Time.deltaTime;
                    // Same countdown as phaseOutsidePeriod, ending in ForceExitBattle.
                    if (waitTime_ < 0f)
                    {
                        waitTime_ = 0f;
                        ForceExitBattle();
                    }
                }
                break;

            case StateMachineBase.FSMBase.LEAVE:
                break;
        }
        return StateMachineBase.FSMBase.NONE;
    }

    #endregion

    /// <summary>
    /// 戦闘開始処理
    /// </summary>
    void Awake()
    {
        // Set first, so Instance already returns this object when the components added below run
        // their Awake, which Unity does inside AddComponent.
        instance_g = this;

        // Stops background music and clears the per-battle flags before any setup.
        Sound.Player.stopBGM();
        IsExit = false;
        isOutsidePeriod_ = false;
        isOnlineMode_ = false;
        highDifficulty_ = 0;
        isEasyMode_ = false;
        isDisableAutoPilot_ = false;
        isDisp_ = false;
        isSetup_ = false;

        // Stays in phaseNone until setupMain switches to a real phase.
        state_.transition(phaseNone);

        gameObject.AddComponent<BattleSoundPlayer>();
		gameObject.AddComponent<BattleUI.BattleInput>();    // バトルネイティブ・入力
        // Marked Conditional, so the call is left out unless DEBUG_BUILD is defined.
        debugAwake();
    }

    void Start()
    {
        // The header clock is switched off for the battle; OnDestroy switches it back on.
        Common.AegisHeader.Root.Instance.Clock.setPower(false);
        // Fills the serialized references from this GameObject when the inspector left them empty.
        mouseCtrl_ = mouseCtrl_ ?? GetComponent<MouseCtrl>();
        collisionManager_ = collisionManager_ ?? GetComponent<CollisionManager>();

        IsHiEffectMode = false;

        // Only the Amazing, Hi and Middle memory tiers turn high effect mode on; any other tier
        // leaves it false.
        switch (AppInfo.SystemMemorySizeType)
        {
            case AppInfo.MemorySizeType.Amazing:
            case AppInfo.MemorySizeType.Hi:
            case AppInfo.MemorySizeType.Middle:
                IsHiEffectMode = true;
                break;
        }
    }

    /// <summary>
    /// Raises the destroy event.
    /// </summary>
    void OnDestroy()
    {
        Common.AegisHeader.Root.Instance.Clock.setPower(true);

        // Ends the loading ring in case destruction happens while setup is still running.
        endBattleLoadProgress();

        // Each helper created in setupMain is disposed and its property cleared, so nothing
        // reaches a disposed object through Battle.
        WindTrailDischarger?.Dispose();
        WindTrailDischarger = null;

        TransAmCloneDischarger?.Dispose();
        TransAmCloneDischarger = null;

        CachedSharedMaterials?.Dispose();
        CachedSharedMaterials = null;

        // ユニットのボイスを消しておく
        UnitVoiceManager.release();
        // ナビゲーターも消しておく
        NavigatorManager.release();
        if (null != AliceVoicePlayer.Instance)
        {
            AliceVoicePlayer.Instance.removeVoiceAssetAll();
        }

        if (battleLogManager_ != null)
        {
            battleLogManager_.release();
            battleLogManager_ = null;
        }

        // Null-conditional because the bullet manager may already be gone when the battle is torn
        // down.
        BulletManager.Instance?.removeShellPtcl();

        // Cleared last, so the releases above can still reach Battle.Instance.
        instance_g = null;

        debugOnDestory();
    }

	/// <summary>
	/// Raises the update event.
	/// </summary>
	void Update()
    {
        // Collisions are updated before the state machine each frame; the null check covers a
        // missing collision manager.
        collisionManager_?.update();
        state_.update();
    }

    /// <summary>
    /// セットアップ.
    /// </summary>
    /// <param name="setting">The battle start setting.</param>
    public void setup(BattleStartSetting setting, BattleResult result)
    {
        // Returns at once; setup completes asynchronously, and the coroutine only runs while this
        // object is active.
        defines_.setup();
        StartCoroutine(setupMain(setting, result));
    }

    /// <summary>
    /// 高品質モード
    /// </summary>
    public bool IsHiEffectMode { get; private set; }

    /// <summary>
    /// テクスチャ品質タイプを設定
    /// （バトルシーンのみ ・ Config.GraphicsSetting の texRes を反映させる）
    /// </summary>
    public void setTextureResolutionType(bool isBattleSetting)
    {
        var regist = Singleton<Config.GraphicsSettingRegister>.Instance;
        // In battle, online games use the online graphics setting and others getSetting(true);
        // outside battle getSetting(false) is used.
        var texType = (isBattleSetting) ?
                      ((isOnlineMode_) ? regist.getOnlineSetting() : regist.getSetting(true)).texRes :
                      regist.getSetting(false).texRes;

        Config.GraphicsSettingRegister.setTextureResolutionType((Config.OptionParameters.QualityType)texType);
    }

    /// <summary>
    /// バトル処理中に表示するリングを出す
    /// </summary>
    public void beginBattleLoadProgress()
    {
        // Starts the loading ring with its counter at 0; each addLoadProgress call adds one.
        progressDotHandle_ = Common.LoadingEffect.play(Common.LoadingEffect.Type.ProgressDot);
        progressDot_ = progressDotHandle_.Body.GetComponent<Common.ProgressDot>();
        progressDot_.Count = 0;
    }

    /// <summary>
    /// バトル処理中に表示するリングを消す
    /// </summary>
    public void endBattleLoadProgress()
    {
        // Safe to call more than once: the handle is disposed only if present, and both fields end
        // up null.
        if (progressDotHandle_ != null)
        {
            progressDotHandle_.Dispose();
        }
        progressDotHandle_ = null;
        progressDot_ = null;
    }

    /// <summary>
    /// 進行度タイムを進める
    /// </summary>
    /// <param name="label">表示用のラベル（デバッグ用）</param>
    public void addLoadProgress(string label = null)
    {
        // The label is not used; only the counter advances.
        if (null == progressDot_) return;
        progressDot_.Count += 1;
    }
    
    //----- セパレーター --------------------------------------------

    /// <summary>
    /// セットアップ本体.
    /// </summary>
    /// <param name="setting"></param>
    /// <returns></returns>
    IEnumerator setupMain(BattleStartSetting setting, BattleResult result)
    {
        // Started first so the ring shows during the server call; OnDestroy ends it if setup never
        // completes.
        beginBattleLoadProgress();

        // 通信開始時間からプレイ時間計算したいので一番早い陣地で初期化
        ServiceLocator<Common.AppTime>.Instance.init();

        synchronizer_ = Synchronizer2.Instance;

        // The connection flags are sticky inside a battle, so they are cleared here for the new
        // one.
        isDisconnected_ = false;
        isHostLosted_ = false;

        battleLogManager_ = new BattleLogManager();
        battleLogManager_.setup();
        // setting_ must be assigned before NowStageDataLine is read just below.
        setting_ = setting;
        marchInfo_ = null;
        result_ = result;

        isOnlineMode_ = setting.isOnlineMode;

        highDifficulty_ = NowStageDataLine.highDifficulty;
        // Example: slot number 1 gives myPlayerNum_ 0.
        myPlayerNum_ = Synchronizer2.BattlePlayerSlotNum - 1;       // 1.start
        result_.isPlayed = true;
        result_.isScenarioSkip = setting.isScenarioSkip;
        result_.userInfos = setting.userInfos;
        result_.playerSettings = setting.playerSettings;
        // Four entries, true where the player setting is non-null; the loop reads four entries, so
        // playerSettings needs at least four.
        result_.isActives = new bool[4];
        for (int i = 0; i < 4; i++)
        {
            if (result_.playerSettings[i] == null)
            {
                continue;
            }
            result_.isActives[i] = true;
        }
        result_.myPlayerNum = myPlayerNum_;

        initCombiNationEffect();

        // Score tracking is sized by the number of areas in the stage data line.
        BattleScoreV2.initialize(NowStageDataLine.areas.Count, 1);

        synchronizer_.requestSyncMainProgress((int)SyncStatus.None);

        isOutsidePeriod_ = false;

        // Every path except online single/multi sets up the synchronizer here before contacting
        // the server.
        if (setting.IsMarchMode)
        {
            synchronizer_.setup();

            yield return callStartGameMarch(setting_, result);
        }
        else if (setting.IsFrontierMode)
        {
            synchronizer_.setup();

            yield return callStartGameFrontier(setting_, result);
        }
        else if (setting.IsTutorialMode)
        {
            synchronizer_.setup();

            yield return callStartTutorial(setting_, result);
        }
        else
        {
            if (!IsOnlineMode)
            {
                synchronizer_.setup();

                yield return callStartGameSingle(setting_, result_);
            }
            else
            {

                yield return callStartGameMulti(setting_, result_);

                // Only the two connection flags stop setup here; other early exits from
                // callStartGameMulti continue into the checks below.
                if (isDisconnected_ || isHostLosted_)
                {
                    yield break;
                }
            }
        }

        // Must run before setupPlayerUnit, which sets each player's ListIndex from this map.
        makeIndex();
        BulletManager.Instance.setupShellPtcl();

        calcCombinationEffect(setting_);

        // Checked before the game id because the start responders return before storing a game id
        // when the quest is outside its period.
        if (isOutsidePeriod_)
        {
            isSetup_ = true;
            state_.transition(phaseOutsidePeriod);
            yield break;
        }

        if (result != null)
        {
            // Debug flag that empties the game id so the failure path can be exercised.
            if (isDebugGameIdFailed)
            {
                result_.gameId = string.Empty;
            }
        }

        // Debug mode skips every server call, so it is exempt from needing a game id.
        if (string.IsNullOrEmpty(GameId) && !IsDebugMode)
        {
            isSetup_ = true;
            state_.transition(phaseGameIdFailed);
            yield break;
        }

        yield return null;

        Loader.LoadingPriority = IsOnlineMode ? Loader.LoadingPriorityType.Midlle : Loader.LoadingPriorityType.Low;

        // Camera rendering is turned off while loading; this coroutine does not turn it back on.
        BattleCameraSwitcher.Instance.setCameraRender(false);

        // エフェクトマネージャのセットアップ.
        EffectManager.Instance.setup();

        // Created per battle and disposed in OnDestroy.
        this.WindTrailDischarger = new WindTrailDischarger();
        this.TransAmCloneDischarger = new TransAmCloneDischarger();
        this.CachedSharedMaterials = new CachedSharedMaterials();

        // The unit manager and both dischargers set up in parallel; the loop polls until all have
        // finished.
        var wait = Observable.WhenAll(unitManager_.setup(),
                                      this.WindTrailDischarger.setup(transform),
                                      this.TransAmCloneDischarger.setup(transform)).ToYieldInstruction();
        while (!wait.IsDone)
        {
            yield return null;
        }
        addLoadProgress("unitManager");

        // Rule buffs are analysed before setupPlayerUnit, which calls
        // RuleBuffs.settingBattleSkill.
        ruleBuffs_.analysisBattleStartSetting(setting_);

        yield return setupPlayerUnit(setting);
        addLoadProgress("setupPlayerUnit");

        yield return setupPlayerVoice(setting);
        addLoadProgress("setupPlayerVoice");

        commTalk_.setup(NowStageDataLine.ctalkCondition);

        // A new FollowupCameraCtrl is added to the battle camera's object, and setup waits until
        // it reports ready.
        followCamera_ = BattleCameraCtrl.Instance.gameObject.AddComponent<FollowupCameraCtrl>();
        followCamera_.setup();
        while (!followCamera_.IsReady)
        {
            yield return null;
        }
        addLoadProgress("FollowupCameraCtrl");

        // The bullet collider pool uses the manager's own maximum; the setoff pool is fixed at 32.
        wait = Observable.WhenAll(
            bulletManager_.setupColliderPool(bulletManager_.BulletColliderPoolSizeMax),
            bulletManager_.setupSetoffColliderPool(32)
            ).ToYieldInstruction();
        while (!wait.IsDone)
        {
            yield return null;
        }
        addLoadProgress("bulletManager");

        // Waits until every participant has reached the LoadFile sync step.
        yield return Synchronizer2.Instance.autoWaitSameAllProgress(SyncStatus.LoadFile);
        addLoadProgress("Synchronizer2.autoWaitSameAllProgress");

        // marchInfo_ is null here unless a march response created it.
        progressManager_.setup(setting_, result_, ruleBuffs_, marchInfo_);

        IsRetry = false;
        RetryType = RetryActionType.None;

        isSetup_ = true;
        // Retry state is cleared and isSetup_ marked before the battle proper starts in phaseMain.
        state_.transition(phaseMain);
        yield break;
    }

    /// <summary>
    /// フロンティアゲームスタート.
    /// </summary>
    /// <returns></returns>
    IEnumerator callStartGameFrontier(BattleStartSetting setting, BattleResult result)
    {
        // Debug mode skips the server, leaving the result without a game id.
        if (setting.isDebugMode)
        {
            yield break;
        }

        // Polled below; the responder clears it before anything else, so the wait ends even when
        // the period check returns early.
        bool isRunning = true;

        WebApi.Client.createQueue((WebApi.Client client) =>
        {
            // The cast throws unless the quest info is QuestFroInfo.
            BattleStartSetting.QuestFroInfo qInfo = (BattleStartSetting.QuestFroInfo)setting.questInfo;
            client.frontierStartStage(
                Singleton<FrontierTableAccessor>.Instance.getKeyFromHash(qInfo.froId),
                qInfo.hexIdx,
                setting.partyIndex,
                setting.supporterId,
                new WebApi.Client.Responder((System.Object res) =>
                {
                    WebApi.Decoder.Api.Frontier.StartStage decode = (WebApi.Decoder.Api.Frontier.StartStage)res;
                    isRunning = false;
                    // Outside the period, the result and setting are left unchanged; setupMain
                    // then switches to phaseOutsidePeriod.
                    if (checkOutsidePeriod(decode.Result.Status))
                    {
                        return;
                    }
                    // Frontier always marks the support type as Player rather than reading it from
                    // the response.
                    setting.supportType = (int)Quest_LevelTableAccessor.SupportType.Player;
                    result.questType = setting.questType;
                    result.questInfo = qInfo;
                    result.gameId = decode.Result.Detail.GameId;

                    var friend = decode.Result.Detail.Supporter;
                    // The party is rebuilt from the server's slots, with the supporter added only
                    // when the response has one.
                    setting.updateBattleStartSettingParty(decode.Result.Detail.Party.Select(i => new KeyValuePair<int, BattleStartSetting.UnitMakeData>((int)i.Slot, new BattleStartSetting.UnitMakeData(i.Unit, i.Weapons, i.Equipments))), (friend == null) ? (BattleStartSetting.UnitMakeData?)null : new BattleStartSetting.UnitMakeData(friend.Unit, friend.Weapons, friend.Equipments));
                    WaveMan.setDropPlan(decode.Result.Detail.DropPlan);

                    // パーフェクトボーナス.
                    var perfectBonusInfo = decode.Result.Detail.PerfectBonusInfo;
                    // Perfect bonus data is optional and copied only when present.
                    if (perfectBonusInfo != null) {
                        setting.perfectInfo = new BattleStartSetting.PerfectInfo(
                            (int)perfectBonusInfo.SuccessNumber,
                            (int)perfectBonusInfo.ConsecutiveSuccessNumber,
                            (int)perfectBonusInfo.SuccessNumberToGachapoint
                        );
                    }
                })
            );
        }, WebApi.Client.QueueType.sequential);

        while (isRunning)
        {
            yield return null;
        }
    }

    /// <summary>
	/// マーチードゲームスタート.
	/// （フロンティア版 getrank を利用する）
	/// </summary>
	/// <returns></returns>
	IEnumerator callStartGameMarch(BattleStartSetting setting, BattleResult result)
    {
        if (setting.isDebugMode)
        {
            yield break;
        }

        bool isRunning = true;

        WebApi.Client.createQueue((WebApi.Client client) =>
        {
            BattleStartSetting.QuestFroInfo qInfo = (BattleStartSetting.QuestFroInfo)setting.questInfo;
            client.marchFrontierStartStage(
                Singleton<FrontierTableAccessor>.Instance.getKeyFromHash(qInfo.froId),
                qInfo.hexIdx,
                setting.partyIndex,
                setting.supporterId,
                new WebApi.Client.Responder((System.Object res) =>
                {
                    WebApi.Decoder.Api.Frontier.StartStage decode = (WebApi.Decoder.Api.Frontier.StartStage)res;
                    isRunning = false;
                    if (checkOutsidePeriod(decode.Result.Status))
                    {
                        return;
                    }
                    setting.supportType = (int)Quest_LevelTableAccessor.SupportType.Player;
                    result.questType = setting.questType;
                    result.questInfo = qInfo;
                    result.gameId = decode.Result.Detail.GameId;
                    // marchInfo_ is filled only on this path and later handed to the progress
                    // manager.
                    marchInfo_ = new MarchInfo(
                        decode.Result.Detail.MapId,
                        (int)decode.Result.Detail.March.Level.Value);

                    var team = decode.Result.Detail.March.Team;
                    var orders = team.OrderUnitIds;
                    var stocks = team.Stocks;
                    var partyDatas = new List<KeyValuePair<int, BattleStartSetting.UnitMakeData>>();
                    var params_ = new Btl.March.ContinuousParam[orders.Count];

                    // Each ordered unit id takes the first stock entry with the same id, and its
                    // slot is its position in the order. Example: order [A, B] with stocks [B, A]
                    // puts A's stock in slot 0. An id with no matching stock gets no party entry,
                    // and its params_ element keeps its default.
                    for (int i = 0; i < orders.Count; i++)
                    {
                        var unitId = orders[i];

                        for (int j = 0; j < stocks.Count; j++)
                        {
                            var stocksStructure = stocks[j];

                            if (stocksStructure.Unit.UnitId != unitId) continue;

                            partyDatas.Add(
                                new KeyValuePair<int, BattleStartSetting.UnitMakeData>(i,
                                    new BattleStartSetting.UnitMakeData(stocksStructure.Unit, stocksStructure.Weapons, stocksStructure.Equipments))
                            );

                            // The unit id is hashed with PMath.CRC32.compute to key its
                            // continuation parameter.
                            var id = PMath.CRC32.compute(stocksStructure.Unit.UnitId, uint.MaxValue);
                            params_[i] = new Btl.March.ContinuousParam(id, stocksStructure.Continuation);
                            break;
                        }
                    }

                    // March parties never get a supporter.
                    setting.updateBattleStartSettingParty(partyDatas, null);
                    setting.March.party.setStockData(params_);

                    WaveMan.setDropPlan(decode.Result.Detail.DropPlan);

                    // パーフェクトボーナス.
                    var perfectBonusInfo = decode.Result.Detail.PerfectBonusInfo;
                    if (perfectBonusInfo != null)
                    {
                        setting.perfectInfo = new BattleStartSetting.PerfectInfo(
                            (int)perfectBonusInfo.SuccessNumber,
                            (int)perfectBonusInfo.ConsecutiveSuccessNumber,
                            (int)perfectBonusInfo.SuccessNumberToGachapoint
                        );
                    }
                })
            );
        }, WebApi.Client.QueueType.sequential);

        while (isRunning)
        {
            yield return null;
        }
    }

    /// <summary>
    /// Returns null when the table is missing, has no entry for the special skill, or lists no
    /// music; otherwise a new array.
    /// </summary>
    string[] getCharaMusicList(UserData.Unit playerData)
    {
        var table = Singleton<SpskillanimeventdataTableAccessor>.Instance;
        if (table == null)
        {
            return null;
        }

        if (table.containsKeyHash(playerData.Character.SpSklId) == false)
        {
            return null;
        }

        var musics = table.getMusic(playerData.Character.SpSklId);
        if (musics == null || musics.Count <= 0)
        {
            return null;
        }

        return musics.ToArray();
    }

    /// <summary>
    /// ユニットを生成.
    /// </summary>
    /// <param name="setting"></param>
    /// <returns></returns>
    IEnumerator setupPlayerUnit(BattleStartSetting setting)
    {
        // readyCount starts at the number of slots; each skipped slot and each generatePlayer
        // callback takes one off, and the wait below ends at 0. Example: 3 of 4 online slots
        // filled goes 4, 3 after the skip, then 0 after three callbacks.
        int unitListIndex = 0;
        int readyCount = 0;
        charaMusicList.Clear();
        // Effects requested earlier must finish loading before players are generated.
        while (!EffectManager.Instance.isLoadRequestComplete())
        {
            yield return null;
        }

        if (IsOnlineMode)
        {
            readyCount = BattlePlayerMax;
            for (int i = 0; i < BattlePlayerMax; ++i)
            {
                if (!isExistPlayer(i))
                {
                    readyCount--;
                    continue;
                }

                if (i == myPlayerNum_)
                {
                    // unitListIndex counts only present players, giving this player's position
                    // among them.
                    myUnitIndex_ = unitListIndex;
                }

                ObjId objId = ObjId.generateObjId(ObjId.ManagedType.Player, i);
                UserData.Unit playerData = setting.playerSettings[i];
                bool is_assist = Synchronizer2.Instance.PlayerSetting.IsAssistances[i];
                bool is_complete_assist = Synchronizer2.Instance.PlayerSetting.IsCompleteAssistance[i];
                // Complete assistance also implies assistance.
                if (is_complete_assist)
                {
                    is_assist = true;
                }
                // Online, only this player's unit gets true for both flags.
                unitManager_.generatePlayer(playerData,
                    Vector3.zero,
                    Quaternion.identity,
                    (i == myPlayerNum_),
                    (i == myPlayerNum_),
                    setting.IsPractice,
                    is_assist,
                    objId,
                    (UnitBase unitBase) =>
                    {
                        readyCount--;
                    });

                var list = getCharaMusicList(playerData);
                if (list != null)
                {
                    charaMusicList.AddRange(list);
                }

                unitListIndex++;
            }
        }
        else
        {
            // Offline every slot is counted first; null slots and finished units each take one
            // off.
            readyCount = setting.playerSettings.Length;
            // シングルプレイ
            var is_assist = Singleton<Config.OptionParameters>.Instance.IsBattleOperationAssistance.Value;
            var is_complete_assist = Singleton<Config.OptionParameters>.Instance.IsCompleteBattleOperation.Value;
            if (is_complete_assist)
            {
                is_assist = true;
            }

            for (int i = 0; i < setting.playerSettings.Length; i++)
            {
                // Offline this player is always first in the list.
                myUnitIndex_ = 0;
                UserData.Unit playerData = setting.playerSettings[i];
                if (playerData == null)
                {
                    readyCount--;
                    continue;
                }
                int arrayIndex = i;
                // Offline the second flag is true for every unit, and only the slot equal to
                // myPlayerNum_ gets true for the first.
                unitManager_.generatePlayer(playerData,
                    Vector3.zero,
                    Quaternion.identity,
                    (arrayIndex == myPlayerNum_),
                    true,
                    setting.IsPractice,
					is_assist,
                    ObjId.generateObjId(ObjId.ManagedType.Player, i),
                    (UnitBase unitBase) =>
                    {
                        readyCount--;
                    });

                var list = getCharaMusicList(playerData);
                if (list != null)
                {
                    charaMusicList.AddRange(list);
                }
            }
        }

        while (readyCount != 0)
        {
            yield return null;
        }

        // March battles pop the player unit status before building the retry party from it.
        if (setting_.IsMarchMode)
        {
            var march = setting_.March;
            march.popPlayerUnitStatus();
            stockRetry.init(march.party);
        }
        else
        {
            stockRetry.init(setting);
        }

        RuleBuffs.settingBattleSkill();

        // Waits again for effects requested while units were generated.
        while (!EffectManager.Instance.isLoadRequestComplete())
        {
            yield return null;
        }
        List<UnitBase> players = unitManager_.getPlayerList();
        for (int i = 0; i < players.Count; ++i)
        {
            players[i].SkillCtrl.activatePassiveskillOneTimeCheck();
            // Maps each player's slot through reverseList_; an absent online slot would give -1.
            players[i].ListIndex = getPlayerId2StuffId(players[i].objId.PlayerSlot);

            if (null != players[i].MainCtrl)
            {
                players[i].MainCtrl.onEffectLoadedSetup();
            }

        }
        // Player objects are activated and started, then visual setup runs and loading waits for
        // logic and actions.
        unitManager_.setActivePlayerObjects(true);

        unitManager_.startupPlayerUnits();

        unitManager_.visualSetup();
        while (unitManager_.isLoadingLogicOrAction)
        {
            yield return null;
        }
    }

    /// <summary>
    /// ユニットのボイスアセットロード
    /// </summary>
    /// <param name="setting"></param>
    /// <returns></returns>
    IEnumerator setupPlayerVoice(BattleStartSetting setting)
    {
        // Same countdown as setupPlayerUnit, with one extra count for the navigator.
        int readyCount = 0;
        UnitVoiceManager.initialize();

        if (IsOnlineMode)
        {
            readyCount = BattlePlayerMax;
            for (int i = 0; i < BattlePlayerMax; ++i)
            {
                if (!isExistPlayer(i))
                {
                    readyCount--;
                    continue;
                }

                var playerData = setting.playerSettings[i];
                // No null check is needed here because isExistPlayer already returned false for
                // null settings.
                UnitVoiceManager.Instance.setupActressVoice(playerData.Character.ExActressId, () =>
                {
                    readyCount--;
                });
            }
        }
        else
        {
            readyCount = setting.playerSettings.Length;
            for (int i = 0; i < setting.playerSettings.Length; i++)
            {
                var playerData = setting.playerSettings[i];
                if (playerData == null)
                {
                    readyCount--;
                    continue;
                }
                UnitVoiceManager.Instance.setupActressVoice(playerData.Character.ExActressId, () =>
                {
                    readyCount--;
                });
            }
        }

        // Example: offline with 4 slots and 2 null gives 4, then 2, then 3 after this line; two
        // voice callbacks and the navigator callback bring it to 0.
        readyCount += 1;
        BattleNavigator.NavigatorManager.initialize(IsTutorial, () =>
        {
            readyCount--;
        });

        while (readyCount != 0)
        {
            yield return null;
        }

        // 全体のボイスのセットアップ
        UnitVoiceManager.Instance.preSetup();
    }

    /// <summary>
    /// 全体共通でチェック
    /// </summary>
    /// <param name="status"></param>
    /// <returns></returns>
    bool checkOutsidePeriod(long status)
    {
        bool isOutsidePeriod = false;
        // Status 1 sets the flag and 0 does not; isDebugPeriod forces it on. The result is stored
        // in isOutsidePeriod_ and returned.
        if (status == (int)PERIOD_TYPE.OUTSIDE)
        {
            isOutsidePeriod = true;
        }

        if (isDebugPeriod)
        {
            isOutsidePeriod = true;
        }

        isOutsidePeriod_ = isOutsidePeriod;

        return isOutsidePeriod;
    }

    /// <summary>
    /// シングルゲームスタート.
    /// </summary>
    /// <returns></returns>
    IEnumerator callStartGameSingle(BattleStartSetting setting, BattleResult result)
    {
        if (setting.isDebugMode)
        {
            yield break;
        }

        bool isRunning = true;

        WebApi.Client.createQueue((WebApi.Client client) =>
        {
            // The cast throws unless the quest info is QuestNmlInfo.
            BattleStartSetting.QuestNmlInfo qInfo = (BattleStartSetting.QuestNmlInfo)setting.questInfo;            
            client.singleQuestStartStage(
                setting.questType,
                qInfo.secId,
                qInfo.level,
                setting.partyIndex,
                setting.supporterId,
                new WebApi.Client.Responder((System.Object res) =>
                {
                    WebApi.Decoder.Api.Singlequest.StartStage decode = (WebApi.Decoder.Api.Singlequest.StartStage)res;
                    isRunning = false;
                    if (checkOutsidePeriod(decode.Result.Status))
                    {
                        return;
                    }

                    // Unlike frontier and march, the support type comes from the response.
                    setting.supportType = (int)decode.Result.Detail.SupportType.Value;
                    result.questType = setting.questType;
                    result.questInfo = qInfo;
                    result.gameId = decode.Result.Detail.GameId;
                    var friend = decode.Result.Detail.Supporter;
                    setting.updateBattleStartSettingParty(decode.Result.Detail.Party.Select(i => new KeyValuePair<int, BattleStartSetting.UnitMakeData>((int)i.Slot, new BattleStartSetting.UnitMakeData(i.Unit, i.Weapons, i.Equipments))), (friend == null) ? (BattleStartSetting.UnitMakeData?)null : new BattleStartSetting.UnitMakeData(friend.Unit, friend.Weapons, friend.Equipments));
                    WaveMan.setDropPlan(decode.Result.Detail.DropPlan);
                })
            );
        }, WebApi.Client.QueueType.sequential);

        while (isRunning)
        {
            yield return null;
        }
    }

    /// <summary>
    /// チュートリアルスタート.
    /// </summary>
    /// <returns></returns>
    IEnumerator callStartTutorial(BattleStartSetting setting, BattleResult result)
    {
        if (setting.isDebugMode)
        {
            yield break;
        }

        bool isRunning = true;

        WebApi.Client.createQueue((WebApi.Client client) =>
        {
            BattleStartSetting.QuestNmlInfo qInfo = (BattleStartSetting.QuestNmlInfo)setting.questInfo;
            client.tutorialStartStage(
                setting.questType,
                qInfo.secId,
                qInfo.level,
                setting.partyIndex,
                setting.supporterId,
                new WebApi.Client.Responder((System.Object res) =>
                {
                    // The tutorial path never checks the period, so it cannot lead to
                    // phaseOutsidePeriod.
                    WebApi.Decoder.Api.Tutorial.StartStage decode = (WebApi.Decoder.Api.Tutorial.StartStage)res;

                    setting.supportType = (int)decode.Result.Detail.SupportType.Value;
                    result.questType = setting.questType;
                    result.questInfo = qInfo;
                    result.gameId = decode.Result.Detail.GameId;
                    // isRunning is cleared after the game id is stored, so the coroutine only
                    // resumes once the result holds it.
                    isRunning = false;
                    var friend = decode.Result.Detail.Supporter;
                    setting.updateBattleStartSettingParty(decode.Result.Detail.Party.Select(i => new KeyValuePair<int, BattleStartSetting.UnitMakeData>((int)i.Slot, new BattleStartSetting.UnitMakeData(i.Unit, i.Weapons, i.Equipments))), (friend == null) ? (BattleStartSetting.UnitMakeData?)null : new BattleStartSetting.UnitMakeData(friend.Unit, friend.Weapons, friend.Equipments));
                    WaveMan.setDropPlan(decode.Result.Detail.DropPlan);
                })
            );
        }, WebApi.Client.QueueType.sequential);

        while (isRunning)
        {
            yield return null;
        }
    }


    /// <summary>
    /// マルチゲームスタート.
    /// </summary>
    /// <returns></returns>
    IEnumerator callStartGameMulti(BattleStartSetting setting, BattleResult result)
    {
        if (setting.isDebugMode)
        {
            yield break;
        }


        bool isRunning = true;
        bool isWaiting = true;
        Synchronizer2 sync2 = Synchronizer2.Instance;

        // Only the host asks the server to prepare the stage and then shares the game id and
        // period with the other members.
        if (IsHost)
        {
            if (checkOnline())
            {
                state_.transition(phaseQuitBattle);
                yield break;
            }

            long lobbyId = sync2.LobbyId;
            long[] entryUsers = sync2.StockMemberList;
            WebApi.Client.createQueue((WebApi.Client client) =>
            {
                client.multiquestPrepareStartStage(
                    lobbyId,
                    entryUsers,
                    new WebApi.Client.Responder((System.Object res) =>
                    {
                        WebApi.Decoder.Api.Multiquest.PrepareStartStage decode = (WebApi.Decoder.Api.Multiquest.PrepareStartStage)res;
                        // The period is recorded before isRunning is cleared, so it is already set
                        // when the host resumes.
                        isOutsidePeriod_ = checkOutsidePeriod(decode.Result.Status);  // チェックを先にしないと後で通る可能性がある
                        result.gameId = decode.Result.Detail.GameId;
                        isRunning = false;
                    })
                );
            }, WebApi.Client.QueueType.sequential);

            while (isRunning)
            {
                yield return null;
            }

            // The host publishes the game id, the period and the entry users, then waits until the
            // synchronizer reports the host's progress matches.
            sync2.requestUpdateGameProgress(GameId, isOutsidePeriod_, entryUsers);

            while (!sync2.IsSameHostProgress())
            {
                yield return null;
            }
        }

        if (checkOnline())
        {
            state_.transition(phaseQuitBattle);
            yield break;
        }

        isWaiting = true;
        // Every member, host included, requests the QuestStart1 status and waits for the shared
        // condition, checking the connection each frame.
        sync2.requestSyncMainStatus((int)SyncStatus.QuestStart1);
        while (isWaiting)
        {
            yield return null;
            if (checkOnline())
            {
                state_.transition(phaseQuitBattle);
                yield break;
            }

            // The flag is consumed here so the same condition is not read twice.
            if (sync2.IsRecieveCondition)
            {
                result.gameId = sync2.GameId;
                isOutsidePeriod_ = sync2.IsOutsidePeriod;
                sync2.IsRecieveCondition = false;
                isWaiting = false;
            }
        }
        if (sync2.IsRecieveCondition)
        {
            result.gameId = sync2.GameId;
            isOutsidePeriod_ = sync2.IsOutsidePeriod;
            sync2.IsRecieveCondition = false;
        }
        // The status callback is cleared once the condition has been handled.
        sync2.clearSyncMainStatusCallback();

        // This transition ends the coroutine; setupMain carries on and, seeing isOutsidePeriod_,
        // switches to phaseOutsidePeriod again.
        if (isOutsidePeriod_)
        {
            // 外側なら
            state_.transition(phaseOutsidePeriod);
            yield break;
        }

        // An empty game id goes to phaseQuitBattle with no connection flag set, so that phase
        // shows no dialog.
        if (string.IsNullOrEmpty(result.gameId))
        {
            state_.transition(phaseQuitBattle);
            yield break;
        }

        // Membership is fixed before the start-stage call.
        sync2.fixBattleMember();

        if (checkOnline())
        {
            state_.transition(phaseQuitBattle);
            yield break;
        }
        isRunning = true;

        WebApi.Client.createQueue((WebApi.Client client) =>
        {
            client.multiquestStartStage(
                result.gameId,
                new WebApi.Client.Responder((System.Object res) =>
                {
                    WebApi.Decoder.Api.Multiquest.StartStage decode = (WebApi.Decoder.Api.Multiquest.StartStage)res;
                    result.questType = setting.questType;
                    result.questInfo = setting.questInfo;
                    isRunning = false;

                    // The drop plan is applied only when the response contains one.
                    if (decode?.Result?.Detail?.DropPlan != null)
                    {
                        WaveMan.setDropPlan(decode.Result.Detail.DropPlan);
                    }

                    // The multi party comes from each slot's User data, with no supporter.
                    setting.updateBattleStartSettingParty(decode.Result.Detail.Party.Select(i => new KeyValuePair<int, BattleStartSetting.UnitMakeData>((int)i.Slot, new BattleStartSetting.UnitMakeData(i.User.Unit, i.User.Weapons, i.User.Equipments))), null);
                })
            );
        }, WebApi.Client.QueueType.sequential);

        while (isRunning)
        {
            yield return null;
        }

        if (checkOnline())
        {
            state_.transition(phaseQuitBattle);
            yield break;
        }
    }

    //----- プレイヤーコンビネーションエフェクト -------

    /** コンビネーション効果中 */              private bool isEnableCombiEffect_ = false;
    /** コンビネーション効果 */                private uint combiEffect_         = 0;

    /// <summary>
    /// Called from setupMain, so the combination state starts off for every battle.
    /// </summary>
    private void initCombiNationEffect()
    {
        isEnableCombiEffect_ = false;
        combiEffect_         = 0;
    }

    /// <summary>
    /// 対象のアクトレスの配列を返す.
    /// </summary>
    /// <param name="setting"></param>
    /// <param name="actressList"></param>
    private void calcActressList(BattleStartSetting setting, out List<uint> actressList)
    {
        // Null slots and AI units are skipped, so only human-controlled actresses count.
        var settingList = setting.playerSettings;
        actressList = new List<uint>();
        for (int i = 0; i < settingList.Length; ++i)
        {
            UserData.Unit unit = settingList[i];
            if (null == unit || unit.IsAi)
            {
                continue;
            }
            uint actress_id = unit.Character.ActressId;
            actressList.Add(actress_id);
        }
    }

    /// <summary>
    /// コンビネーション計算.
    /// </summary>
    /// <param name="setting"></param>
    void calcCombinationEffect(BattleStartSetting setting)
    {
        // Only runs with the debug flag; otherwise the values reset by initCombiNationEffect stay
        // in effect.
        if (false == isDebugCombiEffect)
        {
            return;
        }

        Player_Combination_EffectTableAccessor tableAccesor = Singleton<Player_Combination_EffectTableAccessor>.Instance;

        List<uint> actressList = null;
        calcActressList(setting, out actressList);
        combiEffect_ = 0;
        // The table decides whether the actress list forms a combination and writes its id through
        // the out parameter.
        isEnableCombiEffect_ = tableAccesor.getCombinationId(actressList, out combiEffect_);
    }

    /** コンビネーション効果中か */            public bool isEnableCombiEffect { get { return isEnableCombiEffect_; } }
    /** コンビネーション。 */                  public uint PlayerCombinationEffect { get { return combiEffect_; } }

    // デバッグ記述用---------------------------------------------------------------

    /// <summary>
    /// ログ（エラー）
    /// </summary>
    /// <param name="s"></param>
	[System.Diagnostics.Conditional("DEBUG_BUILD")]
    public void debugAddLogicError(string s)
    {
    }

    /// <summary>
    /// ログ
    /// </summary>
    /// <param name="s"></param>
	[System.Diagnostics.Conditional("DEBUG_BUILD")]
    public void debugAddLogicLog(string s)
    {
    }

	/// <summary>
	/// Marked Conditional, so the call in Awake is left out unless DEBUG_BUILD is defined.
	/// </summary>
	[System.Diagnostics.Conditional("DEBUG_BUILD")]
    private void debugAwake()
    {
    }

	/// <summary>
	/// Likewise, the call in OnDestroy is left out unless DEBUG_BUILD is defined.
	/// </summary>
	[System.Diagnostics.Conditional("DEBUG_BUILD")]
    private void debugOnDestory()
    {
    }
}
#endregion
