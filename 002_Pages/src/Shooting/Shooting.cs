/*
 * Root component of the shooting mini-game, reachable through the static Instance. create loads
 * the game prefab from an asset bundle and instantiates it; while one exists, it refuses a second
 * by invoking both callbacks at once. Awake wires the title, game and result screens so each hands
 * control to the next. Update drives input, display, the exit button and each screen once per
 * frame with one delta. Destroying the object, through the exit button or forceStop, re-enables
 * the UI camera, stops sound and fires the end callback.
 */
using System;
using UnityEngine;
using IO;
using static Configs;
using UniRx;
using Sound;
using Timer;



namespace Shooting
{
    public	class Shooting : MonoBehaviourEx
	{
		/// <summary>
		/// Static result slots reset in Awake; score is written by ScoreManager at game over.
		/// </summary>
		public static bool		isPlayed;
		public static uint		score;


		public static Shooting Instance { get; private set; }



		[SerializeField]
		private Display.Manager displayManager_;
		public Display.Manager	DisplayManager			{ get { return displayManager_; } }

		[SerializeField]
		private GameManager		gameManager_;
		public GameManager		GameManager				{ get { return gameManager_; } }

		[SerializeField]
		private Title			title_;

		[SerializeField]
		private Result			result_;

        [SerializeField]
        private ExitBtn         exitBtn_;

		private InputSystem.FingerInput fInput_ = new InputSystem.FingerInput(false);
		public InputSystem.FingerInput	FingerInput				{ get { return fInput_; } }

        public static	string	titleBgm;
		public static	string	gameBgm;

        /// <summary>
        /// isExist blocks a second create until OnDestroy clears it; the callbacks are static so
        /// the instantiated component's Update and OnDestroy can reach them.
        /// </summary>
        private static bool     isExist;
        private static Action   requestCallback_g, callback_g;


		public static void		setTitleBgm(string title = null)
		{
			titleBgm = title;
		}
		public static void		setGameBgm(string game = null)
		{
			gameBgm = game;
		}

        public static IDisposable   create(Action callback, Action requestCallback = null)
        {
            // A repeated request loads nothing: the caller is told the game both asked to end and
            // ended, and gets an empty disposable.
            if (isExist)
            {
                if (requestCallback != null)
                {
                    requestCallback();
                }

                if (callback != null)
                {
                    callback();
                }
                return Disposable.Empty;
            }

            // Set before the asynchronous load starts, so calls made while loading are also turned
            // away.
            isExist = true;

            var disposable = new SingleAssignmentDisposable();

            disposable.Disposable = IO.AsyncAssetLoader.loadAssetBundleAsync(AssetPathConverter.convertAssetBundlePathAsync("sgm_0001", false), null, false)
                .loadAsync<GameObject>("Shooting")
                .Subscribe((GameObject prefab) => {
                    var inst = GameObject.Instantiate(prefab);
                    var shooting = inst.GetComponent<Shooting>();

                    // The callbacks are stored only once the prefab arrives; if the load never
                    // completes, neither callback fires.
                    callback_g = callback;
                    requestCallback_g = requestCallback;
                });

            return disposable;
        }

		public static int	playSE(string seName)
		{
			// Sound calls are skipped when the sound player is not valid, and playSE then returns
			// -1.
			if (Player.IsValid)
			{
				return Player.playSE(seName);
			}

			return -1;
		}

		public static void	playBGM(string bgmName)
		{
			if (Player.IsValid)
			{
				Player.playBGM(bgmName, null, false);
			}
		}

		public static void	stopAllSE()
		{
			if (Player.IsValid)
			{
				Player.stopAllSE();
			}
		}

		public static void	stopBGM()
		{
			if (Player.IsValid)
			{
				Player.stopBGM(0.0f);
			}
		}



		private void Awake()
		{
			Instance = this;

            // 通常の描画カメラを無効化
            var game = Game.Instance;
            game?.UICamera?.gameObject?.SetActive(false);


			isPlayed = false;
			score = 0;

			displayManager_.setup();



			stopAllSE();
			stopBGM();



			// The title's action starts a run and hides both the title and the exit button; the
			// title starts hidden until the game manager's setup sequence emits.
			title_.setup(() => {
				gameManager_.beginGame();
				title_.gameObject.SetActive(false);
                exitBtn_.gameObject.SetActive(false);
			});
			title_.gameObject.SetActive(false);

            exitBtn_.gameObject.SetActive(true);

			// The first callback receives the final and best scores and shows the result screen
			// with the exit button; the second shows the title again.
			gameManager_.setup((uint score, uint highScore) => {
				result_.setHighScore(score, highScore);
				result_.gameObject.SetActive(true);
                exitBtn_.gameObject.SetActive(true);
			}, () => {
				title_.gameObject.SetActive(true);
                exitBtn_.gameObject.SetActive(true);
			})
				.Subscribe(_ => {
					title_.gameObject.SetActive(true);
				});

			result_.setup(() => {
				gameManager_.beginGame();
				result_.gameObject.SetActive(false);
                exitBtn_.gameObject.SetActive(false);
			});
			result_.gameObject.SetActive(false);
		}


		private void Update()
		{
			var dt = Statics.fixedDeltaT(2.0f, false);



			fInput_.update(true);


			displayManager_.update(dt);


            // On exit the request callback fires once and is cleared, then the object is
            // destroyed; returning skips updating screens that are about to go away.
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


			title_.update(dt, fInput_);
			result_.update(dt);
			gameManager_.update(dt, fInput_);
		}

		private void OnDestroy()
		{
			Instance = null;

			stopAllSE();
			stopBGM();


            // 通常の描画カメラを有効化
            var game = Game.Instance;
            game?.UICamera?.gameObject?.SetActive(true);


            // The end callback fires once per created instance and is cleared, then isExist is
            // released so create can load again.
            callback_g?.Invoke();
            callback_g = null;


            isExist = false;
		}

		/// <summary>
		/// 強制的に終了する(シナリオ用
		/// </summary>
		public static void forceStop()
		{
			// Does nothing when no game is running.
			if(null != Instance)
            {
                UnityEngine.GameObject.Destroy(Instance.gameObject);
            }
        }
    }
}
