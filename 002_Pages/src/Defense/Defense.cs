/*
 * Runs the defence mini-game as a single prefab loaded on request. create refuses a second run,
 * loads the prefab from an asset bundle and keeps the two callbacks in statics, and Awake
 * publishes Instance and opens the title. Each Update polls finger input and runs the screen
 * shake. It then either drives the title and exit button or waits for the game manager's exit flag
 * to go back to the title. Destroying the object, by exit button or forceStop, stops sound, runs
 * the stored end callback and clears the single-run flag.
 */
using System;
using UnityEngine;
using UniRx;
using Sound;



namespace Defense
{
	/// <summary>
	/// 防衛ミニゲーム本体: タイトル, ゲーム, 終了ボタンをつなぐ.
	/// </summary>
	public class Defense : MonoBehaviourEx
	{
		/// <summary>
		/// Set in Awake and cleared in OnDestroy, so it is null before the prefab spawns and after
		/// it is gone.
		/// </summary>
		public static Defense Instance { get; private set; }

		[SerializeField]
		private AssetData		assetData_;
		public AssetData		assetData				{ get { return assetData_; } }

		[SerializeField]
		private GameManager		gameManager_;

		[SerializeField]
		private ScoreManager	scoreMan_;
		public ScoreManager		ScoreMan				{ get { return scoreMan_; } }

		[SerializeField]
		private Title			title_;

		[SerializeField]
		private ExitBtn			exitBtn_;

		// モード毎のステージ.
		[SerializeField]
		private StageData[]		stageList_;

		// モード毎のタイトル表示.
		[SerializeField]
		private GameObject[]	titleOption_ = new GameObject[0];
		public GameObject[]		titleOption				{ get { return titleOption_; } }

		[SerializeField]
		private Vector2			screenSize_ = new Vector2(640, 1136);
		public Vector2			ScreenSize				{ get { return screenSize_; } }

		[SerializeField]
		private Color			baseColor_ = Color.white;
		public Color			nowBaseColor			{ get { return baseColor_; } }

		// 画面揺れ.
		[SerializeField]
		private Transform		shakeRoot_;
		[SerializeField]
		private float			shakeTime_ = 0.3f;
		[SerializeField]
		private float			shakePower_ = 8.0f;
		private float			shakeT_;

		public int				nowMode;

		private InputSystem.FingerInput fInput_ = new InputSystem.FingerInput(false);

		private static bool     isExist;
		/// <summary>
		/// Filled only once the prefab has loaded; requestCallback_g runs on the exit button,
		/// callback_g on destruction.
		/// </summary>
		private static Action   requestCallback_g, callback_g;


		/// <summary>ゲーム内の経過時間 (timeScale 込み).</summary>
		public static float		DeltaTime				{ get { return Time.deltaTime; } }

		/// <summary>
		/// Writes Unity's global Time.timeScale, so it also changes DeltaTime and every other
		/// script's scaled time.
		/// </summary>
		public static float		timeScale
		{
			get { return Time.timeScale; }
			set { Time.timeScale = value; }
		}


		public static IDisposable   create(Action callback, Action requestCallback = null)
		{
			// Only one may exist; a second request ends at once, as the shooter's does.
			if (isExist)
			{
				requestCallback?.Invoke();
				callback?.Invoke();
				return Disposable.Empty;
			}

			isExist = true;

			var disposable = new SingleAssignmentDisposable();

			disposable.Disposable = IO.AsyncAssetLoader.loadAssetBundleAsync(Configs.AssetPathConverter.convertAssetBundlePathAsync("sgm_0002", false), null, false)
				.loadAsync<GameObject>("Defense")
				.Subscribe((GameObject prefab) => {
					GameObject.Instantiate(prefab);

					callback_g = callback;
					requestCallback_g = requestCallback;
				});

			return disposable;
		}

		public static int	playSE(string seName)
		{
			// Returns -1 when the player is unavailable or the name is null or empty.
			if (Player.IsValid && !string.IsNullOrEmpty(seName))
			{
				return Player.playSE(seName);
			}

			return -1;
		}

		public static void	playBGM(string bgmName)
		{
			if (Player.IsValid && !string.IsNullOrEmpty(bgmName))
			{
				Player.playBGM(bgmName, null, false);
			}
		}

		/// <summary>
		/// 画面を揺らす.
		/// </summary>
		public void shakeDisplay()
		{
			shakeT_ = shakeTime_;
		}


		private void Awake()
		{
			Instance = this;

			// Passes at least 1: an empty stageList_ gives setup(1), and three stages give
			// setup(3).
			scoreMan_.setup(Mathf.Max(1, stageList_.Length));

			showTitle();
		}


		private void showTitle()
		{
			title_.gameObject.SetActive(true);
			exitBtn_.gameObject.SetActive(true);
			title_.setup();
		}


		private void Update()
		{
			fInput_.update(true);

			updateShake();

			if (title_.gameObject.activeSelf)
			{
				// The exit button is checked before the title, so a frame that hits both closes
				// the game.
				if (exitBtn_.update(fInput_))
				{
					if (requestCallback_g != null)
					{
						requestCallback_g();
						requestCallback_g = null;
					}

					GameObject.Destroy(gameObject);
					return;
				}

				if (title_.update(DeltaTime, fInput_))
				{
					title_.gameObject.SetActive(false);
					exitBtn_.gameObject.SetActive(false);
					// Starting the game hides the title and exit button; nowMode must be a valid
					// stageList_ index here.
					gameManager_.init(stageList_[nowMode]);
				}
				return;
			}

			// 終了したらタイトルへ戻る.
			if (gameManager_.isExitGame)
			{
				gameManager_.isExitGame = false;
				showTitle();
			}
		}


		private void updateShake()
		{
			if (null == shakeRoot_)
			{
				return;
			}
			if (shakeT_ > 0.0f)
			{
				shakeT_ -= DeltaTime;
				// Amplitude falls off linearly: with shakePower_ 8 and shakeTime_ 0.3, a frame at
				// shakeT_ 0.2 gives power 8 × 0.2 / 0.3 ≈ 5.33 on x and y.
				float power = shakePower_ * Mathf.Max(0.0f, shakeT_) / shakeTime_;
				shakeRoot_.localPosition = new Vector3(UnityEngine.Random.Range(-power, power), UnityEngine.Random.Range(-power, power), 0.0f);
			}
			else
			{
				shakeRoot_.localPosition = Vector3.zero;
			}
		}


		private void OnDestroy()
		{
			Instance = null;

			if (Player.IsValid)
			{
				Player.stopAllSE();
				Player.stopBGM(0.0f);
			}

			// forceStop reaches here too, but only the exit button path runs requestCallback_g.
			callback_g?.Invoke();
			callback_g = null;

			isExist = false;
		}


		/// <summary>
		/// 強制的に終了する(シナリオ用
		/// </summary>
		public static void forceStop()
		{
			if (null != Instance)
			{
				UnityEngine.GameObject.Destroy(Instance.gameObject);
			}
		}
	}
}
