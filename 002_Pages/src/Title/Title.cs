/*
 * Drives the title scene. `Start` runs `setupImple` as a coroutine. It prepares the UI and sound
 * and picks a background and title call, using a time-windowed table entry when external assets
 * are present. It then loads the background concurrently, falling back to a default, and waits for
 * the BGM, the background and the voice before enabling input. A tap leads to `checkTerms`, which
 * either transitions at once or shows the terms. `transitionScene` validates the token, logs in,
 * sets up notifications and purchases, and then fades out to the next scene while recording
 * agreement.
 */
using System;
using System.Collections;
using UniRx;
using UnityEngine;
using Timer;
using Config;
using Fx;
using Common;
using Boot;
using Core.SafeArea;
using IO;

namespace Title
{

public class Title : MonoBehaviourEx
{
	[SerializeField]
	TitleUI ui_;

	const string DEFAULT_BG_PREFAB_NAME = "jp/title/gtl_0000";
	const string DEFAULT_TITLECALL_ID = "titlecall";

	void Awake()
	{
		var fader = ServiceLocator<Fader>.Instance;
		fader.play(1.0f, 0.0f);

		ResolutionAdjuster.DefaultResolution.initialize();

		// 解像度変更に隠れてしまわないように前もって画面モード情報を再取得させる
		SafeAreaPlugin.reset();
	}

	void OnDestroy()
	{
		// The same mute option read in `setupImple` decides whether every sound is stopped when
		// the scene goes away.
		var isMute = PlayerPrefs.GetInt(OptionParameters.getKey("IsTitleSoundMute"), 0) == 1;
		if(isMute)
		{
			ResourcesSound.stopAll();
		}

		// Disposes and clears the table singleton filled by `getTitleResourceName`, so a later
		// visit creates it afresh.
		Singleton<PreGame_Title_BaseTableAccessor>.InstanceOrNull?.Dispose();
		Singleton<PreGame_Title_BaseTableAccessor>.clear();
	}

	IEnumerator setupImple()
	{
		// `checkTerms` becomes the UI's tap-to-continue action; the UI acts on taps only after
		// `start` at the end of this coroutine.
		ui_.setup(checkTerms);

		Foreground.Instance.UniversalFader.play(1.0f, 0.0f, null, true, true);

		var loadHandle = LoadingEffect.play(LoadingEffect.Type.Loading);

		yield return null;

		var fader = ServiceLocator<Fader>.Instance;
		fader.play(0.0f, 0.0f);
		// Sound setup must finish before volume is applied or BGM readiness is polled.
		yield return RxEx.makeFromCB(ResourcesSound.setup).StartAsCoroutine();

		// サウンド適用
		var isMute = PlayerPrefs.GetInt(OptionParameters.getKey("IsTitleSoundMute"), 0) == 1;
		ResourcesSound.setVolume(isMute);

		// 画面情報の設定
		var isForce9x16 = PlayerPrefs.GetInt(OptionParameters.getKey("IsForce9x16Mode"), 0) == 1;
		AutoSafeAreaRectTransform.setForceSet9x16(isForce9x16);

		var session = (SessionKeeper)Configs.SessionKeeper;
		var isFirstBoot = !session.IsValid;
		var isValidAssetDataBase = Singleton<AssetDataBase>.Valid &&
									Singleton<AssetDataBase>.InstanceOrNull.IsValid;

		string titlePrefabName = DEFAULT_BG_PREFAB_NAME;
		string titleCallId = DEFAULT_TITLECALL_ID;
		// Table-driven resources are used only when the external asset version is nonzero and the
		// asset database is valid; otherwise both defaults stay.
		if(Configs.ExternalAssetVersion != 0)
		{
			if(isValidAssetDataBase)
			{
				getTitleResourceName(out titlePrefabName, out titleCallId);
			}
		}

		// 背景が読み込めたか
		var isBgLoaded = false;
		// The background loads while the BGM is awaited; the flag is set once the load coroutine
		// completes.
		Observable.FromCoroutine(() => loadBgPrefab(titlePrefabName)).
			Subscribe(_ => {
				isBgLoaded = true;
			} );

		while(!ResourcesSound.isReadyBgm("title"))
		{
			yield return null;
		}
		ResourcesSound.playBgm("title");

		yield return null;

		while(!isBgLoaded)
		{
			yield return null;
		}

		yield return Foreground.Instance.UniversalFader.play(
			0.0f, 0.5f, null, true, true);

		// タイトルコールが読み込み完了するか
		while(!ResourcesSound.isReadyVoice(titleCallId))
		{
			yield return null;
		}

		// The loading indicator is removed only when the title call is ready, just before it
		// plays.
		loadHandle?.Dispose();
		loadHandle = null;
		ResourcesSound.playVoice(titleCallId);

		ui_.start();

		yield break;
	}

	/// <summary>
	/// Wraps the Resources load into an observable that emits the prefab once and completes, or
	/// errors if emitting throws.
	/// </summary>
	IObservable<GameObject> loadDefaultBGPrefab()
	{
		return Observable.Create<GameObject>(
		(obs) => {
			return Observable.FromMicroCoroutine<GameObject>( (obs2, cancel) => {
				return _loadDefaultBGPrefab(obs2);
			} ).Subscribe(obs);
		} );
	}

	IEnumerator _loadDefaultBGPrefab(IObserver<GameObject> obs)
	{
		var req = Resources.LoadAsync<GameObject>(DEFAULT_BG_PREFAB_NAME);
		while(!req.isDone)
		{
			yield return null;
		}
		try
		{
			// A missing prefab gives a null asset here; `setBG` turns null into a grey
			// placeholder.
			obs.OnNext((GameObject)req.asset);
			obs.OnCompleted();
		}
		catch(Exception e)
		{
			obs.OnError(e);
		}
	}

	IEnumerator loadBgPrefab(string prefabName)
	{
		GameObject bgPrefab = null;
		ObservableYieldInstruction<GameObject> waitLoad = null;
		IO.Loader.LoadingPriority = Loader.LoadingPriorityType.Midlle;
		// Names starting with "gtl" load from an asset bundle with a 10-second timeout. Everything
		// else, including the default "jp/title/gtl_0000", which starts with "jp", loads through
		// Resources.
		if(
			!string.IsNullOrEmpty(prefabName) &&
			prefabName.StartsWith("gtl"))
		{
			waitLoad = AsyncAssetLoader.loadAssetBundleAssetAsync<GameObject>(
				Configs.AssetPathConverter.convertAssetBundlePath(
					prefabName,false),
				prefabName).Timeout(
					TimeSpan.FromSeconds(10.0)).ToYieldInstruction();
		}
		else
		{
			waitLoad = loadDefaultBGPrefab().ToYieldInstruction();
		}
		while(!waitLoad.IsDone)
		{
			yield return null;
		}

		if(!waitLoad.HasError)
		{
			ui_.setBG(waitLoad.Result);
		}
		else
		{
			// On error or timeout it retries with the default name. That name takes the Resources
			// branch, so the nesting is at most one level deep. The nested iterator is stepped by
			// hand, one frame per step.
			var ie = loadBgPrefab(DEFAULT_BG_PREFAB_NAME);
			while(ie.MoveNext())
			{
				yield return null;
			}
		}
	}

	void checkTerms()
	{
		// A debug login also skips the terms.
		var session = ServiceLocator<SessionKeeper>.Instance;
		// 同意済みだったら即座に次のシーンへ遷移
		if(session.IsAgreeTerms || Singleton<LoginHostSelector>.Instance.IsDebugLogin)
		{
			transitionScene();
		}
		// 利用規約に初めて同意
		else
		{
			ui_.processTerms(transitionScene);
		}
	}

	void transitionScene()
	{
		// Removes the button listeners and stops tap handling before the scene changes.
		ui_.end();
		ResourcesSound.playSe("confirm");
		ResourcesSimpleWindow.clear();

		var fader = ServiceLocator<Fader>.Instance;
		fader.setColor(0.0f, 0.0f, 0.0f);

		var handle = LoadingEffect.play(LoadingEffect.Type.Connecting);

		// Runs only after a successful login, either directly or once the notification warning
		// closes. The scene change, the terms agreement and the migration finish all happen in the
		// fade-out completion.
		Action _gotoNextScene =
		()=> {
			Singleton<AccountHolder>.Instance.save();
			ResourcesSound.stopBgm("title",0.25f);
			fader.play(1.0f, 0.3f, false,
			() => {
				Install.setInstallType(Install.InstallType.Internal);
				SceneChanger.process(nextSceneName_g, 0.0f);
				var session = ServiceLocator<SessionKeeper>.Instance;
				if (!session.IsAgreeTerms)
				{
					session.agreeTerms();
				}
				if (session.IsMigratable)
				{
					session.finishMigratable();
				}
			} );
		};

		var login = Singleton<LoginHostSelector>.Instance;
		// Token validation is chained into login. The loading handle is disposed on either result,
		// and a false result returns without changing scene.
		GameRestarter.validateOneTimeToken(true).
			SelectMany(_ => login.login()).
			Subscribe( r => {
				handle.Dispose();
				if(!r)
				{
					return;
				}
				var isPushEnable = PlayerPrefs.GetInt(OptionParameters.getKey("IsPushNotification"), 0) == 1;
				NetworkNative.createRegistrationId();

				// NOTE: Unity非同期delegateから同期呼び出しできないのでちょっと待つ
				Observable.Timer(TimeSpan.FromSeconds(3.0)).
					Subscribe(_ => {
						NetworkNative.registerNotificationToken();
						if(!isPushEnable)
						{
							NetworkNative.unsubscribeNotification();
						}
					} );
				Native.initPurchase(Configs.WebApiHostName, Configs.PlayerToken);

				var isAnalyzeEnable = PlayerPrefs.GetInt(OptionParameters.getKey("IsAnalyzeNotification"), 0) == 1;
				var isUseNotification = isPushEnable || isAnalyzeEnable;

				// The permission warning appears only when push or analytics is enabled and
				// permission is missing; its dialog then runs `_gotoNextScene`.
				if(isUseNotification && !Native.CheckPermissionOfNotification())
				{
					ui_?.createNotificationWarning(_gotoNextScene);
				}
				else
				{
					_gotoNextScene();
				}
			} );
	}

	/// <summary>
	/// Uses the first table entry whose [start, end) window contains the current Japan time. For
	/// example, an entry from 10:00 to 12:00 is skipped at 12:00. The loop breaks after the first
	/// match even if its lists are empty, leaving the defaults.
	/// </summary>
	void getTitleResourceName(out string modelName, out string titleCallId)
	{
		var tbl = Singleton<PreGame_Title_BaseTableAccessor>.Instance;
		var hashKeys = tbl.HashKeys;
		var now = ServerClock.CurrentJP;
		modelName = DEFAULT_BG_PREFAB_NAME;
		titleCallId = DEFAULT_TITLECALL_ID;
		foreach(var hashKey in hashKeys)
		{
			var startAt = Timer.Statics.getJPTimeFromTableStr(tbl.getStartAt(hashKey));
			var endAt = Timer.Statics.getJPTimeFromTableStr(tbl.getEndAt(hashKey));
			var isValidRange = (startAt <= now && now < endAt);

			if(!isValidRange)
			{
				continue;
			}

			var modelNames = tbl.getModelNames(hashKey);
			var ses = tbl.getSeIds(hashKey);
			if(modelNames != null && modelNames.Count > 0)
			{
				// `Random.Range` with integers excludes the upper bound, so the index stays within
				// [0, Count). A picked model is kept only if it starts with "gtl".
				var modelId = modelNames[UnityEngine.Random.Range(0, modelNames.Count)];
				if(!string.IsNullOrEmpty(modelId) && modelId.StartsWith("gtl"))
				{
					modelName = modelId;
				}
			}
			if(ses != null && ses.Count > 0)
			{
				var seId = ses[UnityEngine.Random.Range(0, ses.Count)];
				if(!string.IsNullOrEmpty(seId))
				{
					titleCallId = seId;
				}
			}
			break;
		}
	}

	const string nextSceneName_g = "install";

	void Start()
	{
		// The coroutine starts through an observable whose subscription is not kept.
		Observable.FromCoroutine(setupImple).Subscribe();
	}
}

}
