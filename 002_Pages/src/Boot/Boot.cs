/*
 * Boots the app in two layers. BootableTester runs device environment checks and either shows an
 * alert whose button quits the app or invokes a continuation. Login drives the boot as a
 * micro-coroutine: it loads prefs, fetches the destination server list, waits for the cache,
 * resets the session keeper, runs an optional booting enumerator, then either logs in
 * automatically or shows an OnGUI debug panel whose buttons start the login. LoginHostSelector
 * overrides the inner login so that the boot run only records the chosen debug id, and its own
 * login() observable performs the real session login afterwards. State is shared through the
 * static Configs settings and PlayerPrefs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UniRx;
using IO;
using WebApi;
using Almetix;
using UI;

namespace Boot {
//-----------------------------------------------------------------------------
public static class BootableTester {
    /// <summary>
    /// Maps each test case to a message id that is resolved through Configs.getErrorMessageStr; a
    /// failing case missing from this map would make the indexer in the alert call throw
    /// KeyNotFoundException.
    /// </summary>
    static readonly Dictionary<ReasonablenessTester.TestCase, string> errorMsgIds_g = new Dictionary<ReasonablenessTester.TestCase, string>() {
        { ReasonablenessTester.TestCase.Jailbroken, "ERROR_MSG_JAILBROKEN" },
        { ReasonablenessTester.TestCase.LockOfDisk, "ERROR_MSG_LOCK_OF_DISK" },
        { ReasonablenessTester.TestCase.EmulatorBoot, "ERROR_MSG_EMULATOR_BOOT" },
        { ReasonablenessTester.TestCase.DebuggerConnected, "ERROR_MSG_DEBUGGER_CONNECTED" },
        { ReasonablenessTester.TestCase.MockLocationAllowed, "ERROR_MSG_MOCK_LOCATION_ALLOWED" },
    };

	/// <summary>
	/// Runs ReasonablenessTester and calls callback only when every result value is true. On the
	/// first failing case it shows a single alert and stops checking, so several failures still
	/// produce only one alert.
	/// </summary>
	public static void test(Action callback = null)
	{
		var param = new Dictionary<ReasonablenessTester.TestCase, object>();
        ReasonablenessTester.test(param, result => {
            bool success = true;
            foreach (var test in result) {
                if (!test.Value) {
                    success = false;
                    // The title and button text use the JAILBROKEN ids for every kind of failure;
                    // only the body message varies with the failing case.
                    AppInfo.alart(Configs.getErrorMessageStr("ERROR_MSG_JAILBROKEN_TITLE"), Configs.getErrorMessageStr(errorMsgIds_g[test.Key]), Configs.getErrorMessageStr("ERROR_MSG_JAILBROKEN_BUTTON"), () => {
                        Application.Quit();
                    });
                    break;
                }
            }
            // callback is optional, and on any failure it is never called, so the app waits on the
            // alert whose button quits.
            if(success && callback != null) callback();
        });
	}
}
}

namespace Boot {
//-----------------------------------------------------------------------------
public class Login
{
	/// <summary>
	/// Invoked by running with an empty url and "booting exception" when the destination server
	/// list comes back null or empty.
	/// </summary>
	public delegate void ErrorNotifer(string url, string error);
	
    Vector2 languageSelectPos_ = Vector2.zero;
    bool showDebugMenu_ = true;
    Vector2 guiLeftColScrollPosition_ = Vector2.zero;
    /// <summary>
    /// Indexed as [portrait, column]: row 0 is landscape, row 1 portrait; columns are the login
    /// panel, the destination debug GUI and the core settings. On a 1080x1920 screen portrait is 1,
    /// so core settings sit at (0,406,230,300), below the login column.
    /// </summary>
    Rect[,] layout_ = new Rect[2, 3]
    {
        { new Rect(10f, 30f, 240f, 420f), new Rect(260f, 30f, 240f, 420f), new Rect(510f, 30f, 200f, 420f) },
        { new Rect(0f, 26f, 230f, 380f), new Rect(240f, 26f, 230f, 680f), new Rect(0f, 406f, 230f, 300f) }
    };

    public Rect scrollViewRect = new Rect(50, 50, 220, 200);
    
    Vector2 coreSettingGUIScrollPosition_ = Vector2.zero;

    public Login()
	{
		// Enum names in declaration order; running and onCoreSettingGUI use the same order, so
		// languageSelectIndex_ maps straight to these labels and back to the enum value.
		languagesString_ = Enum.GetValues(typeof(Configs.LanguageType))
			.Cast<Configs.LanguageType>()
			.Select(i=>i.ToString())
			.ToArray();

		// Outside the Windows and macOS editors, unhandled exceptions are written to the console;
		// the handler returns early when the exception, its message or its stack trace is null.
		if (Application.platform != RuntimePlatform.WindowsEditor && Application.platform != RuntimePlatform.OSXEditor) {
			AppDomain.CurrentDomain.UnhandledException += (sender, args) => {
				if (args == null) return;
				Exception ex = (Exception)args.ExceptionObject;
				if (ex == null || ex.Message == null || ex.StackTrace == null) return;
				Console.WriteLine("Exception: " + ex.Message + "");
				Console.WriteLine(ex.StackTrace);
			};
		}

		// Rev shows the same number that running assigns to Configs.InternalAssetVersion.
		Rev = 24113.ToString();
		Ver = string.Format("ver.{0}", AppInfo.Version);
		Root = AppInfo.IsRoot ? "rooted" : string.Empty;
	}

	public bool IsRunnning { get; private set; }
	public string Rev { get; private set; }
	public string Ver { get; private set; }
	public string Root { get; private set; }
    public string DebugLoginId { get; private set; }

    /// <summary>
    /// With isAuto false, each release of the D key toggles the debug panel; with isAuto true the
    /// panel is hidden, so onGUIImpl draws nothing. When running emits, the key subscription is
    /// disposed, callback is invoked directly (a null callback throws) and IsRunnning is cleared.
    /// </summary>
    public void process(System.Action<bool> callback, System.Func<IEnumerator> booting, bool isAuto = true) {
		IsRunnning = true;
        IDisposable keyStream = null;
        if (!isAuto)
        {
            keyStream = Observable.Where(Observable.EveryUpdate(), _ => Input.GetKeyUp(KeyCode.D)).Subscribe(_ => showDebugMenu_ = !showDebugMenu_);
        }
        else
        {
         showDebugMenu_ = false;
        }
	    Observable.FromMicroCoroutine<bool>((obs) => running(isAuto, booting, obs)).Subscribe<bool>(r => {
			if (keyStream != null) keyStream.Dispose();
            callback.Invoke(r); 
            IsRunnning = false;
        } ); 
    }

	public void setErrorNotifer(ErrorNotifer errorNotifer) {
		errorNotifer_ = errorNotifer;
	}

	/// <summary>
	/// Order matters: prefs are loaded before DebugLoginId and LanguageId are read, the server list
	/// is fetched only after resources are unloaded, and envList is checked before the session
	/// keeper is reset or any login is attempted.
	/// </summary>
	IEnumerator running(bool isAuto, System.Func<IEnumerator> booting, IObserver<bool> observer) {
		bool isFinish = false;
		Configs.loadPerfs();
        DebugLoginId = Configs.DebugLoginId;
    
        //ロケールを取得
		var nowLang = Configs.LanguageId;
		languageSelectIndex_ = Enum.GetValues(typeof(Configs.LanguageType))
		.Cast<Configs.LanguageType>()
		.ToList()
			.FindIndex((i)=>i==nowLang);

		//アセットのバージョン設定
		Configs.InternalAssetVersion = 24113;
        Configs.ExternalAssetVersion = 0;
 
		isFinish = false;
		// isFinish is set by the server-list callback; the loop below polls it once per frame.
		RegularGarbageCollector.unloadResources(() => {
			
//----------起動テーブルを取得
			Configs.DestinationReceptor.getDestinationServerList(()=>isFinish=true);
		});
		while (!isFinish) {
			yield return null;
		}

//----------接続先URLリストが有効かをチェック
		var envList = Configs.DestinationReceptor.EnvList;
		// With no usable server entries the run reports the error if a notifier is set, emits
		// false and ends without logging in.
		if (null == envList || envList.Count == 0) {
			if (null != errorNotifer_) {
				errorNotifer_.Invoke(string.Empty, "booting exception");
			}
			observer.OnNext(false);
			observer.OnCompleted();
			yield break;
		}

		//キャッシュが有効化されるのを待つ
		while (!UnityEngine.Caching.ready) {
			yield return null;
		}

//----------セッションキーパーを作る
        Configs.resetSessionKeeper();

		// The booting enumerator is stepped by hand so each value it yields is passed on through
		// this coroutine before login starts.
		if (null != booting) {
			var ie = booting.Invoke();
			while (ie.MoveNext()) {
				yield return ie.Current;
			}
		}

		// Manual mode configures the first env entry and hands the observer to the OnGUI panel, so
		// nothing is emitted until a login button is pressed. Auto mode fetches the destination
		// server and logs in from its callback.
		if (!isAuto) {
//----------アクセス先URLの決定（先頭が決まり）
			var first = envList[0];
			Configs.setup(first.ApiAddress, first.AssetAddress, first.BootMode, first.DBVersion, first.ApkAddress, first.IsSSLPinning);
            OnGUIProxy.regist(() => { return onGUIImpl(observer); }, int.MaxValue);
		} else {
//----------自動ログイン
			Configs.DestinationReceptor.getDestinationServer(() => login(observer), true);
		}
	}

    /// <summary>
    /// Without a debug id it does a normal session login and saves PlayerPrefs only when no account
    /// exists. With one it does a debug login, stores the id only on success, but always saves
    /// prefs. Either way it emits the result once and completes.
    /// </summary>
    protected virtual void login(IObserver<bool> observer, string debugLoginId = null)
    {
        if (string.IsNullOrEmpty(debugLoginId))
        {
            Configs.SessionKeeper.login((r) =>
            {
                if (!Configs.HasAccount) PlayerPrefs.Save();
                observer.OnNext(r); observer.OnCompleted();
            });
        }
        else
        {
            Configs.SessionKeeper.debugLogin(debugLoginId, (r) =>
            {
                if (r) Configs.DebugLoginId = debugLoginId;
                PlayerPrefs.Save();
                observer.OnNext(r); observer.OnCompleted();
            });
        }
    }

	/// <summary>
	/// The info bar is always drawn; while the installer runs the other panels are hidden. Returns
	/// true only on the frame a login button starts a login.
	/// </summary>
	bool onGUIImpl(IObserver<bool> observer) {
	    if (!showDebugMenu_) return false;

        var screenSize = Diagnostics.DefaultGUI.noticeUpdateVariableScreenByOnGUI();
        // A square screen counts as landscape, because portrait needs width strictly less than
        // height.
        int portrait = (screenSize.x < screenSize.y) ? 1 : 0;
        onGUIInfo(new Rect(0f, 0f, screenSize.x, 24f));
        if (isInstallerRunnning_) return false;

        if (onLoginGUI(layout_[portrait, 0], observer)) return true;
        GUILayout.BeginArea(layout_[portrait, 1]);
        // When the destination debug GUI returns true, the text field value is refreshed from
        // Configs.DebugLoginId.
        if (Configs.DestinationReceptor.onDebugGUI())
        {
            DebugLoginId = Configs.DebugLoginId;
        }
        GUILayout.EndArea();

        onCoreSettingGUI(layout_[portrait, 2]);
        return false;
    }

    void onGUIInfo(Rect rect)
    {
        // For example "ver.1.2.3 rev.24113 root:" followed by "download: N byte" while installing,
        // with no separator between them.
        var ExeAppVer = string.Format("{0} rev.{1} root:{2}", Ver, Rev, Root) + (isInstallerRunnning_ ? "download: " + progress_.ToString() + " byte" : string.Empty);
        var deviceInfo = " GPU: " + SystemInfo.graphicsDeviceName + string.Format(" s({0},{1})", Screen.width, Screen.height);
        GUILayout.BeginArea(rect, string.Empty, "box");
        GUILayout.Label(ExeAppVer + deviceInfo);
        GUILayout.EndArea();
    }

    bool onLoginGUI(Rect rect, IObserver<bool> observer)
    {
        bool res = false;
        int height = 40;
        GUILayout.BeginArea(rect);

        guiLeftColScrollPosition_ = GUILayout.BeginScrollView(guiLeftColScrollPosition_);

        // Only the first 10 characters of the token are shown on the button.
        string token = Configs.PlayerToken;
        if (token.Length > 10) token = token.Substring(0, 10);
        if (GUILayout.Button("Login \nLoginId: '" + token + "'", GUILayout.MinHeight(height)))
        {
            login(observer);
            res = true;
        }
        GUILayout.Space(height * 0.5f);
        if (GUILayout.Button("^ Remove LoginId", GUILayout.MinHeight(height)))
        {
            Configs.setPlayerToken(string.Empty, false);
            Configs.setUserId(0, false);
            Configs.setUserHashCode(string.Empty, false);
        }
        GUILayout.Space(height * 0.25f);
        DebugLoginId = GUILayout.TextField(DebugLoginId, GUILayout.MinHeight(height));
        if (GUILayout.Button("Debug Login \nDebug LoginId: '" + DebugLoginId + "'", GUILayout.MinHeight(64)))
        {
            // Line breaks typed into the text field are stripped; an id that is empty after
            // stripping starts no login.
            DebugLoginId = DebugLoginId.Replace("\r", string.Empty);
            DebugLoginId = DebugLoginId.Replace("\n", string.Empty);
            if (string.Empty != DebugLoginId)
            {
                login(observer, DebugLoginId);
                res = true;
            }
        }
        if (GUILayout.Button("キャッシュクリア", GUILayout.MinHeight(height)))
        {
            AssetInstaller2.uninstall();
        }
        GUILayout.Space(height * 0.25f);
        // Full wipe: cached assets are uninstalled, prefs are cleared on both the Unity and the
        // native side, the token is cleared, and prefs are reloaded so Configs reflects the
        // cleared state.
        if (GUILayout.Button("ローカル情報全削除", GUILayout.MinHeight(height)))
        {
            AssetInstaller2.uninstall();
            AppInfo.clearAllPrefs();
            Configs.setPlayerToken(string.Empty, false);
            Configs.loadPerfs();
        }
        if (!AppInfo.IsRelease) {
        GUILayout.Space(height * 0.25f);
		    if (GUILayout.Button("apkの更新\n", GUILayout.MinHeight(height))) {
			    if (Configs.AppURL.EndsWith(".apk")) {
				    isInstallerRunnning_ = true;
				    AppInfo.installApp(Configs.AppURL, r=>progress_=r, r=>isInstallerRunnning_=false);
			    }
		    }
		    var tf = new GUIStyle(GUI.skin.textField);
		    tf.wordWrap = true;
		    GUILayout.TextField(Configs.AppURL, tf, GUILayout.MinHeight(height));
        }
        GUILayout.Space(height * 0.5f);
        GUILayout.EndScrollView();

        GUILayout.EndArea();

        return res;
    }

    void onCoreSettingGUI(Rect rect)
    {
        int height = 40;
        GUILayout.BeginArea(rect);
        coreSettingGUIScrollPosition_ = GUILayout.BeginScrollView(coreSettingGUIScrollPosition_);

        // Each of these buttons flips one Configs flag per click, and its label shows the current
        // value.
        var asstStr = Configs.IsLocalHostDownload ? "アプリ内" : "サーバー";
        if (GUILayout.Button("DownloadTarget: " + asstStr, GUILayout.MinHeight(height)))
        {
            Configs.IsLocalHostDownload = (Configs.IsLocalHostDownload) ? false : true;
        }
        var webApiSerializeStr = Configs.IsUseMessagePack ? "MessagePack" : "JSON";
        if (GUILayout.Button("WebApi型: " + webApiSerializeStr, GUILayout.MinHeight(height)))
        {
            Configs.IsUseMessagePack = (Configs.IsUseMessagePack) ? false : true;
        }
        var compressedStr = Configs.IsCmpressedWebApiResponse ? "圧縮" : "非圧縮";
        if (GUILayout.Button("WabApi圧縮: " + compressedStr, GUILayout.MinHeight(height)))
        {
            Configs.IsCmpressedWebApiResponse = (Configs.IsCmpressedWebApiResponse) ? false : true;
        }
        // The debug menu and debug log toggles appear only while Configs.IsDebugMode is true.
        if (Configs.IsDebugMode)
        {
            var dispDebug = Configs.IsEnableDebugMenu ? "有効" : "無効";
            if (GUILayout.Button("Debug Menu: " + dispDebug, GUILayout.MinHeight(height)))
            {
                Configs.IsEnableDebugMenu = (Configs.IsEnableDebugMenu) ? false : true;
            }
            var logDebug = Configs.IsEnableDebugLog ? "有効" : "無効";
            if (GUILayout.Button("Debug Log: " + logDebug, GUILayout.MinHeight(height)))
            {
                 Configs.IsEnableDebugLog = (Configs.IsEnableDebugLog) ? false : true;
            }
        }
        var sslPinning = Configs.IsSSLPinning ? "有効" : "無効";
        if (GUILayout.Button("SSLPinning: " + sslPinning, GUILayout.MinHeight(height)))
        {
            Configs.IsSSLPinning = (Configs.IsSSLPinning) ? false : true;
        }
        // Scrollbars are one twentieth of the screen width by integer division: 1080 gives 54 and
        // 1090 also gives 54.
        GUI.skin.verticalScrollbarThumb.fixedWidth = Screen.width / 20;
		GUI.skin.verticalScrollbar.fixedWidth = Screen.width / 20;
		GUILayout.TextField("Language: " + languagesString_[languageSelectIndex_], GUILayout.MinHeight(height));
        languageSelectPos_ = GUILayout.BeginScrollView(languageSelectPos_);
        var index = languageSelectIndex_;
        // A one-column grid sized to the language count; when the selection changes, the index is
        // mapped back to the enum value by position and passed to Configs.setLanguage.
        languageSelectIndex_ = GUILayout.SelectionGrid( languageSelectIndex_, languagesString_, 1,GUILayout.MinHeight(height * languagesString_.Length));
        GUILayout.EndScrollView();
        if (index != languageSelectIndex_) {
	        var lid = Enum.GetValues(typeof(Configs.LanguageType)).Cast<Configs.LanguageType>().ElementAt(languageSelectIndex_);
	        Configs.setLanguage(lid);
        }
        GUILayout.EndScrollView();
        GUILayout.EndArea();
    }

    void onSocialServiceGUI()
    {
    }
	
	/// <summary>
	/// Updated by the installApp callbacks: progress_ takes each reported byte count, and the flag
	/// is cleared on completion.
	/// </summary>
	bool isInstallerRunnning_ = false;
	long progress_ = 0;
	int languageSelectIndex_;
	string[] languagesString_;
	/* ERROR通知コールバック. */
	ErrorNotifer errorNotifer_;
}
}


namespace Boot {
//-----------------------------------------------------------------------------
public class LoginHostSelector : Login
{
	bool isLogin_ = false;
    bool isHostSelected_ = false;
    string debugLoginId_;

	public LoginHostSelector() : base() {}
	public bool IsDebugLogin { get { return !string.IsNullOrEmpty(debugLoginId_); } }

	/// <summary>
	/// If the session is already valid it emits true at once. Otherwise, if a host was already
	/// selected, it logs in through the base method; if not, it runs process, whose inner login
	/// reaches the override below, and then the process callback performs the real login with the
	/// recorded id. The returned Disposable.Empty means unsubscribing cancels nothing.
	/// </summary>
	public IObservable<bool> login() {
		return Observable.Create<bool>(obs => {
            if (!Configs.SessionKeeper.IsValid)
            {
                if (isHostSelected_) base.login(obs, debugLoginId_);
                else process((r) => { if (r) base.login(obs, debugLoginId_); else { obs.OnNext(false); obs.OnCompleted(); } }, null, AppInfo.IsRelease);
            }
            else
            {
                obs.OnNext(true);
                obs.OnCompleted();
            }
			return Disposable.Empty;
		});
	}

	/// <summary>
	/// Does not log in: it records the id and the selection flag and reports success so that
	/// process finishes and login() can carry on.
	/// </summary>
	protected override void login(IObserver<bool> observer, string debugLoginId = null)
	{
        debugLoginId_ = debugLoginId;
        isHostSelected_ = true;
		observer.OnNext(true);
		observer.OnCompleted();
	}
}
}
