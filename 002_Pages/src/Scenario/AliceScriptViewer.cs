/*
 * Runs a developer scenario viewer: it lists script assets, plays them through the
 * ScenarioPlayerDebug service, and draws IMGUI windows for control, logs and errors. Awake
 * registers the instance and starts a background scan of the script asset bundle. Start optionally
 * fetches user properties from the web API, builds tables and sound, and waits for the scan before
 * setting init_, which gates Update and the Play buttons. The scanned folder-to-script map feeds
 * both manual browsing and the batch "Fast Play All" run, which Update advances one step per
 * frame. Unity's log callback fills the log and error lists that the other two windows show and
 * write to disk.
 */
using Common;
using IO;
using Sound;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UI;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using WebApi.Decoder.Api;

namespace Scenario {
	/// <summary>
	/// アリスのスクリプトビュワー
	/// </summary>
	public sealed class AliceScriptViewer : MonoBehaviourEx {
		/// <summary>
		/// Reads the instance that Awake registers with ServiceLocator; OnDestroy unregisters it
		/// only when the registered object is still this one.
		/// </summary>
		public static AliceScriptViewer Instance {
			get { return ServiceLocator<AliceScriptViewer>.InstanceOrNull; }
		}
		
		/// <summary>
		/// Created lazily on first access and cached on the instance, so every playback request
		/// shares one texture manager until OnDestroy disposes it; yields null when no viewer is
		/// registered.
		/// </summary>
		public static TexClusterForImage.ManagerRoot TexManager {
			get {
				if (Instance == null) {
					return null;
				}
				
				if (Instance.texManager_ == null) {
					Instance.texManager_ = new TexClusterForImage.ManagerRoot(
						new TexClusterForImage.ManagerOfMergedTex(TEXTURE_SIZE:256, OFFSET_X:1, OFFSET_Y:2, PADDING_X:1),
						new TexClusterForImage.ManagerOfDirect(10485760)
						);
				}
				
				return Instance.texManager_;
			}
		}
		
		/// <summary>
		/// ゲーム上で用いられるユーザー情報を用いるか？
		/// </summary>
		public bool UseUserProperty {
			get { return useUserProperty_; }
		}
		
		/// <summary>
		/// ビュワーモードだけで使われるときだけtrue
		/// </summary>
		public bool IsViewerMode {
			// Inverse of UseUserProperty: when Start does not fetch user properties, the viewer
			// runs standalone.
			get { return !useUserProperty_; }
		}
		
		/// <summary>
		/// Inspector-serialized holder for a debug grid overlay; Awake calls setup and then hides
		/// the overlay.
		/// </summary>
		[Serializable]
		private class MyDebug {
			public GameObject		root;
			public DebugView.Grid	grid;
			public UIImageEx		centerDot = null;
			
			public void setup() {
				// Gives the center dot its own Sprites/Default material and raises its render
				// queue by 110, so it draws later than objects left at that material's default
				// queue.
				centerDot.material = new Material(Shader.Find("Sprites/Default"));
				centerDot.material.renderQueue += 110;
			}
			
			/// <summary>
			/// グリッドのオンオフ
			/// </summary>
			/// <param name="enable"></param>
			public void enable(bool enable) {
				root.SetActive(enable);
				// Moving the root to the last sibling makes the overlay render above its UI
				// siblings whenever it is shown.
				root.transform.SetAsLastSibling();
			}
			
			/// <summary>
			/// グリッドの背景色とセンタードットの色
			/// </summary>
			public void color(Color c1, Color c2) {
				grid.refresh(c1);
				centerDot.color = c2;
			}
		}
		/// <summary>
		/// When true, Start calls the user-property API and fills UserStatus before setting up
		/// tables.
		/// </summary>
		[SerializeField] private bool useUserProperty_ = false;
		[SerializeField] private Camera						cam_				= null;
		[SerializeField] private GameObject					playerParent_		= null;
		[SerializeField] private MyDebug 					debug_				= null;
		[SerializeField] private GUIStyle 					logStyle_			= new GUIStyle();
		
		private const string IGNORE_NAME = "document";
		private const int DEFAULT_TEXT_HEIGHT	= 30;
		private const int MAX_TEXT_WIDTH		= 80;
		private const int DEFAULT_LOG_HEIGHT	= 80;
		private const int DEFAULT_BUTTON_HEIGHT	= 60;
		private const int DEFAULT_SLIDER_HEIGHT	= 30;
		private const int DEFAULT_SLIDER_WIDTH	= 240;
		private const int SCROLL_VIEW_WIDTH		= 240;
		private const int SCROLL_VIEW_HEIGHT	= 300;
		private const int LOG_VIEW_HEIGHT		= 100;
		private const int LOG_VIEW_WIDTH		= 480;
		private const int ERROR_VIEW_HEIGHT		= 100;
		private const int ERROR_VIEW_WIDTH		= 480;
		
		/// <summary>
		/// PlayerPrefs keys that persist the last script id, label, skip-wait-frame value, error
		/// log path and GUI scale between sessions.
		/// </summary>
		static readonly string LAST_PLAY_SCRIPT_ID_KEY = "AliceScriptViewer:ScriptId";
		static readonly string LAST_PLAY_LABEL_ID_KEY = "AliceScriptViewer:Label";
		static readonly string LAST_PLAY_CTRL_SKIP_WAIT_FRAME = "AliceScriptViewer:CtrlSkipWaitFrame";
		static readonly string LAST_ERRORLOG_OUTPUTPATH_KEY = "AliceScriptViewer:ErrorLogOutputPath";
		static readonly string LAST_GUI_SCALE_KEY = "AliceScriptViewer:GUIScale";
		
		private string scriptRootPath_		= string.Empty;
		private string scriptRootDirName_	= "src";
		private TexClusterForImage.ManagerRoot				texManager_			= null;
		
		/// <summary>
		/// Maps a folder name (the text before the first '_' in a script name) to its script names
		/// in scan order; filled on a thread-pool thread, so readers check isSearchFiles_ first.
		/// </summary>
		private Dictionary<string, List<string>> fileList_				= new Dictionary<string, List<string>>();
		/// <summary>
		/// Set to true on the main thread once the scan finishes; Start waits on it before setting
		/// init_.
		/// </summary>
		private bool isSearchFiles_ = false;
		private string currentType_						= string.Empty;
		private string selectScriptId_					= string.Empty;
		private string selectLable_						= string.Empty;
		
		/// <summary>
		/// Value handed to ScenarioPlayerDebug.ForceSelectIdx during batch runs; the slider keeps
		/// it between 0 and FORCE_SELECT_IDX_MAX.
		/// </summary>
		private int forceSelectIdx_ = 0;
		private const int FORCE_SELECT_IDX_MAX = 3;
		/// <summary>
		/// When true, debugPlayAll repeats the whole batch for each index from the current one up
		/// to FORCE_SELECT_IDX_MAX - 1; starting at 1, for example, it plays one batch with 1 and
		/// another with 2.
		/// </summary>
		private bool isBruteForceSelectIdx_ = false;
		
		private Rect guiScriptWindow_ = new Rect(0, 0, 480, 800);
		private Rect guiLogWindow_ = new Rect(0, 400, 480, 580);
		private Rect guiErrorWindow_ = new Rect(0, 400, 480, 380);
		
		private Vector2 typeView_ = Vector2.zero;
		private Vector2 idView_ = Vector2.zero;
		private Vector2 debugAllView_ = Vector2.zero;
		
		private Vector2 logView_ = Vector2.zero;
		private Vector2 errorView_ = Vector2.zero;
		private List<string> log_ = new List<string>();
		/// <summary>
		/// Collects error-type log messages plus per-script headers from batch runs; only the error
		/// window's Clear button empties it, so it spans many plays.
		/// </summary>
		private List<string> allErrorLog_ = new List<string>();
		private string allErrorLogOutputPath_ = string.Empty;
		private bool isAutoLogClear_ = true;
		
		private bool viewEnabled_	= true;
		private bool logEnabled_	= false;
		private bool errorEnabled_	= false;
		
		private enum PlayMode {
			Normal,
			FastAll
		};
		
		private PlayMode playMode_ = PlayMode.Normal;
		private float guiScale_ = 0.75f;
		
		/// <summary>
		/// Folder name to whether it is selected for Fast Play All; each scan resets every entry to
		/// false.
		/// </summary>
		private Dictionary<string, bool> debugAllPlayList_ = new Dictionary<string, bool>();
		
		/// <summary>
		/// Batch coroutine that Update advances by hand instead of through StartCoroutine, so
		/// stop() can halt it simply by dropping the reference.
		/// </summary>
		private IEnumerator debugPlay_ = null;
		
		/// <summary>
		/// awake処理終了フラグ
		/// </summary>
		private bool init_ = false;
		
		private void Awake() {
			init_ = false;
			
			// Starts the asynchronous asset-bundle scan as early as possible; Start later blocks
			// on isSearchFiles_ until it completes.
			load();

			debug_.setup();
			debug_.enable(false);
			
			ServiceLocator<AliceScriptViewer>.set(this);
			
			ServiceLocator<Fx.Fader>.Instance.play(1.0f, 0.0f);
			
			// The exception window is attached only in Dev builds.
			if (AppInfo.DevType == AppInfo.DevelopmentType.Dev) {
				gameObject.AddComponent<Sub.ExceptionWindow>();
			}
			
			ServiceLocator<GameRestarter>.create();
		}
		
		/// <summary>
		/// Saves CtrlSkipWaitFrame so that Start can restore it on the next launch.
		/// </summary>
		void OnDestroy() {
			if (null != ServiceLocator<ScenarioPlayerDebug>.Instance) {
				PlayerPrefs.SetInt(LAST_PLAY_CTRL_SKIP_WAIT_FRAME, ServiceLocator<ScenarioPlayerDebug>.Instance.CtrlSkipWaitFrame);
			}
			
			// The reference check keeps a second, unregistered viewer from clearing the live one
			// when it is destroyed.
			if (object.ReferenceEquals(Instance, this)) {
				ServiceLocator<AliceScriptViewer>.clear();
			}
			
			if (Singleton<Common.Avatar.AvatarAssetsCache>.Valid) {
				Singleton<Common.Avatar.AvatarAssetsCache>.InstanceOrNull.Dispose();
				Singleton<Common.Avatar.AvatarAssetsCache>.clear();
			}
			if (Singleton<Config.GraphicsSettingRegister>.Valid) {
				Singleton<Config.GraphicsSettingRegister>.Instance.clear();
				Singleton<Config.GraphicsSettingRegister>.clear();
			}
			if (texManager_ != null) {
				texManager_.Dispose();
				texManager_ = null;
			}
			Sound.Player.clear();
			
			// Removes the handler Start added; without this, Unity would keep calling into a
			// destroyed component.
			Application.logMessageReceived -= logCallBackHandler;
		}
		
		private IEnumerator Start() {
			Configs.IsCacheDownLoad = true;
			
			Loader.LoadingPriority = Loader.LoadingPriorityType.High;
			
			QualitySettings.antiAliasing = 4;
			QualitySettings.masterTextureLimit = 0;
			
			ServiceLocator<Fx.Fader>.Instance.play(0.0f, 0.0f);

			Application.logMessageReceived += logCallBackHandler;
			
			// Restores persisted settings; the default output path is relative to
			// Application.dataPath, which outAllErrorLog combines it with.
			selectScriptId_				= PlayerPrefs.GetString(LAST_PLAY_SCRIPT_ID_KEY, string.Empty);
			allErrorLogOutputPath_		= PlayerPrefs.GetString(LAST_ERRORLOG_OUTPUTPATH_KEY, @"..\..\scripts\AllErrorLog.txt");
			guiScale_					= PlayerPrefs.GetFloat(LAST_GUI_SCALE_KEY, 0.75f);
			
			Common.FullscreenWindow.RootFrame.staticSetup(rectTransform);

			Common.PrefabPoolManager pool = ServiceLocator<Common.PrefabPoolManager>.Instance;
			Common.Suppression suppression = ServiceLocator<Common.Suppression>.Instance;

			// Each flag requests one section of the user's data, and the combined response goes to
			// UserStatus before tables are loaded.
			if (useUserProperty_) {
				Dictionary<string, object> reqParam = new Dictionary<string, object>();
				reqParam.Add("need_profile", true);				// ユーザー(プロフィール)情報
				reqParam.Add("need_resource", true);			// リソース情報
				reqParam.Add("need_max_resource", true);		// 最大リソース情報
				reqParam.Add("need_actresses", true);			// アクトレス情報
				reqParam.Add("need_units", true);				// 部隊情報
				reqParam.Add("need_weapons", true);				// 所持武器情報
				reqParam.Add("need_equipments", true);			// 所持装備情報
				reqParam.Add("need_accessories", true);			// 所持アクセサ情報
				reqParam.Add("need_costumes", true);			// 所持衣装情報
				reqParam.Add("need_parties", true);				// 部隊編成情報
				reqParam.Add("need_items", true);				// 所持アイテム情報
				reqParam.Add("need_memocas", true);				// メモカ情報
				reqParam.Add("need_titles", true);				// 所持称号情報
				reqParam.Add("need_capacities", true);			// キャパシティ情報
				reqParam.Add("need_item_effects", true);		// アイテム効果情報
				reqParam.Add("need_olders", true);				// 外部連携情報
				reqParam.Add("need_tutorial_progress", true);	// チュートリアル進行情報
				reqParam.Add("need_expiration_items", true);	// 期間限定アイテム情報
				reqParam.Add("need_setting", true);				// 設定情報
				reqParam.Add("need_analyze_orders", true);		// capzua分析注文
				reqParam.Add("need_exchange_resources", true);	// 交換所リソース
				reqParam.Add("need_festa_resources", true);		// フェス報酬残回数
				reqParam.Add("need_arbeit_projects", true);		// ウェディング情報

				var apiStrm = WebApi.Caller.api_user_get_property(
					reqParam,
					null,
					false);
				
				// Converts the API stream into a yield instruction bound to gameObject's lifetime
				// and polls it each frame, then passes the nested result to UserStatus.
				var waitSetup = apiStrm.ToYieldInstruction().AddTo(gameObject);
				while (!waitSetup.IsDone) { yield return null; }
				
				UserStatus.Instance.updateUserParams(waitSetup.Result.Result);
			}
			
			// Runs table setup and sound setup concurrently and resumes only when both finish; the
			// voice player is attached after that.
			yield return Observable.WhenAll(
				Observable.FromCoroutine(setupTables),
				Sound.Player.setupAsObservable()
				).StartAsCoroutine();
			
			Configs.SoundCorePlayer.gameObject.AddComponent<AliceVoicePlayer>().setup();
			
			Config.OptionParameters optionParam = Config.OptionParameters.Instance;
			
			optionParam.setup();

			
			// Restores the value OnDestroy saved; GetInt returns 0 when nothing was ever stored.
			ServiceLocator<ScenarioPlayerDebug>.Instance.CtrlSkipWaitFrame = PlayerPrefs.GetInt(LAST_PLAY_CTRL_SKIP_WAIT_FRAME);
			
			// init_ turns true only after setup and the file scan have both finished; Update and
			// the Play buttons check it.
			while (!isSearchFiles_) { yield return null; }
			
			init_ = true;
		}
		
		/// <summary>
		/// Loads the message table asynchronously first, then creates four table accessors one per
		/// frame, yielding between them, and collects garbage at the end.
		/// </summary>
		private IEnumerator setupTables() {
			var mess = MessageTableAccessor.Instance;
			yield return mess.setupAsync().StartAsCoroutine();
			
			// とりあえずこちらで初期化
			var funcs = (new List<Action>() {
				() => Chara_BaseTableAccessor.create(),
				() => Actress_VoiceTableAccessor.create(),
				() => Weapon_BaseTableAccessor.create(),
				() => Equipment_BaseTableAccessor.create()
			});
			
			foreach (var it in funcs) {
				it();
				yield return null;
			}
			
			GC.Collect();
		}
		
		/// <summary>
		/// ファイル一覧の取得
		/// </summary>
		private void load() {
			// Clears the flag and the lists before scheduling the scan, so the UI hides the file
			// lists until the new scan completes.
			isSearchFiles_ = false;
			fileList_.Clear();
			debugAllPlayList_.Clear();
			// _loadAB runs on the thread pool; its completion is observed on the main thread,
			// where the flag is set. AddTo ties the subscription to gameObject.
			Observable.Start(() => _loadAB(), Scheduler.ThreadPool).ObserveOnMainThread().Subscribe(
				(_) => {
					isSearchFiles_ = true;
				}).AddTo(gameObject);
		}

		/// <summary>
		/// Turns bundle asset names into folder groups. For example,
		/// "scriptassets/main_001_a.bytes" becomes "main_001_a" under folder "main"; a name with no
		/// '_' becomes its own folder.
		/// </summary>
		private void _loadAB() {
			AssetBundleAccessor assets = ServiceLocator<AssetCache>.Instance.getCache(string.Empty, "scriptAssets.unity3d");
			var names = assets.Operator.GetAllAssetNames()
				.Select(a => a.Split('/').Last()) // /scriptAssets/***.bytesの形式。
				.Where(a => !string.IsNullOrEmpty(a))
				.ToArray();
			names = names.Where(a => a.EndsWith(".bytes")).ToArray(); // .bytes で終わっているやつだけを対象にする
			foreach (var name in names.Select(Path.GetFileNameWithoutExtension).ToArray()) { // 拡張子を削除して抽出
				var dirName = name.Split('_').First(); // 「ファイル名_」があればその前をディレクトリ名とみなす
				if (fileList_.ContainsKey(dirName)) {
					fileList_[dirName].Add(name);
				} else {
					var list = new List<string>();
					list.Add(name);
					fileList_.Add(dirName, list);
				}
				
				// The indexer tolerates repeats of the same folder and leaves every folder
				// unselected.
				debugAllPlayList_[dirName] = false; // DebugAll表示用リスト生成
			}
		}
		
		
		private void _load(string root) {
			scriptRootPath_ = root + "/../../../scripts/" + scriptRootDirName_ + "/";
			var scriptFolders = Directory.GetDirectories(scriptRootPath_, "*", SearchOption.TopDirectoryOnly)
				.Select(Path.GetFileName)
				.Where(folder => folder != IGNORE_NAME)
				.ToArray();

			var scriptFiles = Directory.GetFiles(scriptRootPath_, "*.txt", SearchOption.AllDirectories)
				.Select(Path.GetFileNameWithoutExtension)
				.ToArray();
			
			foreach (var name in scriptFiles) {
				var dirName = name.Split('_').First();
				if (scriptFolders.Contains(dirName)) {
					if (fileList_.ContainsKey(dirName)) {
						fileList_[dirName].Add(name);
					} else {
						var list = new List<string>();
						list.Add(name);
						fileList_.Add(dirName, list);
					}
				}
				
				debugAllPlayList_[dirName] = false; // DebugAll表示用リスト生成
			}
		}
		
		/// <summary>
		/// With an empty name it returns an observable that completes at once, after the optional
		/// log clear. Otherwise it completes when ScenarioPlayerDebug invokes its callback, which
		/// restores the GUI and camera.
		/// </summary>
		private IObservable<Unit> playAsObservable(string name, string label="", string amount = "") {
			if (isAutoLogClear_) {
				log_.Clear();
			}

			if (string.IsNullOrEmpty(name)) {
				return Observable.ReturnUnit();
			}
			
			// These two lines run when the method is called, while the playback request is sent
			// only on subscription.
			viewEnabled_ = false; // 描画をOFFにする
			cam_.enabled = false;

			return Observable.Create<Unit>((obs) => {
				
				ServiceLocator<ScenarioPlayerDebug>.Instance.TargetDirName = scriptRootDirName_;
				ServiceLocator<ScenarioPlayerDebug>.Instance.request(name, () => {
					viewEnabled_ = true;
					cam_.enabled = true;
					obs.OnNext(Unit.Default);
					obs.OnCompleted();
				}, true, false, false, TexManager, label, null, playerParent_);
				
				// Disposing the subscription does not cancel the request; only stop() halts
				// playback.
				return Disposable.Empty;
			});
		}
		
		/// <summary>
		/// After playback completes, it chains RegularGarbageCollector.unloadResources; the
		/// subscription is started and never kept.
		/// </summary>
		private void play(string name, string label="", string amount = "") {
			playAsObservable(name, label, amount)
				.SelectMany(_ => RegularGarbageCollector.unloadResources())
				.Subscribe();
		}
		
		/// <summary>
		/// Plays every script in the selected folders. In each folder it starts at selectScriptId_
		/// when that id is present and at 0 otherwise; with [a_1, a_2, a_3] and a_2 selected, it
		/// plays a_2 and then a_3.
		/// </summary>
		private IEnumerator debugPlayAll() {
			var targetList = debugAllPlayList_.Where(a => a.Value).ToArray();
			
			if (targetList.Length == 0) {
				yield break;
			}

			var defaultFSI = forceSelectIdx_;

			bool isLoop = true;
			// Runs once unless brute force is on, and never once forceSelectIdx_ has reached
			// FORCE_SELECT_IDX_MAX.
			while (isLoop && forceSelectIdx_ < FORCE_SELECT_IDX_MAX) {
				ServiceLocator<ScenarioPlayerDebug>.Instance.ForceSelectIdx = forceSelectIdx_;
				foreach (var target in targetList) {
					var fl = fileList_[target.Key];
					var idx = fl.FindIndex(id => (id == selectScriptId_));
					if (idx < 0) {
						idx = 0;
					}

					for(int i=idx; i<fl.Count; ++i) {
						// The header lets the error log show which script the errors that follow
						// came from.
						allErrorLog_.Add($"************** scriptRootDirName : {scriptRootDirName_} **************\n************** play : {fl[i]} **************");
						play(fl[i], string.Empty,$"       {i + 1} / {fl.Count}");
                        // play() is not awaited through its observable; the loop polls IsPlaying
                        // each frame instead, so scripts run one after another.
                        while (ServiceLocator<ScenarioPlayerDebug>.Instance.IsPlaying) { yield return null; }
                    }
				}
				forceSelectIdx_++;
				isLoop = isBruteForceSelectIdx_;
			}
			// Restores the slider value that brute-force iteration advanced.
			forceSelectIdx_ = defaultFSI;
		}
		
		/// <summary>
		/// 停止
		/// </summary>
		private void stop() {
			// Stops the player and drops the batch coroutine so that Update stops stepping it.
			ServiceLocator<ScenarioPlayerDebug>.Instance.stop();
			debugPlay_ = null;
		}
		
		/// <summary>
		/// キャッシュのクリア
		/// </summary>
		private void clear() {
			ServiceLocator<ScenarioPlayerDebug>.Instance.cacheClear();
		}
		
		/// <summary>
		/// ログのハンドリング
		/// ErrorLogのみ内部で別途保存
		/// </summary>
		/// <param name="condition"></param>
		/// <param name="stackTrace"></param>
		/// <param name="type"></param>
		private void logCallBackHandler(string condition, string stackTrace, LogType type) {
			// Warnings are wrapped in yellow rich text and errors in red; errors are also copied
			// uncolored to allErrorLog_. Other log types are stored plain, and every entry gets
			// its stack trace appended.
			string addLog = condition;
			switch (type) {
				case LogType.Warning:
					addLog = "<color=yellow>" + addLog + "</color>";
					break;
				case LogType.Error:
					allErrorLog_.Add(addLog);	// エラーログのみ溜めておく
					addLog = "<color=red>" + addLog + "</color>";
					break;
			}
			
			log_.Add(addLog + "\n" + stackTrace);
		}
		
		private void outAllErrorLog() {
			// Overwrites the file as UTF-8 without a BOM, separating entries with blank lines. The
			// path is saved to PlayerPrefs only after the write succeeds.
			var filePath = Path.Combine(Application.dataPath, allErrorLogOutputPath_);
			using (var av = new StreamWriter(filePath, false, new System.Text.UTF8Encoding(false))) {
				foreach (var it in allErrorLog_) {
					av.Write(it + "\n\n\n\n\n");
				}
			}
			
			PlayerPrefs.SetString(LAST_ERRORLOG_OUTPUTPATH_KEY, allErrorLogOutputPath_);
		}
		
		/// <summary>
		/// Builds a button caption showing the selection state: the filled pattern means selected,
		/// and × means not selected.
		/// </summary>
		private string convToggleStr(string str, bool b) {
			if (b) {
				str = "〇●〇●〇●〇●〇●〇● " + str + " ●〇●〇●〇●〇●〇●〇";
			} else {
				str = "× " + str + " ×";
			}
			
			return str;
		}
		
		/// <summary>
		/// The helpers share minimum heights so that rows in every window line up.
		/// </summary>
		private void helperBox(string text) {
			GUILayout.Box(text, GUILayout.MinHeight(DEFAULT_TEXT_HEIGHT));
		}
		
		private void helperLabel(string text) {
			GUILayout.Label(text, GUILayout.MinHeight(DEFAULT_TEXT_HEIGHT));
		}
		
		private string helperTextField(string text) {
			return GUILayout.TextField(text, GUILayout.MinHeight(DEFAULT_TEXT_HEIGHT));
		}
		
		private string helperTextArea(string text) {
			return GUILayout.TextArea(text, logStyle_, GUILayout.MinHeight(DEFAULT_LOG_HEIGHT));
		}
		
		private bool helperButton(string name) {
			return GUILayout.Button(name, GUILayout.MinHeight(DEFAULT_BUTTON_HEIGHT));
		}
		
		/// <summary>
		/// A minimum height of zero or less falls back to the button height.
		/// </summary>
		private bool helperToggle(bool value, string name, float minHeight = 0.0f) {
			if (minHeight <= 0.0f) {
				minHeight = DEFAULT_BUTTON_HEIGHT;
			}
			
			return GUILayout.Toggle(value, name, GUILayout.MinHeight(minHeight));
		}
		
		private float helperHorizontalSlider(float value, float leftValue, float rightValue) {
			return GUILayout.HorizontalSlider(value, leftValue, rightValue, GUILayout.MinHeight(DEFAULT_SLIDER_HEIGHT), GUILayout.MaxWidth(DEFAULT_SLIDER_WIDTH));
		}
						
		/// <summary>
		/// Holds last frame's touch state, so the menu toggles only on the frame the touch count
		/// reaches TOUCH_COUNT and not on every frame the touches are held.
		/// </summary>
		bool prevTouchWindowEnable_ = false;
		private const int TOUCH_COUNT = 3;
		private void Update() {
			// 初期化が終わっていない場合は動かさない
			if (!init_) {
				return;
			}
			
			bool touchWindowEnable = (TOUCH_COUNT <= Input.touchCount);
			if (Input.GetKeyDown(DebugKeyCode.Global.toggleDebugMenu_g) || (!prevTouchWindowEnable_ && touchWindowEnable)) {
				// While the battle exists and battle input is enabled, the touch or key toggle is
				// ignored.
				if ((null == Battle.Instance) || !BattleUI.BattleInput.isEnableInput_g) { // バトルサーバを介さずにバトル画面内でデバッグメニューが開かないようにしている
					viewEnabled_ = !viewEnabled_;
				}
			}
			prevTouchWindowEnable_ = touchWindowEnable;

			// デバッグ : 選択してるシナリオ名のキー簡易操作
			if (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl) || Input.GetKey(KeyCode.LeftCommand) || Input.GetKey(KeyCode.RightCommand)) {
				if (Input.GetKeyDown(KeyCode.V)) {
					selectScriptId_ = AppInfo.Clipboard;
				}
			}
			if (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl) || Input.GetKey(KeyCode.LeftCommand) || Input.GetKey(KeyCode.RightCommand)) {
				if (Input.GetKeyDown(KeyCode.C)) {
					AppInfo.Clipboard = selectScriptId_;
				}
			}

			if (Input.GetKeyDown(KeyCode.K)) {
				viewEnabled_ = !viewEnabled_;
			}
			if (Input.GetKeyDown(KeyCode.L)) {
				logEnabled_ = !logEnabled_;
			}
			if (Input.GetKeyDown(KeyCode.E)) {
				errorEnabled_ = !errorEnabled_;
			}
			
			// Advances the batch coroutine once per frame and drops it when it finishes.
			if (null != debugPlay_) {
				if (!debugPlay_.MoveNext()) {
					debugPlay_ = null;
				}
			}
		}
		
		/// <summary>
		/// Scales IMGUI so that a virtual screen of the given size fills the real screen. At
		/// guiScale_ 0.75 the virtual screen is 540x960, and on 1080x1920 every GUI unit becomes 2
		/// pixels.
		/// </summary>
		private static void autoResize(int screenWidth, int screenHeight) {
			Vector2 rate = new Vector2(((float)Screen.width / (float)screenWidth), ((float)Screen.height / (float)screenHeight));
			GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(rate.x, rate.y, 1));
		}
		
		private void onScriptWindow(int id) {
			if (GUILayout.Button("Switch Play Mode : " + playMode_.ToString(), GUILayout.MinHeight(DEFAULT_TEXT_HEIGHT))) {
				if (playMode_ == PlayMode.Normal) {
					playMode_ = PlayMode.FastAll;
				} else {
					playMode_ = PlayMode.Normal;
				}
			}
			
			GUILayout.BeginHorizontal();
			GUILayout.Label("File Root", GUILayout.MinHeight(DEFAULT_TEXT_HEIGHT), GUILayout.MaxWidth(MAX_TEXT_WIDTH));
			// The edited name is sent as TargetDirName with each play request.
			scriptRootDirName_ = helperTextField(scriptRootDirName_);
			GUILayout.EndHorizontal();
			
			if (playMode_ == PlayMode.Normal) {
				GUILayout.BeginHorizontal();
				GUILayout.Label("Script Name", GUILayout.MinHeight(DEFAULT_TEXT_HEIGHT), GUILayout.MaxWidth(MAX_TEXT_WIDTH));
				selectScriptId_ = helperTextField(selectScriptId_);
				GUILayout.EndHorizontal();

				GUILayout.BeginHorizontal();
				GUILayout.Label("Label", GUILayout.MinHeight(DEFAULT_TEXT_HEIGHT), GUILayout.MaxWidth(MAX_TEXT_WIDTH));
				selectLable_ = helperTextField(selectLable_);
				GUILayout.EndHorizontal();
				
				GUILayout.BeginHorizontal();
				// The button is evaluated first, so it is drawn even before init_ is true; init_
				// only blocks the action. The id and label are saved before playing.
				if (helperButton("Play") && init_) {
					ServiceLocator<ScenarioPlayerDebug>.Instance.IsForceStream = false;
					PlayerPrefs.SetString(LAST_PLAY_SCRIPT_ID_KEY, selectScriptId_);
					PlayerPrefs.SetString(LAST_PLAY_LABEL_ID_KEY, selectLable_);
					play(selectScriptId_, selectLable_);
				}
				
				if (helperButton("Stop")) {
					stop();
				}
				if (helperButton("Cache Clear")) {
					clear();
				}
				GUILayout.EndHorizontal();
				
				helperBox("ファイル一覧");
				
				GUILayout.BeginHorizontal();
				GUILayout.BeginVertical();
				typeView_ = GUILayout.BeginScrollView(typeView_, GUILayout.MinWidth(SCROLL_VIEW_WIDTH), GUILayout.MinHeight(SCROLL_VIEW_HEIGHT));
				if (isSearchFiles_) {
					foreach (var it in fileList_) {
						var key = it.Key;
						if (helperButton(key)) {
							currentType_ = key;
						}
					}
				}
				GUILayout.EndScrollView();
				GUILayout.EndVertical();
				
				GUILayout.BeginVertical();
				idView_ = GUILayout.BeginScrollView(idView_, GUILayout.MinWidth(SCROLL_VIEW_WIDTH), GUILayout.MinHeight(SCROLL_VIEW_HEIGHT));
				// The key check is needed because currentType_ starts empty and may name a folder
				// that a later scan no longer holds.
				if (isSearchFiles_ && fileList_.ContainsKey(currentType_)) {
					for (int i = 0; i < fileList_[currentType_].Count; ++i) {
						if (helperButton(fileList_[currentType_][i])) {
							selectScriptId_ = fileList_[currentType_][i];
						}
					}
				}
				GUILayout.EndScrollView();
				GUILayout.EndVertical();
				GUILayout.EndHorizontal();
				
			} else if (playMode_ == PlayMode.FastAll) {
				GUILayout.BeginHorizontal();
				GUILayout.Label("Force Select Idx", GUILayout.MinHeight(DEFAULT_TEXT_HEIGHT), GUILayout.MinWidth(MAX_TEXT_WIDTH));
				GUILayout.Box(forceSelectIdx_.ToString(), GUILayout.MaxWidth(40));
				// The float slider value is truncated, so 2.9 becomes 2; only the far end gives 3,
				// and at 3 debugPlayAll skips its loop entirely.
				forceSelectIdx_ = (int)helperHorizontalSlider(forceSelectIdx_, 0, FORCE_SELECT_IDX_MAX);
				GUILayout.EndHorizontal();
			
				GUILayout.BeginHorizontal();
				isBruteForceSelectIdx_ = helperToggle(isBruteForceSelectIdx_, "Brute Force Select Idx", DEFAULT_TEXT_HEIGHT);
				GUILayout.EndHorizontal();
			
				GUILayout.BeginHorizontal();
				if (helperButton("Fast Play All") && init_) {
					ServiceLocator<ScenarioPlayerDebug>.Instance.IsForceStream = true;
					// Only creates the coroutine here; Update advances it.
					debugPlay_ = debugPlayAll();
				}
				
				if (helperButton("Stop")) {
					stop();
				}
				if (helperButton("Cache Clear")) {
					clear();
				}
				GUILayout.EndHorizontal();
				
				helperBox("フォルダ一覧");
				
				GUILayout.BeginVertical();
				debugAllView_ = GUILayout.BeginScrollView(debugAllView_, GUILayout.MinHeight(SCROLL_VIEW_HEIGHT));
				// Indexes a fresh copy of the keys instead of enumerating the dictionary, so
				// toggling a value inside the loop does not disturb iteration.
				for (int i=0; i<debugAllPlayList_.Keys.Count; ++i) {
					var key = debugAllPlayList_.Keys.ToArray()[i];
					if (helperButton(convToggleStr(key, debugAllPlayList_[key]))) {
						debugAllPlayList_[key] = !debugAllPlayList_[key];
					}
				}
				GUILayout.EndScrollView();
				GUILayout.EndVertical();
			}
			
			helperLabel("デバッグメニューのオンオフ：３点タップ");
			
			GUILayout.Space(20);
			if (helperButton("Show Log View : " + (!logEnabled_ ? "×" : "〇"))) {
				logEnabled_ = !logEnabled_;
			}
			
			GUILayout.Space(10);
			GUILayout.Box("GUIi Scale  x" + guiScale_.ToString());
			GUILayout.BeginHorizontal();
			// Lowering guiScale_ shrinks the virtual screen in OnGUI, which enlarges every widget.
			// The clamp keeps it between 0.05 and 1.0.
			if (helperButton("View Scale Up   ↑")) {
				guiScale_ -= 0.05f;
				guiScale_ = Mathf.Clamp(guiScale_, 0.05f, 1.0f);
				PlayerPrefs.SetFloat(LAST_GUI_SCALE_KEY, guiScale_);
			}
			if (helperButton("View Scale Down ↓")) {
				guiScale_ += 0.05f;
				guiScale_ = Mathf.Clamp(guiScale_, 0.05f, 1.0f);
				PlayerPrefs.SetFloat(LAST_GUI_SCALE_KEY, guiScale_);
			}
			GUILayout.EndHorizontal();
			
			// Lets the window be dragged from any area that no control uses.
			GUI.DragWindow();
		}
		
		private void onLogWindow(int id) {
			GUILayout.BeginHorizontal();
			if (helperButton("Log Clear")) {
				log_.Clear();
			}
			isAutoLogClear_ = helperToggle(isAutoLogClear_, "Clear on Play");
			GUILayout.EndHorizontal();
			
			logView_ = GUILayout.BeginScrollView(logView_, GUILayout.MinHeight(LOG_VIEW_HEIGHT), GUILayout.MinHeight(LOG_VIEW_HEIGHT*4.8f));
			GUILayout.BeginVertical();
			for (int i=0; i<log_.Count; ++i) {
				helperTextArea(log_[i]);
				GUILayout.Space(4f);
			}
			GUILayout.EndVertical();
			GUILayout.EndScrollView();
			GUI.DragWindow();
		}
		
		private void onErrorWindow(int id) {
			helperLabel("Out put Path");
			GUILayout.BeginHorizontal();
			helperBox(Application.dataPath);
			// The path is edited relative to the data path shown beside it, and it is persisted
			// only when output is written.
			allErrorLogOutputPath_ = helperTextField(allErrorLogOutputPath_);
			GUILayout.EndHorizontal();
			GUILayout.Space(ERROR_VIEW_HEIGHT*0.05f);
			
			GUILayout.BeginHorizontal();
			if (helperButton("Out Put")) {
				outAllErrorLog();
			}
			
			if (helperButton("Clear")) {
				allErrorLog_.Clear();
			}
			GUILayout.EndHorizontal();
			GUI.DragWindow();
		}
		
		private void OnGUI() {
			// Lays out against a portrait 720x1280 virtual screen scaled by guiScale_.
			autoResize((int)(720*guiScale_), (int)(1280*guiScale_));
			
			if (viewEnabled_) {
				// Each window uses its own id so IMGUI can track it separately; storing the
				// returned rect keeps the position the user dragged it to.
				guiScriptWindow_ = GUILayout.Window(0, guiScriptWindow_, onScriptWindow, "Scenario Viewer ( K )");
			}
			
			if (logEnabled_) {
				guiLogWindow_ = GUILayout.Window(1, guiLogWindow_, onLogWindow, "Debug Log ( L )");
			}
			
			if (errorEnabled_) {
				guiErrorWindow_ = GUILayout.Window(2, guiErrorWindow_, onErrorWindow, "Error Viewer ( E )");
			}
		}
	}
}
