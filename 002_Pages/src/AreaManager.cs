/*
 * Runs one battle area from setup to its end. A state machine stepped in Update waits for setup,
 * loads the map, cut demo and weather, then waits for the wave manager to be ready. After a start
 * request it loads the area's Kite script and updates it every frame until the script marks the
 * area finished. The script drives the battle through the functions registered in loadScript, and
 * most of them wait on flags that callbacks clear. Once ready, Update also exchanges clear state,
 * elapsed time and stage and area flags through Synchronizer2: the game host sends them and the
 * other clients apply what they receive. clear resets the per-area flags and returns the machine
 * to its idle phase, so a later setup starts a new cycle.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System;
using UniRx;
using BattleUI;
using BattleUI.Fx;
using BattleUI.CutIn;
using Common.FullscreenWindow;
using Common.Network;
using BattleUI.Tutorial;

//------------------------------------------------------------------------------
/// <summary>
/// エリア管理者
/// </summary>
//------------------------------------------------------------------------------
public class AreaManager : MonoBehaviour {
	/// <summary>
	/// Empty subclass that serves as the concrete state machine. Each phase method below is passed
	/// INIT, UPDATE or RELEASE and moves on by calling transition with the next phase.
	/// </summary>
	private class MyFSM : StateMachineBase.FSMBase {}
	/// <summary>
	/// One slot for a script-scheduled event. It fires once when InActionElapsedTime minus
	/// entryTime reaches waitTime, and isEnable marks the slot as in use.
	/// </summary>
	private class TimeActionEvent {
		public bool isEnable;
		public float entryTime;
		public float waitTime;
		public string eventName;
	}

	/// <summary>
	/// The check in pushActionEvent is ACTION_EVENT_QUEUE_MAX &lt; Count, so an enqueue is still
	/// accepted at Count 3. The queue can therefore reach four entries before further pushes are
	/// dropped.
	/// </summary>
	public const int ACTION_EVENT_QUEUE_MAX = 3;
	/// <summary>
	/// Number of TimeActionEvent slots that setTimeActEvent creates. When all of them are enabled,
	/// a new request is ignored.
	/// </summary>
	public const int ACTION_TIME_EVENT_MAX = 3;

	[SerializeField] WaveManager         waveManager_;            //！ウェーブ管理者
	[SerializeField] MapManager          mapManager_;             //！マップ管理者
	[SerializeField] CutDemoManager      cutDemoManager_;         //！デモ管理者
	[SerializeField] WeatherManager      weatherManager_;         //！天候管理者

	/// <summary>
	/// Set only by setup, and read by the load phases, the script callbacks and several properties.
	/// It stays null until the first successful setup.
	/// </summary>
	BattleAreaInfo                       areaInfo_;                //！エリア情報元データ
		
	//State
	MyFSM                                state_;                   //！エリア開始から終了までの状態管理
	/// <summary>
	/// Assigned at the start of loadScript and dropped by clear. phaseAreaMain calls its update
	/// every frame.
	/// </summary>
	Common.KiteScript.AliceKitePlayerWrapper player_;              //！スクリプト使用プレイヤー
	/// <summary>
	/// Created only when OnSetupAsObservable is first called. setupScript's completion callback
	/// raises it only if it exists by then.
	/// </summary>
	Subject<Unit>                        onSetup_;
	bool                                 isSetup_;                 //！エリア情報がセットされたか
	bool                                 isLoadMap_;               //！マップを読み込んだか
	/// <summary>
	/// Set when waitWaveManager sees the wave manager ready. Until then Update skips
	/// synchronization and the in-action timer completely.
	/// </summary>
	bool                                 isReady_;                 //！エリア資源の含む初期化が完了したか
	bool                                 isReadyDemo_;             //！デモ準備の完了フラグ
	bool                                 isReadyWeather_;          //！天候準備の完了フラグ
	/// <summary>
	/// Written from outside through IsStarted. phaseWaitStart needs it together with isSetup_
	/// before it loads the script.
	/// </summary>
	bool                                 isStarted_;               //！スクリプト開始リクエストが届いているか
	/// <summary>
	/// Starts true and is refreshed every frame by waitAction from UnitManager.isCompleteAction, so
	/// other code can read whether units are still acting.
	/// </summary>
	public bool WaitActionUnit { get; private set; } = true;
	bool                                 isClearArea_;             //！エリアをクリアしたか
	bool                                 isFinishArea_;            //！エリアが終了したか
	bool                                 isEndArea_;               //！エリアが終了しきったか
	/// <summary>
	/// Gates updateInAction. startWaveBattle sets it, setClearArea and clear reset it, and scripts
	/// can toggle it with setEnableInAction.
	/// </summary>
	public bool IsInAction { get; set; }                           //！エリアが行動中フラグ
	/// <summary>
	/// Elapsed action time for the area. startWaveBattle zeroes it and updateInAction advances it.
	/// On non-host clients, updateActionElapsedTime may overwrite it with the host's value.
	/// </summary>
	public float InActionElapsedTime {get; protected set; }        //！エリア行動開始から経過時間
	public bool IsEnablePlayerInput { get; private set; }          //！入力受付が可能な状態か
	public bool IsBossDestroyed { get; set; }                      //！ボスが撃破されたかどうか
	/// <summary>
	/// Set in the INIT step of both end phases and read in their UPDATE step, so each end phase
	/// lasts exactly one update before returning to phaseNone.
	/// </summary>
	bool                                 goNext_;
	int                                  clearScore_;              //！スコア
	float                                clearTime_;               //！クリアタイム
	bool                                 isEnded_;                 //！エリア終了リクエストが届いているか
	bool                                 isFading_;                //！フェーディング中か
	/// <summary>
	/// Completion flag shared by the demo coroutines, openTips, openSquareTips and
	/// selectOperationAssistance. Each sets it true, starts an asynchronous operation whose
	/// callback clears it, then yields until it is false.
	/// </summary>
	bool                                 isRunning_;               //！再生中か
	AreaFinishCondition                  finishCondition_;
	/// <summary>
	/// Lazily created FIFO of action-event names. getActionEvent peeks at the head without removing
	/// it, and resetActionEvent dequeues it.
	/// </summary>
	Queue<string>                        scriptActionEventQuere_;
	/// <summary>
	/// Lazily created on the first setTimeActEvent call, with ACTION_TIME_EVENT_MAX slots that are
	/// reused afterwards.
	/// </summary>
	List<TimeActionEvent>                scriptTimeEvent;
	/// <summary>
	/// Enemy ids added by script through addIndestructibleSignEnemyId. The set stays null until the
	/// first add, and the lookup treats null as "not listed".
	/// </summary>
	HashSet<string>                      lockIndestructibleEnemyIds_;
	/// <summary>
	/// Actress ids converted with StrId.cnv before they are stored. Like the enemy set, it stays
	/// null until the first add.
	/// </summary>
	HashSet<uint>                        lockIndestructibleExcludeActressIds_;
	bool                                 isActivatedRemainingTimeMessage_;    //! クエストの残り時間を表すメッセージをすでに再生したか
	/// <summary>
	/// Created empty in Awake and passed to every talk request made through ScenarioBattle.request.
	/// </summary>
	Dictionary<string, Kite.BCInterpreterBuilder.ConstValue> constValue_;     //! 会話で使う予約語
	/// <summary>
	/// Script-visible string registers. clear empties the dictionary; setRegisterStrings ignores
	/// empty keys or values, and getRegisterStrings returns an empty string for a missing key.
	/// </summary>
	Dictionary<string, string>           registerStrings_ = new Dictionary<string, string>();
	TimeLimitBoss                        timeLimitBoss_;
	/// <summary>
	/// Updated every in-action frame with the zero-based current area index (NowArea minus one).
	/// </summary>
	protected UnitCtrl.Skill.JustCounts  clearAreaNumChecker_ = new UnitCtrl.Skill.JustCounts();
	/// <summary>
	/// Seconds of remaining quest time at or below which the alert message plays. setup replaces
	/// the 60-second default with Defines.QuestRemainingTimeAlert.
	/// </summary>
	float                                defineQuestRemainingTimeAlert_ = 60f;                    //! クエストの残り時間を表すアラートの表示を開始する時間(サーバーデータで上書きするか迷う)

	/// <summary>
	/// Dialog parent taken from the important-message root each time selectOperationAssistance
	/// runs.
	/// </summary>
	RectTransform                        windowPos_;
	bool                                 isRunningCam_;

	bool                                 isSyncing_;
	/// <summary>
	/// Threshold in seconds used by updateActionElapsedTime. A non-host client adopts the received
	/// time only when it differs from the local time by at least this much.
	/// </summary>
	private const float                  PERMIT_TIME_DEFERENCE = 2f;           //! 同期を開始するまで許可されている時間差(比較して、これ以内ならOK)

	/// <summary>
	/// True from a talk request until ScenarioBattle invokes its completion callback. executeTalk,
	/// executeTalkBattle and waitTalk all poll it.
	/// </summary>
	bool                                 isExecute_;                           //！会話中か
	BattleUI.UIAttention                 attention_;

	/// <summary>
	/// Loaded from Defines under "areaClearMessage" in setup, and shown as the single FX line by
	/// onFinishAreaEnd.
	/// </summary>
	string                               areaClearMessage_ = string.Empty;
	public bool IsExecFinishLastWaveFade { get; private set; }
	public bool CompleteFinishLastWaveFade { get; private set; }
	public bool IsExecSlowEffect { get; private set; }
	public bool IsSkipLastWaveSlowEffect { get; set; }
	/// <summary>
	/// Time scale applied during the last-wave slow motion: 0.125 makes the game run at one eighth
	/// speed until it is reset to 1.
	/// </summary>
	private const float                  LastWaveSlowScale = 0.125f;
	/// <summary>
	/// Seconds onFinishLastWave waits after slowing time before it starts the white fade.
	/// </summary>
	private const float                  LastWaveFadeStart = 0.5f;
	/// <summary>
	/// Duration of the white fade-in that ends in finishLastWaveFadeInCompleted.
	/// </summary>
	private const float                  LastWaveFadeInTime = 2.0f;
	/// <summary>
	/// Duration of the fade back to clear used by finishLastWaveFadeOut.
	/// </summary>
	private const float                  LastWaveFadeOutTime = 1.0f;

	/// <summary>
	/// Set by prepareUITutorial's creation callback. addUITutorialWindow does nothing while it is
	/// null.
	/// </summary>
	UITutorialCtrl tutorialCtrl_;
	/// <summary>
	/// True while a tutorial window is being added. callbackLoadTutorial clears it to release
	/// addUITutorialWindow.
	/// </summary>
	bool loadTutorial_;
	//------------------------------------------------------------------------------
	/// <summary>
	/// 初期化処理
	/// </summary>
	//------------------------------------------------------------------------------
	void Awake() {
		// Readiness and result flags start false, so the machine idles until setup supplies area
		// data.
		this.isSetup_			= false;
		this.isReady_			= false;
		this.isReadyDemo_		= false;
		this.isReadyWeather_    = false;
		this.isStarted_			= false;
		this.isClearArea_		= false;
		this.isFinishArea_		= false;
		this.isEndArea_			= false;
		this.IsBossDestroyed    = false;

		// The finish condition is given this manager at construction, and the same instance is
		// reused across areas through its own clear.
		finishCondition_		= new AreaFinishCondition(this);
		constValue_				= new Dictionary<string, Kite.BCInterpreterBuilder.ConstValue>();
		timeLimitBoss_			= new TimeLimitBoss();

		state_					= new MyFSM();
		// phaseNone does nothing until setup sets isSetup_, so Awake only prepares the machine
		// without starting any loading.
		this.state_.transition( new StateMachineBase.FSMBase.State(this.phaseNone) );
	}

	//------------------------------------------------------------------------------
	/// <summary>
	/// BaseTask用更新処理
	/// </summary>
	//------------------------------------------------------------------------------
	void Update() {
		// The state machine steps first, so a phase change made this frame (for example, becoming
		// ready in waitWaveManager) already counts for the synchronization below.
		this.state_.update();

		if (isReady_){
			// Both early returns skip updateInAction as well. Without a synchronizer or its area
			// status, elapsed action time and time-limit checks do not advance.
			Synchronizer2 synchronizer = Synchronizer2.Instance;
			if (null == synchronizer) {
				return;
			}
			AreaStatusContainer areaStatus = synchronizer.AreaStatus;
			if (null == areaStatus) {
				return;
			}

			// The host writes its authoritative state into MyStatus and marks it for sending;
			// other clients only read CommonStatus when something has been received.
			if (synchronizer.IsGameHost) {
				// 時間の同期は定期的に行う.
				if (ServiceLocator<Common.AppTime>.Instance.IsSendTime) {
					// Sending happens only on frames where AppTime reports IsSendTime. After the
					// stage and area flags are pushed, the wave manager's local flag changes are
					// reset by updateFlags so they are not sent twice.
					areaStatus.MyStatus.isGameClear		    = waveManager_.IsClearedBattle;
					areaStatus.MyStatus.gameOverStatus      = finishCondition_.SyncGameOverStatus;
					areaStatus.MyStatus.scoreTime           = InActionElapsedTime;
					areaStatus.MyStatus.additionalTime      = finishCondition_.getAdditionalTime();
                    areaStatus.IsUpdate                     = true;

					// ステージフラグを送る.
					areaStatus.MyStatus.ctrl.pushStageStatus(Battle.Instance.ProgressMan.stageFlags);

					// エリアフラグを送る.
					areaStatus.MyStatus.ctrl.pushAreaStatus(waveManager_.areaFlags);

					// 送信したので、ローカルのデータをリセットする.
					waveManager_.updateFlags();
				}
			}
			// 受信したらなにかする.
			else if (areaStatus.IsRecv)
			{
				// 受信のフラグは下げとく.
				areaStatus.IsRecv = false;
				// Received data is applied only when its area number matches this area. A packet
				// for another area is consumed (IsRecv was already cleared) and then ignored.
				if ( areaStatus.CommonStatus.area == areaInfo_.areaNum )
				{
					// エリアのクリアフラグを反映する.
					waveManager_.IsClearedBattle		  = areaStatus.CommonStatus.isGameClear;
					// The host's game-over state and additional time overwrite the local ones.
					// Elapsed time is corrected only when the drift reaches PERMIT_TIME_DEFERENCE.
					finishCondition_.SyncGameOverStatus   = areaStatus.CommonStatus.gameOverStatus;

                    //時間補正
                    updateActionElapsedTime(areaStatus.CommonStatus.scoreTime);
					finishCondition_.syncAdditionalTime(areaStatus.CommonStatus.additionalTime);

					// ステージフラグを反映する.
					areaStatus.MyStatus.ctrl.popStageStatus(ref Battle.Instance.ProgressMan.stageFlags);

					// エリアフラグを反映する.
					waveManager_.updateFlags();
					waveManager_.IsUpdate = true;
				}
			}

			// 行動中の時間カウント.
			updateInAction();
		}
	}

	//------------------------------------------------------------------------------
	/// <summary>
	/// 直前のエリアで作成して使い回していた資源の開放
	/// </summary>
	//------------------------------------------------------------------------------
	public void clearStage() {
		// Releases only the map, which the previous area may have kept loaded for reuse.
		this.mapManager_.clear();
	}

	//------------------------------------------------------------------------------
	/// <summary>
	/// 次のエリアの初めての読込のため資源の開放
	/// </summary>
	//------------------------------------------------------------------------------
	public void clear() {
		// EffectManager may not exist, so the effects are stopped only when an instance is
		// present. Enemy, gimmick and defense units are then removed; player units are left alone.
		EffectManager effectmanager = EffectManager.Instance;
		if(effectmanager != null){
			EffectManager.Instance.stopAll();
		}
		waveManager_.clear();
		UnitManager.Instance.removeUnitList(UnitManager.Type.Enemy);
		UnitManager.Instance.removeUnitList(UnitManager.Type.Gimmick);
		UnitManager.Instance.removeUnitList(UnitManager.Type.Defense);

		// The script player is dropped so the next area's loadScript creates a new one.
		player_						= null;
		registerStrings_.Clear();
		isSetup_					= false;
		isReady_					= false;
		isStarted_					= false;
		isClearArea_				= false;
		isFinishArea_				= false;
		isReadyDemo_	  			= false;
		IsInAction                  = false;
		IsEnablePlayerInput         = false;
		IsBossDestroyed             = false;
        isActivatedRemainingTimeMessage_ = false;

		// Per-area synchronizer state and auto-pilot are reset here as well. After the finish
		// condition is cleared, the machine returns to phaseNone and waits for the next setup.
		Synchronizer2.Instance.clear4AreaBattle();
		Battle.Instance.setDisableAutoPilot(false);
		finishCondition_.clear();
		this.state_.transition( new StateMachineBase.FSMBase.State(this.phaseNone) );
	}

	//------------------------------------------------------------------------------
	/// <summary>
	/// エリア情報の初期設定
	/// </summary>
	/// <params name="areaInfo">エリア情報</params>
	//------------------------------------------------------------------------------
	public void setup( BattleAreaInfo areaInfo) {
		// A null area leaves every flag and the current phase as they were.
		if ( areaInfo == null ) {
			return;
		}

		this.areaInfo_ = areaInfo;
		// When the same map file is already loaded, it is reset instead of cleared, so the next
		// load can reuse it.
		if( this.mapManager_.LoadedMapCode != areaInfo.mapFileName ){
			this.mapManager_.clear();
		}else{
			this.mapManager_.reset();
		}
		// Read without a null check on Defines, unlike the clear-message lookup below.
		defineQuestRemainingTimeAlert_ = Battle.Instance.Defines.QuestRemainingTimeAlert;
		
		// isSetup_ turning true is what moves phaseNone to phaseLoadAreaData on the next Update;
		// the other flags are reset for the new area.
		this.isSetup_	  = true;
		this.isLoadMap_   = false;
		this.isReady_	  = false;
		this.isClearArea_ = false;
		this.isFinishArea_ = false;
		this.isEndArea_   = false;

		BattleDefines defines = Battle.Instance.Defines;
		if ( defines != null ) {
			areaClearMessage_ = defines.getString("areaClearMessage");
		}
	}

	// 残り時間が少ないときにメッセージを再生する.
	protected void remainingTimeMessage() {
		// Plays at most once per area. clear resets the flag, and setAreaTimeLimit sets it early
		// when the limit is already short.
		if ( isActivatedRemainingTimeMessage_ ) {
			return;
		}
		if (  FinishCondition != null && !FinishCondition.LimitTimeInfo.IsValid   ) {
			return;
		}
		// With a 60 s threshold, a remaining time of 75 s returns here, while 59 s passes and the
		// message plays.
		if (defineQuestRemainingTimeAlert_ < FinishCondition.LimitTimeInfo.RemainingTime ) {
			return;
		}
		isActivatedRemainingTimeMessage_ = true;
		// The message is built from the threshold, not from the actual remaining time. A 60 s
		// threshold is shown as its rounded minutes from convSecToMinRound plus 60 seconds.
		float remainingTime = defineQuestRemainingTimeAlert_;
		int remainingTimeMin = Common.AppTime.convSecToMinRound( remainingTime );
		string msg = string.Format( Configs.getMessageStr("BATTLE_MSG_REMAINING_TIME_ALERT"), remainingTimeMin, remainingTime );
		UIMessage.playMessage( msg );
	}

	//-----------------------------------------------------------
	//! 行動中かどうか判定し行動経過時間を加算処理
	//! ※ここで行動中か判定する処理はだめ。スクリプトでSET INACTIONをさせること！
	//-----------------------------------------------------------
	protected void updateInAction() {
		// Time only counts while the script has enabled action, and it is frozen while the cut
		// demo manager reports IsWaitTargetDestruction.
		if ( !IsInAction ) {
			return;
		}
		if ( CutMan.IsWaitTargetDestruction ) {
			// なにもせず return
			return;
		}
			
		// The same frame delta drives elapsed time, the time-limit boss and then the
		// remaining-time alert check.
		InActionElapsedTime += Common.AppTime.DeltaTime;

		if ( timeLimitBoss_ != null ) {
			timeLimitBoss_.update( Common.AppTime.DeltaTime );
		}
		// NowArea minus one turns area 1 into index 0 before it is passed to the checker.
		clearAreaNumChecker_.update(waveManager_.NowArea - 1);
        
        // 残り時間が少ないときにメッセージ再生
		remainingTimeMessage();
	}

	//-----------------------------------------------------------
	//! @brief スクリプトで指定した時間のアクションイベントを投げる.
	//-----------------------------------------------------------
	protected void updateScriptTimeActionEvent() {
		// Called from phaseAreaMain's UPDATE. Each slot fires at most once and then becomes free
		// for setTimeActEvent to reuse.
		if ( scriptTimeEvent == null ) {
			return;
		}

		for ( int i=0; i<scriptTimeEvent.Count; i++) {
			TimeActionEvent action = scriptTimeEvent[i];
			if ( !action.isEnable){
				continue;
			}
			// Elapsed time below the entry time means the timer was reset or corrected backwards
			// since registration, for example by startWaveBattle zeroing it. Such a slot is
			// dropped without firing.
			if ( InActionElapsedTime < action.entryTime ) {
				action.isEnable = false;
				continue;
			}
			// Example: registered at 12 s with a wait of 5 s, the slot stays pending at 16.9 s and
			// fires once elapsed reaches 17 s, pushing its name into the action queue.
			if ( (InActionElapsedTime-action.entryTime) < action.waitTime ) {
				continue;
			}
			action.isEnable = false;
			pushActionEvent( null, action.eventName );
		}
	}

	//------------------------------------------------------------------------------
	/// <summary>
	/// 初期設定待機
	/// </summary>
	//------------------------------------------------------------------------------
	private int phaseNone(int state) {
		// Idle phase at startup, after clear and after an area ends. It leaves only when isSetup_
		// becomes true.
		switch(state){
			case StateMachineBase.FSMBase.INIT:
				break;
			case StateMachineBase.FSMBase.UPDATE:
				if ( this.isSetup_ ) {
					this.state_.transition( new StateMachineBase.FSMBase.State(this.phaseLoadAreaData) );
				}
				break;
			case StateMachineBase.FSMBase.RELEASE:
				break;
		}
		return 0;
	}

	//------------------------------------------------------------------------------
	/// <summary>
	/// エリアデータの読み込み
	/// </summary>
	//------------------------------------------------------------------------------
	private int phaseLoadAreaData(int state) {
		switch(state){
			case StateMachineBase.FSMBase.INIT:
				// Map, demo and weather loading are all started in this one INIT step. The UPDATE
				// step then polls for all three to finish.
				this.isReady_ = false;

				// マップの読み込み
				this.isLoadMap_ = false;
				// The map is loaded by a coroutine on this component, and its completion callback
				// is the only thing that sets isLoadMap_.
				loadCurrentMap( () => {
					this.isLoadMap_ = true;
				});

				// デモ読み込み
				this.cutDemoManager_.setupAreaData(areaInfo_.areaNum);

				// 天候読み込み
				this.isReadyWeather_ = false;
				weatherManager_.init();
				weatherManager_.load(areaInfo_.weather, ()=>{this.isReadyWeather_=true;});
				break;
			case StateMachineBase.FSMBase.UPDATE:
				// 全ての読み込み完了を待つ
				if ( this.cutDemoManager_.IsReadyArea && this.isLoadMap_ && this.isReadyWeather_ ) {
					this.state_.transition( new StateMachineBase.FSMBase.State(this.waitWaveManager) );
				}
				break;
			case StateMachineBase.FSMBase.RELEASE:
				break;
		}
		return 0;
	}

	//------------------------------------------------------------------------------
	/// <summary>
	/// ウェーブマネージャーの準備待ち
	/// </summary>
	//------------------------------------------------------------------------------
	private int waitWaveManager(int state) {
		switch(state){
			case StateMachineBase.FSMBase.INIT:
				// Started once in INIT; UPDATE polls IsReady every frame.
				waveManager_.setup(areaInfo_);
				break;
			case StateMachineBase.FSMBase.UPDATE:
				// WaveManagerの初期設定の終了を待つ
				if ( this.waveManager_.IsReady ) {
					// isReady_ becomes true here, which also enables the synchronization and
					// in-action timing in Update.
					isReady_ = true;
					this.state_.transition( new StateMachineBase.FSMBase.State(this.phaseWaitStart) );
				}
				break;
			case StateMachineBase.FSMBase.RELEASE:
				break;
		}
		return 0;
	}

	//------------------------------------------------------------------------------
	/// <summary>
	/// エリアの開始まで待機
	/// </summary>
	//------------------------------------------------------------------------------
	private int phaseWaitStart(int state) {
		switch(state){
			case StateMachineBase.FSMBase.INIT:
				// 再プレイ準備
				if(null != Synchronizer2.Instance){
					Synchronizer2.Instance.AreaStatus.MyStatus.clear();
					Synchronizer2.Instance.AreaStatus.CommonStatus.clear();
				}
				// Movement limits and the area mode come from the area data before any script
				// runs.
				mapManager_.setMovableRange( areaInfo_.radius , areaInfo_.height );
				mapManager_.setEnemyMovableRange( areaInfo_.radius );
				Battle.Instance.UnitMan.setAreaMode(areaInfo_.areaMode);
				break;
			case StateMachineBase.FSMBase.UPDATE:
				// エリアの開始のスクリプト実行待ち
				if ( this.isSetup_ && this.isStarted_ ) {
					// loadScript assigns player_ before its first yield, and StartCoroutine runs
					// it up to that point, so player_ is already set when phaseAreaMain first
					// calls update.
					setupScript(areaInfo_.scriptFileName);
					// 再プレイ準備
					UnitManager.Instance.isCheckAlivePlayer = true;

					this.state_.transition( new StateMachineBase.FSMBase.State(this.phaseAreaMain) );
				}
				break;
			case StateMachineBase.FSMBase.RELEASE:
				break;
		}

		return 0;
	}

	//------------------------------------------------------------------------------
	/// <summary>
	/// エリア内処理
	/// </summary>
	//------------------------------------------------------------------------------
	private int phaseAreaMain(int state) {
		switch(state){
			case StateMachineBase.FSMBase.INIT:
				// Weather is started only when the area proper begins, not when it is loaded.
				weatherManager_.setup();
				break;

			case StateMachineBase.FSMBase.UPDATE:
				// スクリプトイベントの更新
				updateScriptTimeActionEvent();
				// エリア情報の更新
				if (waveManager_.IsRunningWave)
				{
					// The remaining-time display is refreshed only while a wave is running, so it
					// holds its last value between waves.
					BattleUI.BattleUICtrl.Instance.setTime( finishCondition_.getAreaRemainingTime() );
				}
				// The script advances one step per frame. Script functions such as setEndArea take
				// effect through the flags they set.
				player_.update();
			
				// isFinishArea_ is set by the script through setEndArea.
				if ( this.isFinishArea_ ) {
					this.state_.transition( new StateMachineBase.FSMBase.State(this.phaseSyncEndArea) );
				}
				break;

			case StateMachineBase.FSMBase.RELEASE:
				break;
		}
		return 0;
	}

	//------------------------------------------------------------------------------
	/// <summary>
	/// エリアの終了を同期開始
	/// </summary>
	//------------------------------------------------------------------------------
	private int phaseSyncEndArea(int state) {
		switch(state){
			case StateMachineBase.FSMBase.INIT:
				// Cleared before the wait is requested so a previous area's completion cannot skip
				// it. The synchronizer's callback for the WaitAction progress point sets it.
				this.isEnded_ = false;
				// 終了処理の待ち合わせ.
				Synchronizer2.Instance.waitSameAllProgress(
						SyncStatus.WaitAction,
						() => {this.isEnded_ = true;});
				break;
			case StateMachineBase.FSMBase.UPDATE:
				// 終了処理の待ち合わせ待ち.
				if (this.isEnded_) {
					// The final area goes to the stage clear phase and any other area to the area
					// end phase. In the shown code both record the result and return to phaseNone
					// the same way.
					if (Battle.Instance.ProgressMan.IsFinalArea) {
						this.state_.transition( new StateMachineBase.FSMBase.State(this.phaseStageClearDemo) );
						break;
					}

					this.state_.transition( new StateMachineBase.FSMBase.State(this.phaseAreaEndDemo) );
				}
				break;
			case StateMachineBase.FSMBase.RELEASE:
				break;
		}
		return 0;
	}

	//------------------------------------------------------------------------------
	/// <summary>
	/// エリア終了デモ処理
	/// </summary>
	//------------------------------------------------------------------------------
	private int phaseAreaEndDemo(int state) {
		switch(state){
			case StateMachineBase.FSMBase.INIT:
				// The score and clear time are captured when the end phase starts, so
				// InActionElapsedTime at this moment becomes ClearTime.
				setupAreaResultClaerData();
				this.goNext_ = true;
				break;

			case StateMachineBase.FSMBase.UPDATE:
				if( this.goNext_ ){
					// isEndArea_ tells outside code the area has fully ended. isSetup_ is cleared
					// so phaseNone waits for a new setup instead of restarting at once.
					this.isEndArea_ = true;
					this.isSetup_ = false;
					this.state_.transition( new StateMachineBase.FSMBase.State(this.phaseNone) );
				}
				break;

			case StateMachineBase.FSMBase.RELEASE:
				break;
		}
		return 0;
	}

	//------------------------------------------------------------------------------
	/// <summary>
	/// エリア終了デモ処理
	/// </summary>
	//------------------------------------------------------------------------------
	private int phaseStageClearDemo(int state) {
		switch(state){
		case StateMachineBase.FSMBase.INIT:
			// Identical to phaseAreaEndDemo: the result is captured, then the machine returns to
			// idle after one update.
			setupAreaResultClaerData();
			this.goNext_ = true;
			break;

		case StateMachineBase.FSMBase.UPDATE:
			if( this.goNext_ ){
				this.isEndArea_ = true;
				this.isSetup_ = false;
				this.state_.transition( new StateMachineBase.FSMBase.State(this.phaseNone) );
			}
			break;

		case StateMachineBase.FSMBase.RELEASE:
			break;
		}
		return 0;
	}

	//-----------------------------------------------------------
	//! 設定されているエリア用Mapの読込
	//! @param[in] callback	読み込み完了時に呼ばれるコールバック
	//-----------------------------------------------------------
	public void loadCurrentMap( System.Action callback ) {
		//mapをロード
		StartCoroutine(mapManager_.setup(areaInfo_.mapFileName, callback));
	}

	//------------------------------------------------------------------------------
	/// <summary>
	/// エリアクリア時の表示するリザルト情報組み立て
	/// </summary>
	//------------------------------------------------------------------------------
	protected void setupAreaResultClaerData() {
		// Stays 0 when the offline path finds no aggregated total.
		int score = 0;
		// The BattleScoreV2 area score is used only online and with its debug flag set; otherwise
		// BattleScore aggregates and the total returned for -1 is used.
		if(Battle.Instance.IsOnlineMode && BattleScoreV2.isDebugScore_g)
		{
			score = BattleScoreV2.getAreaScore();
		}
		else
		{
			BattleScore.Instance.aggregateAreaScore();
			BattleScore.OutputAreaScoreData scoreData = BattleScore.Instance.getAreaTotalScore(-1);
			if (scoreData != null)
			{
				score = scoreData.TotalPoint;
			}
		}

		// Both values are read later through ClearTime and getClearScore.
		clearTime_ = InActionElapsedTime;
		clearScore_ = score;
	}

	//------------------------------------------------------------------------------
	/// <summary>
	/// スクリプト使用者のセットアップ
	/// </summary>
	//------------------------------------------------------------------------------
	public void setupScript( string scriptName ) {
		// The completion callback resets AppTime's delta ratio and area time, so the time shown
		// starts from the full limit once the script is bound.
		StartCoroutine(loadScript(scriptName, (() => {
			ServiceLocator<Common.AppTime>.Instance.resetDeltaRatio();
			ServiceLocator<Common.AppTime>.Instance.clearAreaTime();
			BattleUI.BattleUICtrl.Instance.setTime( finishCondition_.getAreaRemainingTime() );
			isSetup_ = true;
			// Observers are notified only if OnSetupAsObservable was called before this point; a
			// later subscriber misses this event.
			if ( null == onSetup_ ) {
				return;
			}
			onSetup_.OnNext(Unit.Default);
		})));
	}

	//------------------------------------------------------------------------------
	/// <summary>
	/// Kiteスクリプトのロード
	/// </summary>
	//------------------------------------------------------------------------------
	IEnumerator loadScript( string scriptName, Action action ) {
		// A new player is created for every load, replacing any earlier one.
		player_ = new Common.KiteScript.AliceKitePlayerWrapper();
		var enumerator = player_.setup( scriptName, false, null, "src", null );
		// The player's setup enumerator is advanced once per frame, so script loading is spread
		// over several frames before any function is bound.
		while(enumerator.MoveNext()) {yield return null;}
		
		// Binds script-callable names to this component's methods. In this list, every method
		// bound with bindSAE returns IEnumerator and every method bound with bind takes no
		// arguments.
		FunctionUtil.FunctionBinder binder = new FunctionUtil.FunctionBinder();

		// FXフェーダー処理
		binder.bindSAE    ( "fadeout"		                       , this.fadeout		                      );
		binder.bindSAE    ( "fadein"		                       , this.fadein		                      );
		
		// SEフェーダー処理
		binder.bind       ( "stopAllSE"		                       , this.stopAllSE		                      );

		// 待機処理
		binder.bindSAE    ( "waitForSeconds"                       , this.waitForSeconds                     );
		
		// ユニット操作
		binder.bindSAE    ( "setAllEnemyEnableDeath"               , this.setAllEnemyEnableDeath             );
		binder.bindSAE    ( "setAllEnemyEnableDamage"              , this.setAllEnemyEnableDamage            );
		binder.bindSA     ( "setAllPlayerEnableDeath"              , this.setAllPlayerEnableDeath            );
		binder.bindSA     ( "setAllPlayerEnableDeathTutorial"      , this.setAllPlayerEnableDeathTutorial    );
		binder.bindSA     ( "setAllPlayerEnableDamage"             , this.setAllPlayerEnableDamage           );
		binder.bindSA     ( "setAllPlayerRecoverRatio"             , this.setAllPlayerRecoverRatio           );
		binder.bindSA     ( "setPlayerEnableCtrl"                  , this.setPlayerEnableCtrl                );
		binder.bindSA     ( "setPlayerEnableInput"                 , this.setPlayerEnableInput               );
		binder.bindSA     ( "setPlayerEnableInputTutorial"         , this.setPlayerEnableInputTutorial       );
		binder.bindSA     ( "setPlayerConstraintType"              , this.setPlayerConstraintType            );
		
		// ウェーブ操作
		binder.bind       ( "startWaveBattle"                      , this.startWaveBattle                    );
		binder.bindSAE    ( "waitEndWaveBattle"                    ,	this.waitEndWaveBattle                   );
		binder.bindSAE    ( "waitEndSpecifiedWaveBattle"           ,	this.waitEndSpecifiedWaveBattle          );

		// エリア制御
		binder.bind       ( "setClearArea"                         , this.setClearArea                       );
		binder.bind       ( "setEndArea"                           , this.setEndArea                         );

		// デモ
		binder.bindSAE    ( "startBattleStartStageDemo"            , this.startBattleStartStageDemo          );
		binder.bindSAE    ( "startBattleClearStageDemo"            , this.startBattleClearStageDemo          );
		binder.bindSAE    ( "startBattleStartAreaDemo"             , this.startBattleStartAreaDemo           );
		binder.bindSAE    ( "startBattleClearAreaDemo"             , this.startBattleClearAreaDemo           );
		
		// バトル開始
        binder.bindSAE("waitAction", this.waitAction);
        binder.bindSAE("waitSameAllStatus", this.waitSameAllStatus);
		binder.bindSAE    ( "waitSlowMotionEffect"                 , this.waitSlowMotionEffect               );

		// UI
		binder.bindSA     ( "enableBattleUI"                       ,	this.enableBattleUI                      );

		binder.bindSA     ( "isFirstArea"                          ,	this.isFirstArea                         );
		binder.bindSA     ( "isLastArea"                           ,	this.isLastArea                          );

		// バトルエリア制御
		binder.bindSA     ( "setBoundaryMarkerStatus"              , this.setBoundaryMarkerStatus             );
		// getStageConditionArg1 and getStageConditionArgNum1 are two script names bound to the
		// same method.
		binder.bindSA     ( "getStageConditionArg1"                , this.getStageConditionArgNum1           );
		binder.bindSA     ( "getStageConditionArgNum1"             , this.getStageConditionArgNum1           );
		binder.bindSA     ( "getStageConditionArgNum2"             , this.getStageConditionArgNum2           );
		binder.bindSA     ( "getStageConditionArgStr1"             , this.getStageConditionArgStr1           );
		binder.bindSA     ( "setEnemyAllDestroyCondition"          , this.setEnemyAllDestroyCondition        );
		binder.bindSA     ( "setAreaTimeLimit"                     , this.setAreaTimeLimit                   );
		binder.bindSA     ( "setAreaDestroyTarget"                 , this.setAreaDestroyTarget               );
		binder.bindSA     ( "setAreaScrollGame"                    , this.setAreaScrollGame                  );
		
		// スクリプト内のレジスタ操作
		binder.bindSA     ( "setRegisterStrings"                   , this.setRegisterStrings                 );
		binder.bindSA     ( "getRegisterStrings"                   , this.getRegisterStrings                 );

		// ユニットVoice制御
		binder.bindSA     ( "setEnableUnitVoice"                   , this.setEnableUnitVoice                 );
		
		// ヘッダ表示非表示
		binder.bindSA     ( "setHeaderAlpha"                       , this.setHeaderAlpha                     );

		// 会話
		binder.bindSA     ( "requestTalk"                          ,	this.requestTalk                         );
		binder.bindSAE     ( "executeTalk"                         ,	this.executeTalk                         );
		binder.bindSA     ( "requestTalkBattle"                    ,	this.requestTalkBattle                   );
		binder.bindSAE     ( "executeTalkBattle"                   ,	this.executeTalkBattle                   );
		binder.bindSAE     ( "waitTalk"                            ,	this.waitTalk                            );

        binder.bind("resetActionCount", this.resetActionCount);
        binder.bindSAE("waitPlayerAction",	this.waitPlayerAction);
        binder.bindSAE("waitPlayerActionTime",	this.waitPlayerActionTime);

		// チュートリアルバトル
        binder.bindSAE("startBattleStartTutorial", this.startBattleStartTutorial);
        binder.bindSAE("waitEndWaveBattleTutorial", this.waitEndWaveBattleTutorial);
		binder.bindSAE	  ( "loadUIAttention"                      ,	this.loadUIAttention                     );
		binder.bindSAE	  ( "loadUIAttentionInBattleNode"          ,	this.loadUIAttentionInBattleNode         );
		binder.bindSA	  ( "dispUIAttention"                      ,	this.dispUIAttention                     );
		binder.bind		  ( "eraseUIAttention"                     ,	this.eraseUIAttention                    );
		binder.bindSA     ( "showTutorialText"                     , this.showTutorialText                   );
		binder.bindSA     ( "showTutorialSheetText"                , this.showTutorialSheetText              );
		binder.bind		  ( "stopTutorialText"                     , this.stopTutorialText                   );
		binder.bind       ( "setDisableTutorialText"               , this.setDisableTutorialText             );

		binder.bindSAE	  ( "openTips"                             ,	this.openTips                            );
		binder.bindSAE	  ( "openSquareTips"                       ,	this.openSquareTips                      );

		binder.bindSA	  ( "setAllUnitAssistance"                 ,	this.setAllUnitAssistance                );
		binder.bindSAE	  ( "selectOperationAssistance"            ,	this.selectOperationAssistance           );
		binder.bindSA	  ( "setEnemyDisableAttack"                ,	this.setEnemyDisableAttack               );
		binder.bindSA	  ( "setEnablePauseButton"                 ,	this.setEnablePauseButton                );
		binder.bindSA	  ( "setScriptEnemyGroup"                  ,	this.setScriptEnemyGroup                 );

		binder.bindSAE    ( "prepareUITutorial"                    ,	this.prepareUITutorial                   );
		binder.bindSAE    ( "addUITutorialWindow"                  ,	this.addUITutorialWindow                 );


        binder.bindSA("getActionEvent", this.getActionEvent);
        binder.bind("resetActionEvent", this.resetActionEvent);
        binder.bindSAE("waitEndWaveOrActionEvent", this.waitEndWaveOrActionEvent);
		binder.bindSA("setTimeActEvent", this.setTimeActEvent);
		binder.bindSA("setEnableInAction", this.setEnableInAction);

		binder.bindSA	  ( "addIndestructibleSignEnemyId"         , addIndestructibleSignEnemyId            );
		binder.bindSA	  ( "addIndestructibleSignExcludeActressId", addIndestructibleSignExcludeActressId   );
		binder.bindSA	  ( "setTapToSearchDispStatus"             , this.setTapToSearchDispStatus           );
		binder.bindSA	  ( "setDisableSyncUnit"                   , this.setDisableSyncUnit                 );

		binder.bind( "stopWave"                                    , this.stopWave                           );
		binder.bind( "continueWave"                                , this.continueWave                       );

		binder.bindSA("isOnlineMode", this.isOnlineMode);
		binder.bindSA("setDisableAutoPilot", setDisableAutoPilot);
		binder.bindSA("isFinishedTutorial", this.isFinishedTutorial);

		binder.bindSA("getExecuteMode", this.getExecuteMode);
		binder.bindSA("isModeTORVATRAExe", this.isModeTORVATRAExe);

		// The binder is registered only after every function is bound, so nothing from it is
		// registered while loading is still in progress.
		player_.addFunction( "ScenarioPlayerBinder", binder );

		// The caller's completion action runs only after the binder is registered.
		if ( null != action ) {
			action();
		}
	}

	/// <summary>
	/// 画面フォードアウト (スクリプト連携)
	/// </summary>
	/// <params name="second">効果時間</params>
	IEnumerator fadeout( ScrArg time ) {
		// A local variable with the same name as the field, so this fade does not disturb other
		// coroutines that wait on the field isRunning_.
		bool isRunning_ = true;
		Fx.Fader _fader_ = ServiceLocator<Fx.Fader>.Instance;
		// The fader's target is 1.0 and its duration comes from the script argument. The coroutine
		// resumes one frame after the fader's completion callback runs.
		_fader_.play( 1.0f , time.F , true , () => { isRunning_ = false; });
		while ( isRunning_ ) {
			yield return null;
		}
		yield break;
	}
	
	/// <summary>
	/// 画面フォードイン (スクリプト連携)
	/// </summary>
	/// <params name="second">効果時間</parmas>
	IEnumerator fadein( ScrArg time ) {
		bool isRunning_ = true;
		Fx.Fader _fader_ = ServiceLocator<Fx.Fader>.Instance;
		// Same wait pattern as fadeout but with a target of 0.0.
		_fader_.play( 0.0f , time.F , true , () => { isRunning_ = false; } );
		while ( isRunning_ ) {
			yield return null;
		}
		yield break;
	}
	
	/// <summary>
	/// SE (スクリプト連携)
	/// </summary>
	void stopAllSE() {
		Sound.Player.stopAllSE();
	}
	
	/// <summary>
	/// 待機 (スクリプト連携)
	/// </summary>
	/// <params name="second">待機秒数</parmas>
	IEnumerator waitForSeconds( ScrArg second ) {
		// The script argument is read as a float number of seconds.
		float time = second.F;
		yield return new WaitForSeconds( time );
	}

	/// <summary>
	/// 敵の死亡判定 (スクリプト連携)
	/// </summary>
	/// <params name="status">死亡判定の有効/無効</params>
	IEnumerator setAllEnemyEnableDeath( ScrArg status ) {
		List <UnitBase> enemyList = Battle.Instance.UnitMan.getList(UnitManager.Type.Enemy);
		// Waits frame by frame until at least one enemy exists, so a script can call this before
		// the wave has spawned.
		while ( enemyList.Count == 0 ) {
			yield return null;
			enemyList = Battle.Instance.UnitMan.getList(UnitManager.Type.Enemy);
		}
		for ( int i=0; i<enemyList.Count; i++ ) {
			UnitBase unitBase = enemyList[i];
			UnitMainCtrl unitMainCtrl = unitBase.MainCtrl;
			if ( null == unitMainCtrl ) {
				unitBase.EnableDead = status.Bool;
				continue;
			}
			// Units whose main control is a Receiver never get death enabled. With status true, a
			// normal enemy gets true and a Receiver gets false.
			if ( unitMainCtrl.Receiver ) {
				unitBase.EnableDead = false;
				continue;
			}
			unitBase.EnableDead = status.Bool;
		}
	}
	
	/// <summary>
	/// 敵のダメージ判定 (スクリプト連携)
	/// </summary>
	/// <params name="status">死亡判定の有効/無効</params>
	IEnumerator setAllEnemyEnableDamage( ScrArg status ) {
		List <UnitBase> enemyList = Battle.Instance.UnitMan.getList(UnitManager.Type.Enemy);
		// Same waiting and Receiver rule as setAllEnemyEnableDeath, but this sets
		// EnableBulletDamage instead.
		while ( enemyList.Count == 0 ) {
			yield return null;
			enemyList = Battle.Instance.UnitMan.getList(UnitManager.Type.Enemy);
		}
		for ( int i=0; i<enemyList.Count; i++ ) {
			UnitBase unitBase = enemyList[i];
			UnitMainCtrl unitMainCtrl = unitBase.MainCtrl;
			if ( null == unitMainCtrl ) {
				unitBase.EnableBulletDamage = status.Bool;
				continue;
			}
			if ( unitMainCtrl.Receiver) {
				unitBase.EnableBulletDamage = false;
				continue;
			}
			unitBase.EnableBulletDamage = status.Bool;
		}
	}

	/// <summary>
	/// 全プレイヤーの死亡判定 (キャンペーンスクリプト連携)
	/// </summary>
	public void setAllPlayerEnableDeath( bool status) {
		// Unlike the enemy version this does not wait; with no player units it changes nothing.
		// Receivers are always forced to false.
		List <UnitBase> playerList = Battle.Instance.UnitMan.getList(UnitManager.Type.Player);
		for ( int i=0; i<playerList.Count; i++ ) {
			UnitBase unitBase = playerList[i];
			UnitMainCtrl unitMainCtrl = unitBase.MainCtrl;
			if ( null == unitMainCtrl ) {
				unitBase.EnableDead = status;
				continue;
			}
			if ( unitMainCtrl.Receiver ) {
				unitBase.EnableDead = false;
				continue;
			}
			unitBase.EnableDead = status;
		}
	}

	/// <summary>
	/// 全プレイヤーの死亡判定 (スクリプト連携)
	/// </summary>
	/// <params name="status">死亡判定の有効/無効</params>
	void setAllPlayerEnableDeath( ScrArg status ) {
		// Script wrapper that converts the argument to bool and uses the public overload.
		setAllPlayerEnableDeath(status.Bool);
	}

	/// <summary>
	/// 全プレイヤーの死亡判定 (スクリプト連携 (txt用))
	/// </summary>
	/// <params name="status">死亡判定の有効/無効</params>
	void setAllPlayerEnableDeathTutorial( ScrArg status ) {
		// Goes through each unit's tutorial control and skips units without one, so units lacking
		// it keep their current setting.
		List <UnitBase> playerList = Battle.Instance.UnitMan.getList(UnitManager.Type.Player);
		for ( int i=0; i<playerList.Count; i++ ) {
			UnitBase unitBase = playerList[i];
			UnitTutorialCtrl unitMainCtrl = unitBase.TutorialCtrl;
			if ( null == unitMainCtrl ) {
				continue;
			}
			unitMainCtrl.enableDead( status.Bool );
		}
	}

	/// <summary>
	/// 全プレイヤーのダメージ判定 (キャンペーンスクリプト連携)
	/// </summary>
	public void setAllPlayerEnableDamage( bool status ) {
		// Same rule as setAllPlayerEnableDeath: units without main control take the status,
		// Receivers are forced to false and everyone else takes the status.
		List <UnitBase> playerList = Battle.Instance.UnitMan.getList(UnitManager.Type.Player);
		for ( int i=0; i<playerList.Count; i++ ) {
			UnitBase unitBase = playerList[i];
			UnitMainCtrl unitMainCtrl = unitBase.MainCtrl;
			if ( null == unitMainCtrl ) {
				unitBase.EnableDamage = status;
				continue;
			}
			if ( unitMainCtrl.Receiver ) {
				unitBase.EnableDamage = false;
				continue;
			}
			unitBase.EnableDamage = status;
		}
	}

	/// <summary>
	/// 全プレイヤーのダメージ判定 (スクリプト連携)
	/// </summary>
	/// <params name="status">死亡判定の有効/無効</params>
	void setAllPlayerEnableDamage( ScrArg status ) {
		setAllPlayerEnableDamage(status.Bool);
	}
	
	/// <summary>
	/// 全プレイヤーのヒットポイント回復割合 (スクリプト連携)
	/// </summary>
	/// <params name="ratio">回復割合</params>
	void setAllPlayerRecoverRatio( ScrArg ratio ) {
		// Every player unit recovers by the same ratio, and its HP bar is redrawn immediately
		// afterwards.
		float arg = ratio.F;
		List <UnitBase> playerList = Battle.Instance.UnitMan.getList(UnitManager.Type.Player);
		for ( int i=0; i<playerList.Count; i++ ) {
			UnitBase unitBase = playerList[i];
			unitBase.recoverHitPoint( arg );
			unitBase.refreshHitPointBar();
		}
	}
	
	/// <summary>
	/// プレイヤーの操作 (キャンペーンスクリプト連携)
	/// </summary>
	public void setPlayerEnableInput( bool status ) {
		// The public flag is recorded even when no player unit has a main control.
		IsEnablePlayerInput = status;
		List <UnitBase> playerList = Battle.Instance.UnitMan.getList(UnitManager.Type.Player);
		for ( int i=0; i<playerList.Count; i++ ) {
			UnitBase unitBase = playerList[i];
			UnitMainCtrl unitMainCtrl = unitBase.MainCtrl;
			UnitMoveCtrl unitMoveCtrl = unitBase.MoveCtrl;
			if ( null != unitMainCtrl ) {
				// When enabling, supporters are skipped so they never become controllable. When
				// disabling, every unit with a main control, supporters included, loses input and
				// has its current move ended.
				if ( status ) {
					if ( unitMainCtrl.Supporter ) {
						// 操作させない
						continue;
					}
					// プレイヤーで UI操作を入力可能にする
					unitMainCtrl.setEnableInput( status );
				} else {
					// プレイヤーで UI操作を入力不可にする
					unitMainCtrl.setEnableInput( status );
					unitMoveCtrl.finishMove();
				}
			}
		}
	}

	/// <summary>
	/// プレイヤーの操作 (キャンペーンスクリプト連携)
	/// </summary>
	public void setPlayerEnableCtrl( bool status ) {
		// Enabling restarts only resident supporters, while other supporters stay as they are.
		// Non-supporters get enableCtrl, and disabling calls disableCtrl on every unit with a main
		// control.
		List <UnitBase> playerList = Battle.Instance.UnitMan.getList(UnitManager.Type.Player);
		for ( int i=0; i<playerList.Count; i++ ) {
			UnitBase unitBase = playerList[i];
			UnitMainCtrl unitMainCtrl = unitBase.MainCtrl;
			if ( null != unitMainCtrl ) {
				if ( status ) {
					if ( unitMainCtrl.Supporter ) {
						UnitSupportCtrl unitSupportCtrl = unitMainCtrl.getSupportCtrl();
						if ( unitSupportCtrl != null ) {
							if ( unitSupportCtrl.isResident ) {
								// 常駐だったらすぐに復活させる
								unitSupportCtrl.startResidentSupport();
							}
						}
					} else {
						// プレイヤーで UI操作を入力可能にする
						unitMainCtrl.enableCtrl(false, false);
					}
				} else {
					// プレイヤーで UI操作を入力不可にする
					unitMainCtrl.disableCtrl(false, false);
				}
			}
		}
	}
	
	/// <summary>
	/// プレイヤーに対してコマンド制限をかける (キャンペーンスクリプト連携)
	/// </summary>
	/// <params name="type">制御する行動タイプ</params>
	/// <params name="status">制御の状態</param>
	public void setPlayerConstraintType( int type, bool status ) {
		// Applies only to units with a tutorial control. Type 5 is skipped; type 6 is handled as
		// the charge-shot permission; any other value is cast to ConstraintType.
		List <UnitBase> playerList = Battle.Instance.UnitMan.getList(UnitManager.Type.Player);
		for ( int i=0; i<playerList.Count; i++ ) {
			UnitBase unitBase = playerList[i];
			UnitTutorialCtrl unitTutorialCtrl = unitBase.TutorialCtrl;
			if ( null != unitTutorialCtrl ) {
				if ( type == 5 ) {
					continue;
				}
				else if( type == 6 ){
					// For type 6, false removes the shot permission and true explicitly grants
					// charge shot.
					if ( !status ) {
						// 禁止だったら許可を明示的に解除
						unitTutorialCtrl.resetPermitShotCommand();
					} else {
						// 許可だったら許可を明示的に設定
						unitTutorialCtrl.setPermitChargeShot();
					}
					continue;
				};
				UnitTutorialCtrl.ConstraintType type_= (UnitTutorialCtrl.ConstraintType)type;
				unitTutorialCtrl.setConstraintFlag( type_, status );
			}
		}
	}

	/// <summary>
	/// プレイヤーに対してコマンド制限をかける (キャンペーンスクリプト連携)
	/// </summary>
	/// <params name="type">制御する行動タイプ</params>
	/// <params name="status">制御の状態</param>
	void setPlayerConstraintType( ScrArg type, ScrArg status ) {
		// Script wrapper: reads the type as a 32-bit integer and the status as bool.
		int arg1 = type.I32;
		bool arg2 = status.Bool;
		setPlayerConstraintType( arg1 , arg2 );
	}
	
	/// <summary>
	/// チュートリアルメッセージを開き、閉じるまで待機 (
	/// </summary>
	/// <params name="message">メッセージ特定名</param>
	IEnumerator openTips( ScrArg message ) {
		// Uses the shared isRunning_ field. The tip is identified by the CRC32 of the message
		// string, and closing the window clears the flag.
		isRunning_ = true;
		Common.TutorialTipsWin.Body.show( Game.TexManager, PMath.CRC32.compute(message.Str), (_ ) => { isRunning_ = false; } );
		while ( isRunning_ ) {
			yield return null;
		}
	}
	
	/// <summary>
	/// 正方形チュートリアルメッセージを開き、閉じるまで待機 (
	/// </summary>
	/// <params name="message">メッセージ特定名</param>
	IEnumerator openSquareTips( ScrArg message ) {
		// Same pattern as openTips, with the square tips window.
		isRunning_ = true;
		
		Common.SquareTipsWin.Body.show( Game.TexManager, PMath.CRC32.compute(message.Str), (_ ) => { isRunning_ = false; } );
		while ( isRunning_ ) {
			yield return null;
		}
	}

	/// <summary>
	/// 全員の Assist のフラグを明示する  (
	/// </summary>
	/// <params name="status">アシストするかどうか</param>
	void setAllUnitAssistance( ScrArg status ) {
		// The chosen value is applied to the units and also saved to the battle
		// operation-assistance option.
		bool flag = status.Bool;
		setAllUnitAssistance(flag);
		Singleton<Config.OptionParameters>.Instance.IsBattleOperationAssistance.Value = flag;
	}
	
	/// <summary>
	/// 全員の Assist のフラグを明示する  (
	/// </summary>
	/// <params name="status">アシストするかどうか</param>
	void setAllUnitAssistance( bool status ) {
		// Null units, units without main control and supporters are skipped; the UI view mode
		// follows the status in all cases.
		List<UnitBase> units;
		units = UnitManager.Instance.getPlayerList();
		for (int i = 0; i < units.Count; ++i) {
			UnitBase unit = units[i];
			if (null == unit) {
				continue;
			}
			UnitMainCtrl main = unit.MainCtrl;
			if (null == main) {
				continue;
			}
			if (main.Supporter) {
				continue;
			}
			main.setAssistMode(status);
		}
		BattleUI.BattleUICtrl.Instance.setViewMode( status );
	}

	/// <summary>
	/// Asks the player whether to enable operation assistance. The screen is dimmed while the
	/// Yes/No dialog waits; the choice is stored and applied, then a follow-up OK dialog must be
	/// dismissed before the coroutine ends.
	/// </summary>
	IEnumerator selectOperationAssistance() {
		BattleUI.Fx.BattleFxCtrl.Instance.Fader.play( new Color( 0 , 0 , 0 , 0.5f ) , 0 , null , false , true );
		MessageTableAccessor msgTable = Singleton<MessageTableAccessor>.Instance;
		string selectTitle = msgTable.getMessage("BATTLE_MSG_TUTORIAL_ASSISTANCE_TITLE");;
		string selectDesc = msgTable.getMessage("BATTLE_MSG_TUTORIAL_ASSISTANCE_SELECT");
		// Starts from the saved option. Both dialog buttons overwrite it, so the saved value only
		// survives if neither button runs.
		bool opFlag	= Singleton<Config.OptionParameters>.Instance.IsBattleOperationAssistance.Value;
		// isRunning_ is set true again before each dialog, because the previous dialog's callback
		// has already cleared it.
		isRunning_ = true;
		windowPos_ = BattleUI.BattleUICtrl.Instance.getImportantMessageRoot(); 
		Sub.UI.SimpleWindow.SimpleDialog.createYesNo(
				windowPos_,
				selectTitle,
				selectDesc,
				( _ ) => { opFlag = true; isRunning_ = false; return true; },
				( _ ) => { opFlag = false; isRunning_ = false; return true; }
		);
		while ( isRunning_ ) {
			yield return null;
		}
		
		// The option is saved and applied before the dim is removed and before the follow-up
		// dialog appears.
		Singleton<Config.OptionParameters>.Instance.IsBattleOperationAssistance.Value = opFlag;
		setAllUnitAssistance( opFlag );
		BattleUI.Fx.BattleFxCtrl.Instance.Fader.play( new Color( 0 , 0 , 0 , 0 ) , 0 , null , false , true );
		selectTitle = msgTable.getMessage("BATTLE_MSG_TUTORIAL_ASSISTANCE_TITLE");
		selectDesc = msgTable.getMessage("BATTLE_MSG_TUTORIAL_ASSISTANCE_AFTER");
		isRunning_ = true;
		Sub.UI.SimpleWindow.SimpleDialog.createOk(
				windowPos_,
				selectTitle,
				selectDesc,
				( _ ) => { isRunning_ = false; return true; }
		);
		while ( isRunning_ ) {
			yield return null;
		}
	}

	/// <summary>
	/// プレイヤーの操作 (スクリプト連携)
	/// </summary>
	void setPlayerEnableInput( ScrArg status ) {
		setPlayerEnableInput(status.Bool);
	}
	/// <summary>
	/// プレイヤーの操作 (スクリプト連携)
	/// </summary>
	void setPlayerEnableInputTutorial( ScrArg status ) {
		setPlayerEnableInputTutorial(status.Bool);
	}
	
	/// <summary>
	/// プレイヤーの操作 (スクリプト連携)
	/// </summary>
	void setPlayerEnableCtrl( ScrArg status ) {
		setPlayerEnableCtrl(status.Bool);
	}

	void enableBattleUI(ScrArg status){
		// Refreshing the key-bind assign icons happens only when the UI is enabled in area number
		// 1.
		bool isEnable = status.Bool;
		Battle.Instance.IsEnableUI = isEnable;
		if(isEnable &&
		   areaInfo_.areaNum == 1){
			BattleUI.KeyBind.AssignIcon.Manager assignIconMan = ServiceLocator<BattleUI.KeyBind.AssignIcon.Manager>.Instance;
			assignIconMan.refresh();
		}
	}

	void setHeaderAlpha(ScrArg status) {
		// The bool argument maps to full opacity (1) or hidden (0).
		float alpha = status.Bool ? 1 : 0;
		BattleUI.BattleUICtrl.Instance.setHeaderAlpha( alpha );
	}

	//-----------------------------------------------------------
	//! @brief スクリプト上で使われるアクションイベント取得処理
	//-----------------------------------------------------------
	ScrArg getActionEvent() {
		// Peeks without removing, so repeated calls return the same event until resetActionEvent.
		// An empty queue returns the name of BattleScriptActionEventType.None.
		string type = getActionEventType();
		if ( type == null ) {
			type = BattleScriptActionEventType.None.ToString();
		}
		return ScrArg.ret( type );
	}
	string getActionEventType() {
		if ( scriptActionEventQuere_ == null ||
		     scriptActionEventQuere_.Count == 0 )
		{
			return null;
		}
		return scriptActionEventQuere_.Peek();
	}

	//-----------------------------------------------------------
	//! @brief アクションイベントリセット処理
	//-----------------------------------------------------------
	void resetActionEvent() {
		// Removes only the head event. With no queue or an empty queue, it does nothing.
		if ( scriptActionEventQuere_ == null ||
		     scriptActionEventQuere_.Count == 0 )
		{
			return;
		}
		scriptActionEventQuere_.Dequeue();
	}
	//-----------------------------------------------------------
	//! @brief アクションが入った時に登録する処理
	//-----------------------------------------------------------
	public void pushActionEvent( UnitBase unitBase, BattleScriptActionEventType type) {
		pushActionEvent( unitBase, type.ToString() );
	}
	/// <summary>
	/// Called by game code and by updateScriptTimeActionEvent. Names already queued are dropped, so
	/// each event name appears at most once in the queue at a time.
	/// </summary>
	public void pushActionEvent( UnitBase unitBase, string typeName ) {
		if ( scriptActionEventQuere_ == null ) {
			scriptActionEventQuere_ = new Queue<string>();
		}
		// Example: with three entries, 3 < 3 is false and a fourth is added; with four entries the
		// push is dropped.
		if ( ACTION_EVENT_QUEUE_MAX < scriptActionEventQuere_.Count ) {
			// Max上限なら追加しない.
			return;
		}
		if ( scriptActionEventQuere_.Contains( typeName ) ) {
			// 追加済みなら追加しない.
			return;
		}

		scriptActionEventQuere_.Enqueue( typeName );
	}

	/// <summary>
	/// The first call creates all slots. The event takes the first free slot and its time counts
	/// from the current InActionElapsedTime.
	/// </summary>
	public void setTimeActEvent( ScrArg eventName, ScrArg time ) {
		if ( scriptTimeEvent == null ) {
			scriptTimeEvent = new List<TimeActionEvent> ();
			for(int i=0; i<ACTION_TIME_EVENT_MAX; i++ ) {
				scriptTimeEvent.Add( new TimeActionEvent () );
			}
		}
		// 無効リスト取り出し
		int newEventIndex = -1;
		for ( int i=0; i<scriptTimeEvent.Count; i++ ) {
			TimeActionEvent action = scriptTimeEvent[i];
			if ( action.isEnable ) {
				continue;
			}
			newEventIndex = i;
			break;
		}
		// All slots busy: the request is dropped without any notice to the script.
		if ( newEventIndex == -1 ) {
			return;
		}
		// イベント登録
		TimeActionEvent newEvent = scriptTimeEvent [newEventIndex];
		newEvent.isEnable = true;
		// Example: at elapsed 12 s with a time of 5 s, the event fires once elapsed reaches 17 s,
		// provided the timer is not reset before then.
		newEvent.entryTime = InActionElapsedTime;
		newEvent.waitTime = time.F;
		newEvent.eventName = eventName.Str;
	}

	public void setEnableInAction( ScrArg isEnable ) {
		// Only switches time counting in updateInAction on or off; it does not touch the elapsed
		// value.
		IsInAction = isEnable.Bool;
	}

	public void addIndestructibleSignEnemyId( ScrArg enemyId ) {
		if ( lockIndestructibleEnemyIds_ == null ) {
			lockIndestructibleEnemyIds_ = new HashSet<string> ();
		}
		// Being a set, adding the same id again has no effect.
		lockIndestructibleEnemyIds_.Add( enemyId.Str );
	}

	public bool isIndestructibleSignEnemy( string enemyId ) {
		if ( lockIndestructibleEnemyIds_ == null ) {
			return false;
		}
		return lockIndestructibleEnemyIds_.Contains( enemyId );
	}

	public void addIndestructibleSignExcludeActressId( ScrArg actressId ) {
		if ( lockIndestructibleExcludeActressIds_ == null ) {
			lockIndestructibleExcludeActressIds_ = new HashSet<uint> ();
		}
		// Script ids are converted with StrId.cnv so lookups must pass the same converted uint.
		uint id = StrId.cnv( actressId.Str );
		lockIndestructibleExcludeActressIds_.Add( id );
	}

	public bool isIndestructibleSignExcludeActress( uint actressId ) {
		if ( lockIndestructibleExcludeActressIds_ == null ) {
			return false;
		}
		return lockIndestructibleExcludeActressIds_.Contains( actressId );
	}

	//------------------------------------------------------------------------------
	/// <summary>
	/// ウェーブ戦の開始 (スクリプト連携)
	/// </summary>
	void startWaveBattle() {
		// Area time, the finish condition and the wave manager are all started in the same call,
		// so they share the same starting point.
		ServiceLocator<Common.AppTime>.Instance.clearAreaTime();
		finishCondition_.areaStart();
		waveManager_.startWaveBattle();

		// ナビゲーターの開始
		BattleNavigator.NavigatorManager.Instance.battleStart();

		BattleCameraCtrl battleCamera = BattleCameraCtrl.Instance;
		if(null != battleCamera){
			battleCamera.initSpeedParticle(true, BattleCameraCtrl.FlagType.Battle);
		}
		// The timer is zeroed before IsInAction is set at the end. Any pending time event
		// registered after 0 s is dropped at its next check, because elapsed falls below its entry
		// time.
		InActionElapsedTime                  = 0.0f;
        BattleUI.BattleUICtrl.Instance.setEnablePauseButton(true, false);
        if (Battle.Instance.IsEnableCautionAegis())
        {
			BattleUI.BattleUICtrl.Instance.showInvActWarn();
        }

		// The lock control is created only when the wave manager reports a VMedium.
		if (WaveMan.hasVMedium()) {
			BattleUI.BattleUICtrl.Instance.LockCtrl.createVMedium(WaveMan.VMedium);
		}

        // 行動開始
        IsInAction = true;
	}

	//------------------------------------------------------------------------------
	/// <summary>
	/// ウェーブ戦の終了まで待機 (スクリプト連携)
	/// </summary>
	IEnumerator waitEndWaveBattle() {
		// Polls every frame until the wave manager reports the battle cleared.
		while ( !waveManager_.IsClearedBattle ) {
			yield return null;
		}
		//終了ストップ
		if (Battle.Instance.ProgressMan.IsFinalArea) {
			yield return StartCoroutine(onFinishLastWave());
		} else {
			yield return StartCoroutine(onFinishAreaEnd());
		}
		//完了

		BattleCameraCtrl battleCamera = BattleCameraCtrl.Instance;
		if(null != battleCamera){
			battleCamera.initSpeedParticle(false, BattleCameraCtrl.FlagType.Battle);
		}
	}

	/// <summary>
	/// ウェーブ戦の終了かアクションイベントまで待機 (スクリプト連携)
	/// </summary>
	IEnumerator waitEndWaveOrActionEvent() {
		// Drops any stale head event first, so an event from before the call does not end the wait
		// at once.
		resetActionEvent();
		while ( !waveManager_.IsClearedBattle ) {
			// Any queued event ends the coroutine without waiting for the wave, leaving that event
			// for getActionEvent to read.
			if ( getActionEventType () != null ) {
				yield break;
			}
			yield return null;
		}
		// Queued before the end sequence runs, so the script can read WaveBattleEnd afterwards.
		pushActionEvent( null, BattleScriptActionEventType.WaveBattleEnd );
		//　ここからキャラ登場スクリプトまで時間がかかる、次の処理(ウェーブバトル)の同期がとられないためにアクションイベントの終了を待たせない.
		yield return StartCoroutine(waitEndWaveBattle());
	}
	/// <summary>
	/// Waits for one wave number given by the script, then switches the speed particle off with
	/// enableSpeedParticle rather than initSpeedParticle.
	/// </summary>
	IEnumerator waitEndSpecifiedWaveBattle( ScrArg wave ) {
		while ( !waveManager_.IsClearWave( wave.I32 ) ) {
			yield return null;
		}

		BattleCameraCtrl battleCamera = BattleCameraCtrl.Instance;
		if(null != battleCamera){
			battleCamera.enableSpeedParticle(false, BattleCameraCtrl.FlagType.Battle);
		}
	}

	/// <summary>
	/// Does not wait for anything; it only resets the camera speed particle for the tutorial.
	/// </summary>
	IEnumerator waitEndWaveBattleTutorial() {
		BattleCameraCtrl battleCamera = BattleCameraCtrl.Instance;
		if(null != battleCamera){
			battleCamera.initSpeedParticle(false, BattleCameraCtrl.FlagType.Battle);
		}
		yield break;
	}

	#region エリアに関連する関数

	/// <summary>
	/// エリアクリアをセットする
	/// </summary>
	public void setClearArea() {
		// Marking the area clear also stops the action timer and player input, but the state
		// machine does not move on until setEndArea.
		UnitManager.Instance.onClearAreaPlayerUnit();
		// ナビゲーターにバトル終了を通知
		BattleNavigator.NavigatorManager.Instance.battleEnd();
		isClearArea_ = true;
		IsInAction = false;
		IsEnablePlayerInput	 = false;
	}

	/// <summary>
	/// (バトル終了処理可能を通知)
	/// </summary>
	public void setEndArea() {
		// Picked up by phaseAreaMain on its next update, which starts the end-of-area
		// synchronization.
		isFinishArea_ = true;
	}
	#endregion

	//------------------------------------------------------------------------------
	/// <summary>
	/// ステージ開始直後のデモを再生 (スクリプト連携)
	/// </summary>
	IEnumerator startBattleStartStageDemo() {
		// A special demo hides the map object and pauses weather for as long as it plays.
		bool isSpecialDemo = cutDemoManager_.IsSpecialDemo;
		if ( isSpecialDemo ) {
			pauseWeather();
		}

		this.isRunning_ = true;
		cutDemoManager_.play(CutDemoManager.CutType.StageStart, areaInfo_.isFix, true, () => { this.isRunning_ = false; });

		// Waits until the demo's IsAnimationPlayTiming stream first emits true. Only after that
		// are the completion flags checked.
		var waitPlay = cutDemoManager_.IsAnimationPlayTiming.First(i => i).ToYieldInstruction();
		while(!waitPlay.IsDone) {yield return null;}

		// Also waits for any fade tracked by isFading_ and for all battle FX to finish.
		while ( this.isRunning_ || this.isFading_ || !BattleFxCtrl.Instance.isFinishFx() ) {
			yield return null;
		}

		// IsSpecialDemo is read again here, so the pause is released only if the demo still
		// reports itself special.
		if (cutDemoManager_.IsSpecialDemo) {
			releasePauseWeather();
		}
	}

	//------------------------------------------------------------------------------
	/// <summary>
	/// ステージ終了直前のデモを再生 (スクリプト連携)
	/// </summary>
	IEnumerator startBattleClearStageDemo() {
		// The BGM stops over 0.25 s and spawn points are destroyed before the stage-end demo
		// starts.
		BattleSoundPlayer.Instance.stopBGM( 0.25f );
		WaveMan.destroyAllSpPoints();

		this.isRunning_ = true;
		cutDemoManager_.play(CutDemoManager.CutType.StageEnd, areaInfo_.isFix, false, () => { this.isRunning_ = false; });

		var waitPlay = cutDemoManager_.IsAnimationPlayTiming.First(i => i).ToYieldInstruction();
		while(!waitPlay.IsDone) {yield return null;}

		while ( this.isRunning_ || !BattleFxCtrl.Instance.isFinishFx() ) {
			yield return null;
		}
	}


	#region エリア開始時の処理
	//------------------------------------------------------------------------------
	/// <summary>
	/// エリア開始時の処理 (スクリプト連携)
	/// </summary>
	IEnumerator startBattleStartAreaDemo() {
		// Forces a garbage collection before the demo, then applies the wave manager's player
		// start parameters.
		Battle battle = Battle.Instance;
		//ガベージコレクションも同時に呼ぶ
		Game.gcCollect();

		WaveMan.setPlayerStartParam();
		// カメラリセット

		BattleCameraCtrl.Instance.resetCamera( BattleCameraCtrl.Instance.getOwnerTransform().position );

		// プレイヤーの位置取得
		UnitBase targetUnit = UnitManager.Instance.getCurrentPlayer();
		// The demo end position and facing come from the current player's slot in the wave
		// manager, so the cut-in and follow camera finish where that player starts.
		Vector3 basePsition = WaveMan.getPlayerPos( targetUnit.objId.PlayerSlot );
		Quaternion baseAngle = WaveMan.getPlayerRot( targetUnit.objId.PlayerSlot );

		// カットイン再生
		this.isRunning_  = true;
		// The cut-in and the follow camera run at the same time, each clearing its own flag; the
		// loop at the end waits for both.
		isRunningCam_ = true;

		battle.CutMan.setAreaStartDemoFinishPosition( basePsition, baseAngle.eulerAngles.y );
		battle.CutMan.play(CutDemoManager.CutType.AreaStart, areaInfo_.isFix, true,    () => { this.isRunning_ = false;    });

		// カメラ再生
		battle.FollowupCam.requestPlay("follow_0003", targetUnit.transform, basePsition, baseAngle.eulerAngles.y,
		                               ()=>{
		                               }, () => {
			isRunningCam_ = false;
		});

		// カメラ再生が開始されるのを待つ
		yield return new WaitForSeconds( 0.25f );

		// 操作説明表示
		if ( !battle.IsTutorial ) {
			// The rule text can be overridden through the RULE_MSG_ID register. The number of
			// returned lines selects the FX layout: three or more uses StartOperations3, two uses
			// StartOperations2, one or none uses StartOperations1.
			string[] descs = finishCondition_.makeClearConditionMessageText( getRegisterStrings("RULE_MSG_ID") );
			FxParam param = new FxParam( descs );
			Sound.Player.playSE("efx_logo_hop_up_002");
			if ( 2 < descs.Length ) {
				BattleFxCtrl.Instance.startFx( BattleFxCtrl.FxType.StartOperations3, param , null ,true ,true  );
			} else if( 1 < descs.Length ) {
				BattleFxCtrl.Instance.startFx( BattleFxCtrl.FxType.StartOperations2, param , null , true , true    );
			} else {
				BattleFxCtrl.Instance.startFx( BattleFxCtrl.FxType.StartOperations1, param , null ,true ,true  );
			}
		}

		//コンビネーションエフェクト再生
		if (battle.AreaMan.IsFirstArea && battle.isEnableCombiEffect) 
		{
			// 少し遅らせてから発動
			Observable.Timer( TimeSpan.FromSeconds( 0.25f ) ).Subscribe( ( _ )=>
				{
					UICombinationEffect.play( battle.PlayerCombinationEffect );
				});
		}

		//　ナビゲーターにエリア開始を通知
		BattleNavigator.NavigatorManager.Instance.startAreaTiming( areaInfo_.areaNum );

		// Only after the cut-in and the camera are both done does the player get control, while
		// input stays disabled for the script to enable later.
		while ( this.isRunning_ || this.isRunningCam_ ) {
			yield return null;
		}
		setPlayerEnableCtrl( true );
		setPlayerEnableInput( false );
	}

	//------------------------------------------------------------------------------
	/// <summary>
	/// エリア開始時の処理 (スクリプト連携)
	/// </summary>
	IEnumerator startBattleStartTutorial() {
		// Tutorial variant of the area start: there is no demo or camera, only a fade.
		WaveMan.setPlayerStartParam();
		// カメラリセット
		BattleCameraCtrl.Instance.resetCamera( BattleCameraCtrl.Instance.getOwnerTransform().position );

		this.isFading_ = true;
		// The first fader is set to 0 with zero duration and no callback. The universal fader's
		// 0.25 s fade drives isFading_.
		ServiceLocator<Fx.Fader>.Instance.play( 0.0f , 0.0f , false , null );
		Foreground.Instance.UniversalFader.play( 0.0f , 0.25f , () => { this.isFading_ = false; } , true , true );
		while ( this.isFading_ ) {
			yield return null;
		}
		setPlayerEnableCtrl( true );
		setPlayerEnableInput( false );
	}
	//------------------------------------------------------------------------------
	/// <summary>
	/// エリアクリア時の処理 (スクリプト連携)
	/// </summary>
	IEnumerator startBattleClearAreaDemo() {
		// スポーンポイントを破壊
		WaveMan.destroyAllSpPoints();

		// カットイン再生
		this.isRunning_ = true;
		// Completion needs both the demo callback and all battle FX, including the NextStage
		// effect started just below.
		cutDemoManager_.play(CutDemoManager.CutType.AreaEnd, areaInfo_.isFix, false, () => { this.isRunning_ = false; });

		Sound.Player.playSE("efx_logo_hop_up_003");
		BattleFxCtrl.Instance.startFx( BattleFxCtrl.FxType.NextStage , null , null , true, true    );

		//　ナビゲーターにエリアクリアを通知
		BattleNavigator.NavigatorManager.Instance.areaCrearTiming();

		while(this.isRunning_ || !BattleFxCtrl.Instance.isFinishFx() ) {
			yield return null;
		}
	}
	#endregion

	public bool WaitActionWave {
		get {
			return waveManager_.IsRunning;
		}
	}

	public bool WaitActionTalk {
		get {
			return Battle.Instance.CommTalk.IsExitQueue;
		}
	}

	public bool WaitActionSkill {
		get {
			return WaveMan.HasActiveSpSkill;
		}
	}

	public bool WaitChangePlayer {
		get {
			return UnitManager.Instance.isExecChangePlayer;
		}
	}

	/// <summary>
	/// Skips one frame before the first check. It then waits until no wave is running, the talk
	/// queue flag is false, all units report their action complete, and no player change is in
	/// progress.
	/// </summary>
	IEnumerator waitAction() {
		yield return null;
		WaitActionUnit =  !Battle.Instance.UnitMan.isCompleteAction();
		while ( WaitActionWave || WaitActionTalk || WaitActionUnit || WaitChangePlayer ) {
			yield return null;
			// WaitActionUnit is public, so other code can read the unit part of this wait while it
			// runs.
			WaitActionUnit = !Battle.Instance.UnitMan.isCompleteAction();
		}
	}

	/// <summary>
	/// 進行状態が一致するまで待機 (スクリプト連携)
	/// </summary>
	IEnumerator waitSameAllStatus( ScrArg mainStatus, ScrArg subStatus ) {
		// Only the main status is passed to the synchronizer. The callback clears a local flag, so
		// other coroutines waiting on the field isSyncing_ are not affected.
		int main = mainStatus.I32;
		int sub = subStatus.I32;
		bool isSyncing_ = true;
		Synchronizer2.Instance.waitSameAllProgress(
				main,
				() => {isSyncing_ = false;});
		while ( isSyncing_ ) {
			yield return null;
		}
	}

	/// <summary>
	/// 先頭のエリアか (スクリプト連携)
	/// </summary>
	public bool IsFirstArea {
		get {
			return areaInfo_.areaNum == 1;
		}
	}

	public ScrArg isFirstArea() {
		// Returned as a number (1 or 0) rather than a bool, for script comparisons.
		return ScrArg.ret( areaInfo_.areaNum == 1 ? 1L : 0 );
	}

	/// <summary>
	/// 最後か (スクリプト連携)
	/// </summary>
	public ScrArg isLastArea() {
		return ScrArg.ret(  areaInfo_.isLastArea ? 1L : 0 );
	}

	public void setBoundaryMarkerStatus(ScrArg status) {
		// Requested with STAGE priority through the map manager.
		MapMan.requestBoundaryActive(MapManager.RequestPriority.STAGE, status.Bool);
	}

	protected ScrArg getStageConditionArgNum1() {
		// The condition arguments are converted to double before they are returned to the script.
		return ScrArg.ret( (double)areaInfo_.conditionArgNum1 );
	}

	protected ScrArg getStageConditionArgNum2() {
		return ScrArg.ret( (double)areaInfo_.conditionArgNum2 );
	}

	protected ScrArg getStageConditionArgStr1() {
		return ScrArg.ret( areaInfo_.conditionArgStr1 );
	}

	protected void setEnemyAllDestroyCondition( ScrArg isValid ) {
		// Passes true for the first argument and the script's flag for the second.
		finishCondition_.setEnemyAllDestroy(true, isValid.Bool);
	}

	/// <summary>
	/// Sets the limit on the finish condition, the progress warning and both score systems, then
	/// restarts area timing so the limit counts from this call.
	/// </summary>
	protected void setAreaTimeLimit( ScrArg isAreaClear, ScrArg second ) {
		bool arg1 = isAreaClear.Bool;
		float arg2 = second.F;
		finishCondition_.setLimitTime( arg1, arg2 );
		Battle.Instance.ProgressMan.setupBattleWarning(arg2);
		BattleScore.Instance.setAreaMaxTime( arg2, arg1 );
		BattleScoreV2.Instance.setAreaMaxTime(arg2, arg1);
		// スクリプト上でエリアタイムリミットを有効にしてから経過時間を記録しはじめる。
		// ゲーム開始時から計算すると暗転時間が加算されてしまい誤差が発生してしまう。
		ServiceLocator<Common.AppTime>.Instance.resetDeltaRatio();
		// The remaining-time display is refreshed at once so it shows the new limit.
		ServiceLocator<Common.AppTime>.Instance.clearAreaTime();
		BattleUI.BattleUICtrl.Instance.setTime( finishCondition_.getAreaRemainingTime() );

		// クエストの残り時間を表すメッセージをすでに再生したかをフラグ管理しているが、
		// バトル開始前の時点で残り時間が閾値未満だったら スクリプト制御を待たない。
		if (  FinishCondition.LimitTimeInfo.IsValid &&   FinishCondition.LimitTimeInfo.Second  <= defineQuestRemainingTimeAlert_ ) {
			// Example: with a 45 s limit and a 60 s threshold the alert would play immediately, so
			// it is marked as already played and never shows.
			isActivatedRemainingTimeMessage_ = true;
		}
	}

	protected void setAreaDestroyTarget( ScrArg isAreaClear, ScrArg target, ScrArg num ) {
		bool arg1 = isAreaClear.Bool;
		string arg2 = target.Str;
		int arg3 = num.I32;
		// The script arguments are converted to bool, string and 32-bit integer in that order.
		finishCondition_.setDestroyTarget( arg1, arg2, arg3 );
	}

	protected void setAreaScrollGame( ScrArg target ) {
		// Disables the enemy-all-destroyed condition and enables area scroll instead.
		finishCondition_.setEnemyAllDestroy( false, false );
		finishCondition_.setAreaScroll( true, true );
	}

	/// <summary>
	/// スクリプト内で共用するためのレジスタを設定する.
	/// </summary>
	protected void setRegisterStrings( ScrArg key, ScrArg val ) {
		// Script wrapper for setRegisterStrings, using the arguments' string values.
		setRegisterStrings( key.Str, val.Str );
	}

	/// <summary>
	/// スクリプト内で共用するためのレジスタを設定する.<br>
	/// 会話用スクリプトで使用される予約語も指定できる.<br>
	/// ※ Peek演算子 と エスケープ および 変数は使用できない.
	/// </summary>
	public void setRegisterStrings( string key, string val ) {
		// A null or empty key or value is ignored, so a register cannot be cleared by setting it
		// to an empty string. An existing key is overwritten.
		if ( string.IsNullOrEmpty( key ) ) {
			return;
		}
		if ( string.IsNullOrEmpty( val ) ) {
			return;
		}
		registerStrings_[ key ] = val;
	}

	/// <summary>
	/// スクリプト内で設定したレジスタの値を取得する.<br>
	/// ※ Peek演算子 と エスケープ および 変数は使用できない.
	/// </summary>
	protected ScrArg getRegisterStrings( ScrArg key ) {
		// A missing or empty register comes back to the script as an empty string.
		string val = getRegisterStrings( key.Str );
		if ( string.IsNullOrEmpty( val ) ) {
			return ScrArg.ret( string.Empty );
		}
		return ScrArg.ret( val );
	}
	/// <summary>
	/// スクリプト内で設定したレジスタの値を取得する.<br>
	/// ※ Peek演算子 と エスケープ および 変数は使用できない.
	/// </summary>
	public string getRegisterStrings( string key ) {
		string val = null;
		// Returns string.Empty for an unknown key, so callers such as startBattleStartAreaDemo
		// never get null.
		if ( registerStrings_.TryGetValue( key, out val ) ) {
			return val;
		}
		return string.Empty;
	}

	/// <summary>
	/// スクリプト内でユニットボイスを制御
	/// </summary>
	public void setEnableUnitVoice( ScrArg isEnable ) {
		// Sets a flag on the global voice manager, so it stays in effect after this area until it
		// is set again.
		UnitVoiceManager.Instance.IsEnableVoice = isEnable.Bool;
	}

	public void setDisableSyncUnit( ScrArg status ) {
		Battle.Instance.ProgressMan.setDisableSyncUnit( status.Bool );
	}

	public void stopWave() {
		// Static flags on UnitManager, so they stay in effect across areas until changed.
		UnitManager.enemyPause_g = true;
	}
	public void continueWave() {
		UnitManager.enemyPause_g = false;
	}

	public int getClearScore( int index ) {
		// Always returns the score stored by setupAreaResultClaerData.
		return clearScore_;
	}

	#region プロパティ
	public WaveManager			WaveMan						{ get { return waveManager_;              } }
	public MapManager			MapMan						{ get { return mapManager_;               } }
	public CutDemoManager		CutMan						{ get { return cutDemoManager_;           } }
	public AreaFinishCondition  FinishCondition        		{ get { return finishCondition_; 	      } }
	public UnitCtrl.Skill.JustCounts ClearAreaNumChecker		{ get { return clearAreaNumChecker_;      } }
	public bool IsShootingArea { get { return (areaInfo_ != null) ? 1 == areaInfo_.areaMode : false; } }
	public bool					IsReady						{ get { return isReady_;        } }
	public bool                 IsStarted                   { get { return isStarted_;        }
		set {
			isStarted_ = value;
		}
	}
	public bool                 IsSetuped                   { get { return isSetup_;        } }
	public IObservable<Unit> OnSetupAsObservable() {
		// Creates the subject on first use and returns the same one afterwards.
		return onSetup_ ?? (onSetup_ = new Subject<Unit>());
	}

	public bool					IsEndArea					{ get { return isEndArea_ ;     } }
	
	//! クリアタイム取得
	public float ClearTime { get { return clearTime_; } }
	
	//! 行動中かどうかチェックし行動経過時間を連結処理
	public bool updateActionElapsedTime(float sendTime) {
		// The host's time is the reference, so the host never corrects itself and always returns
		// true.
		if (Synchronizer2.Instance.IsGameHost) {
			// ゲームホストは全員の時間のBase
			return true;
		}

		bool retFlag = false;
		//受信した時にクエストの経過時間をセット
		//送信元と時間の遅延を越える場合は設定する
		float subTime = Mathf.Abs(InActionElapsedTime - sendTime);
		// Example: local time 10.0 s and received 11.5 s differ by 1.5 s, which is kept and
		// returns false; received 12.5 s differs by 2.5 s and is adopted, returning true.
		if (subTime >= PERMIT_TIME_DEFERENCE) {
			InActionElapsedTime = sendTime;
			retFlag = true;
		}
		return retFlag;
	}

	#endregion

	#region 会話用

	/// <summary>
	/// 会話用リクエスト
	/// </summary>
	private void requestTalk( ScrArg script, ScrArg label ) {
		// isExecute_ is set before the request, and ScenarioBattle's completion callback clears
		// it.
		isExecute_ = true;
		string scriptName = script.Str;
		string labelName = label.Str;
		// Uses the battle's texture cluster, the label as entry point and constValue_ as the
		// talk's constant table.
		Battle.Instance.ScenarioBattle.request( scriptName, () => { isExecute_ = false; } , false , false , false , Battle.Instance.TexClusterManager , labelName , null , null , null , constValue_ , true );
	}
	private IEnumerator executeTalk( ScrArg script, ScrArg label ) {
		// When a talk is already running, this returns at once without starting another or waiting
		// for the current one.
		if ( isExecute_ ) {
			yield break;
		}
		requestTalk( script, label );
		while ( isExecute_ ) {
			yield return null;
		}
	}


	/// <summary>
	/// 会話用リクエスト(BG制御ちゃんと追加した方)
	/// </summary>
	private void requestTalkBattle( ScrArg script, ScrArg label ) {
		isExecute_ = true;
		string scriptName = script.Str;
		string labelName = label.Str;
		// Same as requestTalk except that the battle UI's bottom background object is passed to
		// the request.
		Battle.Instance.ScenarioBattle.request( scriptName, () => { isExecute_ = false; } , false , false , false , Battle.Instance.TexClusterManager , labelName , null , BattleUI.BattleUICtrl.Instance.getBgBottomRoot().gameObject , null , constValue_ , true );
	}
	private IEnumerator executeTalkBattle( ScrArg script, ScrArg label ) {
		// Same rule as executeTalk: a running talk makes this return at once.
		if ( isExecute_ ) {
			yield break;
		}
		requestTalkBattle( script, label );
		while ( isExecute_ ) {
			yield return null;
		}
	}

	
	/// <summary>
	/// 会話待ち処理
	/// </summary>
	private IEnumerator waitTalk() {
		// Waits for whichever talk last set isExecute_, whether it was started by requestTalk or
		// requestTalkBattle.
		while ( isExecute_ ) {
			yield return null;
		}
	}

    #endregion

	/// <summary>
	/// Does nothing without a current player or a tutorial control.
	/// </summary>
	private void resetActionCount() {
		UnitBase baseUnit = UnitManager.Instance.getCurrentPlayer();
		if ( null == baseUnit ) {
			return;
		}
		UnitTutorialCtrl tutoCtrl = baseUnit.TutorialCtrl;
		if ( null == tutoCtrl ) {
			return;
		}

		tutoCtrl.resetFlag();
	}

	/// <summary>
	/// Returns at once when the current player or its tutorial control is missing. Otherwise the
	/// integer argument is cast to a mission type and polled every frame.
	/// </summary>
	private IEnumerator waitPlayerAction( ScrArg mission ) {
		UnitBase unitPlayer = UnitManager.Instance.getCurrentPlayer();
		if ( null == unitPlayer ) {
			yield break;
		}
		UnitTutorialCtrl tutoCtrl = unitPlayer.TutorialCtrl;
		if ( null == tutoCtrl ) {
			yield break;
		}
		UnitTutorialCtrl.MissionType missionType = (UnitTutorialCtrl.MissionType)mission.I32;
		while ( !tutoCtrl.isComplete( missionType ) ) {
			yield return null;
		}
	}

	private IEnumerator waitPlayerActionTime( ScrArg mission, ScrArg missionTime ) {
		UnitBase unitPlayer = UnitManager.Instance.getCurrentPlayer();
		if ( null == unitPlayer ) {
			yield break;
		}
		UnitTutorialCtrl tutoCtrl = unitPlayer.TutorialCtrl;
		if ( null == tutoCtrl ) {
			yield break;
		}
		// The completion time for this mission is set before polling starts.
		float time = missionTime.F;
		UnitTutorialCtrl.MissionType missionType = (UnitTutorialCtrl.MissionType)mission.I32;
		// ミッションに合わせた時間に変更
		tutoCtrl.setCompleteTime( missionType, time );
		while ( !tutoCtrl.isComplete( missionType ) ) {
			yield return null;
		}
	}

	#region 注意表示関連
	/// <summary>
	/// Creates the attention UI with no parent node.
	/// </summary>
	IEnumerator loadUIAttention() {
		yield return StartCoroutine(loadUIAttention((RectTransform)null));
	}

	IEnumerator loadUIAttentionInBattleNode() {
		yield return StartCoroutine(loadUIAttention(BattleUI.BattleUICtrl.Instance.getBgBottomRoot()));
	}

	IEnumerator loadUIAttention(RectTransform rootNode) {
		// Created once per manager; later calls return at once while the existing instance is
		// kept.
		if ( null != attention_ ) {
			yield break;
		}
		attention_ = null;
		UIAttention.create( ( BattleUI.UIAttention attention ) => {
			attention_ = attention;
		}, rootNode);
		// Waits until the create callback stores the instance.
		while(null == attention_) {yield return null;}
	}

	void setEnemyDisableAttack(ScrArg status) {
		// Static flag on UnitManager, so it is shared by all enemies and lasts until it is changed
		// again.
		UnitManager.enemyAttackDisable_g = status.Bool;
	}

	void dispUIAttention(ScrArg attType) {
		if ( null == attention_ ) {
			return;
		}
		UIAttention.Type type = (UIAttention.Type)attType.I32;
		// The previous attention is cleared before the new type is shown. With no attention UI
		// loaded, the call is ignored.
		attention_.inattention();
		attention_.attention( type );
	}
	void eraseUIAttention() {
		if ( null == attention_ ) {
			return;
		}
		attention_.inattention();
	}
	void showTutorialText( ScrArg message ) {
		if ( null == attention_ ) {
			return;
		}
		string arg = message.Str;
		attention_.showText( arg );
	}

	void showTutorialSheetText( ScrArg msgId ) {
		if ( null == attention_ ) {
			return;
		}
		// The argument is a message id looked up through Configs, unlike showTutorialText, which
		// shows the string itself.
		attention_.showText( Configs.getMessageStr( msgId.Str ) );
	}
	[Conditional("UNITY_EDITOR")]
	public void editorShowTutorialText(string text) {
	}
	void stopTutorialText() {
		if ( null == attention_ ) {
			return;
		}
		attention_.stopText();
	}

	void setDisableTutorialText() {
		if ( null == attention_ ) {
			return;
		}
		attention_.setActiveText( false );
	}

	void setTapToSearchDispStatus( ScrArg status ) {
		BattleUI.BattleUICtrl uiCtrl = BattleUI.BattleUICtrl.Instance;
		if ( null == uiCtrl ) {
			return;
		}
		// Ignored when the battle UI control does not exist.
		uiCtrl.enableTapToSearch = status.Bool;
	}

	#endregion

	public bool IsDemoBossWarning {
		get {
			return cutDemoManager_.IsRunningBossWarning;
		}
	}

	void setEnablePauseButton( ScrArg status, ScrArg isVisibleOnDisable ) {
		BattleUI.BattleUICtrl.Instance.setEnablePauseButton( status.Bool, isVisibleOnDisable.Bool );
	}

	/// <summary>
	/// Same structure as setPlayerEnableInput, but it uses setInput and leaves IsEnablePlayerInput
	/// unchanged.
	/// </summary>
	public void setPlayerEnableInputTutorial( bool status ) {
		List <UnitBase> playerList = Battle.Instance.UnitMan.getList(UnitManager.Type.Player);
		for ( int i=0; i<playerList.Count; i++ ) {
			UnitBase unitBase = playerList[i];
			UnitMainCtrl unitMainCtrl = unitBase.MainCtrl;
			UnitMoveCtrl unitMoveCtrl = unitBase.MoveCtrl;
			if ( null != unitMainCtrl ) {
				if ( status ) {
					if ( unitMainCtrl.Supporter ) {
						// 操作させない
						continue;
					}
					// プレイヤーで UI操作を入力可能にする
					unitMainCtrl.setInput( status );
				} else {
					// プレイヤーで UI操作を入力不可にする
					unitMainCtrl.setInput( status );
					unitMoveCtrl.finishMove();
				}
			}
		}
	}

	public void setScriptEnemyGroup(ScrArg arg) {
		// Stores the script's group name on the wave manager.
		waveManager_.ScriptEnemyGroup = arg.Str;
	}

	/// <summary>
	/// Slows time to LastWaveSlowScale and marks both the slow effect and the last-wave fade as
	/// running; EndSlowMotion reverses all three.
	/// </summary>
	public void StartSlowMotion( bool uiHide = false) {
		IsExecSlowEffect = true;
		IsExecFinishLastWaveFade = true;
		float timeScale				= LastWaveSlowScale;
		Common.AppTime.timeScale_g	= timeScale;
	}

	/// <summary>
	/// Marking the fade complete releases waitSlowMotionEffect and the wait loop in
	/// onFinishAreaEnd. The time scale is left unchanged.
	/// </summary>
	public void skipFinishLastWave( ) {
		CompleteFinishLastWaveFade = true;
		IsExecSlowEffect = false;
	}

	public void EndSlowMotion() {
		IsExecFinishLastWaveFade = false;
		IsExecSlowEffect = false;
		// Restores normal speed.
		float timeScale = 1;
		Common.AppTime.timeScale_g = timeScale;
	}

	/// <summary>
	/// Waits for the last-wave sequence to complete, then clears the skip request so it affects
	/// only one sequence.
	/// </summary>
	public IEnumerator waitSlowMotionEffect() {
		while (!CompleteFinishLastWaveFade) {
			yield return null;
		}
		IsSkipLastWaveSlowEffect = false;
	}

	public IEnumerator onFinishAreaEnd( ) {
		// A pending skip request is consumed here and nothing is shown.
		if (IsSkipLastWaveSlowEffect) {
			IsSkipLastWaveSlowEffect = false;
			yield break;
		}
		IsExecFinishLastWaveFade = true;
		CompleteFinishLastWaveFade = false;
		// Shows the area clear message as a one-line StartOperations1 FX; the FX completion
		// callback marks the sequence complete.
		var param = new FxParam( new string[]{ areaClearMessage_ } );
		BattleUI.Fx.BattleFxCtrl.Instance.startFx( BattleUI.Fx.BattleFxCtrl.FxType.StartOperations1, param, () => {
			CompleteFinishLastWaveFade = true;
		}, true ,true );
		while (!CompleteFinishLastWaveFade) {
			yield return null;
		}
		// Player unit actions are aborted only after the message has finished.
		UnitManager.Instance.abortPlayerUnitAction();
		IsExecFinishLastWaveFade = false;
	}

	public IEnumerator onFinishLastWave( ) {
		if (IsSkipLastWaveSlowEffect) {
			IsSkipLastWaveSlowEffect = false;
			yield break;
		}
		// Slows time to one eighth, waits LastWaveFadeStart seconds, then starts a white fade. The
		// coroutine ends as soon as the fade starts, so waitEndWaveBattle does not wait for it;
		// waitSlowMotionEffect does.
		IsExecSlowEffect = true;
		IsExecFinishLastWaveFade = true;
		CompleteFinishLastWaveFade = false;
		float timeScale		= LastWaveSlowScale;
		Common.AppTime.timeScale_g	= timeScale;
		yield return new WaitForSeconds(LastWaveFadeStart);
		// The fader colour is set to white before fading in. finishLastWaveFadeOut sets it back to
		// black afterwards.
		Foreground.Instance.UniversalFader.UniversalFadeCtrl.setColor( Color.white );
		Foreground.Instance.UniversalFader.play( 1.0f
				, LastWaveFadeInTime
				, finishLastWaveFadeInCompleted
				, true, true );
	}

	/// <summary>
	/// Runs when the white fade-in completes. It marks the sequence complete, notifies units that
	/// the area ended, aborts player actions and restores normal time.
	/// </summary>
	void finishLastWaveFadeInCompleted() {
		CompleteFinishLastWaveFade = true;
		UnitManager.Instance.onFinishAreaEnd();
		UnitManager.Instance.abortPlayerUnitAction();
		IsExecFinishLastWaveFade = false;
		IsExecSlowEffect = false;
		Common.AppTime.timeScale_g = 1;
	}

	void finishLastWaveFadeOut() {
		// Does nothing unless the universal fader has a current target.
		if ( ! Foreground.Instance.UniversalFader.CurrentTarget ) {
			return;
		}
		// Fades back to 0 over LastWaveFadeOutTime, then resets the fader colour to black.
		Foreground.Instance.UniversalFader.play( 0.0f
				, LastWaveFadeOutTime
				, () => {
					Foreground.Instance.UniversalFader.UniversalFadeCtrl.setColor( Color.black );
				}, true, true );
	}

	/// <summary>
	/// Waits until the tutorial UI creation callback stores the control.
	/// </summary>
	private IEnumerator prepareUITutorial() {
		bool isLoading = true;
		UITutorialCtrl.create( ( UITutorialCtrl ctrl ) => {
			tutorialCtrl_ = ctrl;
			isLoading = false;
		});
		while ( isLoading ) {
			yield return null;
		}
	}

	private void callbackLoadTutorial() {
		loadTutorial_ = false;
	}

	/// <summary>
	/// Does nothing until prepareUITutorial has produced a control.
	/// </summary>
	IEnumerator addUITutorialWindow( ScrArg type ) {
		if ( null == tutorialCtrl_ ) {
			yield break;
		}
		int stage = type.I32;
		loadTutorial_ = true;
		// Argument 0 adds ChangeTarget only. Argument 1 adds ChangeTarget, SPSkill and Skill.
		// Argument 2 adds ChangeTarget, ChangeUnit and Supporter.
		if ( stage == 0 ) {
			tutorialCtrl_.addWindow( callbackLoadTutorial, UITutorialCtrl.Type.ChangeTarget );
		} else if ( stage == 1 ) {
			tutorialCtrl_.addWindow( callbackLoadTutorial, UITutorialCtrl.Type.ChangeTarget, UITutorialCtrl.Type.SPSkill, UITutorialCtrl.Type.Skill );
		} else if ( stage == 2 ) {
			tutorialCtrl_.addWindow( callbackLoadTutorial, UITutorialCtrl.Type.ChangeTarget, UITutorialCtrl.Type.ChangeUnit, UITutorialCtrl.Type.Supporter );
		}
		// Released by callbackLoadTutorial, which is passed to addWindow as the completion
		// callback.
		while ( loadTutorial_ ) {
			yield return null;
		}
	}

	/// <summary>
	/// Pausing hides the whole map object as well as pausing weather; releasePauseWeather reverses
	/// both.
	/// </summary>
	public void pauseWeather() {
		this.mapManager_.gameObject.SetActive( false );
		this.weatherManager_.startPause();
	}

	public void releasePauseWeather() {
		this.mapManager_.gameObject.SetActive( true );
		this.weatherManager_.releasePause();
	}

	public ScrArg isOnlineMode() {
		return ScrArg.ret(Battle.Instance.IsOnlineMode);
	}

	public void setDisableAutoPilot(ScrArg status) {
		Battle.Instance.setDisableAutoPilot(status.Bool);
	}

	public ScrArg isFinishedTutorial() {
		bool isFinish = false;
		// If user status, tutorial data or the current main progress is missing, the result is
		// false; otherwise it is true when there is no next progress step.
		UserData.TutorialData.IProgInfo lastProgInfo = UserStatus.Instance?.tutorialData?.CurMainProg;
		if(lastProgInfo != null) {
			isFinish = lastProgInfo.Next == null;
		}
		return ScrArg.ret(isFinish);
	}

	public ScrArg getExecuteMode() {
		// The execute mode is returned to the script as a long.
		return ScrArg.ret((long)Game.executeMode_g);
	}
	public ScrArg isModeTORVATRAExe() {
		return ScrArg.ret(Game.IsModeTORVATRAExe);
	}
}
