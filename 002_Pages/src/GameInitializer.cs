/*
 * Runs one-time game setup on the first load and, in scenes whose names start with game,
 * battleTest or aliceScriptViewer, registers extra sound and animation assets, shows loading
 * effects until scene resources report restored, then destroys itself. Awake calls setup, whose
 * static flag keeps the global settings from running again on later scene loads, while Start
 * activates the serialized objects and starts the loading display.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UniRx;
using IO;
using Random = UnityEngine.Random;
using Sound;

/// <summary>
/// ゲーム起動初期化クラス.
/// </summary>
public class GameInitializer : MonoBehaviour
{
	[SerializeField]
	GameObject[] reactiveObjects_;

	static bool isInitialized_g = false;

	bool IsResourceLoadScene { get { 
			string n = SceneManager.GetActiveScene().name;
			return n.StartsWith("game") || n.StartsWith("battleTest") || n.StartsWith("aliceScriptViewer");
		} }

	void setup()
	{
		// These two are created on every Awake, before the flag check, so they exist even when the
		// rest of setup is skipped.
		ServiceLocator<RetryErrorNotifier>.create();
		ServiceLocator<GameRestarter>.create();

		if (isInitialized_g) {
			return;
		}

		// 乱数を初期化しておく.
		Random.InitState((int)(System.DateTimeOffset.Now.Ticks & 0xFFFF));

		// コンフィグの初期設定.
		Configs.initialize(new Config.ConfigsParameters());

		// 音声設定の初期設定.
		PlayerConfigUnity.initialize(new Config.SoundConfigsParametersUnity());
		PlayerConfigAdx.initialize(new Config.SoundConfigsParametersAdx());

		// タイムスケールを等倍に.
		Time.timeScale = 1.0f;

		// セーフエリアの指定.
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.isEditor) {
			Core.SafeArea.AutoSafeAreaRectTransform.setForceSecureSafeArea(
				new Rect(0, 0.02f, 1f, 0.98f));
		}

		isInitialized_g = true;
	}

	void Awake()
	{
		setup();

		if (!IsResourceLoadScene) {
			return;
		}

		// AWB外アセット登録.
		SceneResources.setAdditionalLocalAssetFileName(() => new string[] {
			Config.SoundConfigsParametersAdx.AcfFilePath,
			Config.SoundConfigsParametersAdx.AcbFilePath,
			Common.Avatar.AvatarAssetsCache.AllStatesAnimationControllerPath,
		});

		Pages.PageBase.faderGetter_g = () => Foreground.Instance.UniversalFader;
	}

	void Start()
	{
		if (!IsResourceLoadScene) {
			return;
		}

		if (reactiveObjects_ != null) {
			foreach (var o in reactiveObjects_) {
				o.SetActive(true);
			}
		}

		showLoadingIcon();
		// Start runs after Awake, so the component removes its own object once the loading display
		// has been started; the subscriptions made in showLoadingIcon are not tied to this
		// object's lifetime.
		Destroy(gameObject);
	}

	void showLoadingIcon()
	{
		SingleAssignmentDisposable fadeOut = new SingleAssignmentDisposable();
		fadeOut.Disposable = new CompositeDisposable(
			Common.LoadingEffect.play(Common.LoadingEffect.Type.Loading),
			Common.LoadingEffect.play(Common.LoadingEffect.Type.SetupBattle));

		if (fadeOut.Disposable != null) {
			ServiceLocator<Fx.Fader>.Instance.play(0f, 0f, false);
		};

		var progress = SceneResources.ProgressValue;
		var isRestored = SceneResources.IsRestored;
		var d1 = new SingleAssignmentDisposable();
		// Disposing d1 ends both the IsRestored subscription and fadeOut, so the loading effects
		// are released once restoration reports true or a restart is signalled, whichever comes
		// first; SingleAssignmentDisposable makes the second Dispose harmless.
		d1.Disposable = new CompositeDisposable(
			SceneResources.IsRestored
				.Where(i => i)
				.Subscribe(_ => {
					d1.Dispose();
				}),
			fadeOut);

		ServiceLocator<GameRestarter>.Instance.OnRestartAsObservable()
			.Subscribe(_ => {
					d1.Dispose();
				});
	}

}
