/*
 * Runs the app lifecycle from one MonoBehaviour that is registered in ServiceLocator. Awake
 * registers it, and Start launches setup, which waits for the user-property API, the game tables
 * and sound, then hands control to the home-page phase. Update steps the current phase IEnumerator
 * (pages, battle or minigame) once per frame. The create methods pick BootupPage.startPage_g and
 * queue the next phase through requestFunction, which clears isExecute_ so the running phase
 * leaves its wait loop and cleans up. Update then swaps in the queued phase behind a
 * memory-refresh coroutine. Memory-class checks size the texture manager and decide how much cache
 * and garbage is released.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UniRx;

using Common;
using Core;
using Scenario.Home;
using WebApi;
using WebApi.Decoder;
using WebApi.Decoder.Api.User;
using BattleUI.KeyBind.Edit;


// 駆動管理
public sealed partial class Game : MonoBehaviourEx {
	// DebugStartData
	[SerializeField] private DebugStartData debugStartData_ = new DebugStartData();

	// 静的インスタンス
	public static Game Instance {
		// Yields null rather than throwing when no Game is registered, which TexManager relies on
		// for its early return.
		get { return ServiceLocator<Game>.InstanceOrNull; }
	}

	// TORVATRA EXE モードか？
	public static bool IsModeTORVATRAExe {
		// True only when executeMode_g is 2; with that field's initializer of 0 this returns
		// false.
		get { return Game.executeMode_g == 2; }
	}

	// Getter
	public DebugStartData DStartData {
		get { return debugStartData_; }
	}

	/// <summary>
	/// Startup camera destroyed by setup once user data has loaded; if left unassigned, setup looks
	/// it up by the name "Main Camera".
	/// </summary>
	[SerializeField] private GameObject mainCamera_;
	[SerializeField] private GameObject aegisHeader_;

	/// <summary>
	/// Its near clip plane is raised to 3 while a battle runs and restored afterwards; with no
	/// camera assigned, both steps are skipped.
	/// </summary>
	[SerializeField] private Camera uiCamera_;

	// SafeAreaRectTransform
	[SerializeField] private RectTransform safeAreaRect_;
	public Camera UICamera {
		get { return uiCamera_; }
	}
	public RectTransform SafeAreaRect {
		get {
			return safeAreaRect_;
		}
	}

	/// <summary>
	/// Built on first TexManager access, updated every frame in Update, and disposed in OnDestroy.
	/// </summary>
	private TexClusterForImage.ManagerRoot texManager_;

	private Sub.Fx.InputEffect inputEffect_;
	/// <summary>
	/// Memory-refresh coroutine set after each phase switch; while it still has steps, Update
	/// returns early, so textures, paint set, event windows and the phase all wait.
	/// </summary>
	private IEnumerator memoryFunction_;
	/// <summary>
	/// Current phase, stepped once per Update; setup assigns it first, and afterwards it only
	/// changes by taking requestFunction_ when it finishes.
	/// </summary>
	private IEnumerator mainFunction_;
	/// <summary>
	/// Next phase waiting for the current one to end; a second request before the swap replaces the
	/// first.
	/// </summary>
	private IEnumerator requestFunction_;
	private Common.ArrayHash.Root paintSet_;
	private Common.EventWin.Root rootEW_;
	private bool isPeriodicGCCollect_;
	/// <summary>
	/// A phase sets this true once it is running and spins while it stays true; requestFunction
	/// clears it so the phase can finish.
	/// </summary>
	private bool isExecute_;
	/// <summary>
	/// Last value from OnApplicationPause, read by OnApplicationQuit.
	/// </summary>
	private bool isPause_;
	/// <summary>
	/// Shared by the three end-of-stage coroutines: raised before the request and lowered in its
	/// response callback.
	/// </summary>
	private bool isSending_;

	/// <summary>
	/// Returns null while no Game is registered; otherwise it builds the manager once and reuses it
	/// afterwards.
	/// </summary>
	public static TexClusterForImage.ManagerRoot TexManager {
		get {
			if( Instance == null )
			{
				return null;
			}
			if( Instance.texManager_ == null ) {
				// The start value 8 is replaced on every path below: 2 in the editor, otherwise by
				// memory class. For example, Middle gives 4, so the direct manager receives
				// 1024*1024*4 = 4,194,304.
				var textureHeap = 8;
				if(Application.isEditor) {
					textureHeap = 2;
				} else {
					switch( AppInfo.SystemMemorySizeType ) {
						case AppInfo.MemorySizeType.VeryLow:
						case AppInfo.MemorySizeType.Low:
							textureHeap = 2;
							// asyncUploadBufferSize is in megabytes; the editor path and the
							// default case leave Unity's current value unchanged.
							QualitySettings.asyncUploadBufferSize = 4;
							break;
						case AppInfo.MemorySizeType.Middle:
							textureHeap = 4;
							QualitySettings.asyncUploadBufferSize = 4;
							break;
						case AppInfo.MemorySizeType.Hi:
							textureHeap = 8;
							QualitySettings.asyncUploadBufferSize = 16;
							break;
						case AppInfo.MemorySizeType.Amazing:
							textureHeap = 10;
							QualitySettings.asyncUploadBufferSize = 24;
							break;
						default:
							textureHeap = 4;
							break;
					}
				}
				
				// The direct manager's budget is textureHeap × 1,048,576, e.g. 10,485,760 for
				// Amazing.
				Instance.texManager_ = new TexClusterForImage.ManagerRoot(
					new TexClusterForImage.ManagerOfMergedTex(
						256,
						1,
						2,
						1),
					new TexClusterForImage.ManagerOfDirect( 1024*1024*textureHeap )
				);
			}
			return Instance.texManager_;
		}
	}


	// 運営メッセージ
	public string OperationalMessage { get; private set; }

	// 初回起動時のTips
	public uint FirstTipsId {
		get {
			// 0 marks "not yet computed", so the CRC32 of the fixed key is computed once and then
			// served from the static field.
			if( firstTipsId_ == 0u ) {
				firstTipsId_ = PMath.CRC32.compute( "tut0", uint.MaxValue );
			}
			return firstTipsId_;
		}
	}


	///////////////////// Enterの起点
	// ホーム画面
	public void createHomeTopPage() {
		Pages.Frame.BootupPage.startPage_g = Pages.Frame.BootupPage.Page.Home;
		this.requestFunction( this.phaseHomePage() );
	}

	// クエストTOP画面
	public void createForceTopQuestTopPage() {
		Pages.Frame.BootupPage.startPage_g = Pages.Frame.BootupPage.Page.Quest;
		this.requestFunction( this.phaseHomePage() );
	}

	// バトル開始画面
	public void createForceTopBattleStartingPage() {
		Pages.Frame.BootupPage.startPage_g = Pages.Frame.BootupPage.Page.BattleStarting;
		this.requestFunction( this.phaseHomePage() );
	}

	// マルチTOP画面
	public void createForceTopMultiTopPage() {
		Pages.Frame.BootupPage.startPage_g = Pages.Frame.BootupPage.Page.Multi;
		this.requestFunction( this.phaseHomePage() );
	}

	// 強制的にチュートリアルステージ結果画面を表示
	public void createForceTutorialStageResultPage() {
		Pages.Frame.BootupPage.startPage_g = Pages.Frame.BootupPage.Page.Result;
		this.requestFunction( this.phaseHomePage() );
	}

	// 強制的にシングルステージ結果画面を表示
	public void createForceTopSingleStageResultPage() {
		// Opens the same Result page as the tutorial variant; phaseMiniGame ends by calling this.
		Pages.Frame.BootupPage.startPage_g = Pages.Frame.BootupPage.Page.Result;
		this.requestFunction( this.phaseHomePage() );
	}

	// 強制的にマルチステージ結果画面を表示
	public void createForceTopMultiStageResultPage() {
		Pages.Frame.BootupPage.startPage_g = Pages.Frame.BootupPage.Page.ResultMulti;
		this.requestFunction( this.phaseHomePage() );
	}

	// クエストTOP画面表示
	public void createForceTopUpdatePage() {
		Pages.Frame.BootupPage.startPage_g = Pages.Frame.BootupPage.Page.Quest;
		this.requestFunction( this.phaseHomePage() );
	}

	// 強制的にチュートリアル進行
	public void createForceTutorial() {
		Pages.Frame.BootupPage.startPage_g = Pages.Frame.BootupPage.Page.Tutorial;
		this.requestFunction( this.phaseHomePage() );
	}

	public void destroyPages() {
	}

	// クエストを開始する
	public void createBattle() {
		// Does nothing when there is no battle setting or stage table. Stage types of 100 or more
		// run a minigame: for example, 200 starts Defense and 150 starts Shooting in
		// phaseMiniGame. Lower types run a normal battle.
		BattleStartSetting	setting = UserStatus.Instance.battleSetting;
		if( setting != null && setting.stageTable != null )
		{
			// ステージ種別を取得
			int	stageType = setting.stageTable.getStageType( setting.stageCode );
			if( 100 <= stageType )
			{
				// ミニゲーム
				this.requestFunction( this.phaseMiniGame(stageType) );
			}
			else
			{
				// バトル
				this.requestFunction( this.phaseBattle() );
			}
		}
	}

	// GCを複数回実行
	public static void magicGC() {
		// Forces eight full collections in a row, blocking the caller until all of them are done.
		for( int i = 0; i < 8; ++i ) {
			System.GC.Collect();
		}
	}

	// 次フレームでGCを実行
	public static void gcCollect() {
		// The collection runs on the next frame rather than in the caller's frame; subscribing
		// here is what triggers it, because the stream from gcCollectAsObservable does nothing
		// until subscribed.
		Observable.NextFrame()
		.SelectMany( _ => {
			return gcCollectAsObservable();
		} ).Subscribe();
	}

	// GCの完了を通知するストリームを取得
	public static IObservable<Unit> gcCollectAsObservable() {
		// The work runs synchronously on each subscription, then emits one Unit and completes.
		// UnloadUnusedAssets returns an AsyncOperation that is not awaited, so the notification
		// can arrive before assets are unloaded.
		return Observable.Create<Unit>( obs => {
			// Only the VeryLow class also drops the avatar second-level cache and the texture
			// manager's unused textures.
			if( AppInfo.SystemMemorySizeType == AppInfo.MemorySizeType.VeryLow ) {
				Singleton<Common.Avatar.AvatarAssetsCache>.InstanceOrNull?.release2ndCache();
				TexManager?.unloadUnused();
			}
			AppInfo.releseURLCache();
			System.GC.Collect();
			Resources.UnloadUnusedAssets();
			obs.OnNext( Unit.Default );
			obs.OnCompleted();
			return UniRx.Disposable.Empty;
		} );
	}

	// 実行モードに伴い、バトル動作を切り替える
	public static void syncExeMode() {
		// Values other than 0, 1 or 2, such as ExecuteMode.Scenario and ExecuteMode.Network, match
		// no case and leave both flags as they were.
		switch( Game.executeMode_g ) {
			case 0:	BattleUI.InputParam.isTORVATRATest_g = true;		BattleUI.KeyBind.Edit.ScrollHolder.PadAndKeySetting.isEnablePadAssign_g = false;	break;	// デバック版
			case 1:	BattleUI.InputParam.isTORVATRATest_g = true;		BattleUI.KeyBind.Edit.ScrollHolder.PadAndKeySetting.isEnablePadAssign_g = false;	break;	// BlueStack版
			case 2:	BattleUI.InputParam.isTORVATRATest_g = false;	BattleUI.KeyBind.Edit.ScrollHolder.PadAndKeySetting.isEnablePadAssign_g = true;	break;	// TORVATRA EXE版
		}
	}

	/// <summary>
	/// Registering in ServiceLocator here makes Game.Instance available before other components run
	/// Start, which happens after every Awake in the loaded scene.
	/// </summary>
	private void Awake() {
		AnalyzeLocalNotification.clearAll();	// ローカル通知のリセット
		Common.GemShopWin.Body.setReprocceingPurchasing( false );

		ServiceLocator<Game>.set( this );
		ServiceLocator<Fx.Fader>.Instance.play( 1f, 0f, false, null );

		this.aegisHeader_.SetActive( true );

		// 例外監視
		if( AppInfo.DevType == AppInfo.DevelopmentType.Dev ) {
			this.gameObject.AddComponent<Sub.ExceptionWindow>();
		}
		ServiceLocator<GameRestarter>.create();

		// Created here because Update calls update on both of them without a null check.
		this.paintSet_		= new Common.ArrayHash.Root( 255 );
		this.rootEW_		= new Common.EventWin.Root();

		// 実行モードを反映
		Game.syncExeMode();
	}

	private void OnDestroy() {
		Common.GemShopWin.Body.setReprocceingPurchasing( false );
		// Clears the locator only while it still points at this object, so destroying a second
		// Game does not unregister the active one.
		if( object.ReferenceEquals( Game.Instance, this ) )
		{
			ServiceLocator<Game>.clear();
		}
		Common.Avatar.AvatarInstanceCache.clear();
		if( Singleton<Common.Avatar.AvatarAssetsCache>.Valid ) {
			Singleton<Common.Avatar.AvatarAssetsCache>.InstanceOrNull.Dispose();
			Singleton<Common.Avatar.AvatarAssetsCache>.clear();
		}
		if( Singleton<Config.GraphicsSettingRegister>.Valid ) {
			Singleton<Config.GraphicsSettingRegister>.Instance.clear();
			Singleton<Config.GraphicsSettingRegister>.clear();
		}
		// Nothing else in Game releases the texture manager, so it is disposed here.
		if( this.texManager_ != null ) {
			this.texManager_.Dispose();
			this.texManager_ = null;
		}
		Sound.Player.clear();
	}

	private void Start() {
		
		Screen.sleepTimeout				= Configs.SleepTimeOut;

		// 低メモリ端末では定期的にGCを行う
		if( AppInfo.SystemMemorySizeType == AppInfo.MemorySizeType.VeryLow ) {
			// Update then collects on every frame number divisible by 30, e.g. frames 30, 60 and
			// 90, which is twice a second at 60 fps.
			this.isPeriodicGCCollect_ = true;
		}

		var t = ServiceLocator<AppTime>.Instance;
		var input = ServiceLocator<InputSystem.GameInput>.Instance;
		Common.Avatar.AliceAvatar.IsUnloadBattleModeDisableObjectMeshData = Game.IsLowMemory;
		// The phase machine in Update stays idle until this coroutine assigns mainFunction_.
		this.StartCoroutine( this.setup() );
	}

	// セットアップ
	private IEnumerator setup() {
		// Each yield return null puts a setup step on its own frame.
		Foreground.Instance.setConcealActive( true );	yield return null;

		//開始FadeOut
		ServiceLocator<Fx.Fader>.InstanceOrNull.play( 0f, 0f, false, null );	yield return null;

		IO.Loader.LoadingPriority = IO.Loader.LoadingPriorityType.High;

		// 最初の開始の場合はローディング演出
		var IsFirstEvent = ServiceLocator<Config.SessionKeeper>.Instance.IsFirstEvent;
		if( IsFirstEvent )
		{
			Common.UniversalFader.Tips.Instance.open( this.FirstTipsId, null );
		}

		// Set by the sound setup stream. It is only waited on after the API and table loads, so
		// all three proceed together.
		var isSoundSetup = false;
		Sound.Player
			.setupAsObservable()
			.Subscribe(_ => isSoundSetup = true);

		// Holds either the connecting effect or an empty disposable, so the restart subscription
		// and the later Dispose call treat both cases alike; a SingleAssignmentDisposable ignores
		// repeated Dispose calls.
		UniRx.SingleAssignmentDisposable	iconDispose = new UniRx.SingleAssignmentDisposable();
		if( !IsFirstEvent )
		{
			iconDispose.Disposable = new UniRx.CompositeDisposable(
				LoadingEffect.play(LoadingEffect.Type.Connecting)
			);
		}
		else
		{
			iconDispose.Disposable = Disposable.Empty;
		}

		// A restart also stops the loading effect.
		ServiceLocator<GameRestarter>
		.Instance
		.OnRestartAsObservable()
		.Subscribe(_ => iconDispose.Dispose());

		Common.FullscreenWindow.RootFrame.staticSetup( this.rectTransform, null );

		var	ustate = UserStatus.Instance;	// ここはちゃんと確保する！
		var pool = ServiceLocator<Common.PrefabPoolManager>.Instance;
		Common.Suppression suppression = ServiceLocator<Common.Suppression>.Instance;

		// テーブル情報確保までは待ち合わせる
		var tableSetupStrm = Singleton<GameTableStartup>.Instance
			.setupAsync()	// テーブルの取得を開始している
			.Select(_ => (GetProperty)null);	// 待ち合わせのために出力型を揃えておく

		// ユーザー情報取得
		WebApi.Decoder.CommonSettingType optionSettings = null;
		// Requests every user data category in one call; the response feeds both the option
		// settings and UserStatus below.
		IObservable<GetProperty> apiStrm = WebApi.Caller.api_user_get_property(new Dictionary<string, object>(){
			{ "need_profile", true },					// プロフィール情報
			{ "need_resource", true },					// 保持リソース一覧
			{ "need_max_resource", true },				// ユーザーリソース上限情報
			{ "need_actresses", true },					// 持ちアクトレス一覧
			{ "need_units", true},						// 所持ユニット一覧
			{ "need_weapons", true},					// 所持武器一覧
			{ "need_equipments", true},					// 所持防具一覧
			{ "need_accessories", true},				// 所持アクセサリー一覧
			{ "need_costumes", true},					// 持ち服一覧
			{ "need_parties", true},					// パーティ設定一覧
			{ "need_items", true},						// 所持アイテム一覧
			{ "need_memocas", true},					// 持ちメモカ一覧
			{ "need_titles", true},						// 取得済み二つ名一覧
			{ "need_capacities", true},					// 取得済み肩書き一覧
			{ "need_item_effects", true},				// アイテム効果一覧
			{ "need_olders", true},						// オルグ一覧
			{ "need_tutorial_progress", true},			// チュートリアル進行状況を取得
			{ "need_expiration_items", true},			// 期間限定効果中のアイテム一覧
			{ "need_setting", true },					// ユーザー設定情報取得
			{ "need_analyze_orders", true },			// 思い出解析待ちリスト情報を取得
			{ "need_exchange_resources", true },		// 交換所情報一覧
			{ "need_festa_resources", true },			// お祭りポイント情報取得
			{ "need_arbeit_projects", true },			// アルバイト情報取得
		});

		// API とテーブル取得の完了を待つ
		var waitSetup = Observable.WhenAll( apiStrm, tableSetupStrm ).ToYieldInstruction().AddTo( this.gameObject );
		// Polls the yield instruction each frame; AddTo ties its subscription to this GameObject's
		// lifetime.
		while( false == waitSetup.IsDone ) {
			yield return null;
		}
		// WhenAll emits its results in argument order, so index 0 is the API response; the table
		// stream only supplies a null placeholder.
		var apiResult = waitSetup.Result[0];
		optionSettings = apiResult.Result.Setting;
		Config.OptionParameters optionParam = Singleton<Config.OptionParameters>.Instance;

		// サウンドのセットアップ完了を待つ
		while( !isSoundSetup ) {
			yield return null;
		}
		// Voice player setup runs only after sound setup has reported completion.
		Configs.SoundCorePlayer.gameObject.AddComponent<Sound.AliceVoicePlayer>().setup();

		// オプション設定の反映
		optionParam.setup( optionSettings );
		// Option settings are applied before user parameters, and both come from the same API
		// result.
		ustate.updateUserParams( apiResult.Result );
		CutDemoManager.isEnableNewDemo_s = Singleton<DefinesTableAccessor>.Instance.isNewStageClearDemo;

		Common.GachaPtWin.Manager.Instance.init();
		 
		// 開始時だけのローディング演出を停止
		iconDispose.Dispose();
		yield return null;	// 停止させてから実行

		// 起動用のメインカメラを破棄
		{
			// Falls back to a scene search by name when the serialized reference is empty; if
			// neither source finds a camera, nothing is destroyed.
			if( null == this.mainCamera_ ) {
				this.mainCamera_ = GameObject.Find( "Main Camera" );
			}
			if( null != this.mainCamera_ ) {
				Object.Destroy( this.mainCamera_ );
				this.mainCamera_ = null;
			}
		}

		// Quality is chosen from the option parameters set up above, so this has to follow
		// optionParam.setup.
		Singleton<Config.GraphicsSettingRegister>.Instance.setQuality(optionParam);

		// メンテナンス状態の監視
		ServiceLocator<Common.Suppression>.create();
		// Each non-null keep-alive maintenance status updates Suppression, when one exists, and
		// replaces OperationalMessage; the subscription ends with this GameObject.
		ServiceLocator<Config.SessionKeeper>.Instance
		.OnRefreshKeepAliveContainer()
		.Where(i => i != null)
		.Subscribe((WebApi.Decoder.Api.Server.MaintenanceStatus i) =>
		{
			Common.Suppression suppress = ServiceLocator<Common.Suppression>.InstanceOrNull;
			suppress?.update(i.Result);
			this.OperationalMessage = i.Result.OperationalMessage;
		})
		.AddTo( this.gameObject );

		// レビュー表示の条件
		AppCoreInfoAppReview.initialize();

		// 画質設定を反映
		Singleton<Config.GraphicsSettingRegister>.Instance.apply( false, false );	yield return null;

		// チュートリアルが途中か？
		if( null != ustate.tutorialData.CurMainProg.Next ) {
			// An unfinished main tutorial opens the Tutorial page, otherwise Home; both branches
			// run phaseHomePage.
			Pages.Frame.BootupPage.startPage_g = Pages.Frame.BootupPage.Page.Tutorial;
			this.mainFunction_ = this.phaseHomePage();
		} else {
			Pages.Frame.BootupPage.startPage_g = Pages.Frame.BootupPage.Page.Home;
			this.mainFunction_ = this.phaseHomePage();
		}

		if( null != this.mainFunction_ ) {
			// Runs the home phase's first step inside this coroutine; Update drives every later
			// step.
			this.mainFunction_.MoveNext();
		}
		yield break;

	}

	// Unity駆動
	private void Update() {
		// Shader parameters update every frame, even while a memory refresh holds back everything
		// after it.
		Common.GlobalShaderParam.Updater.Instance.update();

		// LowMemory 以下の場合、定期的に GC.Collect()実行
		if( this.isPeriodicGCCollect_ && Time.frameCount % 30 == 0 ) {
			System.GC.Collect();
		}

		// メモリ整理処理
		if( null != this.memoryFunction_ ) {
			// While the refresh has steps left, Update stops here, so the managers and the phase
			// below pause for those frames.
			var isContinue = this.memoryFunction_.MoveNext();
			if( true == isContinue ) {
				return;
			}
			this.memoryFunction_ = null;
		}

		// TEXTURE管理動作
		if( null != this.texManager_ ) {
			this.texManager_.update();
		}
		this.paintSet_.update();
		this.rootEW_.update();

		if( null != this.mainFunction_ ) {
			// When the phase finishes, the queued request, possibly null, takes its place and a
			// memory refresh is scheduled. Because the refresh runs first in later frames, the new
			// phase's first step waits until the refresh completes.
			var isContinue = this.mainFunction_.MoveNext();
			if( true == isContinue ) {
				return;
			}

			// 処理の切り替え
			this.mainFunction_			= this.requestFunction_;
			this.requestFunction_		= null;
			this.requestMemoryRefresh();
		}
	}

	// 関数切り替え予約
	private void requestFunction( IEnumerator func ) {
		// Clearing isExecute_ releases the running phase from its wait loop, so it can run its
		// cleanup and end.
		this.isExecute_		= false;	// 進行中の処理を終了
		this.requestFunction_	= func;		// 入れ替えを予約する
	}

	// メモリ整理の予約
	private void requestMemoryRefresh() {
		this.memoryFunction_ = this.memoryFresh();
	}

	private IEnumerator memoryFresh() {

		var isFinish = false;
		// Yields each frame until unloadResources invokes the callback; if it calls back at once,
		// the first MoveNext already reports the refresh as finished.
		RegularGarbageCollector.unloadResources( () => isFinish = true );
		while( !isFinish )
		{
			yield return null;
		}
	}

	// チュートリアルステートを完了させる
	private void setTutorialStatusForce() {
		// Advances the main tutorial one step at a time until no next step remains, leaving it at
		// its last step.
		var ustate = UserStatus.Instance;
		while( null != ustate.tutorialData.CurMainProg.Next ) {
			ustate.tutorialData.advanceMainNext();
		}
	}

	// Home画面
	private IEnumerator phaseHomePage() {
		// 読み込み優先度を下げる
		IO.Loader.LoadingPriority = IO.Loader.LoadingPriorityType.Low;

		// Pad input is on for pages and minigames and off for battles.
		InputSystem.PadInput.setModuleActive( true );

		if( Game.IsLowMemory ) {
			Singleton<Common.Avatar.AvatarAssetsCache>.InstanceOrNull?.release2ndCache();
		}

		UnityEngine.EventSystems.EventSystem.current?.SetSelectedGameObject( null );
		// Waits for resource unloading to finish before clearing pooled lists and forcing
		// collections.
		yield return RegularGarbageCollector.unloadResources().StartAsCoroutine();
		Container.TemporaryListPool.clear();
		magicGC();
		// 画質設定の再適用
		{
			// Applies quality settings at a frame boundary, then waits one more end of frame
			// before going on.
			yield return new UnityEngine.WaitForEndOfFrame();
			Singleton<Config.GraphicsSettingRegister>.Instance.apply(false, false);
			yield return new UnityEngine.WaitForEndOfFrame();
		}

		Sound.Player.setAutoBGMCache(true);
		yield return null;

		// ヘッダー表示
		Common.AegisHeader.Root.Instance.IsVisible = true;

		// タップエフェクト設定を反映
		Sub.Fx.InputEffect.Instance?.setEnable(Singleton<Config.OptionParameters>.Instance.IsTapEffect.Value);

		// 通信状態表示を隠す
		Common.ConnectionStatus.Overlay.Handler.Instance?.hide(true);

		// 購入の再処理を有効化
		Common.GemShopWin.Body.setReprocceingPurchasing( true );

		// Page UI is built under the safe-area rect; the phase then idles until a requestFunction
		// call clears isExecute_.
		Pages.PageRoot.create( this.safeAreaRect_, null );
		this.isExecute_ = true;
		while( this.isExecute_ ) {
			yield return null;
		}
		// ページを破棄
		var root = this.GetComponentInChildren<Pages.PageRoot>();
		// DestroyImmediate removes the pages within this step, before the next phase takes its
		// first step.
		if( root != null ) {
			GameObject.DestroyImmediate( root.gameObject );
		}
	}

	// バトル
	private IEnumerator phaseBattle() {
		// Turns the UI shell off before a battle: pad input, purchase reprocessing, header and tap
		// effect now, then BGM caching and the voice bus analyzer on the next frame.
		InputSystem.PadInput.setModuleActive( false );

		Common.GemShopWin.Body.setReprocceingPurchasing( false );

		// ヘッダー非表示
		Common.AegisHeader.Root.Instance.IsVisible = false;

		// タップエフェクト無効
		Sub.Fx.InputEffect.Instance?.setEnable(false);

		yield return null;
		// BGM キャッシュ無効化
		Sound.Player.setAutoBGMCache(false);

		Sound.AliceVoicePlayer.Instance?.setBusAnalyzer( false );

		if( Game.IsLowMemory ) {
			Singleton<Common.Avatar.AvatarAssetsCache>.InstanceOrNull?.release2ndCache();
		}

		// ホームステージを破棄
		HomeStageManager.InstanceOrNull?.destroy();

		// バトル用の画質設定を適用
		yield return null;
		// ForceSet9x16 is switched off only while the battle quality settings apply, then put back
		// to its saved value.
		var isForce = Core.SafeArea.AutoSafeAreaRectTransform.ForceSet9x16Raw;
		Core.SafeArea.AutoSafeAreaRectTransform.setForceSet9x16( false );
		Singleton<Config.GraphicsSettingRegister>.Instance.apply(true, true);
		Core.SafeArea.AutoSafeAreaRectTransform.setForceSet9x16( isForce );
		yield return null;

		var ustate = UserStatus.Instance;
		// オンライン時は通信状態を表示
		if( ustate.battleSetting?.isOnlineMode == true )
		{
			Common.ConnectionStatus.Overlay.Handler.Instance?.show(true);
		}

		// Tipsを表示
		if( null != ustate.battleSetting ) {
			// Stays 0 when the setting carries no quest info or the frontier map id is null.
			uint tipsId = 0;
			BattleStartSetting setting = ustate.battleSetting;
			if( setting.questInfo != null )
			{
				// Any quest info that is not QuestNmlInfo is cast to QuestFroInfo.
				if( setting.questInfo is BattleStartSetting.QuestNmlInfo )
				{
					var info = (BattleStartSetting.QuestNmlInfo)setting.questInfo;
					// Normal quests look up Tips by the CRC32 of the section id in the quest
					// type's section table.
					var secId_hash = PMath.CRC32.compute(info.secId, uint.MaxValue);
					var questType = Pages.Frame.QuestTop.QuestType.getFromIndex(ustate.battleSetting.questType);
					tipsId = questType.SecTbl.getTips(secId_hash);
				}
				else
				{
					var info = (BattleStartSetting.QuestFroInfo)setting.questInfo;
					if( info.mapId != null )
					{
						// The hex table is opened by the map id plus "_hex", queried with the hex
						// index as text, then disposed.
						var tbl = new Frontier_HexTableAccessor($"{info.mapId}_hex");
						if( tbl != null )
						{
							tipsId = tbl.getTips( info.hexIdx.ToString() );
							tbl.Dispose();
						}
					}
				}
			}
			// The close callback drops the Tips and transition fader caches.
			Common.UniversalFader.Tips.Instance.open( tipsId, () => {
				Common.UniversalFader.Tips.Instance.cacheClear();
				Common.UniversalFader.TransitionFade.Instance.cacheClear();
			} );	//キャッシュを捨てる
		}

		// バトルの開始前の操作 / メモリー満タンに近い場合のメモリ解放
		if( Game.IsLowMemory ) {
			if( this.texManager_ != null ) {
				this.texManager_.unloadUnused();
			}
		}
		// メッセージテーブルを解放
		if( AppInfo.SystemMemorySizeType == AppInfo.MemorySizeType.VeryLow ) {
			Singleton<MessageTableAccessor>.clear();
		}

		UnityEngine.EventSystems.EventSystem.current?.SetSelectedGameObject( null );
		// Only memory classes whose enum value is at most Low wait for a full resource unload;
		// every class still clears pooled lists and forces collections.
		if (AppInfo.SystemMemorySizeType <= AppInfo.MemorySizeType.Low) {
			yield return RegularGarbageCollector.unloadResources().StartAsCoroutine();
		}
		Container.TemporaryListPool.clear();
		magicGC();

		// バトルシーンを読み込む
		GameObject root = null;
		Battle battle = null;
		// The callback instantiates the loaded prefab and reads its Battle component; the loop
		// below waits until that component has been found.
		SceneResources.loadAsync<GameObject>( "battle" ).Subscribe( a => {
			root		= GameObject.Instantiate( a );
			battle		= root.GetComponent<Battle>();
		} );
		while( null == battle ) {
			yield return null;
		}

		// セットアップ
		battle.setup( ustate.battleSetting, ustate.btlResult );

		// 近過ぎる物を写らないようにする
		float	preNear = -1000f;
		// -1000 marks that the near plane was left unchanged, so the restore below is skipped when
		// there is no UI camera.
		if( this.uiCamera_ != null ) {
			preNear = this.uiCamera_.nearClipPlane;
			this.uiCamera_.nearClipPlane = 3f;
		}

		// 実行開始
		this.isExecute_ = true;
		// The battle runs until a requestFunction call clears isExecute_; the near plane and the
		// battle root are only dealt with after that.
		while( this.isExecute_ ) {
			yield return null;
		}

		// 近過ぎる物をうつさないように強く設定した時
		if( preNear != -1000f && this.uiCamera_ != null ) {
			this.uiCamera_.nearClipPlane = preNear;
		}

		// バトルを破棄
		GameObject.DestroyImmediate(root);
	}

	/////////////////////// ここまで


	#region ミニゲーム(Menuと共通処理)
	// ===========================================

	// ミニゲーム実行
	private IEnumerator phaseMiniGame( int stageType ) {

		// 初期化
		InputSystem.PadInput.setModuleActive( true );

		// 購入の再処理を無効化
		Common.GemShopWin.Body.setReprocceingPurchasing( false );

		// ヘッダー非表示
		Common.AegisHeader.Root.Instance.IsVisible = false;

		// タップエフェクト無効
		Sub.Fx.InputEffect.Instance?.setEnable(false);

		// Same preparation as phaseBattle, except pad input stays on and the safe-area override is
		// not touched.
		yield return null;
		// BGM キャッシュ無効化
		Sound.Player.setAutoBGMCache(false);

		Sound.AliceVoicePlayer.Instance?.setBusAnalyzer( false );

		if( Game.IsLowMemory ) {
			Singleton<Common.Avatar.AvatarAssetsCache>.InstanceOrNull?.release2ndCache();
		}

		// ホームステージを破棄
		HomeStageManager.InstanceOrNull?.destroy();

		// ミニゲーム用の画質設定を適用
		yield return null;
		Singleton<Config.GraphicsSettingRegister>.Instance.apply(true, true);
		yield return null;

		var ustate = UserStatus.Instance;

		if( ustate.battleSetting?.isOnlineMode == true )
		{
			Common.ConnectionStatus.Overlay.Handler.Instance?.show(true);
		}

		// バトルの開始前の操作 / メモリー満タンに近い場合のメモリ解放
		if( Game.IsLowMemory ) {
			if( this.texManager_ != null ) {
				this.texManager_.unloadUnused();
			}
		}
		// メッセージテーブルを解放
		if( AppInfo.SystemMemorySizeType == AppInfo.MemorySizeType.VeryLow ) {
			Singleton<MessageTableAccessor>.clear();
		}

		// Unlike phaseBattle, resources are unloaded here for every memory class.
		yield return RegularGarbageCollector.unloadResources().StartAsCoroutine();
		Container.TemporaryListPool.clear();
		magicGC();

		// API アクセス用の情報集め
		var setting		= ustate.battleSetting;
		// The shared BattleResult is filled from the setting before any request; the start
		// callbacks later set questType and questInfo again from the same setting.
		var result_		= ustate.btlResult;
		result_.isPlayed	= true;
		result_.isScenarioSkip = setting.isScenarioSkip;
		result_.userInfos	= setting.userInfos;
		result_.playerSettings = setting.playerSettings;
		// One flag per slot of four; e.g. player settings in slots 0 and 2 give {true, false,
		// true, false}. playerSettings needs at least four entries.
		result_.isActives   = new bool[4];
		for( int i = 0; i < 4; ++i )
		{
			if( null == result_.playerSettings[i] ) {
				continue;
			}
			result_.isActives[i] = true;
		}

		// Stored as a zero-based slot: a slot count of 1 gives 0.
		result_.myPlayerNum		= Synchronizer2.BattlePlayerSlotNum - 1;
		result_.questType		= setting.questType;
		// questInfo is copied as it is, so March and Frontier stages keep their own kind.
		result_.questInfo		= setting.questInfo;

		// ステージ開始通信
		bool	isRunning	= true;
		// March is checked before Frontier, so a setting with both flags takes the March request.
		if( setting.IsMarchMode )
		{
			yield return this.StartCoroutine( this.callStartGameMarch(
				setting,
				result_,
				() => isRunning = false
			) );
		}
		else if( setting.IsFrontierMode )
		{
			yield return this.StartCoroutine( this.callStartGameFrontier(
				setting,
				result_,
				() => isRunning = false
			) );
		}
		else
		{
			yield return this.StartCoroutine( this.callStartGameSingle(
				setting,
				result_,
				() => isRunning = false
			) );
		}
		while( isRunning ) yield return null;

		// MiniGame に応じた開始処理呼び分け
		bool	isEnd_		= false;
		// Elapsed time is measured from here, after the start request has finished.
		float	startTime_	= Time.time;
		// Stage type 200 runs Defense and every other type runs Shooting; either one signals its
		// end through the callback, and its subscription is tied to this GameObject.
		if( stageType == 200 ) {
			Defense.Defense.create( () => isEnd_ = true, null ).AddTo(this.gameObject);
		}
		else {
			Shooting.Shooting.create( () => isEnd_ = true, null ).AddTo(this.gameObject);
		}
		while( !isEnd_ ) yield return null;
		// The result page shows the score the end reports and the time in the stage.
		result_.scoreInfo	= new BattleScoreInfo { Point = (int)Shooting.Shooting.score };
		// Whole seconds, rounded down: 83.7 seconds of play gives 83.
		result_.totalTime	= Mathf.Floor( Time.time - startTime_ );

		// 近過ぎる物を写らないようにする
		float	preNear = -1000f;
		if( this.uiCamera_ != null ) {
			preNear = this.uiCamera_.nearClipPlane;
			this.uiCamera_.nearClipPlane = 3f;
		}

		// 近過ぎる物をうつさないように強く設定した時
		if( preNear != -1000f && this.uiCamera_ != null ) {
			this.uiCamera_.nearClipPlane = preNear;
		}

		// ステージ終了通信
		isRunning = true;
		// The same mode order as the start request picks the end report. Once it returns, the
		// phase queues the result page and ends, letting Update switch to it.
		if( setting.IsMarchMode )
		{
			yield return this.StartCoroutine( this.endStageMarch( () => isRunning = false ) );
		}
		else if( setting.IsFrontierMode )
		{
			yield return this.StartCoroutine( this.endStageFrontier( () => isRunning = false ) );
		}
		else
		{
			yield return this.StartCoroutine( this.endStageSingle( () => isRunning = false ) );
		}
		while( isRunning ) yield return null;

		// 結果画面へ
		this.createForceTopSingleStageResultPage();
	}


	// ===========================================
	#endregion


	#region アプリ状態処理

	// AppStatus反映
	private void OnApplicationPause( bool isPause )
	{
		this.isPause_ = isPause;

		// 起動時間の管理用
		Singleton<Config.OptionParameters>.InstanceOrNull?.updateTime( !isPause );

		if( !isPause )
		{
			AnalyzeLocalNotification.clearAll();	// ローカル通知のリセット
		}
	}
	// 終了時に起動時間を更新
	private void OnApplicationQuit() {
		// A pause already reported updateTime(false), so quitting reports it only when the app was
		// not paused at the time.
		if( !this.isPause_ )
		{
			Singleton<Config.OptionParameters>.InstanceOrNull?.updateTime( false );
		}
	}

	#endregion


	#region ステージ開始時の通信
	// ゲーム開始前
	private IEnumerator callStartGameSingle( BattleStartSetting setting, BattleResult result, System.Action callback )
	{
		// In debug mode no request is sent and the callback runs at once, leaving the game id and
		// the party unchanged.
		if( setting.isDebugMode ) { if( callback != null ) callback(); yield break; }	// デバック時には行わない

		var isRunning = true;
		// The request goes on a sequential queue; the coroutine polls isRunning, which the
		// response callback clears.
		WebApi.Client.createQueue( (client) => {
			var qInfo = (BattleStartSetting.QuestNmlInfo)setting.questInfo;
			client.singleQuestStartStage(
				setting.questType,
				qInfo.secId,
				qInfo.level,
				setting.partyIndex,
				setting.supporterId,
				( res ) => {
					var response = (WebApi.Decoder.Api.Singlequest.StartStage)res;
					isRunning = false;
					// The response sets the support type, the game id and the final party: each
					// returned entry becomes a slot-to-unit pair, and a missing supporter is
					// passed as null.
					setting.supportType = (int)response.Result.Detail.SupportType.Value;
					result.questType	= setting.questType;
					result.questInfo	= qInfo;
					result.gameId		= response.Result.Detail.GameId;	// 通常のgameIdを取得
					var supporter = response.Result.Detail.Supporter;		// サポーター設定情報を取得
					setting.updateBattleStartSettingParty(
						response.Result.Detail.Party.Select(i => new KeyValuePair<int, BattleStartSetting.UnitMakeData>((int)i.Slot, new BattleStartSetting.UnitMakeData(i.Unit, i.Weapons, i.Equipments))),
						supporter == null ? null : new BattleStartSetting.UnitMakeData?(new BattleStartSetting.UnitMakeData(supporter.Unit, supporter.Weapons, supporter.Equipments))
					);
				}
			);
		}, WebApi.Client.QueueType.sequential );

		// 待機
		while( isRunning ) yield return null;

		//////////////// コールバック管理
		if( callback != null ) callback();
	}
	// ゲーム開始前
	private IEnumerator callStartGameFrontier( BattleStartSetting setting, BattleResult result, System.Action callback )
	{
		if( setting.isDebugMode ) { if( callback != null ) callback(); yield break; }	// デバック時には行わない

		var isRunning = true;
		WebApi.Client.createQueue( (client) => {
			var qInfo = (BattleStartSetting.QuestFroInfo)setting.questInfo;
			// The frontier id hash is turned back into its table key for the request.
			client.frontierStartStage(
				Singleton<FrontierTableAccessor>.Instance.getKeyFromHash(qInfo.froId),
				qInfo.hexIdx,
				setting.partyIndex,
				setting.supporterId,
				( res ) => {
					var response = (WebApi.Decoder.Api.Frontier.StartStage)res;
					isRunning = false;
					setting.supportType = 2;	// フロンティアのサポート種別
					result.questType	= setting.questType;
					result.questInfo	= qInfo;
					result.gameId		= response.Result.Detail.GameId;
					var supporter = response.Result.Detail.Supporter;		// サポーター設定情報を更新
					setting.updateBattleStartSettingParty(
						response.Result.Detail.Party.Select(i => new KeyValuePair<int, BattleStartSetting.UnitMakeData>((int)i.Slot, new BattleStartSetting.UnitMakeData(i.Unit, i.Weapons, i.Equipments))),
						supporter == null ? null : new BattleStartSetting.UnitMakeData?(new BattleStartSetting.UnitMakeData(supporter.Unit, supporter.Weapons, supporter.Equipments))
					);

					// パーフェクトボーナス情報
					var bonus = response.Result.Detail.PerfectBonusInfo;
					// When the response has no bonus info, setting.perfectInfo keeps whatever it
					// held before.
					if( bonus != null )
					{
						setting.perfectInfo = new BattleStartSetting.PerfectInfo(
							(int)bonus.SuccessNumber,
							(int)bonus.ConsecutiveSuccessNumber,
							(int)bonus.SuccessNumberToGachapoint
						);
					}
				}
			);
		}, WebApi.Client.QueueType.sequential );

		// 待機
		while( isRunning ) yield return null;

		//////////////// コールバック管理
		if( callback != null ) callback();
	}
	// ゲーム開始前
	private IEnumerator callStartGameMarch( BattleStartSetting setting, BattleResult result, System.Action callback )
	{
		if( setting.isDebugMode ) { if( callback != null ) callback(); yield break; }	// デバック時には行わない

		var isRunning = true;
		WebApi.Client.createQueue( (client) => {
			var qInfo = (BattleStartSetting.QuestFroInfo)setting.questInfo;
			// Sends the same frontier start request and applies the response the same way as
			// callStartGameFrontier, including support type 2 and the perfect bonus.
			client.frontierStartStage(
				Singleton<FrontierTableAccessor>.Instance.getKeyFromHash(qInfo.froId),
				qInfo.hexIdx,
				setting.partyIndex,
				setting.supporterId,
				( res ) => {
					var response = (WebApi.Decoder.Api.Frontier.StartStage)res;
					isRunning = false;
					setting.supportType = 2;	// フロンティアのサポート種別
					result.questType	= setting.questType;
					result.questInfo	= qInfo;
					result.gameId		= response.Result.Detail.GameId;
					var supporter = response.Result.Detail.Supporter;		// サポーター設定情報を更新
					setting.updateBattleStartSettingParty(
						response.Result.Detail.Party.Select(i => new KeyValuePair<int, BattleStartSetting.UnitMakeData>((int)i.Slot, new BattleStartSetting.UnitMakeData(i.Unit, i.Weapons, i.Equipments))),
						supporter == null ? null : new BattleStartSetting.UnitMakeData?(new BattleStartSetting.UnitMakeData(supporter.Unit, supporter.Weapons, supporter.Equipments))
					);

					// パーフェクトボーナス情報
					var bonus = response.Result.Detail.PerfectBonusInfo;
					if( bonus != null )
					{
						setting.perfectInfo = new BattleStartSetting.PerfectInfo(
							(int)bonus.SuccessNumber,
							(int)bonus.ConsecutiveSuccessNumber,
							(int)bonus.SuccessNumberToGachapoint
						);
					}
				}
			);
		}, WebApi.Client.QueueType.sequential );


		// 待機
		while( isRunning ) yield return null;

		//////////////// コールバック管理
		if( callback != null ) callback();
	}
	// ゲーム終了報告
	private IEnumerator endStageFrontier( System.Action callback )
	{
		var ustate		= UserStatus.Instance;
		var setting		= ustate.battleSetting;
		var result_		= ustate.btlResult;
		var defeats = new List<Dictionary<string,object>>();
		var logs = new Dictionary<string,object>();
		// The clear flag is read from Shooting.Shooting.isPlayed; defeats and logs are sent empty.
		bool	isClear_	= Shooting.Shooting.isPlayed;

		// ゲーム終了報告
		this.isSending_ = true;
		// isSending_ is raised before queuing, so the wait loop below holds until the response
		// callback lowers it.
		WebApi.Client.createQueue( (client) => {
			client.frontierEndStage( result_.gameId, isClear_, defeats, logs, ( result ) => {
				var response = (WebApi.Decoder.Api.Frontier.EndStage)result;
				result_.endBattle	= new BattleResult.EndBattleData( response.Result );
				result_.missionProg = null;
				// Following is allowed only when the forecast value equals 1.
				result_.canFollow = response.Result.Detail.FollowForecast.Value == 1;
				this.isSending_		= false;
			} );
		}, WebApi.Client.QueueType.sequential );

		// 待機
		while( this.isSending_ ) {
			yield return null;
		}

		//////////////// コールバック管理
		if( callback != null ) callback();
	}
	// ゲーム終了報告
	private IEnumerator endStageMarch( System.Action callback )
	{
		var ustate		= UserStatus.Instance;
		var setting		= ustate.battleSetting;
		var result_		= ustate.btlResult;
		var defeats = new List<Dictionary<string,object>>();	// 機体破壊時のログ
		var logs = new Dictionary<string,object>();
		bool	isClear_	= Shooting.Shooting.isPlayed;

		// ゲーム終了報告
		this.isSending_ = true;
		WebApi.Client.createQueue( (client) => {
			// Reports through the frontier end request, the same way endStageFrontier does.
			client.frontierEndStage( result_.gameId, isClear_, defeats, logs, ( result ) => {
				var response = (WebApi.Decoder.Api.Frontier.EndStage)result;
				result_.endBattle	= new BattleResult.EndBattleData( response.Result );
				result_.missionProg = null;	// マーチステージにはミッションはない
				result_.canFollow = response.Result.Detail.FollowForecast.Value == 1;
				this.isSending_		= false;
			} );
		}, WebApi.Client.QueueType.sequential );

		// 待機
		while( this.isSending_ ) {
			yield return null;
		}

		//////////////// コールバック管理
		if( callback != null ) callback();
	}
	// ゲーム終了報告
	private IEnumerator endStageSingle( System.Action callback )
	{
		var ustate		= UserStatus.Instance;
		var setting_	= ustate.battleSetting;
		var result_		= ustate.btlResult;
		var defeats = new List<Dictionary<string,object>>();	// 機体破壊時のログ
		var logs = new Dictionary<string,object>();
		// Score and clear flag both come from Shooting's static state.
		int		score		= (int)Shooting.Shooting.score;
		bool	isClear_	= Shooting.Shooting.isPlayed;

		// ゲーム終了報告
		this.isSending_ = true;
		WebApi.Client.createQueue( (client) => {
			// Section id and level are read by casting the setting's quest info to QuestNmlInfo,
			// so the setting has to hold that type.
			client.singleQuestEndStage(
				setting_.questType,
				((BattleStartSetting.QuestNmlInfo)setting_.questInfo).secId,
				((BattleStartSetting.QuestNmlInfo)setting_.questInfo).level,
				result_.gameId,
				score,
				isClear_,
				defeats,
				logs,
				( result ) => {
					var response = (WebApi.Decoder.Api.Singlequest.EndStage)result;
					result_.endBattle	= new BattleResult.EndBattleData( response.Result.Detail );
					// Unlike the frontier reports, single stages keep the mission progress from
					// the response.
					result_.missionProg = response.Result.Detail.StageMissionProgresses;
					result_.canFollow = response.Result.Detail.FollowForecast.Value == 1;
					this.isSending_		= false;
				} );
		}, WebApi.Client.QueueType.sequential );

		// 待機
		while( this.isSending_ ) {
			yield return null;
		}

		//////////////// コールバック管理
		if( callback != null ) callback();
	}

	#endregion

	// 低メモリ端末か？
	private static bool IsLowMemory {
		get {
			// Every memory class except Hi and Amazing counts as low, including Middle and any
			// unlisted value.
			switch( AppInfo.SystemMemorySizeType ) {
				case AppInfo.MemorySizeType.Hi:
				case AppInfo.MemorySizeType.Amazing:
					return false;
				default:
					return true;
			}
		}
	}

	// 実行モード(0:デバック版 1:BlueStack版 2:TORVATRA EXE版)
	public static readonly int executeMode_g = 0;
	/// <summary>
	/// One name per execute mode, in the 0, 1, 2 order that syncExeMode switches on.
	/// </summary>
	public static readonly string[] modeNameTable_ = new string[]{ "デバック版", "BlueStack版", "TORVATRA EXE版" };
	// Play modes the battle input asks for; executeMode_g here is the build variant (0..2) and takes neither.
	public static class ExecuteMode {
		public const int Scenario = 3;
		public const int Network = 4;
	}
	/// <summary>
	/// 0 means FirstTipsId has not computed the hash yet; the field is static, so all Game
	/// instances share it.
	/// </summary>
	private static uint firstTipsId_ = 0u;
}
