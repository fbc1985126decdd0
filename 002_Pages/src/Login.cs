/*
 * Boots the game from the login scene: before the first scene loads it turns analytics off, and on
 * Start it prepares resolution, notifications, crash reporting and the stored account, then hands
 * control to the login host selector. When the host reports a result, the transition coroutine
 * runs its gates in order: sound setup, account recovery, an online-limit wait for users without
 * an id, a maintenance and version-up check retried until it passes, then account messages and
 * master data, and finally the scene change. getServerStatus is shared by these gates and caches
 * the last status in instance fields for up to API_INTERVAL seconds.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UniRx;

using Title;
using static WebApi.Decoder.Api.Account.Login;

/// <summary>
/// ログイン.
/// </summary>
public class Login : MonoBehaviour
{
	#region constants

	/// <summary>
	/// Scene passed from Start to transition; it is also one of the names in the set of scenes that
	/// transition is allowed to load.
	/// </summary>
	private const string nextSceneName_g = "title";

	/// <summary>
	/// PlayerPrefs key holding the app version for which the recommended version-up dialog was last
	/// passed with continue; the dialog is skipped while it matches the running version.
	/// </summary>
	private const string RecommendedVersionupKey = "LastVersionupCheck";

	#endregion // constants

	#region fields

	[SerializeField]
	AudioSource bgmSource_;

	#region Text

	/// <summary>
	/// リビジョンを表示するテキスト.
	/// </summary>
	[SerializeField]
	Text revisionText_;

	/// <summary>
	/// バージョンを表示するテキスト.
	/// </summary>
	[SerializeField]
	Text versionText_;

	#endregion // Text

	/// <summary>
	/// オンラインのユーザー数制限UI.
	/// </summary>
	[SerializeField]
	private LoginLimitUI limitUi_;

	/// <summary>
	/// ウィンドウ用親オブジェクト
	/// </summary>
	[SerializeField]
	private RectTransform dialogRoot_;

	/// <summary>
	/// Static, so the default resolution is set up once per process even when this login scene is
	/// loaded again later.
	/// </summary>
	private static bool isDefaultResolutionInitialize_g;

	#endregion // fields

	/// <summary>
	/// ゲーム開始の設定.
	/// </summary>
	[RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
	public static void OnRuntimeMethodLoad()
	{
		//解析機能をオフ
		UnityEngine.Analytics.Analytics.enabled = false;
		UnityEngine.Analytics.Analytics.deviceStatsEnabled = false;
		UnityEngine.Analytics.Analytics.limitUserTracking = true;
	}

	/// <summary>
	/// Awake.
	/// </summary>
	private void Awake()
	{
		// Created in Awake so these services exist before Start and the coroutines below use them.
		ServiceLocator<IO.Loader>.create();
		ServiceLocator<GameRestarter>.create();
	}

	/// <summary>
	/// Start.
	/// </summary>
	private void Start()
	{
		if(!isDefaultResolutionInitialize_g)
		{
			ResolutionAdjuster.DefaultResolution.initialize();
			isDefaultResolutionInitialize_g = true;
		}

		Native.SetupLocalNotification();
		Common.AnalyzeLocalNotification.clearAll();

		CrashlyticsReporter.EnableReport();

		Singleton<Config.AccountHolder>.Instance.load();

		// The two loading effects are only played when a LoadingEffect service is present;
		// otherwise iconDispose holds null and disposing it does nothing.
		var loading = ServiceLocator<Common.LoadingEffect>.InstanceOrNull;
		var iconDispose = new UniRx.SingleAssignmentDisposable
		{
			Disposable = loading == null ? null : new UniRx.CompositeDisposable
			{
				Common.LoadingEffect.play(Common.LoadingEffect.Type.Loading),
				Common.LoadingEffect.play(Common.LoadingEffect.Type.SetupBattle),
			}
		};

		var fader = ServiceLocator<Fx.Fader>.Instance;
		var isRelease = AppInfo.IsRelease;

		Observable.Return(string.Empty).Subscribe(_=>{
			var host = Singleton<Boot.LoginHostSelector>.Instance;

			// The first callback receives the login result, stops the loading icons and starts
			// transition; the second starts the fader and returns its fading state to the host.
			host.process(
			(r)=>{
				iconDispose.Dispose();

				Observable.FromCoroutine(()=>transition(r, nextSceneName_g)).Subscribe(_1=>{}, ()=>{});
			},
			()=>{
				fader.play(0, 0.5f, false, null);
				return fader.fading();
			},
			isRelease);
		},
		(ex)=>
		{
			iconDispose.Dispose();

			var tbl = Singleton<PregameMessageTableAccessor>.Instance;

			// The error dialog is created on the next frame, and its OK button force-quits the
			// application.
			Observable.NextFrame().Subscribe(_=>{
				ResourcesSimpleDialog.createOk(dialogRoot_, tbl.getMessage("INFORMATION_WARNING_TITLE"), tbl.getMessage("TITLE_ERROR_RESTART"), false, _ok=>{
					Native.applicationQuitForce();
					return true;
				});
			});

		});
	}
	//ここからアカウント情報表示
	/// <summary>
	/// サーバーステータス取得.
	/// </summary>
	private IObservable<WebApi.Decoder.Api.Server.Status> getServerStatus(bool ignoreError, bool useCache = false)
	{
		if(serverStatusCache_ != null)
		{
			// A cached status is reused when fewer than API_INTERVAL seconds have passed or
			// useCache is set; for example, cached at 10 s and asked again at 25 s, 15 < 30
			// returns the cache without a request.
			if(Time.realtimeSinceStartup - lastCachingTime_ < API_INTERVAL	|| useCache)
			{
				return Observable.Return(serverStatusCache_);
			}
		}
		// The Connecting spinner starts as soon as this method is called, before anyone
		// subscribes, and is disposed when the first status arrives.
		Common.LoadingEffect.Handle handle = Common.LoadingEffect.play(Common.LoadingEffect.Type.Connecting);

		// One status is sent, then the stream completes: callers wait on ToYieldInstruction, which ends on completion.
		return UniRx.Observable.Create<WebApi.Decoder.Api.Server.Status>(obs=>{
			// The request goes through RpcQueue.sequential, and the result updates the cache time
			// and value before it is passed on.
			ServiceLocator<RpcQueue>.Instance.sequential(_=>{
				Observable.FromMicroCoroutine<WebApi.Decoder.Api.Server.Status>((innnerObs, __)=>Rpc.getServerStatus(innnerObs, new WebApi.RequestParam(ignoreError))).Subscribe(r=>{
					handle?.Dispose();
					handle = null;

					lastCachingTime_ = Time.realtimeSinceStartup;
					serverStatusCache_ = r;
					obs.OnNext(r);
					obs.OnCompleted();
				});
			});

			return UniRx.Disposable.Empty;
		});
	}

	/// <summary>
	/// メンテナンス・バージョン情報取得.
	/// </summary>
	/// <returns>Enumerator</returns>
	private IEnumerator<bool> checkLoginStatus()
	{
		// Yields false while waiting and true only when login may continue; ending with yield
		// break leaves Current false, and transition then waits two seconds and runs this check
		// again.
		var winParent = dialogRoot_;

		//サーバーアクセス
		var statusCheck = Observable.ToYieldInstruction(getServerStatus(true));
		while (!statusCheck.IsDone)
		{
			yield return false;
		}
		//ステータス解析
		LoginMaintenanceStatus loginStatus = new LoginMaintenanceStatus(statusCheck.Result);

		//アセットバージョン取得
		if (loginStatus.AssetVersion != null)
		{
			// Asset versions from the status are handed to the session before the maintenance
			// check, so they are set even when maintenance stops the login.
			SessionKeeperBase.setVerisons(Config.SessionKeeper.createAssetVersionParam(loginStatus.AssetVersion));
		}
		//メンテ情報無効なら通り抜け
		if (loginStatus.Statuses != null)
		{
			var statuses = loginStatus.Statuses.ToList();
			var allMaintenanceStatus =
				statuses.Find(i => i.Target == (int)WebApi.Decoder.CommonConstantsMaintenanceStatusTarget.All);

			// The All-target maintenance is shown when EndPlanAt is 0, or when StartAt <= now <
			// EndPlanAt by server time: with StartAt 100 and EndPlanAt 200, now 150 shows the
			// window and now 200 does not.
			if (allMaintenanceStatus != null)
			{
				//サーバーメンテ時間をで表示するか
				if (allMaintenanceStatus.EndPlanAt == 0 ||
				    (allMaintenanceStatus.StartAt <= Timer.ServerClock.CurrentUTS &&
				     allMaintenanceStatus.EndPlanAt > Timer.ServerClock.CurrentUTS))
				{
					var openWindow = true;
					MaintenanceWindow.create(winParent, () =>
					{
						openWindow = false;
					}, allMaintenanceStatus.StartAt, allMaintenanceStatus.EndPlanAt, allMaintenanceStatus.Message);
					while (openWindow)
					{
						yield return false;
					}
					// Once the maintenance window closes the check fails, so the caller retries
					// it.
					yield break;
				}
			}
		}

		//バージョン
		var versionupStatus = (VersionupStatus)loginStatus.VersionupStatus;
		// None and Invalid skip the version-up step entirely.
		if (versionupStatus != VersionupStatus.None && versionupStatus != VersionupStatus.Invalid)
		{
			var openWindow = true;
			var canContinue = false;
			//強制バージョンアップか、強制状態且つ強制表示しない
			if (versionupStatus == VersionupStatus.Force)
			{
				// A forced version-up never lets login continue: each time the window closes it is
				// reopened after three seconds.
				while (true)
				{
					openWindow = true;
					VersionupWindow.createForce( winParent, () => { openWindow = false; } );
					//バージョンアップ付近で待たせとく
					while( openWindow )
					{
						yield return false;
					}
					var wait = UniRx.Observable.Return(UniRx.Unit.Default).Delay(TimeSpan.FromSeconds(3)).ToYieldInstruction();
					while (!wait.IsDone)
					{
						yield return false;
					}
				}
			}
			else if (versionupStatus == VersionupStatus.Recommend)
			{
				var lastCheckVersion = PlayerPrefs.GetString( RecommendedVersionupKey, string.Empty );
				// The recommended dialog appears once per app version: continue stores the
				// version, while choosing the store leaves canContinue false so this check fails
				// and is retried.
				bool isCheckedLastVersion = lastCheckVersion == AppInfo.VersionNumber;
				if( !isCheckedLastVersion )
				{
					VersionupWindow.createRecommend(winParent, (() =>
					{
						//「次へ進む」
						openWindow = false;
						canContinue = true;
						PlayerPrefs.SetString( RecommendedVersionupKey, AppInfo.VersionNumber );
					}),(() =>
					{
						//「ストアへ」
						openWindow = false;
					}));
				}
				else
				{
					openWindow = false;
					canContinue = true;
				}
			}
			else
			{
				// Any other status value continues without a dialog.
				openWindow = false;
				canContinue = true;
			}
			while (openWindow)
			{
				yield return false;
			}
			if (!canContinue)
			{
				yield break;
			}
		}
		yield return true;
	}

	/// <summary>
	/// Cast from the Int64 VersionupStatus of the server status; values outside these four reach
	/// the final else in checkLoginStatus and continue.
	/// </summary>
	enum VersionupStatus
	{
		Invalid = 0,
		None = 1,
		Recommend = 2,
		Force = 3,
	}

	/// <summary>
	/// Copies the maintenance list and version-up status from either response type; only the
	/// Server.Status constructor sets AssetVersion, so from MaintenanceStatus it stays null.
	/// </summary>
	struct LoginMaintenanceStatus
	{
		public LoginMaintenanceStatus(WebApi.Decoder.Api.Server.MaintenanceStatus status) : this()
		{
			Statuses = status.Result.Statuses;
			VersionupStatus = status.Result.VersionupStatus;
		}

		public LoginMaintenanceStatus(WebApi.Decoder.Api.Server.Status status) : this()
		{
			Statuses = status.Result.Statuses;
			VersionupStatus = status.Result.VersionupStatus;
			AssetVersion = status.Result.AssetVersion;
		}
		public IList<WebApi.Decoder.CommonMaintenanceStatusType> Statuses{ get; private set; }

		public Int64 VersionupStatus { get; private set; }

		public WebApi.Decoder.CommonAssetVersionType AssetVersion { get; private set; }
	}

	/// <summary>
	/// オンライン制限のチェック.
	/// </summary>
	/// <returns></returns>
	private IEnumerator<bool> checkOnlineLimit()
	{
		//サーバーアクセス
		var statusCheck = UniRx.Observable.ToYieldInstruction(getServerStatus(true));
		while( !statusCheck.IsDone )
		{
			yield return false;
		}

		//アクセスの OK/NG を取得
		var online = statusCheck.Result.Result.OnlineCount;
		var limit = statusCheck.Result.Result.LimitCount;
		// If either count is missing the server is treated as under the limit.
		bool isLimitOver = false;
		if( online != null && limit != null )
		{
			//NG なら limit + x をストア
			isLimitOver = limit != null && online != null && limit <= online;
		}

		// Over the limit when limit <= online; with online 1200 and limit 1000 WaitCount becomes
		// 200, and the method ends with Current false so transition keeps the player waiting.
		if( isLimitOver )
		{
			//ここに来た場合はオンライン解禁まで時間が掛かる状態
			var wait = (long)(online - limit);
			limitUi_.WaitCount = wait;
			limitUi_.setStatusCount((long)online, (long)limit);
			yield return false;
			yield break;
		}
		else
		{
			//進めていいのでウインドウ消して抜ける
			var hide = limitUi_.hide();
			// Under the limit the limit UI is hidden step by step before true is yielded.
			while( hide.MoveNext() )
			{
				yield return false;
			}
		}

		yield return true;
	}

	/// <summary>
	/// アカウント状況表示.
	/// </summary>
	private IEnumerator printAccountStatus()
	{
		// 「新規アカウント取得中」のスピナー表示
		var connectionHandle = Common.LoadingEffect.play(Common.LoadingEffect.Type.Connecting);

		var login = Singleton<Boot.LoginHostSelector>.Instance;
		// login() resolves to whether the login succeeded; the Connecting spinner stays up until
		// it does.
		var checkLogin = Observable.ToYieldInstruction(login.login());
		while (!checkLogin.IsDone)
		{
			yield return null;
		}

		if( !checkLogin.Result )
		{
			// 「新規アカウント取得中」のスピナーを閉じる.
			connectionHandle?.Dispose();
			connectionHandle = null;

			// On failure the restart scene is loaded, forced through SceneManager when
			// SceneChanger refuses, and this coroutine then idles forever so nothing after it
			// runs.
			if( !SceneChanger.process( "restart", 0.125f ) )
			{
				// あのisReadyってやつのせいでシーン戻せないことがある.
				// リセットして強制ロード.
				SceneChanger.reset();
				SceneManager.LoadScene( "restart" );
			}

			while (true)
			{
				yield return null;
			}
		}

		var sessionKeeper = (Config.SessionKeeper)Configs.SessionKeeper;
		var loginRes = sessionKeeper.LoginResult;
		if (loginRes != null)
		{
			if (loginRes.MultiDeviceStatus != null)
			{
				long multiDeviceStatus = loginRes.MultiDeviceStatus.Value;
				// A Next multi-device status blocks login for good: the window is reopened three
				// seconds after each close.
				if (multiDeviceStatus == (int)WebApi.Decoder.Api.Account.Login.ConstantsMultiDeviceStatus.Next)
				{
					// 「新規アカウント取得中」のスピナーを閉じる.
					connectionHandle?.Dispose();
					connectionHandle = null;
					while (true)
					{
						var isClose = false;
						Title.VersionupWindow.createMultiDeviceForce(dialogRoot_, () => { isClose = true; });
						while (!isClose)
						{
							yield return null;
						}
						var wait = UniRx.Observable.Return(UniRx.Unit.Default).Delay(TimeSpan.FromSeconds(3)).ToYieldInstruction();
						while (!wait.IsDone)
						{
							yield return null;
						}
					}
				}
			}

		}

		var information = sessionKeeper.Information;
		if (information != null)
		{
			// 「新規アカウント取得中」のスピナーを閉じる.
			connectionHandle?.Dispose();
			connectionHandle = null;

			var openWindow = true;
			var type = information.MessageType;
			var msg = information.Message;
			var tbl = Singleton<PregameMessageTableAccessor>.Instance;
			string title = string.Empty;
			// Message type 11 takes the info title, 12 the warning title, and any other value the
			// generic title.
			if (type == 11)
			{
				title = tbl.getMessage("INFORMATION_INFO_TITLE");
			}
			else if (type == 12)
			{
				title = tbl.getMessage("INFORMATION_WARNING_TITLE");
			}
			else
			{
				//未定義・基本
				title = tbl.getMessage("INFORMATION_TITLE");
			}
			ResourcesSimpleDialog.createOk(dialogRoot_, title, msg, false, _ok=>{
				openWindow = false;
				return true;
			});
			while (openWindow)
			{
				yield return null;
			}
		}

		
		// 「新規アカウント取得中」のスピナーを閉じる.
		connectionHandle?.Dispose();
		connectionHandle = null;

		// 通信イベント発生中のスピナー表示.
		var handle = Common.LoadingEffect.play(Common.LoadingEffect.Type.Loading);

		// マスタデータのセットアップ
		var database = Singleton<IO.AssetDataBase>.Instance;
		// Master data is loaded last, under the Loading spinner, and transition waits for it
		// before changing scene.
		var tableLoadWait = Observable.ToYieldInstruction(database.setupDefaultAsync());
		while (!tableLoadWait.IsDone)
		{
			yield return null;
		}

		// スピナーを閉じる.
		handle?.Dispose();
		handle = null;
	}
	//ここまでにアカウント情報

	/// <summary>
	/// シーン遷移.
	/// </summary>
	private IEnumerator transition(bool result, string sceneName)
	{
		// lsl is static, so the sound setup action is fetched once and reused; transition waits
		// for it before the account checks.
		if(lsl == null)
		{
			lsl = Title.ResourcesSound.setup;
		}
		yield return lsl.makeFromCB().StartAsCoroutine();
		var accountHolder = Singleton<Config.AccountHolder>.Instance;
		// With no user id but a stored hash account, recovery is attempted; if it yields an id, a
		// restart dialog is shown and waited on.
		if(Configs.UserId == 0 &&
		   accountHolder.HashAccount)
		{
			accountHolder.recovery();
			if(Configs.UserId != 0)
			{
				var msgTbl = Singleton<ErrorMessageTableAccessor>.Instance;
				var wait = UniRx.Observable.ToYieldInstruction(GameRestarterDialog.create(
				           	string.Format(
				           	msgTbl.getMessage("ERROR_MSG_ACCOUNT_RECOVERY")
				           )));
				while(!wait.IsDone)
				{
					yield return null;
				}
			}
		}
		// アカウントID無いなら更新してサーバーチェックする.
		if (Configs.UserId == 0)
		{
			//　IDが無いためWebAPI系が使用できないための専用サーバー接続
			//サーバーアクセス
			var statusCheck = Observable.ToYieldInstruction(getServerStatus(true));
			while (!statusCheck.IsDone)
			{
				yield return null;
			}

			//OK/NG を取得
			var online = statusCheck.Result.Result.OnlineCount;
			var limit = statusCheck.Result.Result.LimitCount;
			bool isLimitOver = false;
			if (online != null && limit != null)
			{
				//NG なら limit + x をストア
				isLimitOver = limit != null && online != null && limit <= online;
			}

			// For a user without an id the limit window is shown; each round waits
			// login_limit_tap_wait seconds under a spinner, unlocks taps, waits for the tap that
			// sets IsScreenLock again, then rechecks and leaves only when checkOnlineLimit ends
			// with true.
			if (isLimitOver)
			{
				//ここに来た場合はオンライン解禁まで時間が掛かる状態
				limitUi_.WaitCount = (long)(online - limit);
				limitUi_.setStatusCount((long)online, (long)limit);
				limitUi_.IsScreenLock = true;
				limitUi_.setTapAction(() =>
				{
					limitUi_.IsScreenLock = true;
				});
				//ウィンドウを表示して、条件ごとの待機原因にする眼（メッセージは現状仕様通りに）
				var show = limitUi_.show();
				while (show.MoveNext())
				{
					yield return null;
				}
				//タップ前に挟む待機時間
				var tbl = new PregameDefinesTableAccessor();
				var wait = (float)tbl.getDouble("login_limit_tap_wait");
				tbl = null;
				while (true)
				{
					var handle = Common.LoadingEffect.play(Common.LoadingEffect.Type.Connecting);
					// サーバ制限を食らったプレイヤーのタップを少し待たせる.
					var tapWait = UniRx.Observable.ToYieldInstruction(UniRx.Observable.Timer(TimeSpan.FromSeconds(wait)));

					while (!tapWait.IsDone)
					{
						yield return null;
					}
					handle?.Dispose();
					handle = null;
					//タップ許可ロックの解除
					limitUi_.IsScreenLock = false;
					//プレイヤーがタップするまで待たせる.
					while (!limitUi_.IsScreenLock)
					{
						yield return null;
					}
					var limitCheck = checkOnlineLimit();
					while (limitCheck.MoveNext())
					{
						yield return null;
					}
					//リミットチェックがNGなら待たせる
					if (limitCheck.Current == true)
					{
						break;
					}
				}
			}
		}

		// The maintenance and version-up check repeats every two seconds until it passes.
		while (true)
		{
			var checkLogin = checkLoginStatus();
			while (checkLogin.MoveNext())
			{
				yield return null;
			}
			if (checkLogin.Current == true)
			{
				break;
			}
			yield return new WaitForSeconds(2.0f);
		}

		//リファラーチェック.
		Native.CheckReferrerSendToAppBrowser();
		// Account messages and master data are only handled when a user id exists after the steps
		// above.
		if (Configs.UserId != 0)
		{
			//アカウントパスワード状況チェック
			var wait = printAccountStatus().ToYieldInstruction();
			while (!wait.IsDone)
			{
				yield return null;
			}
		}
		// シーン遷移.
		var buildinScene = new HashSet<string>()
		{
			"login",
			nextSceneName_g,
			"install",
			"game",
			"game2",
		};

		// Only names in the built-in set trigger a scene change; any other name ends the coroutine
		// without one.
		if(buildinScene.Contains(sceneName))
		{
			SceneChanger.process( sceneName, 0 );
		}
	}

	private void OnDestroy()
	{
		limitUi_ = null;
	}

	#region temporary operation

	/// <summary>
	/// Seconds, compared with Time.realtimeSinceStartup, that a cached server status stays valid.
	/// </summary>
	private const float API_INTERVAL = 30;
	//定期チェック用現在時間記録
	private float lastCachingTime_ = 0;

	//定期チェック用ステータス更新
	private WebApi.Decoder.Api.Server.Status serverStatusCache_;


	/// <summary>
	/// Shared by all instances and filled on the first transition.
	/// </summary>
	static Action<Action> lsl;
	#endregion // temporary operation
}
